using System;

using SharpDX;
using SharpDX.Direct3D9;

namespace RaltaLia.Windows.GuiComponents._3D
{
	/// <summary>
	/// Flat polar surface in one of the LV3dPlan planes, radius per angle from a circular table.
	/// </summary>
	public class LV3dPolarPlanSurface: LV3dObject
	{
		#region Members

		/// <summary>
		/// Defaults to the first LV3dPlan member until set.
		/// </summary>
		protected LV3dPlan mPlan;

		protected LVCircularTable			mCircularTable;

		protected SharpDX.Direct3D9.VertexBuffer  mBuffer;
		protected SharpDX.Direct3D9.VertexBuffer  mBorderBuffer;
        
		protected bool mShowBorder = false;

        // Surface
        
		protected float mThetaResolution = 36;
		protected float mThetaAngle = 360;
		protected System.Drawing.Color mColor = System.Drawing.Color.FromArgb(255, 0, 255);
		protected bool mShowSurface = true;

		// Border
		protected System.Drawing.Color mBorderColor = System.Drawing.Color.Black;
		protected bool mBorderAffectedByLight = true;

		#endregion
		#region Constructors
		public LV3dPolarPlanSurface( Device aDevice ) : base( aDevice )
		{
			CreateTable();
			CreateBuffer();
			Diffuse = mColor;
		}
		#endregion
		#region Properties
		public System.Drawing.Color  Color
		{
			get { return mColor; }

			set
			{
				mColor = value;

				CreateBuffer();
			}
		}
		public System.Drawing.Color BorderColor
		{
			get { return mBorderColor; }

			set
			{
				mBorderColor = value;

				CreateBuffer();
			}
		}
		/// <summary>
		/// Determines the visibility of the planar surface's border
		/// </summary>
		public bool ShowBorder
		{
			// Visibility flags do not rebuild any buffer.
			get { return mShowBorder; }
			set { mShowBorder = value; }
		}
		/// <summary>
		/// Determines the visibility of the planar surface
		/// </summary>
		public bool  ShowSurface
		{
			get { return mShowSurface; }
			set { mShowSurface = value; }
		}
		/// <summary>
		/// Determines the plan of the surface
		/// </summary>
		public LV3dPlan Plan
		{
			get { return mPlan; }

			set
			{
				mPlan = value;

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

		public float ThetaAngle
		{
			get { return mThetaAngle; }

			set
			{
				mThetaAngle = value;

				CreateBuffer();
			}
		}
		/// <summary>
		/// Determines if surface's border is affected by light
		/// </summary>
		public bool BorderAffectedByLight
		{
			get { return mBorderAffectedByLight; }
			set { mBorderAffectedByLight = value; }
		}

		#region Value management

		/// <summary>
		/// Determines the value at specific theta
		/// </summary>
		/// <param name="aTheta">Angle at plan</param>
		/// <param name="aValue">Value to set</param>
		/// <returns>True if value is set</returns>
		public bool SetValue(float aTheta, float aValue)
		{
			try{
				// A zero-length table throws inside the indexer's modulo, which returns false
				// here.
				mCircularTable[aTheta] = aValue;
			}
			catch{
				return false;
			}			

			return true;
		}
		/// <summary>
		/// Sets the whole table while defining theta resolution and angle too
		/// </summary>
		public LVCircularTable Table
		{
			set{
				mCircularTable = value;
				// Derives a step count from the table, e.g. Max 360 and Increment 10 give 36, so
				// angle/resolution gives back the table's increment.
				mThetaResolution = mCircularTable.Max/mCircularTable.Increment;
				// A null value throws here, before the buffer is rebuilt.
				mThetaAngle = mCircularTable.Max;
				CreateBuffer();
			}
		}
		public void UpdateValues()
		{
			CreateBuffer();
		}

		#endregion
		#endregion
		#region Buffer creation
		/// <summary>
		/// Currently empty, so every setter that calls it stores its value and changes nothing
		/// drawn.
		/// </summary>
		protected void CreateBuffer()
		{
		}

		protected void CreateTable()
		{
			// Increment is angle/resolution, e.g. 360/36 = 10 degrees, giving 36 slots.
			mCircularTable = new LVCircularTable( mThetaAngle, (mThetaAngle / mThetaResolution));
			
			// Writes every slot at whole-degree steps; a step below 1 truncates to 0 and never
			// ends.
			for ( int theta = 0; theta < mThetaAngle; theta += ( int )( mThetaAngle / mThetaResolution ) )
			    mCircularTable[theta] = 0;
                
		}
		#endregion
		#region Buffer filling
		/// <summary>
		/// Locks and unlocks the vertex buffer where points are stored
		/// </summary>
		/// <param name="sender">Vertex Buffer where points are stored</param>
		/// <param name="e"></param>
		protected void OnCreateVertexBuffer( object sender, System.EventArgs e )
		{
			// Get Buffer
			VertexBuffer buffer = (VertexBuffer)sender;
			if ( buffer == null )
				return;
			// Lock Buffer
			buffer.Lock( 0, 0, LockFlags.NoDirtyUpdate );

			buffer.Unlock();
		}

		protected void OnCreateBorderVertexBuffer( object sender, System.EventArgs e )
		{
		}
		#endregion
		#region Drawing

		/// <summary>
		/// Draws only inner objects; no surface or border primitive is issued.
		/// </summary>
		public override void Draw( Device aDevice, bool aLight )
		{
			// Create/Update Surface Buffer
			OnCreateVertexBuffer( mBuffer, null );
			// Create/Update border buffer
			OnCreateBorderVertexBuffer( mBorderBuffer, null );
			// Draw parent
			base.Draw( aDevice, aLight );
		}
		#endregion
		#region Utilities
		/// <summary>
		/// Converted polar coordinates to Cartesian-X
		/// </summary>
		/// <param name="aRadix"></param>
		/// <param name="aTheta"></param>
		/// <returns></returns>
		protected float GetXFromPolar( float aRadius, float aTheta )
		{
			float val = 0;

			// The plane's two axes get cos and sin; the third stays 0, so points lie in the plane.
			switch ( mPlan )
			{
					// X = Radix*Cos(Theta)
				case LV3dPlan.XY: val = ( float )( aRadius * System.Math.Cos( System.Math.PI * aTheta / 180 ) ); break;
				// False
				case LV3dPlan.YZ: val = 0; break;
					// X = Radix*Cos(Theta)
				case LV3dPlan.XZ: val = ( float )( aRadius * System.Math.Cos( System.Math.PI * aTheta / 180 ) ); break;
					// False
				default: val = 0; break;
			}
			return val;
		}
		/// <summary>
		/// Converted polar coordinates to Cartesian-Y
		/// </summary>
		/// <param name="aRadix"></param>
		/// <param name="aTheta"></param>
		/// <returns></returns>
		protected float GetYFromPolar( float aRadius, float aTheta )
		{
			float val = 0;

			switch ( mPlan )
			{
					// Y = Radix*Sin(Theta)
				case LV3dPlan.XY: val = ( float )( aRadius * System.Math.Sin( System.Math.PI * aTheta / 180 ) ); break;
					// Y = Radix*Cos(Theta)
				case LV3dPlan.YZ: val = ( float )( aRadius * System.Math.Cos( System.Math.PI * aTheta / 180 ) ); break;
					// Y = False
				case LV3dPlan.XZ: val = 0; break;
					// Z = False
				default: val = 0; break;
			}

			return val;
		}
		/// <summary>
		/// Converted polar coordinates to Cartesian-Z
		/// </summary>
		/// <param name="aRadix"></param>
		/// <param name="aTheta"></param>
		/// <returns></returns>
		protected float GetZFromPolar( float aRadius, float aTheta )
		{
			float val = 0;

			switch ( mPlan )
			{
					//Z = False
				case LV3dPlan.XY: val = 0; break;
					// Z = Sin(Theta)
				case LV3dPlan.YZ: val = ( float )( aRadius * System.Math.Sin( System.Math.PI * aTheta / 180 ) ); break;
					// Z = Sin(Theta)
				case LV3dPlan.XZ: val = ( float )( aRadius * System.Math.Sin( System.Math.PI * aTheta / 180 ) ); break;
					// Z = False
				default: val = 0; break;
			}

			return val;
		}
		/// <summary>
		/// Converts polar coordinates to polar XYZ
		/// </summary>
		/// <param name="aRadius"></param>
		/// <param name="aTheta"></param>
		/// <returns></returns>
		public Vector3 GetPointFromPolar( float aRadius, float aTheta )
		{
		    return new Vector3( GetXFromPolar( aRadius, aTheta ), GetYFromPolar( aRadius, aTheta ), GetZFromPolar( aRadius, aTheta ) );
		}
		#endregion
	}
}
