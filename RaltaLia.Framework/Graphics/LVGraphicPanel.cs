/*
 * Splits the control into a centre rectangle and four border strips, paints each strip in its
 * colour and then draws the drawables registered for the centre, south and west areas, each
 * clipped to its area. Every drawable carries its area in mBounds. PlaceDrawables recomputes
 * mBounds from GetArea whenever the size or a border width changes, and DrawAll clips with that
 * same GetArea, so the two stay in step. The mouse handlers share mDragging: a press inside the
 * centre starts a drag, and moves are reported until the button is released.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace RaltaLia.Windows.Forms
{
	/// <summary>
	/// Graphic area: a centre panel framed by north, south, east and west border panels of their own
	/// widths and colours. Drawables are drawn in the panel they were added to, in adding order; the
	/// x axis goes to the south panel, the y axis to the west one. Mouse down, drag and release in the
	/// centre panel are reported with the centre panel's drawables.
	/// </summary>
	public class LVGraphicPanel : Control
	{
		/// <summary>
		/// Indexed by (int)Orientation: Center 0, XAxis 1 for the south panel, YAxis 2 for the west
		/// panel; the north and east panels hold no drawables. The array is also the lock for all
		/// three lists.
		/// </summary>
		private ArrayList[] mDrawables = { new ArrayList(), new ArrayList(), new ArrayList() };
		private Color mMainColor = Color.Black, mNorthColor = Color.Black, mSouthColor = Color.Black, mEastColor = Color.Black, mWestColor = Color.Black;
		private int mNorthWidth, mSouthWidth, mEastWidth, mWestWidth;
		/// <summary>
		/// Set only by a press inside the centre panel, so a move or release after it is reported
		/// even outside the centre.
		/// </summary>
		private bool mDragging;

		public event ObjectClick CenterPanelObjMouseDown;
		public event ObjectMove CenterPanelObjMove;
		public event ObjectMouseUp CenterPanelObjMouseUp;

		public LVGraphicPanel()
		{
			SetStyle(ControlStyles.Selectable | ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
		}

		public Color MainPanelcolor { get { return mMainColor; } set { mMainColor = value; Invalidate(); } }
		public Color NorthPanelcolor { get { return mNorthColor; } set { mNorthColor = value; Invalidate(); } }
		public Color SouthPanelcolor { get { return mSouthColor; } set { mSouthColor = value; Invalidate(); } }
		public Color EastPanelcolor { get { return mEastColor; } set { mEastColor = value; Invalidate(); } }
		public Color WestPanelcolor { get { return mWestColor; } set { mWestColor = value; Invalidate(); } }
		/// <summary>
		/// Every area depends on the border widths, so each width change re-places the drawables.
		/// </summary>
		public int NorthPanelWidth { get { return mNorthWidth; } set { mNorthWidth = value; PlaceDrawables(); } }
		public int SouthPanelWidth { get { return mSouthWidth; } set { mSouthWidth = value; PlaceDrawables(); } }
		public int EastPanelWidth { get { return mEastWidth; } set { mEastWidth = value; PlaceDrawables(); } }
		public int WestPanelWidth { get { return mWestWidth; } set { mWestWidth = value; PlaceDrawables(); } }
		public int ScalePanel { get; set; } = 1;
		public bool ScrollablePanel { get; set; }
		public bool SelectableCurve { get; set; }

		public void AddDrawableToPanel(LVGraphicDrawable aDrawable, Orientation aPanel)
		{
			lock (mDrawables) mDrawables[(int)aPanel].Add(aDrawable);
			// A drawable takes its area once here; later size or width changes reach it through
			// PlaceDrawables.
			aDrawable.mBounds = GetArea(aPanel);
			Invalidate();
		}

		/// <summary>
		/// Removes every drawable of the given type from the panel.
		/// </summary>
		public void RemoveDrawableFromPanel(Type aType, Orientation aPanel)
		{
			ArrayList list = mDrawables[(int)aPanel];
			// Walks backwards so that RemoveAt does not shift items not yet checked; derived types
			// match too.
			lock (mDrawables)
				for (int i = list.Count - 1; i >= 0; i--)
					if (aType.IsInstanceOfType(list[i])) list.RemoveAt(i);
			Invalidate();
		}

		/// <summary>
		/// Draws the drawables at the panel's size on g, without the panel colours.
		/// </summary>
		public void Print(Graphics g)
		{
			DrawAll(g);
		}

		/// <summary>
		/// From another thread the panel is only invalidated.
		/// </summary>
		public override void Refresh()
		{
			// BeginInvoke queues the repaint on the UI thread and returns at once, whereas
			// base.Refresh paints before returning.
			if (InvokeRequired) BeginInvoke(new MethodInvoker(Invalidate));
			else base.Refresh();
		}

		private Rectangle GetArea(Orientation aPanel)
		{
			// Example: a 400×300 control with west 50, east 10, north 20 and south 30 gives centre
			// (50,20,340,250), south (50,270,340,30) and west (0,20,50,250). Math.Max keeps the
			// size at 0 when the borders are wider than the control.
			Rectangle center = new Rectangle(mWestWidth, mNorthWidth, Math.Max(0, Width - mWestWidth - mEastWidth), Math.Max(0, Height - mNorthWidth - mSouthWidth));
			if (aPanel == Orientation.XAxis) return new Rectangle(center.Left, center.Bottom, center.Width, mSouthWidth);
			if (aPanel == Orientation.YAxis) return new Rectangle(0, center.Top, mWestWidth, center.Height);
			return center;
		}

		private void PlaceDrawables()
		{
			lock (mDrawables)
				for (int p = 0; p < mDrawables.Length; p++)
					foreach (LVGraphicDrawable d in mDrawables[p]) d.mBounds = GetArea((Orientation)p);
			Invalidate();
		}

		private void DrawAll(Graphics g)
		{
			lock (mDrawables)
				for (int p = 0; p < mDrawables.Length; p++)
				{
					// Saving and restoring the state keeps one panel's clip from narrowing the
					// next.
					GraphicsState state = g.Save();
					g.IntersectClip(GetArea((Orientation)p));
					foreach (LVGraphicDrawable d in mDrawables[p])
						if (d.DoDraw) d.Draw(g);
					g.Restore(state);
				}
		}

		protected override void OnResize(EventArgs e)
		{
			PlaceDrawables();
			base.OnResize(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			Rectangle center = GetArea(Orientation.Center);
			// The north and south strips span the full width and so fill the corners; west and
			// east span only the centre's height.
			using (Brush b = new SolidBrush(mNorthColor)) g.FillRectangle(b, 0, 0, Width, mNorthWidth);
			using (Brush b = new SolidBrush(mSouthColor)) g.FillRectangle(b, 0, center.Bottom, Width, mSouthWidth);
			using (Brush b = new SolidBrush(mWestColor)) g.FillRectangle(b, 0, center.Top, mWestWidth, center.Height);
			using (Brush b = new SolidBrush(mEastColor)) g.FillRectangle(b, center.Right, center.Top, mEastWidth, center.Height);
			using (Brush b = new SolidBrush(mMainColor)) g.FillRectangle(b, center);
			DrawAll(g);
			base.OnPaint(e);
		}

		protected override bool IsInputKey(Keys keyData)
		{
			// Escape is treated as input to this control instead of as a dialog key of the form.
			return keyData == Keys.Escape || base.IsInputKey(keyData);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Taking focus lets keys such as Escape reach the control.
			Focus();
			base.OnMouseDown(e);
			if (!GetArea(Orientation.Center).Contains(e.X, e.Y)) return;

			LVGraphicDrawable[] obj;
			// Handlers get an array copied under the lock, so later adds and removes do not change
			// what they received.
			lock (mDrawables) obj = (LVGraphicDrawable[])mDrawables[(int)Orientation.Center].ToArray(typeof(LVGraphicDrawable));
			mDragging = true;
			if (CenterPanelObjMouseDown != null) CenterPanelObjMouseDown(this, e.X, e.Y, obj);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (mDragging && CenterPanelObjMove != null) CenterPanelObjMove(this, e.X, e.Y);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (!mDragging) return;
			mDragging = false;
			if (CenterPanelObjMouseUp != null) CenterPanelObjMouseUp();
		}
	}
}
