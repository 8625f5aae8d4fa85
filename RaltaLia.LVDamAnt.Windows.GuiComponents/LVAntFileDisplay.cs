/*
 * Displays a loaded data file as a grid under a clickable title bar. The grid is indexed as
 * this[column][row] and has a header row plus one row per plane: column 0 holds a toggle button
 * for the plane, columns 1 to 3 hold values and column 4 holds a colour swatch. Assigning File
 * subscribes to the file's change notifications and rebuilds the grid through InitializeControl.
 * The host then calls UpdateValue to fill in either the peak value, the peak angle and the
 * bandwidth, or, with CursorsEnabled, readings at two cursor positions. Edits made in the grid go
 * back into the file: toggles set each plane's Enabled flag and swatch picks set its Color.
 */
using RaltaLia.Windows.Forms;
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using RaltaLia.LVDamAnt.Acq.Data;
using RaltaLia.Localization;
using RaltaLia.Windows.GuiComponents._3D;
using System.Reflection;

namespace RaltaLia.LVDamAnt.Windows.GuiComponents
{
	/// <summary>
	/// Summary description for LVAntFileDisplay.
	/// </summary>
	public class LVAntFileDisplay : LVStaticGrid
	{
		/// <summary>
		/// When true, columns 1 and 2 show cursor readings and the headers switch to the cursor
		/// titles, as handled in UpdateValue and AdjustTitles.
		/// </summary>
		protected bool		cursorsEnabled; 
		protected LVDamAntFile	file;
		protected bool		selected;

		/// <summary>
		/// Title bar background while not selected; selectedTitleColor is used while selected.
		/// </summary>
		protected Color				defaultTitleColor	= Color.FromArgb(122, 150, 223);
		protected Color				selectedTitleColor	= Color.FromArgb(0, 84, 227);

		public event EventHandler				FileSelected;
		public event EventHandler				FileUnSelected;

		public LVAntFileDisplay()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Custom.
			InitializeControl();
		}

		/// <summary>
		/// The events fire only when the value actually changes, so setting the same value twice
		/// raises nothing. Nothing in this class sets the value back to false, so deselection comes
		/// from callers.
		/// </summary>
		public bool Selected
		{
			get { return selected; }
			set
			{
				if (selected != value)
				{
					selected = value;
					if (selected)
					{
						mCategoryText.BackColor = selectedTitleColor;
						if (FileSelected != null)
						{
							FileSelected(this, new EventArgs());
						}
					}
					else
					{
						mCategoryText.BackColor = defaultTitleColor;
						if (FileUnSelected != null)
						{
							FileUnSelected(this, new EventArgs());
						}
					}
				}
			}
		}


		/// <summary>
		/// The old file's handler is removed before switching so that file no longer updates this
		/// title. The grid is then rebuilt to match the new file's plane count.
		/// </summary>
		public LVDamAntFile File
		{
			get { return file; }
			set 
			{ 
				if (file != null)
				{
					file.FileChanged -= new FileEventHandler(OnFileChanged);
				}
				file = value;
				file.FileChanged += new FileEventHandler(OnFileChanged);
				InitializeControl();
			}
		}


		/// <summary>
		/// The title reads "Name.Extension", with the localized read-only label in parentheses
		/// appended for read-only files. With no file, the text is left unchanged.
		/// </summary>
		public void UpdateWindowTitle()
		{
			if (file != null)
			{
				mCategoryText.Text = file.Name + "." + file.Extension;
				if (file.ReadOnly)
				{
					string readOnlyLabel = LVLanguage.GetText("LKEY_17", Assembly.GetExecutingAssembly());
					mCategoryText.Text += " (" + readOnlyLabel + ")";
				}
			}
		}

		/// <summary>
		/// In normal mode this fills each plane row with the peak value, its angle and the
		/// bandwidth, using at most two decimals (3.456 shows "3.46"). In cursor mode it delegates
		/// and returns early, so those three columns are overwritten. A file must be set.
		/// </summary>
		public void UpdateValue(int cursor1, int cursor2)
		{
			if (cursorsEnabled)
			{
				UpdateCursorValue(1, cursor1);
				UpdateCursorValue(2, cursor2);
				return;
			}

			for (int i = 0; i < file.NumberOfPlanes; i ++)
			{
				this[1][i + 1].TextAlign = ContentAlignment.MiddleCenter;
				this[1][i + 1].Text = file.Planes[i].MaxValue.ToString("0.##");
				this[2][i + 1].TextAlign = ContentAlignment.MiddleCenter;
				this[2][i + 1].Text = file.Planes[i].MaxValueAngle.ToString();
				this[3][i + 1].TextAlign = ContentAlignment.MiddleCenter;
				this[3][i + 1].Text = file.Planes[i].BandWidth.ToString("0.##");
			}
		}

		/// <summary>
		/// Cursor 1 writes column 1 and cursor 2 writes column 2; any other number writes neither
		/// but still refreshes column 3, which shows the peak. Each reading is the table entry
		/// minus the plane's peak, so an entry of 9.25 with a peak of 12.5 shows "-3.25".
		/// </summary>
		public void UpdateCursorValue(int cursor, int index)
		{
			for (int i = 0; i < file.NumberOfPlanes; i ++)
			{
				LVCircularTable	dataTable = file.Planes[i].DataTable;

				if (cursor == 1)
				{
					this[1][i + 1].TextAlign = ContentAlignment.MiddleCenter;
					this[1][i + 1].Text = (dataTable[index] - file.Planes[i].MaxValue).ToString("0.##");
				}
				else if (cursor == 2)
				{
					this[2][i + 1].TextAlign = ContentAlignment.MiddleCenter;
					this[2][i + 1].Text = (dataTable[index] - file.Planes[i].MaxValue).ToString("0.##");
				}

				this[3][i + 1].TextAlign = ContentAlignment.MiddleCenter;
				this[3][i + 1].Text = file.Planes[i].MaxValue.ToString("0.##");
			}
		}

		public int FileId
		{
			get	{ return file.Id; }
		}

		public Color DefaultTitleColor
		{
			get { return defaultTitleColor; }
			set{ defaultTitleColor = value; }
		}

		public Color SelectedTitleColor
		{
			get { return selectedTitleColor; }
			set { selectedTitleColor = value; }
		}

		public bool CursorsEnabled
		{
			get { return cursorsEnabled; }

			set 
			{ 
				// The headers are switched first and the values redrawn afterwards; with cursors
				// on, both cursors start at index 0.
				cursorsEnabled = value; 
				AdjustTitles(); 
				UpdateValue(0, 0);
			}
		}

		/// <summary>
		/// The button is enabled only when the plane holds data. planeNumber is zero-based, while
		/// the grid row is planeNumber + 1.
		/// </summary>
		public void EnablePlane(int planeNumber)
		{
			((LVCheckBoxItem)this[0][planeNumber + 1]).Enabled = !file.Planes[planeNumber].Empty;
		}

		/// <summary>
		/// Copies the plane's colour into its swatch in column 4.
		/// </summary>
		public void UpdateColor(int planeNumber)
		{
			((LVColorItem)this[4][planeNumber + 1]).ItemColor = file.Planes[planeNumber].Color;
		}

		public void DisablePlaneButtons()
		{
			for (int i = 0; i < file.NumberOfPlanes; i ++)
			{
				((LVCheckBoxItem)this[0][i + 1]).Enabled = false;
			}
		}

		/// <summary>
		/// Unlike DisablePlaneButtons, this enables only the planes that are not empty.
		/// </summary>
		public void EnablePlaneButtons()
		{
			for (int i = 0; i < file.NumberOfPlanes; i ++)
			{
				((LVCheckBoxItem)this[0][i + 1]).Enabled = !file.Planes[i].Empty;
			}
		}

		/// <summary>
		/// Re-reads every localized text: the headers, the plane labels and the title with its
		/// read-only label.
		/// </summary>
		public override void OnTranslate(object paramSender, System.EventArgs paramEvent)
		{
			AdjustTitles();
			AdjustPlanes();
			UpdateWindowTitle();
		}

		/// <summary>
		/// Pushes the plane's Enabled flag into its toggle button.
		/// </summary>
		public void UpdatePlaneChecked(int planeNumber)
		{
			((LVCheckBoxItem)this[0][planeNumber + 1]).Checked = file.Planes[planeNumber].Enabled;
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Windows.Forms Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			((System.ComponentModel.ISupportInitialize)(this.PlusMinusPicture)).BeginInit();
			this.SuspendLayout();
			// 
			// mCategoryText
			// 
			this.mCategoryText.BackColor = System.Drawing.SystemColors.InactiveCaption;
			this.mCategoryText.ForeColor = System.Drawing.Color.White;
			this.mCategoryText.Size = new System.Drawing.Size(3043, 16);
			this.mCategoryText.Click += new System.EventHandler(this.OnTitleClick);
			// 
			// LVAntFileDisplay
			// 
			this.ColumnSizes = new string[0];
			this.Name = "LVAntFileDisplay";
			this.Size = new System.Drawing.Size(3059, 24);
			this.Controls.SetChildIndex(this.PlusMinusPicture, 0);
			this.Controls.SetChildIndex(this.mCategoryText, 0);
			((System.ComponentModel.ISupportInitialize)(this.PlusMinusPicture)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		protected void InitializeControl()
		{
			// With no file, as when called from the constructor, zero planes produce a grid
			// holding only the header row.
			int	fileNbOfPlanes = 0;

			// One width per column; the five widths sum to 100.
			float[] columnWidths = new float[]{ 7, 29, 29, 29, 6 };

			if (file != null) fileNbOfPlanes = file.NumberOfPlanes;
			UpdateWindowTitle();

			string[]	itemTypes = new string[fileNbOfPlanes+1];

			// Each string lists the item types for the five columns of one row. Row 0 holds only
			// static header cells, while each plane row gets a toggle, three value cells and a
			// colour swatch.
			itemTypes[0] = "RaltaLia.Windows.Forms.LVStaticItem, RaltaLia.Windows.Forms.LVStaticItem, RaltaLia.Windows.Forms.LVStaticItem, RaltaLia.Windows.Forms.LVStaticItem, RaltaLia.Windows.Forms.LVStaticItem";
			
			for (int i = 1; i < fileNbOfPlanes + 1; i ++)
			{
				itemTypes[i] = "RaltaLia.Windows.Forms.LVCheckBoxItem, RaltaLia.Windows.Forms.LVStaticItem, RaltaLia.Windows.Forms.LVStaticItem, RaltaLia.Windows.Forms.LVStaticItem, RaltaLia.Windows.Forms.LVColorItem";
			}

			// The row count includes the header row, so 8 planes give 9 rows.
			RowCount = fileNbOfPlanes + 1;
			ColumnCount = 5;

			ItemTypes = itemTypes;
			
			for (int i = 1; i < fileNbOfPlanes + 1; i ++)
			{
				((LVCheckBoxItem)this[0][i]).Appearance = Appearance.Button;
				((LVCheckBoxItem)this[0][i]).FlatStyle = FlatStyle.Flat;
				((LVCheckBoxItem)this[0][i]).CheckedBackColor = Color.FromArgb(190, 225, 255);
				((LVCheckBoxItem)this[0][i]).Bold = true;
				((LVCheckBoxItem)this[0][i]).FontSize = 8;
				((LVCheckBoxItem)this[0][i]).TextAlign = ContentAlignment.MiddleCenter;
				((LVCheckBoxItem)this[0][i]).Checked = file.Planes[i - 1].Enabled;
				((LVCheckBoxItem)this[0][i]).CheckChanged += new EventHandler(LVAntFileDisplay_CheckChanged);

				((LVColorItem)this[4][i]).BorderStyle = BorderStyle.FixedSingle;
				((LVColorItem)this[4][i]).TextVisible = false;
				((LVColorItem)this[4][i]).Index = i - 1;
				((LVColorItem)this[4][i]).ColorChanged += new EventHandler(LVAntFileDisplay_ColorChanged);
			}
			// The plane labels are applied once the toggle items exist.
			AdjustPlanes();

			// These are the header cells of the three value columns.
			this[1][0].Bold = true;
			this[2][0].Bold = true;
			this[3][0].Bold = true;

			this[1][0].TextAlign = ContentAlignment.MiddleCenter;
			this[2][0].TextAlign = ContentAlignment.MiddleCenter;
			this[3][0].TextAlign = ContentAlignment.MiddleCenter;

			AdjustTitles();

			ResizeColumns(columnWidths);
			ClientSize = new Size(this.ClientSize.Width, ColumnHeight + 18);
		}

		/// <summary>
		/// In cursor mode, the column 1 and 2 headers take distinct colours; otherwise they are
		/// black. The column 3 header keeps its colour in both modes.
		/// </summary>
		protected void AdjustTitles()
		{
			if (cursorsEnabled)
			{
				this[1][0].ForeColor = Color.FromArgb(0, 200, 0);
				this[1][0].Text = LVLanguage.GetText("LKEY_14", Assembly.GetExecutingAssembly());
				this[2][0].ForeColor = Color.FromArgb(200, 0, 200);
				this[2][0].Text = LVLanguage.GetText("LKEY_15", Assembly.GetExecutingAssembly());
				this[3][0].Text = LVLanguage.GetText("LKEY_16", Assembly.GetExecutingAssembly());
			}
			else
			{
				this[1][0].ForeColor = Color.FromArgb(0, 0, 0);
				this[1][0].Text = LVLanguage.GetText("LKEY_11", Assembly.GetExecutingAssembly());
				this[2][0].ForeColor = Color.FromArgb(0, 0, 0);
				this[2][0].Text = LVLanguage.GetText("LKEY_12", Assembly.GetExecutingAssembly());
				this[3][0].Text = LVLanguage.GetText("LKEY_13", Assembly.GetExecutingAssembly());
			}
		}

		/// <summary>
		/// Only files with 2 or 8 planes get labels; any other count leaves the toggle buttons
		/// without text.
		/// </summary>
		protected void AdjustPlanes()
		{
			if (file != null)
			{
				// Two planes.
				if (file.NumberOfPlanes == 2)
				{
					this[0][1].Text = LVLanguage.GetText("LKEY_1", Assembly.GetExecutingAssembly());
					this[0][2].Text = LVLanguage.GetText("LKEY_2", Assembly.GetExecutingAssembly());
				}
				// Eight planes
				else if (file.NumberOfPlanes == 8)
				{
					this[0][1].Text = LVLanguage.GetText("LKEY_3", Assembly.GetExecutingAssembly());
					this[0][2].Text = LVLanguage.GetText("LKEY_4", Assembly.GetExecutingAssembly());
					this[0][3].Text = LVLanguage.GetText("LKEY_5", Assembly.GetExecutingAssembly());
					this[0][4].Text = LVLanguage.GetText("LKEY_6", Assembly.GetExecutingAssembly());
					this[0][5].Text = LVLanguage.GetText("LKEY_7", Assembly.GetExecutingAssembly());
					this[0][6].Text = LVLanguage.GetText("LKEY_8", Assembly.GetExecutingAssembly());
					this[0][7].Text = LVLanguage.GetText("LKEY_9", Assembly.GetExecutingAssembly());
					this[0][8].Text = LVLanguage.GetText("LKEY_10", Assembly.GetExecutingAssembly());
				}
			}
		}

		/// <summary>
		/// A title click only selects the display; it never deselects it.
		/// </summary>
		private void OnTitleClick(object sender, EventArgs e)
		{
			Selected = true;
		}

		/// <summary>
		/// Finds the sender's row in column 0, where row i corresponds to plane i - 1.
		/// </summary>
		private void LVAntFileDisplay_CheckChanged(object sender, System.EventArgs e)
		{
			for (int i = 0; i < this[0].Count; i ++)
			{
				if (this[0][i] == sender)
				{
					if (file.Planes.Length > (i - 1))
					{
						file.Planes[i-1].Enabled = ((LVCheckBoxItem)this[0][i]).Checked;
					}
				}
			}
		}

		/// <summary>
		/// The swatch's Index was set to the zero-based plane index in InitializeControl, so it
		/// indexes Planes directly.
		/// </summary>
		private void LVAntFileDisplay_ColorChanged(object sender, System.EventArgs e)
		{
			// A colour picked in the swatch becomes the plane's colour.
			file.Planes[((LVColorItem)sender).Index].Color = ((LVColorItem)sender).ItemColor;
		}

		/// <summary>
		/// Only file-name changes are handled, and they refresh the title; other parameters are
		/// ignored.
		/// </summary>
		private void OnFileChanged(object sender, FileEventArgs e)
		{
			switch (e.ParamId)
			{
				case LVFile.ParamId.FileName:
					UpdateWindowTitle();  
					break;
				default      :
					break;
			}
		}
	}
}


namespace RaltaLia.LVDamAnt.Windows.GuiComponents
{
    /// <summary>
    /// Description résumée de NAMESPACE.
    /// </summary>
    public class NAMESPACE
    {
        /// <summary>
        /// The class has no members besides this empty constructor.
        /// </summary>
        public NAMESPACE()
        {
        }

    }

}
