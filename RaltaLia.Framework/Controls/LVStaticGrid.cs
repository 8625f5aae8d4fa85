using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using RaltaLia.Localization;

namespace RaltaLia.Windows.Forms
{
	/// <summary>
	/// A grid of cells under a title bar (mCategoryText) with a button that collapses the grid to
	/// its title. Each entry of ItemTypes makes one row: the comma-separated type names of its
	/// cells (LVStaticItem or derived), column by column; ColumnCount is set before. The cells of
	/// all rows exist, this[column][row] reaches them, and the first RowCount rows are shown.
	/// Column widths are percentages of the width (ColumnSizes, ResizeColumns); the columns
	/// without one share the rest.
	/// </summary>
	public class LVStaticGrid : UserControl
	{
		protected const int TitleHeight = 16;
		protected const int RowHeight = 17;

		protected Label mCategoryText = new Label();
		protected PictureBox PlusMinusPicture = new PictureBox();

		private int mColumnCount;
		private int mRowCount;
		private string[] mItemTypes = new string[0];
		private List<LVStaticItem>[] mColumns = new List<LVStaticItem>[0];
		private float[] mColumnWidths = new float[0];
		private bool mCollapsed;

		public event EventHandler Collapse;
		public event EventHandler Expand;

		public LVStaticGrid()
		{
			mCategoryText.TextAlign = ContentAlignment.MiddleLeft;
			PlusMinusPicture.Paint += new PaintEventHandler(OnPlusMinusPaint);
			PlusMinusPicture.Click += new EventHandler(OnPlusMinusClick);
			Controls.Add(mCategoryText);
			Controls.Add(PlusMinusPicture);
			ArrangeItems();
			LVLanguage.Translate += new EventHandler(OnTranslate);
		}

		/// <summary>
		/// The cells of column aColumn, row by row.
		/// </summary>
		public List<LVStaticItem> this[int aColumn]
		{
			get { return mColumns[aColumn]; }
		}

		public string CategoryText
		{
			get { return mCategoryText.Text; }
			set { mCategoryText.Text = value; }
		}

		public int ColumnCount
		{
			get { return mColumnCount; }
			set { mColumnCount = value; }
		}

		/// <summary>
		/// The number of rows shown.
		/// </summary>
		public int RowCount
		{
			get { return mRowCount; }
			set
			{
				mRowCount = value;
				ArrangeItems();
			}
		}

		/// <summary>
		/// The height of the rows shown.
		/// </summary>
		public int ColumnHeight
		{
			get { return mRowCount * RowHeight; }
		}

		/// <summary>
		/// Width percentages of the first columns, e.g. {"50"}.
		/// </summary>
		public string[] ColumnSizes
		{
			get { return Array.ConvertAll(mColumnWidths, w => w.ToString(CultureInfo.InvariantCulture)); }
			set { ResizeColumns(Array.ConvertAll(value, s => float.Parse(s, CultureInfo.InvariantCulture))); }
		}

		/// <summary>
		/// Replaces every cell by new ones of the given types.
		/// </summary>
		public string[] ItemTypes
		{
			get { return mItemTypes; }
			set
			{
				foreach (List<LVStaticItem> column in mColumns)
				{
					foreach (LVStaticItem item in column)
					{
						Controls.Remove(item);
						item.Dispose();
					}
				}
				mItemTypes = value;
				mColumns = new List<LVStaticItem>[mColumnCount];
				for (int c = 0; c < mColumnCount; c++)
					mColumns[c] = new List<LVStaticItem>();
				foreach (string row in value)
				{
					string[] types = row.Split(',');
					for (int c = 0; c < mColumnCount; c++)
					{
						LVStaticItem item = (LVStaticItem)Activator.CreateInstance(Type.GetType(types[c].Trim(), true));
						mColumns[c].Add(item);
						Controls.Add(item);
					}
				}
				ArrangeItems();
			}
		}

		public void ResizeColumns(float[] aWidths)
		{
			mColumnWidths = aWidths;
			ArrangeItems();
		}

		/// <summary>
		/// Called when the language changes; derived grids put their texts in it.
		/// </summary>
		public virtual void OnTranslate(object paramSender, EventArgs paramEvent)
		{
		}

		protected override void Dispose(bool disposing)
		{
			LVLanguage.Translate -= new EventHandler(OnTranslate);
			base.Dispose(disposing);
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			ArrangeItems();
		}

		private void ArrangeItems()
		{
			int width = ClientSize.Width;
			mCategoryText.SetBounds(TitleHeight, 0, Math.Max(0, width - TitleHeight), TitleHeight);
			PlusMinusPicture.SetBounds(0, 0, TitleHeight, TitleHeight);

			float given = 0;
			for (int c = 0; c < mColumns.Length && c < mColumnWidths.Length; c++)
				given += mColumnWidths[c];
			int others = Math.Max(0, mColumns.Length - mColumnWidths.Length);
			int x = 0;
			for (int c = 0; c < mColumns.Length; c++)
			{
				float percent = c < mColumnWidths.Length ? mColumnWidths[c] : (100 - given) / others;
				int cellWidth = c == mColumns.Length - 1 ? width - x : (int)(width * percent / 100);
				for (int r = 0; r < mColumns[c].Count; r++)
				{
					mColumns[c][r].SetBounds(x, TitleHeight + 2 + r * RowHeight, Math.Max(0, cellWidth), RowHeight);
					mColumns[c][r].Visible = r < mRowCount;
				}
				x += cellWidth;
			}
		}

		private void OnPlusMinusClick(object sender, EventArgs e)
		{
			mCollapsed = !mCollapsed;
			ClientSize = new Size(ClientSize.Width, mCollapsed ? TitleHeight : ColumnHeight + TitleHeight + 2);
			PlusMinusPicture.Invalidate();
			EventHandler handler = mCollapsed ? Collapse : Expand;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		private void OnPlusMinusPaint(object sender, PaintEventArgs e)
		{
			Rectangle box = new Rectangle(3, 3, 9, 9);
			e.Graphics.FillRectangle(Brushes.White, box);
			e.Graphics.DrawRectangle(Pens.Gray, box);
			e.Graphics.DrawLine(Pens.Black, 5, 7, 10, 7);
			if (mCollapsed)
				e.Graphics.DrawLine(Pens.Black, 7, 5, 7, 10);
		}
	}
}
