using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace RaltaLia.Windows.Forms
{
	/// <summary>
	/// Polar axis filling its area: level circles from Min (centre) to Max (outer circle) every
	/// Spacing, radials every AngularSpacing, angle labels in a border of BorderLength pixels. Angle 0
	/// lies at ZeroPosition degrees counter-clockwise from the right; angles grow in RotationDir.
	/// </summary>
	public class LVGraphicPolarAxis : LVGraphicDrawable
	{
		public const string UnitsDegrees = "°";

		public float AngularMax { get; set; } = 360;
		public float AngularMin { get; set; }
		public float AngularSpacing { get; set; } = 30;
		public int AngularSubSpacing { get; set; }
		public float Max { get; set; }
		public float Min { get; set; } = -30;
		public float Spacing { get; set; } = 5;
		public int SubSpacing { get; set; }
		public LVRotationDir RotationDir { get; set; } = LVRotationDir.CCW;
		public bool ScaleInverted { get; set; }
		public int ZeroPosition { get; set; }
		public Color TextColor { get; set; } = Color.White;
		public Color BorderColor { get; set; } = Color.White;
		public Color AngularTextColor { get; set; } = Color.White;
		public string AngularUnits { get; set; } = "";
		public bool ShowAngularUnits { get; set; }
		public float AngularOffset { get; set; }
		public int BorderLength { get; set; }
		public string Units { get; set; } = "";
		public bool ShowUnits { get; set; }

		internal PointF Centre
		{
			get { return new PointF(mBounds.X + mBounds.Width / 2f, mBounds.Y + mBounds.Height / 2f); }
		}

		internal float Radius
		{
			get { return Math.Max(1f, Math.Min(mBounds.Width, mBounds.Height) / 2f - BorderLength); }
		}

		/// <summary>
		/// Pixel of an angle (degrees) and a level; levels outside Min..Max are drawn at the limit.
		/// </summary>
		public Point GetImgDataFromAxisData(float aAngle, float aValue)
		{
			PointF p = ToImg(aAngle, Math.Max(Min, Math.Min(Max, aValue)), 0);
			return new Point((int)Math.Round(p.X), (int)Math.Round(p.Y));
		}

		/// <summary>
		/// Angle (0 to 360 degrees) and level of a pixel.
		/// </summary>
		public PointF GetAxisDataFromImgData(int aX, int aY)
		{
			PointF c = Centre;
			double dx = aX - c.X, dy = c.Y - aY;
			double a = Math.Atan2(dy, dx) * 180 / Math.PI - ZeroPosition;
			if (RotationDir == LVRotationDir.CW) a = -a;
			a = (a % 360 + 360) % 360;
			float f = (float)(Math.Sqrt(dx * dx + dy * dy) / Radius * (Max - Min));
			return new PointF((float)a, ScaleInverted ? Max - f : Min + f);
		}

		/// <summary>
		/// Point of an angle and level, moved aOut pixels further from the centre.
		/// </summary>
		internal PointF ToImg(float aAngle, float aValue, float aOut)
		{
			PointF c = Centre;
			float r = Radius * (ScaleInverted ? Max - aValue : aValue - Min) / (Max - Min) + aOut;
			double a = (ZeroPosition + (RotationDir == LVRotationDir.CCW ? aAngle : -aAngle)) * Math.PI / 180;
			return new PointF(c.X + r * (float)Math.Cos(a), c.Y - r * (float)Math.Sin(a));
		}

		internal override void Draw(Graphics g)
		{
			PointF c = Centre;
			float radius = Radius;
			using (Pen grid = new Pen(ItemColor), sub = new Pen(ItemColor), border = new Pen(BorderColor, LineWidth))
			using (Brush text = new SolidBrush(TextColor), angText = new SolidBrush(AngularTextColor))
			{
				sub.DashStyle = DashStyle.Dot;
				if (SubSpacing > 0)
					for (float v = Min + SubSpacing; v < Max; v += SubSpacing) DrawCircle(g, sub, v);
				if (AngularSubSpacing > 0)
					for (float a = AngularMin; a < AngularMax; a += AngularSubSpacing) g.DrawLine(sub, c, ToImg(a, Max, 0));
				if (Spacing > 0)
					for (float v = Min + Spacing; v <= Max; v += Spacing)
					{
						DrawCircle(g, grid, v);
						string s = v.ToString() + ((ShowUnits && v + Spacing > Max) ? " " + Units : "");
						PointF p = ToImg(0, v, 0);
						g.DrawString(s, mFont, text, p.X + 2, p.Y + 2);
					}
				if (AngularSpacing > 0)
					for (float a = AngularMin; a < AngularMax; a += AngularSpacing)
					{
						g.DrawLine(grid, c, ToImg(a, Max, 0));
						string s = a.ToString() + (ShowAngularUnits ? AngularUnits : "");
						SizeF size = g.MeasureString(s, mFont);
						PointF p = ToImg(a, Max, AngularOffset + Math.Max(size.Width, size.Height) / 2);
						g.DrawString(s, mFont, angText, p.X - size.Width / 2, p.Y - size.Height / 2);
					}
				g.DrawEllipse(border, c.X - radius, c.Y - radius, 2 * radius, 2 * radius);
			}
		}

		private void DrawCircle(Graphics g, Pen aPen, float aValue)
		{
			PointF c = Centre;
			float r = Radius * (ScaleInverted ? Max - aValue : aValue - Min) / (Max - Min);
			if (r > 0) g.DrawEllipse(aPen, c.X - r, c.Y - r, 2 * r, 2 * r);
		}
	}

	/// <summary>
	/// Curve of (angle, level) points on a polar axis, closed when Circular.
	/// </summary>
	public class LVGraphicPolarCurve : LVGraphicDrawable
	{
		private ArrayList mData = new ArrayList();
		private int mCurrentAngle;

		public LVGraphicPolarAxis Axis { get; set; }
		public bool Circular { get; set; }
		public bool CanBeShifted { get; set; } = true;
		/// <summary>
		/// Points beyond this number are not added; 0 for no limit.
		/// </summary>
		public int MaxDataNumber { get; set; }

		/// <summary>
		/// The points, as PointF (angle, level).
		/// </summary>
		public ArrayList Data
		{
			get { return mData; }
		}

		public void AddData(float aAngle, float aValue)
		{
			lock (mData)
				if (MaxDataNumber <= 0 || mData.Count < MaxDataNumber) mData.Add(new PointF(aAngle, aValue));
		}

		public void ClearData()
		{
			lock (mData) mData.Clear();
			mCurrentAngle = 0;
		}

		/// <summary>
		/// Makes the present position the origin of the next ShiftData.
		/// </summary>
		public void ClearCurrentAngle()
		{
			mCurrentAngle = 0;
		}

		/// <summary>
		/// Turns the curve to aAngle degrees from the origin set by ClearCurrentAngle. The points
		/// stay in turn order, starting with the smallest angle, so that a curve of one point per
		/// degree holds at index i the level at i degrees.
		/// </summary>
		public void ShiftData(int aAngle)
		{
			int delta = aAngle - mCurrentAngle;
			mCurrentAngle = aAngle;
			lock (mData)
			{
				if (delta == 0 || mData.Count == 0) return;
				int first = 0;
				for (int i = 0; i < mData.Count; i++)
				{
					PointF p = (PointF)mData[i];
					p.X = ((p.X + delta) % 360 + 360) % 360;
					mData[i] = p;
					if (p.X < ((PointF)mData[first]).X) first = i;
				}
				ArrayList head = new ArrayList(mData.GetRange(0, first));
				mData.RemoveRange(0, first);
				mData.AddRange(head);
			}
		}

		internal override void Draw(Graphics g)
		{
			if (Axis == null) return;
			Point[] pts;
			lock (mData)
			{
				pts = new Point[mData.Count];
				for (int i = 0; i < pts.Length; i++)
					pts[i] = Axis.GetImgDataFromAxisData(((PointF)mData[i]).X, ((PointF)mData[i]).Y);
			}
			if (pts.Length < 2) return;
			using (Pen pen = new Pen(ItemColor, LineWidth))
			{
				if (Circular) g.DrawPolygon(pen, pts);
				else g.DrawLines(pen, pts);
			}
		}
	}

	/// <summary>
	/// Radial line from the centre to the outer circle of its axis at Angle.
	/// </summary>
	public class LVGraphicPolarCursor : LVGraphicDrawable
	{
		public LVGraphicPolarAxis Axis { get; set; }
		public float Angle { get; set; }
		public bool CanBeSelected { get; set; }

		internal override void Draw(Graphics g)
		{
			if (Axis == null) return;
			using (Pen pen = new Pen(ItemColor, LineWidth))
				g.DrawLine(pen, Axis.GetImgDataFromAxisData(Angle, Axis.Min), Axis.GetImgDataFromAxisData(Angle, Axis.Max));
		}
	}

	/// <summary>
	/// Triangle outside the outer circle of its axis, pointing at Angle.
	/// </summary>
	public class LVGraphicPolarTriangleCursor : LVGraphicDrawable
	{
		private const float Size = 12f;

		public LVGraphicPolarTriangleCursor(int aMajorId, int aMinorId)
		{
			MajorId = aMajorId;
			MinorId = aMinorId;
		}

		public LVGraphicPolarAxis Axis { get; set; }
		public float Angle { get; set; }
		public bool CanBeSelected { get; set; }

		/// <summary>
		/// True when the pixel lies on the triangle or within a few pixels of it.
		/// </summary>
		public bool IsTargeted(int aX, int aY)
		{
			if (Axis == null) return false;
			PointF m = Axis.ToImg(Angle, Axis.Max, Size * 2 / 3);
			return (aX - m.X) * (aX - m.X) + (aY - m.Y) * (aY - m.Y) <= Size * Size;
		}

		internal override void Draw(Graphics g)
		{
			if (Axis == null) return;
			PointF tip = Axis.ToImg(Angle, Axis.Max, 0);
			PointF c = Axis.Centre;
			float r = Axis.Radius;
			float ux = (tip.X - c.X) / r, uy = (tip.Y - c.Y) / r;
			PointF[] pts = {
				tip,
				new PointF(tip.X + ux * Size - uy * Size / 2, tip.Y + uy * Size + ux * Size / 2),
				new PointF(tip.X + ux * Size + uy * Size / 2, tip.Y + uy * Size - ux * Size / 2) };
			using (Brush b = new SolidBrush(ItemColor)) g.FillPolygon(b, pts);
		}
	}
}
