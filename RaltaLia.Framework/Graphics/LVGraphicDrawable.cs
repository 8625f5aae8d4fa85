using System;
using System.Drawing;

namespace RaltaLia.Windows.Forms
{
	/// <summary>
	/// Area of an LVGraphicPanel a drawable goes to (centre, or the border under or left of it), and
	/// the direction of a linear axis.
	/// </summary>
	public enum Orientation
	{
		Center, XAxis, YAxis, O_CENTER = Center
	}

	/// <summary>
	/// Direction in which angles grow on a polar axis.
	/// </summary>
	public enum LVRotationDir
	{
		CW, CCW
	}

	public delegate void ObjectClick(object sender, int x, int y, LVGraphicDrawable[] obj);
	public delegate void ObjectMove(object sender, int x, int y);
	public delegate void ObjectMouseUp();

	/// <summary>
	/// Something an LVGraphicPanel draws in one of its areas.
	/// </summary>
	public abstract class LVGraphicDrawable
	{
		protected static readonly Font mFont = new Font(FontFamily.GenericSansSerif, 8f);

		/// <summary>
		/// Area given by the panel, in panel pixels.
		/// </summary>
		internal Rectangle mBounds;

		public Color ItemColor { get; set; } = Color.White;
		public float LineWidth { get; set; } = 1f;
		public bool DoDraw { get; set; } = true;
		public int MajorId { get; set; } = -1;
		public int MinorId { get; set; } = -1;

		internal abstract void Draw(Graphics g);
	}
}
