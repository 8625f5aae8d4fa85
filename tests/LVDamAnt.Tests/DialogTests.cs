/*
 * Starts one App per test, with its settings in a new folder, and drives the main window's dialogs
 * without opening them modally. Each dialog is shown, its controls are found by name and set, and
 * its buttons are pressed with PerformClick. Results are checked in module settings, in file
 * objects, and in named fields of the form and its graphics, read through Field. Print calls the
 * form's non-public print handlers by reflection to draw into 850 × 1100 bitmaps, and pixel scans
 * check where ink landed. Dispose disposes the form, the app, then the factory, and deletes the
 * folder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using RaltaLia;
using RaltaLia.LVDamAnt;
using RaltaLia.LVDamAnt.Acq;
using RaltaLia.LVDamAnt.Acq.Data;
using RaltaLia.LVDamAnt.Windows.GuiComponents;
using RaltaLia.Windows.Forms;
using Xunit;
using App = RaltaLia.LVDamAnt.LVDamAnt;
using static LVDamAnt.Tests.Private;

namespace LVDamAnt.Tests
{
	/// <summary>
	/// The options, colours, summary and page setup dialogs and the print, driven as the main
	/// window opens them: the dialogs shown modeless, their controls set, their buttons clicked.
	/// </summary>
	[Collection("Acquisition")]
	public class DialogTests : IDisposable
	{
		private string mFolder = Path.Combine(Path.GetTempPath(), "lvdamant-dlg-" + Guid.NewGuid().ToString("N"));
		private App mApp;
		private LVDamAntModuleFrm mForm;

		public DialogTests()
		{
			Directory.CreateDirectory(mFolder);
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", mFolder);
			mApp = new App();
			mForm = (LVDamAntModuleFrm)mApp.StartApp();
		}

		public void Dispose()
		{
			// The factory is fetched before anything is disposed and is disposed after the app.
			LV9507AcqFactory factory = (LV9507AcqFactory)mApp.CurrentModule.AcqFactory;
			mForm.Dispose();
			mApp.Dispose();
			factory.Dispose();
			Directory.Delete(mFolder, true);
		}

		private static LVDamAntModule Module
		{
			get { return (LVDamAntModule)App.GetApp().CurrentModule; }
		}

		private static T Find<T>(Control aParent, string aName) where T : Control
		{
			// Controls.Find with true searches all descendants. [0] takes the first match and
			// throws when there is none.
			return (T)aParent.Controls.Find(aName, true)[0];
		}

		private static ComboBox Inner(LVEnumComboBoxes aBoxes)
		{
			// The first child control of an LVEnumComboBoxes is taken to be its inner ComboBox.
			return (ComboBox)aBoxes.Controls[0];
		}

		private LVDamAntFile NewFile(string aItem)
		{
			ToolStripMenuItem newMenu = (ToolStripMenuItem)((ToolStripMenuItem)mForm.MainMenuStrip.Items["mFileMenu"]).DropDownItems["mNewMenu"];
			// The item just clicked makes a new file, which becomes the current file returned
			// here.
			newMenu.DropDownItems[aItem].PerformClick();
			return (LVDamAntFile)Module.FileManager.CurrentFile;
		}

		/// <summary>
		/// What a colour picked in the colour dialog of a swatch does.
		/// </summary>
		private static void PickColor(LVColorItem aItem, Color aColor)
		{
			aItem.ItemColor = aColor;
			// The ColorChanged delegate is read and invoked directly, doing what a pick in the
			// colour dialog does without opening that dialog.
			EventHandler handler = Field<EventHandler>(aItem, "ColorChanged");
			handler(aItem, EventArgs.Empty);
		}

		[Fact]
		public void OptionsOkWritesTheSettingsAndCancelRestoresTheControls()
		{
			LVOptionsFrm options = mForm.mOptionsFrm;
			options.Show();
			LVEnumComboBoxes zero = Find<LVEnumComboBoxes>(options, "mZeroPosComboBox");
			LVEnumComboBoxes res = Find<LVEnumComboBoxes>(options, "mResComboBox");
			// The starting values are Top for the zero position and English for the language.
			Assert.Equal("Top", Inner(zero).Text);
			Assert.Equal("English", Find<ComboBox>(options, "mLanguageComboBox").Text);

			Inner(zero).SelectedIndex = 1;
			Inner(res).SelectedIndex = 2;
			Find<RadioButton>(options, "mLinesRadio").Checked = true;
			// Editing a control enables Apply before any button is pressed.
			Assert.True(Find<Button>(options, "mApplyButton").Enabled);
			Find<Button>(options, "mOkButton").PerformClick();

			Assert.False(options.Visible);
			// Module settings 2, 1 and 0 hold the zero position, resolution and display mode. The
			// asserts below check that the graphics received the same values.
			Assert.Equal(LVPolarZeroPosition.Bottom, Module.Settings[2].Value);
			Assert.Equal(LV3dDisplayRes.Low, Module.Settings[1].Value);
			Assert.Equal(LV3dDisplayMode.Lines, Module.Settings[0].Value);
			Assert.Equal("en", App.GetApp().Settings[0].Value);
			Assert.Equal(LVPolarZeroPosition.Bottom, Field<LVPolarZeroPosition>(mForm.m2DGraphic, "mZeroPosition"));
			Assert.Equal(LV3dDisplayMode.Lines, Field<LV3dDisplayMode>(mForm.m3DGraphic, "mDisplayMode"));
			Assert.Equal(LV3dDisplayRes.Low, Field<LV3dDisplayRes>(mForm.m3DGraphic, "mDisplayRes"));

			// In the second round the edits are cancelled. The settings keep Bottom and Lines, and
			// the controls are reset from them.
			options.Show();
			Inner(zero).SelectedIndex = 2;
			Find<RadioButton>(options, "mSurfacesRadio").Checked = true;
			Find<Button>(options, "mCancelButton").PerformClick();
			Assert.Equal(LVPolarZeroPosition.Bottom, Module.Settings[2].Value);
			Assert.Equal(LV3dDisplayMode.Lines, Module.Settings[0].Value);
			Assert.Equal("Bottom", Inner(zero).Text);
			Assert.True(Find<RadioButton>(options, "mLinesRadio").Checked);
		}

		[Fact]
		public void AColourPickedInTheColourDialogReachesTheSettingAndTheFilePlane()
		{
			LVDamAntFile file = NewFile("mNew8PatternsItem");
			LVColorFrm colors = mForm.mColorFrm;
			colors.Show();
			LVStaticGrid grid = Find<LVStaticGrid>(colors, "planeStaticGrid");
			ComboBox combo = Find<ComboBox>(colors, "fileCombo");
			// The combo lists four graphic groups first, then each open file by name.
			Assert.Equal(new[] { "2D", "E/H Planes", "3D", "Cartesian", "New1" }, combo.Items.Cast<object>().Select(o => o.ToString()));

			Assert.True(grid[1][4].Visible);
			// In the 2D group, swatch [1][4] drives setting 14 and the 2D graphic's second cursor
			// colour.
			PickColor((LVColorItem)grid[1][4], Color.Blue);
			Assert.Equal(Color.Blue, Module.Settings[14].Value);
			Assert.Equal(Color.Blue, mForm.m2DGraphic.Cursor2Color);

			combo.SelectedIndex = 2;
			PickColor((LVColorItem)grid[1][1], Color.Orange);
			Assert.Equal(Color.Orange, Module.Settings[19].Value);
			// The trace colour is compared by ARGB, since a colour read back can differ from
			// Color.Orange in its name alone.
			Assert.Equal(Color.Orange.ToArgb(), mForm.m3DGraphic.TraceColor.ToArgb());

			combo.SelectedIndex = 4;
			// For a file the grid has one row per plane. The second index is the plane number
			// while the label counts from 1, so [0][5] reads "Plane 6".
			Assert.Equal(8, grid.RowCount);
			Assert.Equal("Plane 6", grid[0][5].Text);
			PickColor((LVColorItem)grid[1][5], Color.Olive);
			Assert.Equal(Color.Olive, file.Planes[5].Color);
			// The same colour reaches the file display, whose second index is the plane number
			// plus one.
			Assert.Equal(Color.Olive, ((LVColorItem)mForm.mFileDisplayForm.AntFileSelected[4][6]).ItemColor);
		}

		[Fact]
		public void SummaryOkStoresTheTypedTextsAndTypeIntoTheFile()
		{
			LVDamAntFile two = NewFile("mNew2PlanesItem");
			LVDamAntFile eight = NewFile("mNew8PatternsItem");
			eight.Planes[2].AcquisitionTime = new DateTime(2024, 3, 4, 5, 6, 7);
			// Plane 2 fills the fields named with 3, since plane numbering in the dialog starts at
			// 1.
			eight.Planes[2].Attenuation = 12;
			LVSumInfoFrm summary = mForm.mSumInfoFrm;
			summary.Show();
			TabControl tabs = Find<TabControl>(summary, "fileTab");
			// There is one tab per open file, and the selected tab is the current file, New2.
			Assert.Equal(2, tabs.TabCount);
			Assert.Equal("New2", tabs.SelectedTab.Text);
			Control panel = tabs.SelectedTab;
			Assert.Equal(new DateTime(2024, 3, 4, 5, 6, 7).ToString(), Find<TextBox>(panel, "dateTime3TextBox").Text);
			Assert.Equal("12", Find<TextBox>(panel, "attenuation3TextBox").Text);
			// The two-plane file's tab hides its plane-3 fields.
			Assert.False(Find<TextBox>(tabs.TabPages[0], "dateTime3TextBox").Visible);

			// Choosing Yagi fills the description box with a four-line template.
			Inner(Find<LVEnumComboBoxes>(panel, "typeEnumComboBox")).SelectedIndex = (int)AntennaType.Yagi;
			Assert.Equal(new[] { "Yagi antenna", "Frequency band:", "Polarization: linear", "Dimensions:" }, Find<TextBox>(panel, "descriptionTextBox").Lines);
			Find<TextBox>(panel, "authorTextBox").Text = "Ada";
			Find<TextBox>(panel, "commentsTextBox").Text = "bench 2";
			Find<Button>(summary, "okButton").PerformClick();

			Assert.False(summary.Visible);
			Assert.Equal(AntennaType.Yagi, eight.Type);
			// The lines are stored joined with Environment.NewLine.
			Assert.Equal("Yagi antenna\r\nFrequency band:\r\nPolarization: linear\r\nDimensions:".Replace("\r\n", Environment.NewLine), eight.Description);
			Assert.Equal("Ada", eight.Author);
			Assert.Equal("bench 2", eight.Comments);
			// OK changes only the selected tab's file; the other file keeps its empty author and
			// Dipole type.
			Assert.Equal("", two.Author);
			Assert.Equal(AntennaType.Dipole, two.Type);
		}

		/// <summary>
		/// Prints the document of the main window into bitmaps of a letter page, one per page.
		/// </summary>
		private List<Bitmap> Print()
		{
			PrintDocument document = mForm.mPrintDocument;
			// The handlers are non-public, so they are called by reflection. OnBeginPrint runs
			// once, then OnPrintPage once per page.
			MethodInfo begin = typeof(LVDamAntModuleFrm).GetMethod("OnBeginPrint", BindingFlags.Instance | BindingFlags.NonPublic);
			MethodInfo page = typeof(LVDamAntModuleFrm).GetMethod("OnPrintPage", BindingFlags.Instance | BindingFlags.NonPublic);
			begin.Invoke(mForm, new object[] { document, new PrintEventArgs() });
			List<Bitmap> pages = new List<Bitmap>();
			PrintPageEventArgs e;
			do
			{
				Bitmap bitmap = new Bitmap(850, 1100);
				using (Graphics g = Graphics.FromImage(bitmap))
				{
					g.Clear(Color.White);
					// Margin bounds of 650 × 900 at (100, 100) sit inside the full 850 × 1100
					// page; no page settings are passed.
					e = new PrintPageEventArgs(g, new Rectangle(100, 100, 650, 900), new Rectangle(0, 0, 850, 1100), null);
					page.Invoke(mForm, new object[] { document, e });
				}
				pages.Add(bitmap);
			} while (e.HasMorePages && pages.Count < 50);
			return pages;
		}

		private static bool Inked(Bitmap aPage, int aTop, int aBottom)
		{
			// Scans rows aTop up to aBottom - 1 across the full width and returns at the first
			// pixel that is not white.
			for (int y = aTop; y < aBottom; y++)
				for (int x = 0; x < aPage.Width; x++)
					if (aPage.GetPixel(x, y).ToArgb() != Color.White.ToArgb())
						return true;
			return false;
		}

		[Fact]
		public void ThePrintHasTheHeaderAndThePagesThatThePageSetupChose()
		{
			NewFile("mNew2PlanesItem");
			PageSetupForm setup = mForm.mPageSetupForm;
			setup.Show();
			Find<TextBox>(setup, "printTitleTextBox").Text = "Horn bench";
			Find<CheckBox>(setup, "printDateCheckBox").Checked = true;
			Find<CheckBox>(setup, "firstPageCheckBox").Checked = true;
			Find<CheckBox>(setup, "print2DCheckBox").Checked = true;
			Find<CheckBox>(setup, "print3DCheckBox").Checked = true;
			Find<CheckBox>(setup, "printEHCheckBox").Checked = true;
			Find<CheckBox>(setup, "printCartCheckBox").Checked = true;
			Find<ComboBox>(setup, "angleScaleComboBox").SelectedItem = "15";
			Find<Button>(setup, "okButton").PerformClick();
			// Title, the two flags and the angle scale come back under setting numbers 28, 25, 26
			// and 34.
			Assert.Equal("Horn bench", Module.Settings[28].Value);
			Assert.Equal(true, Module.Settings[25].Value);
			Assert.Equal(false, Module.Settings[26].Value);
			Assert.Equal(15, Module.Settings[34].Value);

			List<Bitmap> pages = Print();
			// Five pages are expected for the first-page option plus the four ticked graphs.
			Assert.Equal(5, pages.Count);
			foreach (Bitmap page in pages)
			{
				// Every page has ink in the header band, 100–130, and below it, 145–300.
				Assert.True(Inked(page, 100, 130));
				Assert.True(Inked(page, 145, 300));
			}
			// The cartesian graph is scaled down to the page's width.
			Assert.False(Inked(pages[4], 800, 1100));

			setup.Show();
			Find<TextBox>(setup, "printTitleTextBox").Text = "";
			Find<CheckBox>(setup, "printDateCheckBox").Checked = false;
			Find<CheckBox>(setup, "firstPageCheckBox").Checked = false;
			// Cancel puts the controls back from the stored settings, so the box is checked again
			// and the title setting is unchanged.
			Find<Button>(setup, "cancelButton").PerformClick();
			Assert.True(Find<CheckBox>(setup, "firstPageCheckBox").Checked);
			Assert.Equal("Horn bench", Module.Settings[28].Value);
		}

		[Fact]
		public void AScaleTypedThatIsNoNumberKeepsTheStoredScale()
		{
			PageSetupForm setup = mForm.mPageSetupForm;
			setup.Show();
			Find<TextBox>(setup, "printTitleTextBox").Text = "Horn bench";
			Find<ComboBox>(setup, "dbScaleComboBox").Text = "abc";
			Find<ComboBox>(setup, "angleScaleComboBox").Text = "";
			// OK still closes the dialog. Settings 33 and 34 keep 1 and 5, and both boxes are
			// reset to show them.
			Find<Button>(setup, "okButton").PerformClick();

			Assert.False(setup.Visible);
			Assert.Equal("Horn bench", Module.Settings[28].Value);
			Assert.Equal(1, Module.Settings[33].Value);
			Assert.Equal(5, Module.Settings[34].Value);
			Assert.Equal("1", Find<ComboBox>(setup, "dbScaleComboBox").Text);
			Assert.Equal("5", Find<ComboBox>(setup, "angleScaleComboBox").Text);
		}

		[Fact]
		public void TheFileTablePagesThroughManyFiles()
		{
			for (int i = 0; i < 24; i++)
				NewFile("mNew8PatternsItem");
			// 24 files, then id 3 is closed, leaving 23. Of the five print choices, only setting
			// 29 stays on.
			Module.FileManager.Close(3);
			foreach (int id in new int[] { 27, 30, 31, 32 })
				Module.Settings[id].Value = false;
			Module.Settings[29].Value = true;

			List<Bitmap> pages = Print();
			Assert.InRange(pages.Count, 4, 11);
			// The file index ends equal to the file count, so every file was printed.
			Assert.Equal(Module.FileManager.NumberOfFiles, Field<int>(mForm, "mPrintFileIndex"));
			foreach (Bitmap page in pages)
				Assert.True(Inked(page, 100, 300));
			// A middle page is filled down to 800–900, while the last page has no ink from 800
			// down.
			Assert.True(Inked(pages[1], 800, 900));
			Assert.False(Inked(pages[pages.Count - 1], 800, 1100));
		}

		[Fact]
		public void AShortFileNameTooWideBesideItsTypeIsPrintedWhole()
		{
			LVDamAntFile file = NewFile("mNew2PlanesItem");
			file.Type = AntennaType.DipoleOneAndHalf;
			// 14 characters, yet wider than the room that the type's text leaves.
			file.FileName = Path.Combine(mFolder, "喇叭天线方向图测量第二次结果.ant");
			// Setting 27 alone is left on among the print choices, for this test and the next.
			foreach (int id in new int[] { 29, 30, 31, 32 })
				Module.Settings[id].Value = false;
			Module.Settings[27].Value = true;

			// The band where the file row is printed must carry ink.
			Assert.True(Inked(Print()[0], 145, 300));
		}

		[Fact]
		public void TheFileTableColumnsAreEachWideEnoughForTheWordsOfTheirHeader()
		{
			NewFile("mNew2PlanesItem");
			foreach (int id in new int[] { 29, 30, 31, 32 })
				Module.Settings[id].Value = false;
			Module.Settings[27].Value = true;
			Bitmap page = Print()[0];

			// Below the table's top border only the column lines are dark: the table's edges,
			// and the lines after the plane, attenuation and maximum signal columns.
			Func<int, int, bool> dark = (x, y) => page.GetPixel(x, y).R < 128;
			// The table's top border is taken to be the first pixel row with more than 100 dark
			// pixels, dark meaning red below 128.
			int top = Enumerable.Range(0, page.Height).First(y => Enumerable.Range(0, page.Width).Count(x => dark(x, y)) > 100);
			// A column line starts wherever the row three pixels below the border turns dark after
			// a light pixel. That should give five left edges.
			int[] lines = Enumerable.Range(1, page.Width - 1).Where(x => dark(x, top + 3) && !dark(x - 1, top + 3)).ToArray();
			Assert.Equal(5, lines.Length);
			// GetText resolves these keys from the form's assembly.
			string[] headers = { "LKEY_258", "LKEY_263", "LKEY_262", "LKEY_261" };
			using (Graphics g = Graphics.FromImage(page))
			using (Font font = new Font("Arial", 8, FontStyle.Bold))
				for (int c = 0; c < headers.Length; c++)
					foreach (string word in RaltaLia.Localization.LVLanguage.GetText(headers[c], typeof(LVDamAntModuleFrm).Assembly).Split(' '))
						Assert.InRange(g.MeasureString(word, font).Width, 0, lines[c + 1] - lines[c]);
		}
	}
}
