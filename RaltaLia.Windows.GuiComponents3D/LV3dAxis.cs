using SharpDX;
using SharpDX.Direct3D9;

namespace RaltaLia.Windows.GuiComponents._3D
{
	/// <summary>
	/// Groups three arrows as inner objects, so setting AffectedByLight or drawing the axis reaches
	/// all three.
	/// </summary>
	public class LV3dAxis: LV3dObject
	{
		#region Members

		protected LV3dArrow mXAxis = null;
		protected LV3dArrow mYAxis = null;
		protected LV3dArrow mZAxis = null;

		#endregion
		#region Builders
		
		/// <summary>
		/// Default builder. Creates black axis from -1 to 1 in XYZ directions.
		/// Axis are arrows not affected by the light
		/// </summary>
		/// <param name="aDevice"></param>
		public LV3dAxis( Device aDevice ): base( aDevice )
		{
			// Each arrow is built from -L to +L, placing its tip beyond +L on X and Y.
			mXAxis = new LV3dArrow( aDevice, System.Drawing.Color.Black, new Vector3( -1, 0, 0 ), new Vector3( 1, 0, 0 ) );
			mXAxis.AffectedByLight = false;
			mYAxis = new LV3dArrow( aDevice, System.Drawing.Color.Black, new Vector3( 0, -1, 0 ), new Vector3( 0, 1, 0 ) );
			mYAxis.AffectedByLight = false;
			// Z runs from +L to -L, so its tip sits on the negative Z side, unlike X and Y.
			mZAxis = new LV3dArrow( aDevice, System.Drawing.Color.Black, new Vector3( 0, 0, 1 ), new Vector3( 0, 0, -1 ) );
			mZAxis.AffectedByLight = false;
			// Add to list
			m3dObjectList.Add( mXAxis );
			m3dObjectList.Add( mYAxis );
			m3dObjectList.Add( mZAxis );
		}
		/// <summary>
		/// Builder with specified axis length. All Axis are black.
		/// </summary>
		/// <param name="aDevice"></param>
		/// <param name="aAxisLenth">Axis length</param>
		public LV3dAxis( Device aDevice, float aAxisLenth ): base( aDevice )
		{
			// A negative aAxisLenth swaps the ends of each arrow and so flips the direction of its
			// tip.
			mXAxis = new LV3dArrow( aDevice, System.Drawing.Color.Black, new Vector3( -aAxisLenth, 0, 0 ), new Vector3( aAxisLenth, 0, 0 ) );
			mXAxis.AffectedByLight = false;
			mYAxis = new LV3dArrow( aDevice, System.Drawing.Color.Black, new Vector3( 0, -aAxisLenth, 0 ), new Vector3( 0, aAxisLenth, 0 ) );
			mYAxis.AffectedByLight = false;
			mZAxis = new LV3dArrow( aDevice, System.Drawing.Color.Black, new Vector3( 0, 0, aAxisLenth ), new Vector3( 0, 0, -aAxisLenth ) );
			mZAxis.AffectedByLight = false;
			// Add to list
			m3dObjectList.Add( mXAxis );
			m3dObjectList.Add( mYAxis );
			m3dObjectList.Add( mZAxis );
		}
		/// <summary>
		/// Builder with specified axis length and axis color.
		/// </summary>
		/// <param name="aDevice"></param>
		/// <param name="aAxisLenth">Axis length</param>
		/// <param name="aXAxisColor">X Axis color</param>
		/// <param name="aYAxisColor">Y Axis color</param>
		/// <param name="aZAxisColor">Z Axis color</param>
		public LV3dAxis( Device aDevice, float aAxisLenth, System.Drawing.Color aXAxisColor, System.Drawing.Color aYAxisColor, System.Drawing.Color aZAxisColor ): base( aDevice )
		{
			mXAxis = new LV3dArrow( aDevice, aXAxisColor, new Vector3( -aAxisLenth, 0, 0 ), new Vector3( aAxisLenth, 0, 0 ) );
			mXAxis.AffectedByLight = false;
			mYAxis = new LV3dArrow( aDevice, aYAxisColor, new Vector3( 0, -aAxisLenth, 0 ), new Vector3( 0, aAxisLenth, 0 ) );
			mYAxis.AffectedByLight = false;
			mZAxis = new LV3dArrow( aDevice, aZAxisColor, new Vector3( 0, 0, aAxisLenth ), new Vector3( 0, 0, -aAxisLenth ) );
			mZAxis.AffectedByLight = false;
			// Add to list
			m3dObjectList.Add( mXAxis );
			m3dObjectList.Add( mYAxis );
			m3dObjectList.Add( mZAxis );
		}
		#endregion
		#region Properties

		/// <summary>
		/// Setters put the new arrow in the old one's place in the inner list, so the new one is
		/// drawn and lit instead.
		/// </summary>
		public LV3dArrow AxisX
		{
			get { return mXAxis; }
			set { m3dObjectList[m3dObjectList.IndexOf( mXAxis )] = value; mXAxis = value; }
		}
		public LV3dArrow AxisY
		{
			get { return mYAxis; }
			set { m3dObjectList[m3dObjectList.IndexOf( mYAxis )] = value; mYAxis = value; }
		}
		public LV3dArrow AxisZ
		{
			get { return mZAxis; }
			set { m3dObjectList[m3dObjectList.IndexOf( mZAxis )] = value; mZAxis = value; }
		}
		#endregion
	}
}
