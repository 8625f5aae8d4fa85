using System;

using SharpDX;
using SharpDX.Direct3D9;

namespace RaltaLia.Windows.GuiComponents._3D
{
	/// <summary>
	/// Single segment between Point1 and Point2, drawn as one LineList primitive.
	/// </summary>
	public class LV3dLine: LV3dObject
	{
		#region Members

		protected VertexBuffer mBuffer = null;
		protected System.Drawing.Color mColor = System.Drawing.Color.Black;
		protected Vector3 mPoint1 = new Vector3( 0, 0, 0 );
		protected Vector3 mPoint2 = new Vector3( 0, 0, 0 );

		#endregion
		#region Builders
		
		/// <summary>
		/// Default builder. Creates a black line with both points at the origin.
		/// </summary>
		/// <param name="aDevice"></param>
		public LV3dLine( Device aDevice ): base( aDevice )
		{
			// Create VertexBuffer
			OnCreateVertexBuffer( mBuffer, null );
			// Repeats what the base constructor already stored.
			mDevice = aDevice;
		}
		/// <summary>
		/// Builder that specify the color of the line. Both points are still
		/// at the origin.
		/// </summary>
		/// <param name="aDevice"></param>
		/// <param name="aColor"></param>
		public LV3dLine( Device aDevice, System.Drawing.Color aColor ): base( aDevice )
		{
			// Create VertexBuffer
			OnCreateVertexBuffer( mBuffer, null );
			mDevice = aDevice;
			mColor = aColor;
			// Set Diffuse
			Diffuse = mColor;
		}
		/// <summary>
		/// Builder that specify Color, and Start, End points
		/// </summary>
		/// <param name="aDevice"></param>
		/// <param name="aColor"></param>
		/// <param name="aP1"></param>
		/// <param name="aP2"></param>
		public LV3dLine( Device aDevice, System.Drawing.Color aColor, Vector3 aP1, Vector3 aP2 ): base( aDevice )
		{
			// Create VertexBuffer
			OnCreateVertexBuffer( mBuffer, null );
			mDevice = aDevice;
			mPoint1 = aP1;
			mPoint2 = aP2;
			mColor = aColor;
			// Set Diffuse
			Diffuse = mColor;
		}
		#endregion
		#region Properties
		
		public Vector3 Point1
		{
			get { return mPoint1; }
			set
			{
				// Every point change asks for a rebuild so the buffer stays in step with the
				// endpoints.
				mPoint1 = value;
				// Re-Create VertexBuffer
				OnCreateVertexBuffer( mBuffer, null );
			}
		}
		public Vector3 Point2
		{
			get { return mPoint2; }
			set
			{
				mPoint2 = value;
				// Re-Create VertexBuffer
				OnCreateVertexBuffer( mBuffer, null );
			}
		}
		#endregion
		#region Drawing Methods
		/// <summary>
		/// Base draw runs first so the material and inner objects, such as an arrow tip, are
		/// handled before the line itself.
		/// </summary>
		public override void Draw( Device aDevice, bool aLight )
		{
			// Create VertexBuffer
			OnCreateVertexBuffer( mBuffer, null );

			// Draw parent
			base.Draw( aDevice, aLight );
			if ( aDevice == null )
				return;
			// Draw line
			if ( AffectedByLight == aLight )
			{
				aDevice.SetStreamSource( 0, mBuffer, 0, 0 );
				aDevice.DrawPrimitives( PrimitiveType.LineList, 0, 1 );
			}
		}
		#endregion
		#region Utility Methods

		/// <summary>
		/// Method called when the VertexBuffer must be created
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void OnCreateVertexBuffer( object sender, EventArgs e )
		{
		}		
		#endregion
	}
}
