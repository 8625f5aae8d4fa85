using System.Collections.Generic;

using SharpDX;
using SharpDX.Direct3D9;

namespace RaltaLia.Windows.GuiComponents._3D
{
	/// <summary>
	/// Arrow drawn as a line whose tip is a cylinder held in the inherited inner object list, so
	/// drawing and light settings reach the tip through the base class.
	/// </summary>
	public class LV3dArrow: LV3dLine
	{
		#region Members
		protected LV3dCylinder mCylinder = null;
		protected float mArrowLength = 0.1f;
		protected float mArrowWidth = 0.02f;
		#endregion
		#region Builder

		/// <summary>
		/// Default builder. Creates a black arrow not affected by light.
		/// </summary>
		/// <param name="aDevice"></param>
		public LV3dArrow( Device aDevice ): base( aDevice )
		{
			// An Arrow is not affected by light
			AffectedByLight = false;
			// Create Cylinder
			CreateCylinder();
		}
		/// <summary>
		/// Builder with color given.
		/// </summary>
		/// <param name="aDevice"></param>
		/// <param name="aColor">The Color wanted for the arrow</param>
		public LV3dArrow( Device aDevice, System.Drawing.Color aColor ): base( aDevice, aColor )
		{
			// The Color is in "Main Attributs" modification
			mColor = aColor;
			// Create Cylinder
			CreateCylinder();
		}
		/// <summary>
		/// Builder. Creates an arrow of the given color between Point1 and Point2.
		/// </summary>
		/// <param name="aDevice"></param>
		/// <param name="aColor">The Color wanted for the arrow</param>
		/// <param name="aP1">The beginning point of the arrow ( the opposite point of the tip )</param>
		/// <param name="aP2">The end point of the arrow ( the tip )</param>
		public LV3dArrow( Device aDevice, System.Drawing.Color aColor, Vector3 aP1, Vector3 aP2 ): base( aDevice, aColor, aP1, aP2 )
		{
			// Points are in "Main Attributes" modification
			mPoint1 = aP1;
			// The base constructor has already assigned these; the points must be set before
			// CreateCylinder, which reads Point1 and Point2.
			mPoint2 = aP2;
			// The Color is in "Main Attributes" modification
			mColor = aColor;
			// Create Cylinder
			CreateCylinder();
		}
		#endregion
		#region Properties

		/// <summary>
		/// Width of the arrow ( radius of the base of the cylinder that forms the arrow )
		/// </summary>
		public float ArrowWidth
		{
			// Setting width or length rebuilds the tip from the current Point1/Point2, removing
			// the previous cylinder from the inner list first so only one tip exists.
			get { return mArrowWidth; }
			set
			{
				mArrowWidth = value;
				// Re-Create the Cylinder
				CreateCylinder();
			}
		}
		/// <summary>
		/// The Length of the arrow ( length of the cylinder part ).
		/// </summary>
		public float ArrowLength
		{
			get { return mArrowLength; }
			set
			{
				mArrowLength = value;
				// Re-Create the Cylinder
				CreateCylinder();
			}
		}
		#endregion
		#region Utility Methods
		/// <summary>
		/// This Method will re-create the cylinder ( replace old with new )
		/// after width or length changing
		/// </summary>
		protected void CreateCylinder()
		{
			// Get Unit Vector for P2-P1
			Vector3 v = Point2 - Point1;
			// Normalises P2-P1; if both points coincide the length is zero and every component
			// becomes NaN, so the NaN checks below all fail and n falls to the zero vector.
			v *= 1 / v.Length();
			// Get a normal vector for these two vectors
			Vector3 n, n2;
			// Picks any vector perpendicular to v, since its dot product with v is zero. Example:
			// v=(0.6,0.8,0) gives n=(1,-0.75,0), and 0.6-0.6=0.
			if( v.X != 0 && v.Y != 0 )
				n = new Vector3( 1, -v.X / v.Y, 0 );
			else if( v.X != 0 && v.Z != 0 )
				n = new Vector3( -v.Z / v.X, 0, 1 );
			else if( v.Y != 0 && v.Z != 0 )
				n = new Vector3( 0, -v.Z / v.Y, 1 );
			else if( v.X != 0 )
				n = new Vector3( 0, 1, 0 );
			else if( v.Y != 0 )
				n = new Vector3( 0, 0, 1 );
			else if( v.Z != 0 )
				n = new Vector3( 1, 1, 0 );
			else
				n = new Vector3( 0, 0, 0 );	// Error !!!
			//Make it of the right length ( ArrowWidth )
			n = n * mArrowWidth * ( 1 / n.Length() );
			// The second one
			n2 = Vector3.Cross( v, n );
			// Cross of unit v with n is already perpendicular to both, so the pair spans the tip's
			// cross-section, each scaled to ArrowWidth.
			n2 = n2 * mArrowWidth * ( 1 / n2.Length() );
			// Remove the previous cylinder
			if( mCylinder != null )
				m3dObjectList.Remove( mCylinder );
			// Now, fill the cylinder params
			mCylinder = new LV3dCylinder( mDevice, mColor );
			// The tip starts at Point2 and extends ArrowLength further along v, so the arrow's
			// total reach is |P2-P1| + ArrowLength.
			mCylinder.Center1 = Point2;
			mCylinder.Center2 = Point2 + ( v * mArrowLength );
			mCylinder.MajorAxis1 = n;
			mCylinder.MinorAxis1 = n2;
			// Add cylinder to list
			m3dObjectList.Add( mCylinder );
		}
		#endregion
	}
}
