using System;

using SharpDX;
using SharpDX.Direct3D9;

namespace RaltaLia.Windows.GuiComponents._3D
{
	/// <summary>
	/// Closed surface whose radius at each (theta, phi) comes from a spheric table, in degrees.
	/// </summary>
	public class LV3dPolarClosedSurface: LV3dObject
	{
		protected LVSphericTable mSphericTable;
		protected VertexBuffer mBuffer;
		protected bool mWired;
		/// <summary>
		/// Resolution is a step count; the step in degrees is angle/resolution, e.g. 360/36 = 10.
		/// </summary>
		protected float mThetaResolution = 36;
		protected float mPhiResolution = 36;
		protected float mThetaAngle = 360;
		protected float mPhiAngle = 360;
		protected System.Drawing.Color mColor = System.Drawing.Color.FromArgb( 255, 0, 255 );
		#region Constructors

		public LV3dPolarClosedSurface( Device aDevice )
			: base( aDevice )
		{
			// The table must exist before the buffer and SetValue, which index it.
			CreateTable();
			CreateBuffer();
			Diffuse = mColor;
		}

		#endregion
		#region Properties
		/// <summary>
		/// Write-only; replacing the table does not change the angle or resolution fields.
		/// </summary>
		public LVSphericTable SphericTable
		{
			set
			{
				mSphericTable = value;
				CreateBuffer();
			}
		}
		public System.Drawing.Color Color
		{
			get { return mColor; }
			set
			{
				mColor = value;
				CreateBuffer();
			}
		}
		public float ThetaResolution
		{
			get { return mThetaResolution; }
			set
			{
				mThetaResolution = value;
				CreateBuffer();
			}
		}
		public float PhiResolution
		{
			get { return mPhiResolution; }
			set
			{
				mPhiResolution = value;
				CreateBuffer();
			}
		}
		public float ThetaAngle
		{
			get { return mThetaAngle; }
			set
			{
				mThetaAngle = value;
				CreateBuffer();
			}
		}
		public float PhiAngle
		{
			get { return mPhiAngle; }
			set
			{
				mPhiAngle = value;
				CreateBuffer();
			}
		}
		public bool Wired
		{
			get { return mWired; }
			set
			{
				mWired = value;
				CreateBuffer();
			}
		}
		/// <summary>
		/// Determines the value at specific theta and phi
		/// </summary>
		/// <param name="aTheta">Angle at he horizontal plan</param>
		/// <param name="aPhi">Angle at the vertical plan</param>
		/// <param name="aValue">Value to set</param>
		/// <returns>True if value is set</returns>
		public bool SetValue( float aTheta, float aPhi, float aValue )
		{
			try
			{
				// The table indexer throws on bad indices, such as a zero increment or a null
				// table, so false means nothing was stored.
				mSphericTable[aTheta, aPhi] = aValue;
			}
			catch
			{
				return false;
			}
			return true;
		}
		#endregion
		#region Buffer management
		public void UpdateValues()
		{
			CreateBuffer();
		}
		protected void CreateBuffer()
		{
			// mBuffer is disposed but not cleared, so a later Lock would reach a disposed buffer.
			if ( mBuffer != null )
				mBuffer.Dispose();
			OnCreateVertexBuffer( mBuffer, null );
		}
		protected void CreateTable()
		{
			// The phi increment and loop both divide by mThetaResolution, not mPhiResolution; they
			// agree only while both stay 36.
			mSphericTable = new LVSphericTable( mThetaAngle, mPhiAngle, ( mThetaAngle / mThetaResolution ), ( mPhiAngle / mThetaResolution ) );
			// The int cast truncates the step, e.g. 360/36 = 10; a step below 1 becomes 0 and the
			// loop never ends.
			for ( int theta = 0; theta < mThetaAngle; theta += ( int )( mThetaAngle / mThetaResolution ) )
				for ( int phi = 0; phi < mPhiAngle; phi += ( int )( mPhiAngle / mThetaResolution ) )
					mSphericTable[theta, phi] = 0;
		}
		/// <summary>
		/// Locks and unlocks the vertex buffer where points are stored
		/// </summary>
		/// <param name="sender">VertexBuffer where points are stored</param>
		/// <param name="e"></param>
		protected void OnCreateVertexBuffer( object sender, EventArgs e )
		{
			// Null is passed until a buffer is created, and then nothing is done.
			VertexBuffer stm = ( SharpDX.Direct3D9.VertexBuffer )sender;
			if ( stm == null )
				return;
			// Lock then Unlock writes no data; vertices keep whatever the buffer held.
			stm.Lock( 0, 0, SharpDX.Direct3D9.LockFlags.NoDirtyUpdate );
			stm.Unlock();
		}
		#endregion
		#region Drawing method
		public override void Draw( Device aDevice, bool aLight )
		{
			// Create/Update Buffer
			OnCreateVertexBuffer( mBuffer, null );
			// Draw parent
			base.Draw( aDevice, aLight );
			if ( aDevice == null )
				return;

			// Binds the stream only in the matching light pass; no primitive is drawn here.
			if ( AffectedByLight == aLight )
			{
				aDevice.SetStreamSource( 0, mBuffer, 0, 0 );
			}
		}		
		#endregion
		#region Utilities
		/// <summary>
		/// Converted polar coordinates to Cartesian-X
		/// </summary>
		/// <param name="aRadix"></param>
		/// <param name="aTheta"></param>
		/// <returns></returns>
		protected float GetXFromPolar( float aRadius, float aTheta, float aPhi )
		{
			// X = Radix * cos(Theta) * cos(Phi)
			return ( float )( aRadius *
							System.Math.Cos( System.Math.PI * aTheta / 180 ) *
							System.Math.Cos( System.Math.PI * aPhi / 180 ) );
		}
		/// <summary>
		/// Converted polar coordinates to Cartesian-Y
		/// </summary>
		/// <param name="aRadix"></param>
		/// <param name="aTheta"></param>
		/// <returns></returns>
		protected float GetYFromPolar( float aRadius, float aTheta, float aPhi )
		{
			// Y = Radix * sin( Theta )
			return ( float )( aRadius *
							System.Math.Sin( System.Math.PI * aTheta / 180 ) );
		}
		/// <summary>
		/// Converted polar coordinates to Cartesian-Z
		/// </summary>
		/// <param name="aRadix"></param>
		/// <param name="aTheta"></param>
		/// <returns></returns>
		protected float GetZFromPolar( float aRadius, float aTheta, float aPhi )
		{
			// Z = Radix * cos( Theta ) * sin(Phi)
			return ( float )( aRadius *
							System.Math.Cos( System.Math.PI * aTheta / 180 ) *
							System.Math.Sin( System.Math.PI * aPhi / 180 ) );
		}

		// Convert fomr Polar to Points
		public Vector3 GetPointFromPolar( float aRadius, float aTheta, float aPhi )
		{
		    // Theta is measured from the XZ plane and phi around Y; theta 90 gives (0, r, 0)
		    // whatever phi is.
		    return new Vector3(GetXFromPolar( aRadius, aTheta, aPhi ), GetYFromPolar( aRadius, aTheta, aPhi ), GetZFromPolar( aRadius, aTheta, aPhi));
		}
		#endregion
	}
}
