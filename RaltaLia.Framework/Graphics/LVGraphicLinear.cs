using System;
using System.Collections;
using System.Drawing;

namespace RaltaLia.Windows.Forms
{
	/// <summary>
	/// Linear axis from Min to Max, labelled every Spacing. An x axis runs along the top of its
	/// area (the south panel), a y axis along its right side (the west panel).
	/// </summary>
	public class LVGraphicLinAxis : LVGraphicDrawable
	{
		public float Max { get; set; } = 1;
		public float Min { get; set; }
		public float Spacing { get; set; } = 1;
		public Orientation Orientation { get; set; } = Orientation.XAxis;
		public Color TextColor { get; set; } = Color.White;
		public bool ShowLastNumber { get; set; }
		public string Units { get; set; } = "";
		public bool ShowUnits { get; set; }

		/// <summary>
		/// Pixel of aValue across (x axis) or up (y axis) the area aArea, Min and Max on its first
		/// and last pixels.
		/// </summary>
		internal float ToPixel(float aValue, Rectangle aArea)
		{
			float f = (aValue - Min) / (Max - Min);
			if (Orientation == Orientation.YAxis) return aArea.Bottom - 1 - f * (aArea.Height - 1);
			return aArea.Left + f * (aArea.Width - 1);
		}

		/// <summary>
		/// Position of the axis line across its area.
		/// </summary>
		internal virtual float LinePosition()
		{
			return (Orientation == Orientation.YAxis) ? mBounds.Right - 1 : mBounds.Top;
		}

		internal override void Draw(Graphics g)
		{
			bool yAxis = Orientation == Orientation.YAxis;
			float p = LinePosition();
			using (Pen pen = new Pen(ItemColor, LineWidth))
			using (Brush text = new SolidBrush(TextColor))
			{
				if (yAxis) g.DrawLine(pen, p, mBounds.Top, p, mBounds.Bottom);
				else g.DrawLine(pen, mBounds.Left, p, mBounds.Right, p);
				if (Spacing <= 0) return;

				float eps = Spacing / 1000;
				for (float v = Min; v <= Max + eps; v += Spacing)
				{
					if (!ShowLastNumber && v > Max - eps) break;
					string s = v.ToString();
					SizeF size = g.MeasureString(s, mFont);
					float q = ToPixel(v, mBounds);
					if (yAxis)
					{
						g.DrawLine(pen, p - 3, q, p + 3, q);
						g.DrawString(s, mFont, text, p + 4, Math.Max(mBounds.Top, Math.Min(mBounds.Bottom - size.Height, q - size.Height / 2)));
					}
					else
					{
						g.DrawLine(pen, q, p, q, p + 4);
						g.DrawString(s, mFont, text, Math.Max(mBounds.Left, Math.Min(mBounds.Right - size.Width, q - size.Width / 2)), p + 5);
					}
				}
				if (ShowUnits)
				{
					SizeF size = g.MeasureString(Units, mFont);
					if (yAxis) g.DrawString(Units, mFont, text, p - size.Width - 4, mBounds.Top);
					else g.DrawString(Units, mFont, text, mBounds.Left + (mBounds.Width - size.Width) / 2, p + 7 + size.Height);
				}
			}
		}
	}

	/// <summary>
	/// Linear axis drawn through the middle of its area, for the centre panel.
	/// </summary>
	public class LVGraphicCenterLinAxis : LVGraphicLinAxis
	{
		internal override float LinePosition()
		{
			return (Orientation == Orientation.YAxis) ? mBounds.Left + mBounds.Width / 2 : mBounds.Top + mBounds.Height / 2;
		}
	}

	/// <summary>
	/// Frame of its area in BorderColor, divided by grid lines in ItemColor.
	/// </summary>
	public class LVGraphicGrid : LVGraphicDrawable
	{
		public Color BorderColor { get; set; } = Color.White;
		public int HorizontalDivisionNb { get; set; } = 10;
		public int VerticalDivisionNb { get; set; } = 10;

		internal override void Draw(Graphics g)
		{
			Rectangle r = mBounds;
			using (Pen pen = new Pen(ItemColor), border = new Pen(BorderColor))
			{
				for (int i = 1; i < HorizontalDivisionNb; i++)
				{
					float x = r.Left + (float)i * r.Width / HorizontalDivisionNb;
					g.DrawLine(pen, x, r.Top, x, r.Bottom);
				}
				for (int i = 1; i < VerticalDivisionNb; i++)
				{
					float y = r.Top + (float)i * r.Height / VerticalDivisionNb;
					g.DrawLine(pen, r.Left, y, r.Right, y);
				}
				g.DrawRectangle(border, r.Left, r.Top, r.Width - 1, r.Height - 1);
			}
		}
	}

	/// <summary>
	/// Frame of its area.
	/// </summary>
	public class LVGraphicBorders : LVGraphicDrawable
	{
		internal override void Draw(Graphics g)
		{
			using (Pen pen = new Pen(ItemColor)) g.DrawRectangle(pen, mBounds.Left, mBounds.Top, mBounds.Width - 1, mBounds.Height - 1);
		}
	}

	/// <summary>
	/// Curve of (x, y) points on a horizontal and a vertical axis; levels outside the vertical axis
	/// are drawn at its limit. With TraceLeftToRightOnly no line is drawn back to the left.
	/// </summary>
	public class LVGraphicCurve : LVGraphicDrawable
	{
		private ArrayList mData = new ArrayList();

		public LVGraphicLinAxis HorizontalAxis { get; set; }
		public LVGraphicLinAxis VerticalAxis { get; set; }
		public bool TraceLeftToRightOnly { get; set; }

		public void AddData(float aX, float aY)
		{
			lock (mData) mData.Add(new PointF(aX, aY));
		}

		public void ClearData()
		{
			lock (mData) mData.Clear();
		}

		internal override void Draw(Graphics g)
		{
			if (HorizontalAxis == null || VerticalAxis == null) return;
			ArrayList line = new ArrayList();
			float lastX = float.MinValue;
			using (Pen pen = new Pen(ItemColor, LineWidth))
			{
				lock (mData)
					foreach (PointF p in mData)
					{
						if (TraceLeftToRightOnly && p.X < lastX) DrawLine(g, pen, line);
						lastX = p.X;
						float y = Math.Max(VerticalAxis.Min, Math.Min(VerticalAxis.Max, p.Y));
						line.Add(new PointF(HorizontalAxis.ToPixel(p.X, mBounds), VerticalAxis.ToPixel(y, mBounds)));
					}
				DrawLine(g, pen, line);
			}
		}

		private static void DrawLine(Graphics g, Pen aPen, ArrayList aLine)
		{
			if (aLine.Count > 1) g.DrawLines(aPen, (PointF[])aLine.ToArray(typeof(PointF)));
			aLine.Clear();
		}
	}
}
