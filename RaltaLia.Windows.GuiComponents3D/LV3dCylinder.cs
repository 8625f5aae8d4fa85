using System;

using SharpDX;
using SharpDX.Direct3D9;

namespace RaltaLia.Windows.GuiComponents._3D
{
	/// <summary>
	/// A Cylinder is formed by two ellipses joined by a body.
	/// </summary>
	public class LV3dCylinder: LV3dObject
	{
		#region Members

		/// <summary>
		/// Separate buffers for the two end ellipses and the body, so each end can be shown or
		/// hidden on its own.
		/// </summary>
		protected VertexBuffer mBufferE1 = null;
		protected VertexBuffer mBufferE2 = null;
		protected VertexBuffer mBufferC = null;
		// color
		protected System.Drawing.Color mColor = System.Drawing.Color.Black;
		// Ellipses
		protected Vector3 mCenter1 = new Vector3(0, 0, 0);
		/// <summary>
		/// Both axes define the ellipse plane; they are expected to be perpendicular, as the arrow
		/// supplies them.
		/// </summary>
		protected Vector3 mMajorAxis1 = new Vector3(0, 0, 0);
		protected Vector3 mMinorAxis1 = new Vector3(0, 0, 0);
		protected Vector3 mCenter2 = new Vector3(0, 0, 0);
		/// <summary>
		/// The second ellipse's axes default to zero and are not set by the arrow, which sets only
		/// the first ones.
		/// </summary>
		protected Vector3 mMajorAxis2 = new Vector3(0, 0, 0);
		protected Vector3 mMinorAxis2 = new Vector3(0, 0, 0);
		// Precision
		protected int mPrecision = 20;
		// Show Ellipses ?
		protected bool mShowCircle1 = true;
		protected bool mShowCircle2 = true;

		#endregion
		#region Builders

		/// <summary>
		/// Cylinders start with zero centres and axes; until callers set them, every ellipse
		/// collapses to a point.
		/// </summary>
		public LV3dCylinder( Device aDevice ): base( aDevice )
		{
		}

		/// <summary>
		/// Cylinder of the given color, as an arrow builds its tip.
		/// </summary>
		public LV3dCylinder( Device aDevice, System.Drawing.Color aColor ): base( aDevice )
		{
			mColor = aColor;
		}		
		#endregion
		#region Properties

		/// <summary>
		/// Determines if Ellipse 1 ( at end point ) is shown. For open cylinders
		/// ( arrow tips ) the first end is not shown, and secund one is shown.
		/// </summary>
		public bool ShowCircle1
		{
			// The two flags are kept here but nothing shown reads them.
			get { return mShowCircle1; }
			set { mShowCircle1 = value; }
		}
		/// <summary>
		/// Determines if Ellipse 2 ( at first point ) is shown. For open cylinders
		/// ( arrow tips ) the first end is not shown, and secund one is shown
		/// </summary>
		public bool ShowCircle2
		{
			get { return mShowCircle2; }
			set { mShowCircle2 = value; }
		}
		/// <summary>
		/// Determines the middle point of the first ellipse
		/// </summary>
		public Vector3 Center1
		{
			get { return mCenter1; }
			set { mCenter1 = value; }
		}
		/// <summary>
		/// Determines the minor axis of the first ellipse
		/// </summary>
		public Vector3 MinorAxis1
		{
			get { return mMinorAxis1; }
			set { mMinorAxis1 = value; }
		}
		/// <summary>
		/// Determines the major axis of the first ellipse
		/// </summary>
		public Vector3 MajorAxis1
		{
			get { return mMajorAxis1; }
			set { mMajorAxis1 = value; }
		}
		/// <summary>
		/// Determines the middle point of the second ellipse
		/// </summary>
		public Vector3 Center2
		{
			get { return mCenter2; }
			set { mCenter2 = value; }
		}
		/// <summary>
		/// Determines the minor axis of the second ellipse
		/// </summary>
		public Vector3 MinorAxis2
		{
			get { return mMinorAxis2; }
			set { mMinorAxis2 = value; }
		}
		/// <summary>
		/// Determines the major axis of the second ellipse
		/// </summary>
		public Vector3 MajorAxis2
		{
			get { return mMajorAxis2; }
			set { mMajorAxis2 = value; }
		}
		#endregion
		#region Drawing Methods
		/// <summary>
		/// Draws nothing and does not call the base, so inner objects and material are not applied
		/// for a cylinder.
		/// </summary>
		public override void Draw( Device aDevice, bool aLight )
		{
		}
		#endregion
		#region Utility Methods
		protected void OnCreateVertexBufferE1( object sender, EventArgs e ) { return; }
		protected void OnCreateVertexBufferE2( object sender, EventArgs e ) { return; }
		protected void OnCreateVertexBufferCyl( object sender, EventArgs e ) { return; }
		#endregion
	}
}
