namespace RaltaLia.Windows.GuiComponents._3D
{
	/// <summary>
	/// Defines a spheric table that will be used to create spheric surface and others
	/// </summary>
	[System.Serializable()]
	public class LVSphericTable : System.Runtime.Serialization.ISerializable
	{
		#region Members
        
		// The Spheric Table
		// 2 Dimentions
		protected float [,] mTable;
		// Tabes properties
		// Maximum at X
		protected float mXMax = 1;
		// Maximum at Y
		protected float mYMax = 1;
		// Increment at X
		protected float mXIncrement  = 1;
		// Increment at Y
		protected float mYIncrement = 1;
		#endregion
		#region Builder
		/// <summary>
		/// Builder with paramters defined
		/// </summary>
		/// <param name="aXMax">Angle of X-Axis Maximum</param>
		/// <param name="aYMax">Angle of Y-Axis Maximum</param>
		/// <param name="aXIncrement">Precision of X-Axis</param>
		/// <param name="aYIncrement">Precision of Y-Axis</param>
		public LVSphericTable( float aXMax, float aYMax, float aXIncrement, float aYIncrement )
		{
			// Slot counts are (int)(max/increment) per axis, e.g. 360/10 = 36; a zero count makes
			// the indexer's modulo throw.
			mXMax = aXMax;
			mYMax = aYMax;
			mXIncrement = aXIncrement;
			mYIncrement = aYIncrement;
            // Initialise table
			CreateTable();
		}
		/// <summary>
		/// Builder used for Serialisation
		/// </summary>
		/// <param name="info"></param>
		/// <param name="ctxt"></param>
		public LVSphericTable( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt )
		{
			// Store Members  
			mXMax = (float)info.GetValue( "mXMax", typeof( float ) );
			// Saved and loaded sizes must match, or the named entries will be missing.
			mYMax = ( float )info.GetValue( "mYMax", typeof( float ) );
			mXIncrement = ( float )info.GetValue( "mXIncrement", typeof( float ) );
			mYIncrement = ( float )info.GetValue( "mYIncrement", typeof( float ) );
			// Create Table
			CreateTable();
			// Restore values
			for ( int i = 0; i < ( int )( mXMax / mXIncrement ); i++ )
				for ( int j = 0; j < ( int )( mYMax / mYIncrement ); j++ )
					mTable[i, j] = ( float )info.GetValue( "mTable" + i.ToString() + "," + j.ToString(), typeof( float ) );
		}
		#endregion

		/// <summary>
		/// Serializes this spheric table 
		/// </summary>
		/// <param name="info"></param>
		/// <param name="ctxt"></param>
		public void GetObjectData( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt )
		{
			// Store table properties
			info.AddValue( "mXMax", mXMax );
			// Entries are named mTable followed by "i,j", matching the reading constructor's
			// loops.
			info.AddValue( "mYMax", mYMax );
			info.AddValue( "mXIncrement", mXIncrement );
			info.AddValue( "mYIncrement", mYIncrement );
			// Store table
			for ( int i = 0; i < ( int )( mXMax / mXIncrement ); i++ )
				for ( int j = 0; j < ( int )( mYMax / mYIncrement ); j++ )
					info.AddValue( "mTable" + i.ToString() + "," + j.ToString(), mTable[i, j] );
		}

		#region Properties
		/// <summary>
		/// Get/Set the maximum of X-Angle
		/// </summary>
		public float XMax
		{
			get { return mXMax; }

			set {
                // Any size change reallocates and zeroes all values.
                mXMax = value;
                // Create Table again
				CreateTable();
			}
		}
		/// <summary>
		/// Get/Set the maximum of Y-Angle
		/// </summary>
		public float YMax
		{
			get { return mYMax; }

			set {
				mYMax = value;
                // Create Table
				CreateTable();
			}
		}
		/// <summary>
		/// Get/Set the precision of X-Angle
		/// </summary>
		public float XIncrement
		{
			get { return mXIncrement; }
			set
			{
				mXIncrement = value;
				CreateTable();
			}
		}
		/// <summary>
		/// Get/Set the precision of Y-Angle
		/// </summary>
		public float YIncrement
		{
			get { return mYIncrement; }
			set
			{
				mYIncrement = value;
				CreateTable();
			}
		}
		#endregion
		#region Utility Methods
		/// <summary>
		/// Creates the table after size modification
		/// </summary>
		protected void CreateTable()
		{
			// Fractional ratios truncate, so angles close to the max wrap back to slot 0.
			mTable = new float[ ( int )( mXMax / mXIncrement ), ( int )( mYMax / mYIncrement )];
		}
		#endregion
		#region Get/Set Methods
        /// <summary>
        /// This definition allows getting and setting value on a specific point in the table.
        /// You can find it with angles or a specific index
        /// </summary>
        /// <param name="aXAngle">X-Angle of the searched value ( EssaysTable[ x, y ] )</param>
        /// <param name="aYAngle">Y-Angle of the searched value ( EssaysTable[ x, y ] )</param>
        /// <returns>The value corresponding to the angles</returns>
		public float this[float x, float y]
		{
			// Wraps positive angles, e.g. x=370 with step 10 over 360 gives row 1; negative angles
			// give a negative index and throw.
			get
			{
                // Return value at x and y
				return mTable[( int )( x / mXIncrement ) % ( int )(mXMax/mXIncrement), ( int )( y / mYIncrement ) % ( int )(mYMax/mYIncrement)];
			}
			set
			{
                // Set value at x and y
				mTable[( int )( x / mXIncrement ) % ( int )( mXMax / mXIncrement ), ( int )( y / mYIncrement ) % ( int )( mYMax / mYIncrement )] = value;
			}
		}		
		#endregion
	}
}
