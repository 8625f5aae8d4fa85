/*
 * Lets the user edit either the colours of four graph views, kept in the current module's
 * settings, or the plane colours of one open file. The combo box lists the four graph kinds first
 * and the open file names after them. Choosing an entry rebuilds the two-column grid of labels and
 * colour pickers, and each colour change is written straight back to the settings or to the file's
 * planes. The dialog hides instead of closing, so the same instance is refreshed on load, each
 * time it is shown again and whenever the file manager reports a new current file.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using RaltaLia.Windows.GuiComponents;
using RaltaLia.Localization;
using System.Reflection;
using RaltaLia.Windows.Forms;
using RaltaLia.LVDamAnt.Acq.Data;


namespace RaltaLia.LVDamAnt
{
	/// <summary>
	/// Dialog used to choose the colors of the graphs and of the planes of the files.
	/// </summary>
	public class LVColorFrm : RaltaLia.Windows.Forms.LVForm
	{
		#region Private Members
		private RaltaLia.Windows.Forms.LVComboBox fileCombo;
		/// <summary>
		/// Column 0 holds the row labels and column 1 the colour items, indexed as
		/// grid[column][row]; the row count is reset for each selection.
		/// </summary>
		private RaltaLia.Windows.Forms.LVStaticGrid planeStaticGrid;
		private RaltaLia.Windows.Forms.LVButton closeButton;

		/// <summary>
		/// Contains the index of the current graph or the index of the file selected.
		/// </summary>
		private int itemSelected;

		private RaltaLia.Windows.Forms.LVLanguagePropertyProvider languageProvider;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Contains the number of graph, it's used to ajust the index of planeStaticGrid with the index of file.
		/// </summary>
		private int nbrGraph;
		#endregion

		#region Constructor
		/// <summary>
		/// Constructor.
		/// </summary>
		public LVColorFrm():base()
		{
			// The current module is cast to a file module here, so the cast fails before the form
			// is built if the module is of another kind.
			LVModule module = LVDamAnt.GetApp().CurrentModule;
			LVFileManager fm = ((LVFileModule)module).FileManager;

			InitializeComponent();
			// Registers this form's language provider; Dispose removes the same entry.
			LVLanguage.LanguagePropertyProviderHashtable.Add(this, languageProvider);
			// Keeps the combo's file list in step with the file manager; the handler is removed
			// again in Dispose.
			fm.CurrentFileChanged += new FileEventHandler(OnCurrentFileChanged);
		}
		#endregion

		#region Language support
		/// <summary>
		/// Relabels the combo's graph entries and the grid labels of the graph view being shown;
		/// file names and file plane labels are left unchanged.
		/// </summary>
		public override void OnTranslate(object sender, EventArgs e)
		{
			base.OnTranslate(sender, e);
			// The combo stays empty until UpdateControls first runs, so the four graph entries are
			// only rewritten once they exist.
			if(fileCombo.Items.Count >= 4)
			{
				fileCombo.Items[0] = LVDescGetter.GetTranslateDesc(LVColorFrm.GraphType.Polar2D);
				fileCombo.Items[1] = LVDescGetter.GetTranslateDesc(LVColorFrm.GraphType.EH);
				fileCombo.Items[2] = LVDescGetter.GetTranslateDesc(LVColorFrm.GraphType.ThreeD);
				fileCombo.Items[3] = LVDescGetter.GetTranslateDesc(LVColorFrm.GraphType.Cartesian);
			}
			// Each branch uses the same keys that the matching InitGrid method sets for that combo
			// index, so the labels stay on the rows they describe.
			if(itemSelected == 0)
			{
				planeStaticGrid[0][0].Text = LVLanguage.GetText("LKEY_231", Assembly.GetExecutingAssembly());
				planeStaticGrid[0][1].Text = LVLanguage.GetText("LKEY_232", Assembly.GetExecutingAssembly());
				planeStaticGrid[0][2].Text = LVLanguage.GetText("LKEY_233", Assembly.GetExecutingAssembly());
				planeStaticGrid[0][3].Text = LVLanguage.GetText("LKEY_252", Assembly.GetExecutingAssembly());
				planeStaticGrid[0][4].Text = LVLanguage.GetText("LKEY_253", Assembly.GetExecutingAssembly());
			}
			else if(itemSelected == 1)
			{
				planeStaticGrid[0][0].Text = LVLanguage.GetText("LKEY_231", Assembly.GetExecutingAssembly());
				planeStaticGrid[0][1].Text = LVLanguage.GetText("LKEY_235", Assembly.GetExecutingAssembly());
				planeStaticGrid[0][2].Text = LVLanguage.GetText("LKEY_236", Assembly.GetExecutingAssembly());
			}
			else if(itemSelected == 2)
			{
				planeStaticGrid[0][0].Text = LVLanguage.GetText("LKEY_231", Assembly.GetExecutingAssembly());
				planeStaticGrid[0][1].Text = LVLanguage.GetText("LKEY_238", Assembly.GetExecutingAssembly());
			}
			else if(itemSelected == 3)
			{
				planeStaticGrid[0][0].Text = LVLanguage.GetText("LKEY_231", Assembly.GetExecutingAssembly());
				planeStaticGrid[0][1].Text = LVLanguage.GetText("LKEY_232", Assembly.GetExecutingAssembly());
				planeStaticGrid[0][2].Text = LVLanguage.GetText("LKEY_233", Assembly.GetExecutingAssembly());
			}
		}
		#endregion

		#region Private methods
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
					components.Dispose();
				// Drops the registration made in the constructor so the hashtable no longer refers
				// to this form.
				LVLanguage.LanguagePropertyProviderHashtable.Remove(this);
				// The application is gone when the main window disposes its components again.
				if (LVDamAnt.GetApp() != null)
					((LVFileModule)LVDamAnt.GetApp().CurrentModule).FileManager.CurrentFileChanged -= new FileEventHandler(OnCurrentFileChanged);
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.fileCombo = new RaltaLia.Windows.Forms.LVComboBox();
			this.planeStaticGrid = new RaltaLia.Windows.Forms.LVStaticGrid();
			this.languageProvider = new RaltaLia.Windows.Forms.LVLanguagePropertyProvider(this.components);
			this.closeButton = new RaltaLia.Windows.Forms.LVButton();
			this.SuspendLayout();
			// 
			// mHelpProvider
			// 
			this.mHelpProvider.HelpNamespace = RaltaLia.Windows.Forms.LVForm.GetProgramFilesX86Dir() + "\\Zallevia Didactic\\Helps\\LVDamAnt0.chm";
			// 
			// fileCombo
			// 
			this.fileCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.fileCombo.Location = new System.Drawing.Point(32, 24);
			this.fileCombo.Name = "fileCombo";
			this.fileCombo.Size = new System.Drawing.Size(224, 21);
			this.fileCombo.TabIndex = 0;
			this.fileCombo.SelectedIndexChanged += new System.EventHandler(this.OnSelectedIndexChanged);
			// 
			// planeStaticGrid
			// 
			this.planeStaticGrid.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.planeStaticGrid.BackColor = System.Drawing.SystemColors.ActiveBorder;
			this.planeStaticGrid.CategoryText = "";
			this.planeStaticGrid.ColumnCount = 2;
			this.planeStaticGrid.ColumnSizes = new string[] {
															"50"};
			this.planeStaticGrid.ItemTypes = new string[] {
															  "RaltaLia.Windows.Forms.LVStaticItem, RaltaLia.Windows.Forms.LVColorItem",
															  "RaltaLia.Windows.Forms.LVStaticItem, RaltaLia.Windows.Forms.LVColorItem",
															  "RaltaLia.Windows.Forms.LVStaticItem, RaltaLia.Windows.Forms.LVColorItem",
															  "RaltaLia.Windows.Forms.LVStaticItem, RaltaLia.Windows.Forms.LVColorItem",
															  "RaltaLia.Windows.Forms.LVStaticItem, RaltaLia.Windows.Forms.LVColorItem",
															  "RaltaLia.Windows.Forms.LVStaticItem, RaltaLia.Windows.Forms.LVColorItem",
															  "RaltaLia.Windows.Forms.LVStaticItem, RaltaLia.Windows.Forms.LVColorItem",
															  "RaltaLia.Windows.Forms.LVStaticItem, RaltaLia.Windows.Forms.LVColorItem"};
			this.planeStaticGrid.Location = new System.Drawing.Point(32, 64);
			this.planeStaticGrid.Name = "planeStaticGrid";
			this.planeStaticGrid.RowCount = 8;
			this.planeStaticGrid.Size = new System.Drawing.Size(224, 160);
			this.planeStaticGrid.TabIndex = 1;
			// 
			// closeButton
			// 
			this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.closeButton.Location = new System.Drawing.Point(104, 232);
			this.closeButton.Name = "closeButton";
			this.closeButton.Size = new System.Drawing.Size(80, 23);
			this.closeButton.TabIndex = 2;
			this.closeButton.Text = "Close";
			this.languageProvider.SetTranslationID(this.closeButton, "LKEY_297");
			this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
			// 
			// LVColorFrm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.closeButton;
			this.ClientSize = new System.Drawing.Size(292, 267);
			this.ControlBox = false;
			this.Controls.Add(this.closeButton);
			this.Controls.Add(this.planeStaticGrid);
			this.Controls.Add(this.fileCombo);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.HelpFileName = "LVDamAnt0.chm";
			this.HelpKeyword = "html/lvda85it.htm";
			this.mHelpProvider.SetHelpKeyword(this, "html/lvda85it.htm");
			this.HelpNamespace = RaltaLia.Windows.Forms.LVForm.GetProgramFilesX86Dir() + "\\Zallevia Didactic\\Helps\\LVDamAnt0.chm";
			this.HelpNavigator = System.Windows.Forms.HelpNavigator.Topic;
			this.mHelpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LVColorFrm";
			this.mHelpProvider.SetShowHelp(this, true);
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Colors";
			this.languageProvider.SetTranslationID(this, "LKEY_281");
			this.Closing += new System.ComponentModel.CancelEventHandler(this.OnClosing);
			this.Load += new System.EventHandler(this.OnLoad);
			this.VisibleChanged += new System.EventHandler(this.OnVisibleChanged);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Update all controls's form.
		/// </summary>
		private void UpdateControls()
		{
			// Rebuilds the combo from scratch: the four graph entries in GraphType order, then one
			// entry per file, so a combo index i >= nbrGraph maps to file i - nbrGraph.
			LVFileManager fm = ((LVFileModule)LVDamAnt.GetApp().CurrentModule).FileManager;
			int nbrFile = fm.Files.GetLength(0);

			fileCombo.Items.Clear();
			
			//Graph's description
			fileCombo.Items.Add(LVDescGetter.GetTranslateDesc(LVColorFrm.GraphType.Polar2D));
			fileCombo.Items.Add(LVDescGetter.GetTranslateDesc(LVColorFrm.GraphType.EH));
			fileCombo.Items.Add(LVDescGetter.GetTranslateDesc(LVColorFrm.GraphType.ThreeD));
			fileCombo.Items.Add(LVDescGetter.GetTranslateDesc(LVColorFrm.GraphType.Cartesian));

			//set the number of graph
			nbrGraph = fileCombo.Items.Count;

			//Add the others files descritpions
			for(int i=0; i< nbrFile; i++)
			{
				// Files are listed in file manager order, which InitGridFile and
				// OnColorItemChanged rely on when they subtract nbrGraph.
				fileCombo.Items.Add(fm.Files[i].Name);
			}

			if(fileCombo.Items.Count > 0)
			{
				fileCombo.Enabled = true;
				// Keeps the previous choice if it still exists. Example: with two files there are
				// 6 entries; if itemSelected was 5 and one file closes, the check 5 < 1 + 4 fails
				// and the first graph is chosen. Setting SelectedIndex after Clear moves it away
				// from -1, which raises SelectedIndexChanged and rebuilds the grid.
				if((itemSelected != -1) && (itemSelected < nbrFile + nbrGraph))
					fileCombo.SelectedIndex = itemSelected;
				else 
					fileCombo.SelectedIndex = 0;
			}
			else
			{
				fileCombo.Enabled = false;
				planeStaticGrid.RowCount = 0;
			}
			
		}
		#endregion

		#region Event Handling
		/// <summary>
		/// This is the first fill; later refreshes come from OnVisibleChanged and
		/// OnCurrentFileChanged.
		/// </summary>
		private void OnLoad(object sender, System.EventArgs e)
		{
			UpdateControls();
		}

		private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Closing is cancelled and the form is only hidden, so the instance keeps its
			// selection and event subscriptions for the next Show.
			e.Cancel = true;
			this.Hide();
		}

		private void OnVisibleChanged(object sender, System.EventArgs e)
		{
			// Refreshes each time the hidden form is shown again; the Created check leaves the
			// first showing to OnLoad.
			if(this.Visible && this.Created)
				UpdateControls();
		}

		private void OnSelectedIndexChanged(object sender, System.EventArgs e)
		{
			ComboBox cb = (ComboBox)sender;
			// Stores the index that OnTranslate and OnColorItemChanged use to tell which view the
			// grid is showing.
			itemSelected = cb.SelectedIndex;

			// Indices 0 to 3 follow the GraphType order used in UpdateControls, an index from
			// nbrGraph up is a file, and -1 (no selection) empties the grid.
			if(itemSelected == 0)
			{
				this.InitGridGraph2D();
			}
			else if(itemSelected == 1)
			{
				this.InitGridGraphEH();
			}
			else if(itemSelected == 2)
			{
				this.InitGridGraph3D();
			}
			else if(itemSelected == 3)
			{
				this.InitGridGraphCart();
			}
			else if(itemSelected >= nbrGraph)
			{
				this.InitGridFile();
			}
			else
				planeStaticGrid.RowCount = 0;
		}

		private void OnColorItemChanged(object sender, System.EventArgs e)
		{
			// For a graph view, every row of the grid is copied back to its setting on any change,
			// so the sender's row only matters for files.
			LVDamAntModule module = (LVDamAntModule)LVDamAnt.GetApp().CurrentModule;
			LVFileManager fm = ((LVDamAntModule)LVDamAnt.GetApp().CurrentModule).FileManager;
			int rowIndex;

			// For files, the colour item's Index serves as both grid row and plane number;
			// InitGridFile sets it to the row position.
			LVColorItem ci = (LVColorItem)sender;
			rowIndex = ci.Index;

			//Update the module settings
			if(itemSelected == 0)
			{
				// These are the settings slots that InitGridGraph2D reads, row for row.
				module.Settings[10].Value = ((LVColorItem)planeStaticGrid[1][0]).ItemColor;
				module.Settings[11].Value = ((LVColorItem)planeStaticGrid[1][1]).ItemColor;
				module.Settings[12].Value = ((LVColorItem)planeStaticGrid[1][2]).ItemColor;
				module.Settings[13].Value = ((LVColorItem)planeStaticGrid[1][3]).ItemColor;
				module.Settings[14].Value = ((LVColorItem)planeStaticGrid[1][4]).ItemColor;
			}
			else if(itemSelected == 1)			
			{
				module.Settings[LVSetting.ID_SCREEN_COLOR3D].Value = ((LVColorItem)planeStaticGrid[1][0]).ItemColor;
				module.Settings[LVSetting.ID_PLANE_COLOR_E].Value = ((LVColorItem)planeStaticGrid[1][1]).ItemColor;
				module.Settings[LVSetting.ID_PLANE_COLOR_H].Value = ((LVColorItem)planeStaticGrid[1][2]).ItemColor;
			}
			else if(itemSelected == 2)			
			{
				// These are the slots that InitGridGraph3D reads.
				module.Settings[18].Value = ((LVColorItem)planeStaticGrid[1][0]).ItemColor;
				module.Settings[19].Value = ((LVColorItem)planeStaticGrid[1][1]).ItemColor;
			}
			else if(itemSelected == 3)			
			{
				// These are the slots that InitGridGraphCart reads.
				module.Settings[20].Value = ((LVColorItem)planeStaticGrid[1][0]).ItemColor;
				module.Settings[21].Value = ((LVColorItem)planeStaticGrid[1][1]).ItemColor;
				module.Settings[22].Value = ((LVColorItem)planeStaticGrid[1][2]).ItemColor;
			}
			// Update File's planes color
			else if(itemSelected >= nbrGraph)
			{
				// Example: with nbrGraph 4 and itemSelected 5, the plane of the second file (index
				// 1) is changed.
				LVDamAntFile file = (LVDamAntFile)fm.Files[itemSelected - nbrGraph]; 
				file.Planes[rowIndex].Color = ((LVColorItem)planeStaticGrid[1][rowIndex]).ItemColor;
			}
		}

		private void OnCurrentFileChanged(object sender, FileEventArgs  e)
		{
			// A new current file may change the file list, so the combo and grid are rebuilt, and
			// the selection is kept when it is still in range.
			UpdateControls();
		}
		#endregion

		/// <summary>
		/// Shows five rows for the first graph view, loads each colour from settings 10 to 14 and
		/// hooks each item to OnColorItemChanged.
		/// </summary>
		private void InitGridGraph2D()
		{
			LVDamAntModule module = (LVDamAntModule)LVDamAnt.GetApp().CurrentModule;

			// The row count is set first so that rows 0 to 4 exist before they are addressed.
			planeStaticGrid.RowCount = 5;
			
			planeStaticGrid[0][0].Text = LVLanguage.GetText("LKEY_231", Assembly.GetExecutingAssembly());
			((LVColorItem)planeStaticGrid[1][0]).Index = 0;
			((LVColorItem)planeStaticGrid[1][0]).ItemColor = (Color)module.Settings[10].Value;
			((LVColorItem)planeStaticGrid[1][0]).ColorChanged += new EventHandler(this.OnColorItemChanged);

			planeStaticGrid[0][1].Text = LVLanguage.GetText("LKEY_232", Assembly.GetExecutingAssembly());
			((LVColorItem)planeStaticGrid[1][1]).Index = 1;
			((LVColorItem)planeStaticGrid[1][1]).ItemColor = (Color)module.Settings[11].Value;
			((LVColorItem)planeStaticGrid[1][1]).ColorChanged += new EventHandler(this.OnColorItemChanged);

			planeStaticGrid[0][2].Text = LVLanguage.GetText("LKEY_233", Assembly.GetExecutingAssembly());
			((LVColorItem)planeStaticGrid[1][2]).Index = 2;
			((LVColorItem)planeStaticGrid[1][2]).ItemColor = (Color)module.Settings[12].Value;
			((LVColorItem)planeStaticGrid[1][2]).ColorChanged += new EventHandler(this.OnColorItemChanged);

			planeStaticGrid[0][3].Text = LVLanguage.GetText("LKEY_252", Assembly.GetExecutingAssembly());
			((LVColorItem)planeStaticGrid[1][3]).Index = 0;
			((LVColorItem)planeStaticGrid[1][3]).ItemColor = (Color)module.Settings[13].Value;
			((LVColorItem)planeStaticGrid[1][3]).ColorChanged += new EventHandler(this.OnColorItemChanged);

			planeStaticGrid[0][4].Text = LVLanguage.GetText("LKEY_253", Assembly.GetExecutingAssembly());
			((LVColorItem)planeStaticGrid[1][4]).Index = 0;
			((LVColorItem)planeStaticGrid[1][4]).ItemColor = (Color)module.Settings[14].Value;
			((LVColorItem)planeStaticGrid[1][4]).ColorChanged += new EventHandler(this.OnColorItemChanged);
		}

		/// <summary>
		/// Shows three rows for the E/H view, reading named setting IDs instead of numeric slots;
		/// OnColorItemChanged writes back to the same IDs.
		/// </summary>
		private void InitGridGraphEH()
		{
			LVDamAntModule module = (LVDamAntModule)LVDamAnt.GetApp().CurrentModule;

			planeStaticGrid.RowCount = 3;
			
			planeStaticGrid[0][0].Text = LVLanguage.GetText("LKEY_231", Assembly.GetExecutingAssembly());
			((LVColorItem)planeStaticGrid[1][0]).Index = 0;
			((LVColorItem)planeStaticGrid[1][0]).ItemColor = (Color)module.Settings[LVSetting.ID_SCREEN_COLOR3D].Value;
			((LVColorItem)planeStaticGrid[1][0]).ColorChanged += new EventHandler(this.OnColorItemChanged);

			planeStaticGrid[0][1].Text = LVLanguage.GetText("LKEY_235", Assembly.GetExecutingAssembly());
			((LVColorItem)planeStaticGrid[1][1]).Index = 1;
			((LVColorItem)planeStaticGrid[1][1]).ItemColor = (Color)module.Settings[LVSetting.ID_PLANE_COLOR_E].Value;
			((LVColorItem)planeStaticGrid[1][1]).ColorChanged += new EventHandler(this.OnColorItemChanged);

			planeStaticGrid[0][2].Text = LVLanguage.GetText("LKEY_236", Assembly.GetExecutingAssembly());
			((LVColorItem)planeStaticGrid[1][2]).Index = 2;
			((LVColorItem)planeStaticGrid[1][2]).ItemColor = (Color)module.Settings[LVSetting.ID_PLANE_COLOR_H].Value;
			((LVColorItem)planeStaticGrid[1][2]).ColorChanged += new EventHandler(this.OnColorItemChanged);
		}

		/// <summary>
		/// Shows two rows for the 3D view, loaded from settings 18 and 19.
		/// </summary>
		private void InitGridGraph3D()
		{
			LVDamAntModule module = (LVDamAntModule)LVDamAnt.GetApp().CurrentModule;

			planeStaticGrid.RowCount = 2;
			
			planeStaticGrid[0][0].Text = LVLanguage.GetText("LKEY_231", Assembly.GetExecutingAssembly());
			((LVColorItem)planeStaticGrid[1][0]).Index = 0;
			((LVColorItem)planeStaticGrid[1][0]).ItemColor = (Color)module.Settings[18].Value;
			((LVColorItem)planeStaticGrid[1][0]).ColorChanged += new EventHandler(this.OnColorItemChanged);

			planeStaticGrid[0][1].Text = LVLanguage.GetText("LKEY_238", Assembly.GetExecutingAssembly());
			((LVColorItem)planeStaticGrid[1][1]).Index = 1;
			((LVColorItem)planeStaticGrid[1][1]).ItemColor = (Color)module.Settings[19].Value;
			((LVColorItem)planeStaticGrid[1][1]).ColorChanged += new EventHandler(this.OnColorItemChanged);
		}

		/// <summary>
		/// Shows three rows for the Cartesian view, loaded from settings 20 to 22.
		/// </summary>
		private void InitGridGraphCart()
		{
			LVDamAntModule module = (LVDamAntModule)LVDamAnt.GetApp().CurrentModule;

			planeStaticGrid.RowCount = 3;
			
			planeStaticGrid[0][0].Text = LVLanguage.GetText("LKEY_231", Assembly.GetExecutingAssembly());
			((LVColorItem)planeStaticGrid[1][0]).Index = 0;
			((LVColorItem)planeStaticGrid[1][0]).ItemColor = (Color)module.Settings[20].Value;
			((LVColorItem)planeStaticGrid[1][0]).ColorChanged += new EventHandler(this.OnColorItemChanged);

			planeStaticGrid[0][1].Text = LVLanguage.GetText("LKEY_232", Assembly.GetExecutingAssembly());
			((LVColorItem)planeStaticGrid[1][1]).Index = 1;
			((LVColorItem)planeStaticGrid[1][1]).ItemColor = (Color)module.Settings[21].Value;
			((LVColorItem)planeStaticGrid[1][1]).ColorChanged += new EventHandler(this.OnColorItemChanged);

			planeStaticGrid[0][2].Text = LVLanguage.GetText("LKEY_233", Assembly.GetExecutingAssembly());
			((LVColorItem)planeStaticGrid[1][2]).Index = 2;
			((LVColorItem)planeStaticGrid[1][2]).ItemColor = (Color)module.Settings[22].Value;
			((LVColorItem)planeStaticGrid[1][2]).ColorChanged += new EventHandler(this.OnColorItemChanged);

		}

		/// <summary>
		/// Builds one row per plane of the selected file; itemSelected - nbrGraph gives the file
		/// index, as in OnColorItemChanged.
		/// </summary>
		private void InitGridFile()
		{
			LVFileManager fm = ((LVDamAntModule)LVDamAnt.GetApp().CurrentModule).FileManager;
			LVDamAntFile df =(LVDamAntFile) fm.Files[itemSelected - nbrGraph];
			int nbrPlane = ((LVDamAntFile)fm.Files[itemSelected - nbrGraph]).NumberOfPlanes;

			planeStaticGrid.RowCount = nbrPlane;
			
			// A file with exactly two planes reuses the labels of the E/H view's rows 1 and 2; any
			// other plane count gets a generic label with a 1-based number.
			if(nbrPlane == 2)
			{
				planeStaticGrid[0][0].Text = LVLanguage.GetText("LKEY_235", Assembly.GetExecutingAssembly());
				((LVColorItem)planeStaticGrid[1][0]).Index = 0;
				((LVColorItem)planeStaticGrid[1][0]).ItemColor = df.Planes[0].Color;
				((LVColorItem)planeStaticGrid[1][0]).ColorChanged += new EventHandler(this.OnColorItemChanged);

				planeStaticGrid[0][1].Text = LVLanguage.GetText("LKEY_236", Assembly.GetExecutingAssembly());
				((LVColorItem)planeStaticGrid[1][1]).Index = 1;
				((LVColorItem)planeStaticGrid[1][1]).ItemColor = df.Planes[1].Color;
				((LVColorItem)planeStaticGrid[1][1]).ColorChanged += new EventHandler(this.OnColorItemChanged);
			}
			else
			{
				for(int i=0; i < nbrPlane; i++)
				{
					// Example: the plane at i = 2 is shown with the generic text followed by " 3".
					planeStaticGrid[0][i].Text = LVLanguage.GetText("LKEY_244", Assembly.GetExecutingAssembly()) + " " + (i+1).ToString();
					((LVColorItem)planeStaticGrid[1][i]).Index = i;
					((LVColorItem)planeStaticGrid[1][i]).ItemColor = df.Planes[i].Color;
					((LVColorItem)planeStaticGrid[1][i]).ColorChanged += new EventHandler(this.OnColorItemChanged);
				}
			}
		}

		private void closeButton_Click(object sender, System.EventArgs e)
		{
			// Hides the dialog rather than closing it, like OnClosing, so it can be shown again.
			this.Hide();
		}

		/// <summary>
		/// Enumeration of the different type of graph
		/// </summary>
		private enum GraphType
		{
			/// <summary>
			/// The Description attributes carry translation keys for the combo text; the member
			/// order must match the combo indices 0 to 3 that OnSelectedIndexChanged,
			/// OnColorItemChanged and OnTranslate test.
			/// </summary>
			[System.ComponentModel.Description("LKEY_291")]
		Polar2D,
		[System.ComponentModel.Description("LKEY_294")]
		EH,
		[System.ComponentModel.Description("LKEY_292")]
		ThreeD,
		[System.ComponentModel.Description("LKEY_293")]
		Cartesian
		}
	}

}
