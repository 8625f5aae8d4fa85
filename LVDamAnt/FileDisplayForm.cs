/*
 * Shows one LVAntFileDisplay control per loaded antenna file in a dockable window, stacked
 * vertically, and keeps them in step with the current module's file manager and cursor settings.
 * The constructor subscribes to three setting events and three file-manager events. ManageNewFile
 * appends a display below the existing ones, and collapse, expand or deletion re-stack them
 * through ReLocateDisplays. Selection goes both ways: clicking a display sets the file manager's
 * CurrentID, and CurrentFileChanged marks the matching display selected and forwards plane changes
 * to it. Print draws a table of files and their planes onto a Graphics page and returns how many
 * file indices it used, so a caller can continue on a later page.
 */
using System;
using System.Drawing;
using WeifenLuo.WinFormsUI.Docking;
using RaltaLia.LVDamAnt.Acq.Data;
using RaltaLia.LVDamAnt.Windows.GuiComponents;
using RaltaLia.Windows.Forms;
using RaltaLia.Windows.GuiComponents;
using RaltaLia.Localization;
using RaltaLia;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;

namespace RaltaLia.LVDamAnt
{
	public class FileDisplayForm : DockContent, ITranslatableContainer
	{
		#region Attributes
		/// <summary>
		/// Last known EnableCursors value, pushed to every display by PropagateShowCursor.
		/// </summary>
		protected bool showCursor = false;
		private System.ComponentModel.IContainer components;
		#endregion

		#region Accessors
        /// <summary>
        /// Created inside InitializeComponent and owned by the components container, so it is null
        /// until that call has run.
        /// </summary>
        protected LVLanguagePropertyProvider languageProvider;

		public FileDisplayForm()
		{
            LVDamAntModule m = (LVDamAntModule)LVDamAnt.GetApp().CurrentModule;
			InitializeComponent();
            // Must follow InitializeComponent, because languageProvider does not exist before it.
            LVLanguage.LanguagePropertyProviderHashtable.Add(this, languageProvider);

			// All three settings share one handler, which picks its action from the sender's Id.
			m.Settings[LVSettingsId.EnableCursors].SettingChanged += new EventHandler(OnSettingChanged);
			m.Settings[LVSettingsId.CursorValue1].SettingChanged	+= new EventHandler(OnSettingChanged);
			m.Settings[LVSettingsId.CursorValue2].SettingChanged	+= new EventHandler(OnSettingChanged);
	
			showCursor = (bool)m.Settings[LVSettingsId.EnableCursors].Value;
			// No LVAntFileDisplay has been added yet, so this loop finds nothing; new displays
			// read the setting themselves in ManageNewFile.
			PropagateShowCursor ();

			m.FileManager.CurrentFileChanged += new FileEventHandler(FileManager_CurrentFileChanged);
			m.FileManager.CurrentFileDataChanged += new FileEventHandler(FileManager_CurrentFileDataChanged);
			m.FileManager.AnyFileDeleted += new FileEventHandler(FileManager_AnyFileDeleted);

		}
	

        public ResourceManager GetRessMgr()
        {
            return LVLanguage.GetTranslateResManager(Assembly.GetExecutingAssembly());
        }

        public override void OnTranslate(Object paramSender, EventArgs paramEvent)
        {
            base.OnTranslate(paramSender, paramEvent);
            // Runs after the base translation, so this title replaces whatever the base set.
            Text = LVLanguage.GetText("LKEY_123", Assembly.GetExecutingAssembly());
        }

		public void ManageNewFile (LVDamAntFile aFile)
		{
			LVDamAntModule m = (LVDamAntModule)LVDamAnt.GetApp().CurrentModule;
			// Computed before the new control is added, so the new display is placed below every
			// existing one instead of measuring itself.
			int displayPosition = GetNextDisplayPosition ();
			LVAntFileDisplay fileDisplay = new LVAntFileDisplay ();

			fileDisplay.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			fileDisplay.Location = new System.Drawing.Point(8, displayPosition);
			fileDisplay.Selected = false;
			// Leaves an 8-pixel margin on each side, matching the X of 8, with a starting height
			// of 32.
			fileDisplay.Size = new System.Drawing.Size(this.ClientSize.Width - 16, 32);
			fileDisplay.File = aFile;
			fileDisplay.Collapse += new EventHandler (fileDisplay_Collapse);
			fileDisplay.Expand += new EventHandler (fileDisplay_Expand);
			fileDisplay.FileSelected += new EventHandler (fileDisplay_FileSelected);
			this.Controls.Add(fileDisplay);
			fileDisplay.Selected = true;

			// Controls.Add appends, so the last control here is the display added just above.
			for (int i = 0 ; i < aFile.NumberOfPlanes ; i++)
			{
				((LVAntFileDisplay)this.Controls[this.Controls.Count - 1]).EnablePlane(i);
				((LVAntFileDisplay)this.Controls[this.Controls.Count - 1]).UpdateColor(i);
			}

			fileDisplay.CursorsEnabled = (bool)(m.Settings[LVSettingsId.EnableCursors].Value);
		}


		/// <summary>
		/// Draws a header and then one block per file from aFileIndex onward. It stops at the first
		/// block that would reach into the last two text heights of the visible area. The return
		/// value counts the indices passed over, null slots included, so aFileIndex plus the result
		/// is the first file not yet printed.
		/// </summary>
		public int Print (Graphics g, int aFileIndex)
		{
			LVFileManager fileManager = ((LVDamAntModule)LVDamAnt.GetApp().CurrentModule).FileManager;
			Pen penA = new Pen (Color.Black);
			Pen penB = new Pen (Color.Black);
			Font fontA = new Font("Arial", 8, FontStyle.Regular);
			Font fontB = new Font("Arial", 8, FontStyle.Bold);
			Rectangle rect = new Rectangle(0, 0, 0, 0);
			//FIX 20160223
			//FIXED SPACING
			SizeF spacing = new SizeF(10, 5);
			StringFormat fileDisplayStringFormat = new StringFormat();
			// Five columns, each with its own subtitle; the single title spans columns 2 and 3
			// above their subtitles.
			int columnCount = 5;
			Point sA, sB;
			int i;
			penA.Width = 1;
			penB.Width = 2;
			SizeF[] columnSize = new SizeF[columnCount];
			string[] titles = new string[1];
			string[] subTitles = new string[columnCount];

			subTitles[0] = LVLanguage.GetText ("LKEY_258", Assembly.GetExecutingAssembly());
			subTitles[1] = LVLanguage.GetText ("LKEY_263", Assembly.GetExecutingAssembly());
			subTitles[2] = LVLanguage.GetText ("LKEY_259", Assembly.GetExecutingAssembly());
			subTitles[3] = LVLanguage.GetText ("LKEY_260", Assembly.GetExecutingAssembly());
			subTitles[4] = LVLanguage.GetText ("LKEY_261", Assembly.GetExecutingAssembly());

			titles[0] = LVLanguage.GetText ("LKEY_262", Assembly.GetExecutingAssembly());

			//FIX 20160226
			//MEASURE HEIGHT AND ADD SPACING
			float height = g.MeasureString(subTitles[0], fontA).Height;

			// Two text lines, each padded by twice the vertical spacing; for example, a text
			// height of 12 gives 2 * (12 + 10) = 44.
			rect.Height = (int)(2 * (height + 2 * spacing.Height));
			for (i = 0 ; i < columnCount ; i++)
			{
				columnSize[i] = g.MeasureString(subTitles[i], fontA);
				// Each column is its measured subtitle width plus 10 on each side plus 1, then
				// adjusted per column below; for example, a subtitle 50 wide in column 1 ends at
				// 71 - 30 = 41.
				columnSize[i].Width += 2 * spacing.Width + 1;
				columnSize[i].Height = rect.Height;
				//FIX 20160227
				//THIS COLUMN IS TOO FAR
				if (i == 0)
				{
					columnSize[i].Width += 40;
				}
				//FIX 20160227
				//THIS COLUMN NEEDS TO BE SMALLER
				else if (i == 1)
				{
					columnSize[i].Width -= 30;
				}
				else if (i == 4)
				{
					columnSize[i].Width -= 65;
				}
				// The table width is the sum of the truncated column widths, so vertical lines
				// placed with the same truncation land inside it.
				rect.Width += (int)columnSize[i].Width;
			}

			// Columns 2 and 3 only use the lower half of the header, under the shared title.
			columnSize[2].Height = rect.Height / 2;
			columnSize[3].Height = columnSize[2].Height;

			// Subtracting the current OffsetX makes the resulting X offset equal the centering
			// amount when the transform has no scale or rotation, whatever translation g already
			// had.
			g.TranslateTransform((g.VisibleClipBounds.Width - rect.Width) / 2 - g.Transform.OffsetX, 0);

			g.DrawRectangle(penB, rect);

			fileDisplayStringFormat.Alignment = StringAlignment.Center;
			g.DrawString(subTitles[0], fontB, penA.Brush, new RectangleF(rect.Left, spacing.Height, columnSize[0].Width, columnSize[0].Height), fileDisplayStringFormat);
			sA = new Point((int)(rect.Left + columnSize[0].Width), rect.Top);
			sB = new Point((int)(rect.Left + columnSize[0].Width), rect.Bottom);
			g.DrawLine(penA, sA, sB);

			g.DrawString(subTitles[1], fontB, penA.Brush, new RectangleF(sA.X, sA.Y + spacing.Height, columnSize[1].Width, columnSize[1].Height), fileDisplayStringFormat);
			sA.X += (int)columnSize[1].Width;
			sB.X += (int)columnSize[1].Width;
			g.DrawLine(penA, sA, sB);

			// Moves down to the middle of the header, so subtitles 2 and 3 are drawn in the lower
			// half.
			sA.Y += (int)columnSize[2].Height;
			g.DrawString(subTitles[2], fontB, penA.Brush, new RectangleF(sA.X, sA.Y + spacing.Height, columnSize[2].Width, columnSize[2].Height), fileDisplayStringFormat);
			//FIX 20160226
			// + 1 TO OFFSET THE PEN WIDTH 2
			g.DrawLine(penA, sA.X, rect.Top + columnSize[2].Height, sB.X + columnSize[2].Width + columnSize[3].Width - 1, rect.Top + columnSize[2].Height);
			// The title is drawn in the top half across the combined width of columns 2 and 3.
			g.DrawString(titles[0], fontB, penA.Brush, new RectangleF(sA.X, rect.Top + spacing.Height, columnSize[2].Width + columnSize[3].Width, columnSize[2].Height), fileDisplayStringFormat);
			sA.X += (int)columnSize[2].Width;
			sB.X += (int)columnSize[2].Width;
			g.DrawLine(penA, sA, sB);
			g.DrawString(subTitles[3], fontB, penA.Brush, new RectangleF(sA.X, sA.Y + spacing.Height, columnSize[3].Width, columnSize[3].Height), fileDisplayStringFormat);
			sA.X += (int)columnSize[3].Width;
			// Back to the header top, so column 4's subtitle and separator use the full header
			// height.
			sA.Y = rect.Top;
			sB.X += (int) columnSize[3].Width;
			g.DrawLine(penA, sA, sB);
			g.DrawString(subTitles[4], fontB, penA.Brush, new RectangleF(sA.X, sA.Y + spacing.Height, columnSize[4].Width, columnSize[4].Height), fileDisplayStringFormat);

			//FIX 20160224
			//FONT HEIGHT
			float fileDisplayHeight = height + spacing.Height;
			SizeF planeNameSize = new SizeF();
			float x, planeWidth, y, height2;
			string planeName;

			// Top-left corner of the next file block, starting just below the header.
			Point A = new Point(rect.Left, rect.Bottom);
			for (i = aFileIndex; i < fileManager.NumberOfFiles; i++)
			{
				// Null slots are skipped but still counted in the returned value.
				if (fileManager [i] != null)
				{
					// The height of the plane rows: one row of height plus vertical spacing per
					// plane, plus one spacing at the end. For example, text height 12 with 2 planes
					// gives 2 * 17 + 5 = 39.
					float planesHeight = (((LVDamAntFile)fileManager [i]).NumberOfPlanes * (height + spacing.Height)) + (spacing.Height);

					//FIX 20160225
					// LEAVE SPACE TO FOOTER
					if (A.Y + fileDisplayHeight + planesHeight > g.VisibleClipBounds.Bottom - (2 * height))
					{
						// Leaves i at this file, so it is excluded from the count and printed
						// first next time.
						break;
					}

					// The block has one file row of fileDisplayHeight followed by the plane rows,
					// with a line between them.
					g.DrawRectangle(penB, A.X, A.Y, rect.Width, fileDisplayHeight + planesHeight);
					g.DrawLine(penA, A.X, A.Y + fileDisplayHeight, A.X + rect.Width, A.Y + fileDisplayHeight);
					// Column separators are drawn only through the plane rows; the file row spans
					// the full width.
					x = (int)(A.X + columnSize[0].Width);
					y = (int)(A.Y + fileDisplayHeight + 1);

					g.DrawLine(penA, x, y, x, y + planesHeight);
					x += (int)columnSize[1].Width;

					g.DrawLine(penA, x, y, x, y + planesHeight);
					x += (int)columnSize[2].Width;

					g.DrawLine(penA, x, y, x, y + planesHeight);
                    x += (int)columnSize[3].Width;

					g.DrawLine(penA, x, y, x, y + planesHeight);

					fileDisplayStringFormat.Alignment = StringAlignment.Far;
 					// The antenna type text is right-aligned against the block's right edge,
 					// inside the spacing margin.
 					string a = LVLanguage.GetText(LVDescGetter.GetDesc(((LVDamAntFile)fileManager [i]).Type), Assembly.GetAssembly(typeof(AntennaType)));
                	string b = LVLanguage.GetText("LKEY_279",Assembly.GetExecutingAssembly()) + ": " + a;
					// Row height minus the 5 added as vertical spacing.
					height2 = fileDisplayHeight - 5;
					planeWidth = g.MeasureString(b, fontA).Width;
					x = rect.Right - planeWidth - spacing.Width;
					y = (int)(A.Y + spacing.Height);
					g.DrawString(b, fontA, penA.Brush, new RectangleF(x, y, planeWidth, height2), fileDisplayStringFormat);

					fileDisplayStringFormat.Alignment = StringAlignment.Near;
					x = (int)(A.X + spacing.Width);
					// At this point planeWidth still holds the width of the type text, so the name
					// is measured against the room left beside it.
					b = fileManager [i].Name + "." + fileManager [i].Extension;
					//FIX 20160413
					//TOO MANY CHARACTERS //FIX 20160519
					// A name of 16 characters or fewer is printed whole, however wide.
					if (fileManager [i].Name.Length > 16 && g.MeasureString(b,fontB).Width > rect.Width - planeWidth - 2 * spacing.Width)
                    {
						// Keeps the first 16 characters and marks the cut before the extension.
						b = fileManager [i].Name.Substring(0,16) + "(...)." + fileManager [i].Extension;
                    }
					planeWidth = g.MeasureString(b, fontB).Width;
					g.DrawString(b, fontB, penA.Brush, new RectangleF(x, y, planeWidth, height2), fileDisplayStringFormat);

					for (int j = 0; j < ((LVDamAntFile)fileManager [i]).NumberOfPlanes; j++)
					{
						fileDisplayStringFormat.Alignment = StringAlignment.Center;
						// y advances one row before each plane is drawn, so the first plane lands
						// below the file row.
						y += height + spacing.Height;
						// Exactly two planes are named with AntPlanes; any other count uses
						// ArrayAntPlanes, with the loop index cast to the enum.
						if (((LVDamAntFile)fileManager [i]).NumberOfPlanes == 2)
						{
							planeName = LVLanguage.GetText(LVDescGetter.GetDesc((AntPlanes)j), Assembly.GetAssembly(typeof(AntPlanes)));
						}
						else
						{
							planeName = LVLanguage.GetText(LVDescGetter.GetDesc((ArrayAntPlanes)j), Assembly.GetAssembly(typeof(ArrayAntPlanes)));	
						}
						planeNameSize = g.MeasureString(planeName, fontA);
						x = rect.Left;
						// The plane name is centered within column 0, less 10 pixels.
						planeWidth = columnSize[0].Width - 10;
						height2 = planeNameSize.Height;
						g.DrawString(planeName, fontA, penA.Brush, new RectangleF(x, y, planeWidth, height2), fileDisplayStringFormat);

						//FIX 20160225
						//MEASURED "PILE", NOT THE X 
						//OF THAT SQUARE. 10 IS SQUARE WITH
						x = rect.Left + (columnSize[0].Width + planeNameSize.Width) / 2 + 10;

						// Fills a 10 by 10 square in the plane's display color; the using block
						// disposes the brush after each square.
						using (SolidBrush planeBrush = new SolidBrush(((LVDamAntFile)fileManager [i]).Planes[j].Color))
							g.FillRectangle(planeBrush, new RectangleF(x, y, 10, 10));

						fileDisplayStringFormat.Alignment = StringAlignment.Far;
						x = rect.Left + (int)columnSize[0].Width;
						// Numeric cells are right-aligned in a box 10 pixels narrower than the
						// column, which leaves right padding; "0.##" prints 3.456 as "3.46" and 3
						// as "3".
						planeName = ((LVDamAntFile)fileManager [i]).Planes[j].Attenuation.ToString("0.##");
						planeNameSize = g.MeasureString(planeName, fontA);
						planeWidth = columnSize[1].Width - 10;
						g.DrawString(planeName, fontA, penA.Brush, new RectangleF(x, y, planeWidth, height2), fileDisplayStringFormat);

						x += (int)columnSize[1].Width;
						// "0.0#" always keeps one decimal, so 3 prints as "3.0".
						planeName = ((LVDamAntFile)fileManager [i]).Planes[j].MaxValue.ToString("0.0#");
						planeNameSize = g.MeasureString(planeName, fontA);
						planeWidth = columnSize[2].Width - 10;
						g.DrawString(planeName, fontA, penA.Brush, new RectangleF (x, y, planeWidth, height2), fileDisplayStringFormat);

						x += (int)columnSize[2].Width;
						planeName = ((LVDamAntFile)fileManager [i]).Planes[j].MaxValueAngle.ToString("0.##");
						planeNameSize = g.MeasureString(planeName, fontA);
						planeWidth = columnSize[3].Width - 10;
						g.DrawString(planeName, fontA, penA.Brush, new RectangleF(x, y, planeWidth, height2), fileDisplayStringFormat);

						x += (int)columnSize[3].Width;
						planeName = ((LVDamAntFile)fileManager [i]).Planes[j].BandWidth.ToString("0.##");
						planeNameSize = g.MeasureString(planeName, fontA);
						planeWidth = columnSize[4].Width - 10;
						g.DrawString(planeName, fontA, penA.Brush, new RectangleF (x, y, planeWidth, height2), fileDisplayStringFormat);
					}
					// Moves down by this block's full height, so blocks stack with no gap.
					A.Y += (int)(fileDisplayHeight + planesHeight);
				}
			}

			// Only the objects created here are disposed; g belongs to the caller.
			penA.Dispose(); penB.Dispose(); fontA.Dispose(); fontB.Dispose(); fileDisplayStringFormat.Dispose();
			return i - aFileIndex;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					// Disposing the container also disposes languageProvider, which it owns.
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion
		#region Auto Generated Methods
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent ()
		{
			this.components = new System.ComponentModel.Container();
            // Passing components makes the container own the provider.
            this.languageProvider = new RaltaLia.Windows.Forms.LVLanguagePropertyProvider(this.components);
            mHelpProvider.HelpNamespace = LVForm.GetProgramFilesX86Dir() + "\\Zallevia Didactic\\Helps\\LVDamAnt0.chm";
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(292, 267);
			this.HelpFileName = "LVDamAnt0.chm";
			this.mHelpProvider.SetHelpKeyword(this, "html/lvda9jhd.htm");
			this.HelpKeyword = "html/lvda9jhd.htm";
			this.HelpNamespace = LVForm.GetProgramFilesX86Dir() + "\\Zallevia Didactic\\Helps\\LVDamAnt0.chm";
			this.mHelpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
			this.HelpNavigator = System.Windows.Forms.HelpNavigator.Topic;
			this.Name = "FileDisplayForm";
			this.mHelpProvider.SetShowHelp(this, true);
			this.Text = "File Manager";
            // The default title is replaced through the same translation key that OnTranslate
            // uses.
            this.languageProvider.SetTranslationID(this, "LKEY_123");

		}
		#endregion
		#region Event Handlers
		private void OnSettingChanged(System.Object sender, System.EventArgs e)
		{	
			// Read from the module on every call, so cursor value changes are forwarded only while
			// cursors are enabled.
			bool showDisplayCursors = (bool)((LVModule)LVDamAnt.GetApp().CurrentModule).Settings[LVSettingsId.EnableCursors].Value;

			switch (((LVSetting)sender).Id)
			{
				case LVSettingsId.EnableCursors:
					// Caches the new value and applies it to all displays right away.
					showCursor = (bool)((LVSetting)sender).Value;
					PropagateShowCursor ();
					break;

				case LVSettingsId.CursorValue1:
					if (showDisplayCursors)
					{
						for (int i = 0 ; i < this.Controls.Count ; i ++)
						{
							if (this.Controls[i] is LVAntFileDisplay)
							{
								// The setting is unboxed as a float, then rounded by
								// Convert.ToInt32, which rounds halves to even: 2.5 becomes 2 and
								// 3.5 becomes 4.
								int value = Convert.ToInt32(((float)((LVSetting)sender).Value));
								((LVAntFileDisplay)this.Controls[i]).UpdateCursorValue(1,value);
							}
						}
					}
					break;

				case LVSettingsId.CursorValue2:
					if (showDisplayCursors)
					{
						for (int i = 0 ; i < this.Controls.Count ; i ++)
						{
							if (this.Controls[i] is LVAntFileDisplay)
							{
								int value = Convert.ToInt32(((float)((LVSetting)sender).Value));
								((LVAntFileDisplay)this.Controls[i]).UpdateCursorValue(2,value);
							}
						}
					}
					break;

				default:
					break;
			}
		}
		
		private void fileDisplay_Collapse (object sender, EventArgs e)
		{
			// A display's height changes when it collapses or expands, so every display below it
			// must move.
			ReLocateDisplays ();
		}

		private void fileDisplay_Expand(object sender, EventArgs e)
		{
			ReLocateDisplays ();
		}

		private void fileDisplay_FileSelected(object sender, EventArgs e)
		{
			((LVFileModule)LVDamAnt.GetApp().CurrentModule).FileManager.CurrentID = ((LVAntFileDisplay)sender).FileId;
			for (int i = 0 ; i < this.Controls.Count ; i++)
			{
				if (this.Controls[i] is LVAntFileDisplay && ((LVAntFileDisplay)this.Controls[i]).FileId != ((LVAntFileDisplay)sender).FileId)
				{
					((LVAntFileDisplay)this.Controls[i]).Selected = false;
				}
			}
		}

		/// <summary>
		/// The first selected display in control order, or null when none is selected.
		/// </summary>
		public LVAntFileDisplay AntFileSelected
		{
			get
			{
				for (int i = 0 ; i < this.Controls.Count ; i++)
				{
					if (this.Controls[i] is LVAntFileDisplay && ((LVAntFileDisplay)this.Controls[i]).Selected)
					{
						return (LVAntFileDisplay)this.Controls[i];
					}
				}
				return null;
			}
		}


		/// <summary>
		/// Turns the plane buttons on or off for every display together.
		/// </summary>
		public void EnablePlans (bool enabled)
		{
			for (int i = 0 ; i < this.Controls.Count ; i++)
			{
				if (this.Controls[i] is LVAntFileDisplay)
				{
					if (enabled)
					{
						((LVAntFileDisplay)this.Controls[i]).EnablePlaneButtons();
					}
					else
					{
						((LVAntFileDisplay)this.Controls[i]).DisablePlaneButtons();
					}
				}
			}
		}


		private void FileManager_CurrentFileChanged(object sender, FileEventArgs e)
		{
			LVFileManager fileManager = (LVFileManager)sender;
			LVDamAntModule module = (LVDamAntModule)LVDamAnt.GetApp().CurrentModule;
			int valueZoomLowBound,valueZoomHighBound;

			for (int i = 0 ; i < this.Controls.Count ; i ++)
			{
				if (this.Controls[i] is LVAntFileDisplay)
				{
					// Only the display for the manager's CurrentID is selected and receives the
					// change; every other display is deselected.
					if (((LVAntFileDisplay)this.Controls[i]).FileId != fileManager.CurrentID)
					{
						((LVAntFileDisplay)this.Controls[i]).Selected = false;
					}
					else
					{
						// Here the float values are truncated by the cast, so 9.7 becomes 9,
						// unlike the rounding in OnSettingChanged.
						valueZoomLowBound = (int)((float)module.Settings[LVSettingsId.CursorValue1].Value);
						valueZoomHighBound = (int)((float)module.Settings[LVSettingsId.CursorValue2].Value);

						((LVAntFileDisplay)this.Controls[i]).Selected = true;
						// Parameter ids not listed here only update the selection.
						switch(e.ParamId)
						{
							case LVDamAntFile.ParamId.PlaneActif:
								((LVAntFileDisplay)this.Controls[i]).EnablePlane(e.Index);
								break;
							case LVDamAntFile.ParamId.PlaneChecked:
								((LVAntFileDisplay)this.Controls[i]).UpdateValue(valueZoomLowBound,valueZoomHighBound);
								break;
							case LVDamAntFile.ParamId.DisplayColorChanged:
								((LVAntFileDisplay)this.Controls[i]).UpdateColor(e.Index);
								break;
							case LVDamAntFile.ParamId.Plane:
								((LVAntFileDisplay)this.Controls[i]).UpdatePlaneChecked(e.Index);
								break;
						}
					}
				}
			}
		}


		private void FileManager_AnyFileDeleted(object sender, FileEventArgs e)
		{
			for (int i = 0 ; i < this.Controls.Count ; i++)
			{
				if (this.Controls[i] is LVAntFileDisplay && ((LVAntFileDisplay)this.Controls[i]).FileId == e.FileId)
				{
					// Disposing a control removes it from this form's Controls, and the re-stack
					// then closes the gap it left.
					this.Controls[i].Dispose();
					ReLocateDisplays();
				}
			}
		}

		private void FileManager_CurrentFileDataChanged(object sender, FileEventArgs e)
		{
			// Only a change of name or note is handled, by refreshing the selected display's
			// title.
			switch (e.ParamId)
			{
				case LVFile.ParamId.NameAndNote:
					AntFileSelected.UpdateWindowTitle();
					break;
			}
		}
		#endregion

		#region Utilities
		/// <summary>
		/// Stacks the displays in control order from y = 8, with a 2-pixel gap and X kept; for
		/// example, heights 32 and 60 are placed at 8 and 42, and the next free y is 104.
		/// </summary>
		protected void ReLocateDisplays ()
		{
			int y = 8;

			for (int i = 0 ; i < this.Controls.Count ; i++)
			{
				if (this.Controls[i] is LVAntFileDisplay)
				{
					this.Controls[i].Location = new System.Drawing.Point(this.Controls[i].Location.X , y);
					y = this.Controls[i].Location.Y + this.Controls[i].Height + 2;
				}
			}
		}


		/// <summary>
		/// Returns 2 pixels below the lowest display bottom, or 8 when there are no displays; for
		/// example, a display at 8 with height 32 gives 42.
		/// </summary>
		protected int GetNextDisplayPosition ()
		{
			int y = 8;
			int offsetY = 8;

			for (int i = 0 ; i < this.Controls.Count ; i++)
			{
				if (this.Controls[i] is LVAntFileDisplay)
				{
					offsetY = this.Controls[i].Location.Y + this.Controls[i].Height + 2;
					if (offsetY >= y)
					{
						y = offsetY;
					}
				}
			}
			return y;
		}
		

		/// <summary>
		/// Applies the cached showCursor value to every display currently in the form.
		/// </summary>
		protected void PropagateShowCursor ()
		{
			for (int i = 0 ; i < this.Controls.Count ; i++)
			{
				if (this.Controls[i] is LVAntFileDisplay)
				{
					((LVAntFileDisplay)this.Controls[i]).CursorsEnabled = showCursor;
				}
			}
		}
		#endregion
	}
}
