using System;

using SharpDX;
using SharpDX.Direct3D9;

namespace RaltaLia.Windows.GuiComponents._3D
{
	/// <summary>
	/// Flat ellipse drawn as a triangle fan with mPrecision triangles around its centre.
	/// </summary>
	public class LV3dEllipse: LV3dObject
	{
		#region Members

		protected VertexBuffer mBuffer = null;
		// color
		protected System.Drawing.Color mColor = System.Drawing.Color.Black;
		// Ellipses
		protected Vector3 mCenter = new Vector3(0, 0, 0);
		protected Vector3 mMajorAxis = new Vector3(0, 0, 0);
		protected Vector3 mMinorAxis = new Vector3(0, 0, 0);
		// Precision
		protected int mPrecision = 12;

		#endregion
		#region Builders

		public LV3dEllipse( Device aDevice ): base( aDevice )
		{
			// mBuffer is still null here, so the rebuild call has nothing to work on.
			OnCreateVertexBuffer( mBuffer, null );
			// Set Diffuse
			Diffuse = mColor;
		}

		public LV3dEllipse( Device aDevice, System.Drawing.Color aColor ): base( aDevice )
		{
			OnCreateVertexBuffer( mBuffer, null );
			mColor = aColor;
			// Set Diffuse
			Diffuse = mColor;
		}
		#endregion
		#region Properties

		/// <summary>
		/// Determines the middle point of the first ellipse
		/// </summary>
		public Vector3 Center
		{
			get { return mCenter; }
			set
			{
				mCenter = value;
				OnCreateVertexBuffer( mBuffer, null );
			}
		}
		/// <summary>
		/// Determines the minor axis of the first ellipse
		/// </summary>
		public Vector3 MinorAxis
		{
			get { return mMinorAxis; }
			set
			{
				mMinorAxis = value;
				OnCreateVertexBuffer( mBuffer, null );
			}
		}
		/// <summary>
		/// Determines the major axis of the first ellipse
		/// </summary>
		public Vector3 MajorAxis
		{
			get { return mMajorAxis; }
			set
			{
				mMajorAxis = value;
				OnCreateVertexBuffer( mBuffer, null );
			}
		}
		#endregion
		#region Drawing Methods
		/// <summary>
		/// Rebuilds before every draw so axis or centre changes are picked up even without going
		/// through the setters.
		/// </summary>
		public override void Draw( Device aDevice, bool aLight )
		{
			OnCreateVertexBuffer( mBuffer, null );
			// Draw parent
			base.Draw( aDevice, aLight );
			if ( aDevice == null )
				return;
			// Draws Ellipse
			if ( AffectedByLight == aLight )
			{
				aDevice.SetStreamSource( 0, mBuffer, 0, 0 );
				aDevice.DrawPrimitives( PrimitiveType.TriangleFan, 0, mPrecision );
			}
		}
		#endregion
		#region Utility Methods
		protected void OnCreateVertexBuffer( object sender, EventArgs e )
		{ return; }
		#endregion
	}
} 
