using System.Drawing;
using System.Drawing.Printing;
using System.Resources;

using RaltaLia.LVDamAnt.Acq;
using RaltaLia.Localization;
using RaltaLia.Windows.Forms;
using RaltaLia.Windows.GuiComponents._3D;
using RaltaLia.LVDamAnt.Acq.Data;
using RaltaLia.DalreZo;

using SharpDX;
using SharpDX.Direct3D11;

using System;

using Device = SharpDX.Direct3D11.Device;

namespace RaltaLia.LVDamAnt
{
	/// <summary>
	/// This class manage 3D graphicals elements display 
	/// </summary>
	public class LV3DGraphic : LV3dDocument, ITranslatableContainer
	{
		//============================================
		// LOCALIZATION MAMAGEMENT VARIABLES STARTS
		//============================================

		private LVLanguagePropertyProvider	mLanguageProvider = null;

		//============================================
		// LOCALIZATION MAMAGEMENT VARIABLES ENDS
		//============================================

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private global::System.ComponentModel.IContainer components = null;

		/// <summary>
		/// LavelBox label for displaying symbol of the directivity.
		/// </summary>
		private LVLabel NWSymbolLabel;
		/// <summary>
		/// LavelBox label for displaying the directivity.
		/// </summary>
		private LVLabel NWDataLabel;
		/// <summary>
		/// LavelBox label for displaying the measurement unit of the directivity.
		/// </summary>
		private LVLabel NWUnitsLabel;

		/// <summary>
		/// Cartesian axes 3D object.
		/// </summary>
		private SharpDX3DAxis mAxis;

		/// <summary>
		/// The 3D form of the direvtivity.
		/// </summary>
		private SharpDX3DPolarClosedSurface mSurface;
		/// <summary>
		/// The current display mode.
		/// </summary>
		private LV3dDisplayMode mDisplayMode;
		/// <summary>
		/// The current display resolution.
		/// </summary>
		private LV3dDisplayRes mDisplayRes;

		/// <summary>
		/// Constructor
		/// </summary>
		public LV3DGraphic()
		{
			// The current module must be an LVDamAntModule here, or the cast throws before any
			// control is created.
			LVDamAntModule parentModule = (LVDamAntModule)LVDamAnt.GetApp().CurrentModule;
			LVFileManager fm = parentModule.FileManager;

			// InitializeComponent creates mLanguageProvider, so it must run before the provider is
			// registered below.
			InitializeComponent();

			// We register the language provider
			LVLanguage.LanguagePropertyProviderHashtable.Add(this, mLanguageProvider);

			// We watch the settings
			parentModule.Settings[0].SettingChanged += new EventHandler(OnSettingChanged);
			// Settings 0, 1, 18 and 19 are display mode, resolution, screen colour and trace
			// colour; OnSettingChanged switches on the same ids.
			parentModule.Settings[1].SettingChanged += new EventHandler(OnSettingChanged);
			parentModule.Settings[18].SettingChanged += new EventHandler(OnSettingChanged);
			parentModule.Settings[19].SettingChanged += new EventHandler(OnSettingChanged);

			// We watch the file
			fm.CurrentFileChanged += new FileEventHandler(FileManager_CurrentFileChanged);
			// Only Datapoint changes rebuild the surface; other parameter changes are ignored.
			fm.CurrentFileDataChanged += new FileEventHandler(FileManager_CurrentFileDataChanged);

			VisibleChanged += new EventHandler(OnVisibleChanged);

			// mSurface does not exist yet, so only the stored values are read here;
			// OnCreateObjects applies them to the surface.
			mDisplayRes = (LV3dDisplayRes)parentModule.Settings[1].Value;
			mDisplayMode = (LV3dDisplayMode)parentModule.Settings[0].Value;
			ScreenColor = (global::System.Drawing.Color)parentModule.Settings[18].Value;
		}

		/// <summary>
		/// The screen color.
		/// </summary>
		public global::System.Drawing.Color ScreenColor
		{
			get { return BackColor; }
			set { BackColor = value; }
		}

		/// <summary>
		/// Trace drawing color.
		/// </summary>
		public global::System.Drawing.Color TraceColor
		{
			// System.Drawing and SharpDX list the colour channels in a different order, so each
			// channel is copied by name.
			get { return global::System.Drawing.Color.FromArgb(mSurface.Color.A, mSurface.Color.R, mSurface.Color.G, mSurface.Color.B); }
			// Before OnCreateObjects has created mSurface this is a no-op; the surface takes setting
			// 19 when it is created.
			set { if (mSurface == null) return; mSurface.Color = new SharpDX.Color(value.R, value.G, value.B, value.A); Refresh(); }
		}

		/// <summary>
		/// Prints the 3D graphics using the graphic engine of the container.
		/// </summary>
		/// <param name="g">The Graphics of the container.</param>
		public void Print(Graphics g)
		{
			Font fontText = new Font("Arial", 10, FontStyle.Regular);
			SolidBrush brushText = new SolidBrush(global::System.Drawing.Color.Black);

			// The tables and the directivity are refreshed first so the printed value and image
			// match the current file.
			UpdateCircularTables();
			UpdateDirectivity();

			// We get the directivity text
			g.DrawString("D:", fontText, brushText, 0, 0);
			g.DrawString(NWDataLabel.Text + "dB", fontText, brushText, g.MeasureString("D:", fontText).Width + 10, 0);

			// In portrait the image is moved down 50 units so it clears the directivity text drawn
			// at the top.
			if (g.VisibleClipBounds.Width < g.VisibleClipBounds.Height)
			{
				g.TranslateTransform(0, 50);
			}

			// We generate the print
			Bitmap bmp = renderer3d.GeneratePrint();

			float scale = 1;

			if (g.VisibleClipBounds.Width < g.VisibleClipBounds.Height)
			{
				// Portrait fits the bitmap to the page width; for example a 1000 wide bitmap on an
				// 800 wide page gives a scale of 0.8.
				scale = g.VisibleClipBounds.Width / bmp.Size.Width;
				g.DrawImage(bmp, 0, 0, scale * bmp.Size.Width, scale * bmp.Size.Height);
			}
			else
			{
				// Landscape fits to 90% of the page height and shifts the image 40 units right,
				// leaving margins.
				scale = g.VisibleClipBounds.Height / bmp.Size.Height * 0.9f;
				g.DrawImage(bmp, 40, 0, scale * bmp.Size.Width, scale * bmp.Size.Height);
			}

			// The bitmap, the font and the brush are released straight after drawing.
			bmp.Dispose();
			fontText.Dispose();
			brushText.Dispose();
		}

		/// <summary>
		/// Translate the LV3DGraphic object
		/// </summary>
		/// <param name="paramSender">An Object containing the Sender element.</param>
		/// <param name="paramEvent">An EventArgs containing the Event information.</param>
		public override void OnTranslate(object paramSender, EventArgs paramEvent)
		{
			base.OnTranslate(paramSender, paramEvent);

			// Translate all the components using the LVLanguage.GetText from the LVCommonLib
			Text = LVLanguage.GetText("LKEY_3", System.Reflection.Assembly.GetExecutingAssembly());

			NWSymbolLabel.Text = LVLanguage.GetText("LKEY_282", System.Reflection.Assembly.GetExecutingAssembly());
			NWUnitsLabel.Text = LVLanguage.GetText("LKEY_66", System.Reflection.Assembly.GetExecutingAssembly());
		}

		/// <summary>
		/// Returns the resource manager for the LV3DGraphic module
		/// </summary>
		/// <returns>A ResourceManager.</returns>
		public ResourceManager GetRessMgr()
		{
			return LVLanguage.GetTranslateResManager(System.Reflection.Assembly.GetExecutingAssembly());
		}

		/// <summary>
		/// Release the unmanaged resources.
		/// </summary>
		/// <param name="disposing">True if we want to dispose all ressources.</param>
		protected override void Dispose(bool disposing)
		{
			// Disconnect any event; when the program ends, the application is gone before the main
			// window disposes its views, and with it what they watch.
			VisibleChanged -= this.OnVisibleChanged;
			if (disposing && LVDamAnt.GetApp() != null)
			{
				LVDamAntModule parentModule = (LVDamAntModule)LVDamAnt.GetApp().CurrentModule;
				foreach (int id in new int[] { 0, 1, 18, 19 })
					parentModule.Settings[id].SettingChanged -= new EventHandler(OnSettingChanged);
				parentModule.FileManager.CurrentFileChanged -= new FileEventHandler(FileManager_CurrentFileChanged);
				parentModule.FileManager.CurrentFileDataChanged -= new FileEventHandler(FileManager_CurrentFileDataChanged);
			}
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Adjusts the surfaces.
		/// </summary>
		protected void AdjustSurfaces()
		{
			// Settings can change before OnCreateObjects builds the surface; this is then a no-op
			// and the value is applied later.
			if (mSurface == null)
				return;

			// We update the display mode
			mDisplayMode = (LV3dDisplayMode)((LVDamAntModule)LVDamAnt.GetApp().CurrentModule).Settings[0].Value;
			// We asjust the surface
			switch (mDisplayMode)
			{
					case LV3dDisplayMode.Surfaces:
						mSurface.WiredState = FillMode.Solid;
						break;
					case LV3dDisplayMode.Lines:
						mSurface.WiredState = FillMode.Wireframe;
						break;
					default:
						// Unknown modes fall back to a solid surface.
						mSurface.WiredState = FillMode.Solid;
						break;
			}

			Refresh();
		}
		/// <summary>
		/// Adjusts the resolution.
		/// </summary>
		protected void AdjustResolution()
		{
			if (mSurface == null)
				return;

			// We update the display resolution
			mDisplayRes = (LV3dDisplayRes)((LVDamAntModule)LVDamAnt.GetApp().CurrentModule).Settings[1].Value;

			// We compute the number of lines depending on the quality
			switch (mDisplayRes)
			{
				case LV3dDisplayRes.High:
					// The same count is used for phi and theta, so the mesh has about resolution
					// squared vertices; High at 120 gives 14400.
					mSurface.PhiResolution = 120f;
					mSurface.ThetaResolution = 120f;
					break;
				case LV3dDisplayRes.Med:
					mSurface.PhiResolution = 72f;
					mSurface.ThetaResolution = 72f;
					break;
				case LV3dDisplayRes.Low:
					mSurface.PhiResolution = 36f;
					mSurface.ThetaResolution = 36f;
					break;
				default:
					// Unknown resolutions use the Low value of 36.
					mSurface.PhiResolution = 36f;
					mSurface.ThetaResolution = 36f;
					break;
			}

			Refresh();
		}
		/// <summary>
		/// Updates the circular tables.
		/// </summary>
		protected void UpdateCircularTables()
		{
			float radiusMax = 0f;
			// The current module is cast to LVFileModule here but to LVDamAntModule in the
			// constructor, so it must satisfy both.
			LVFileManager fm = ((LVFileModule)LVDamAnt.GetApp().CurrentModule).FileManager;

			if (mSurface == null)
				return;

			LVCircularTable table1, table2;
			if(fm.CurrentFile != null)
			{
				table1 = ((LVDamAntFile)fm.CurrentFile).Planes[0].DataTable;
				table2 = ((LVDamAntFile)fm.CurrentFile).Planes[1].DataTable;
			}
			else
			{
				// With no file a flat 360 by 360 table with steps of 1 is shown, the same one used
				// when the surface is created.
				mSurface.Table = new LVSphericTable(360, 360, 1, 1);
				Refresh();
				return;
			}

				// The 3D shape needs exactly two planes with data; any other case shows the flat
				// table.
				if( ((LVDamAntFile)fm.CurrentFile).NumberOfPlanes == 2 && table1 != null && table2 != null)
				{
					// we add 30db, just because we need values around 0db to display the average values
					LVCircularTable pAvg1 = new LVCircularTable(table1.Max, table1.Increment);
					LVCircularTable pAvg2 = new LVCircularTable(table2.Max, table2.Increment);

					// Adding 30 dB moves typical negative dB values above zero so they can be used
					// as radii; -12 dB becomes a radius of 18.
					for(float i = 0 ; i < table1.Max ; i += table1.Increment)
						pAvg1[i] = 30 + table1[i];
					for(float i = 0 ; i < table2.Max ; i += table2.Increment)
						pAvg2[i] = 30 + table2[i];

					// radiusMax starts at 0, so if no value in pAvg is above 0 every division
					// below is by zero.
					LVSphericTable pAvg = LVDamAntUtil.From2PlansTo3D(pAvg1, pAvg2);
					for(float x = 0 ; x < pAvg.XMax ; x += pAvg.XIncrement)
						for(float y = 0 ; y < pAvg.YMax; y+= pAvg.YIncrement)
							if(pAvg[x,y] > radiusMax)
								radiusMax = pAvg[x,y];
					// The output table uses plane 1 for the x range and plane 2 for the y range,
					// matching the order passed to From2PlansTo3D.
					LVSphericTable newPAvg = new LVSphericTable(pAvg1.Max, pAvg2.Max, pAvg1.Increment, pAvg2.Increment);

					// now normalize to 0-1
					for(float x = 0 ; x < newPAvg.XMax ; x += newPAvg.XIncrement)
						for(float y = 0 ; y < newPAvg.YMax; y+= newPAvg.YIncrement)
							newPAvg[x,y] = pAvg[x,y]/radiusMax;

					// and apply the new table
					mSurface.Table = newPAvg;

				}
				else
					mSurface.Table = new LVSphericTable(360, 360, 1, 1);

			Refresh();
		}
		
		/// <summary>
		/// Updates the list of 3D objects in the renderer
		/// </summary>
		protected override void UpdateRendererObjectsList()
		{
			// We clear the renderer
			renderer3d.ClearObjectsList();

			// We add the objects
			renderer3d.AddObject(mAxis);
			renderer3d.AddObject(mSurface);
		}

		/// <summary>
		/// Updates the directivity.
		/// </summary>
		protected void UpdateDirectivity()
		{
			// The same two-plane rule as UpdateCircularTables decides whether the directivity
			// labels are shown.
			LVFileManager fm = ((LVFileModule)LVDamAnt.GetApp().CurrentModule).FileManager;

			if (fm.CurrentFile != null && ((LVDamAntFile)fm.CurrentFile).NumberOfPlanes == 2)
			{
				// We display the directivity
				LVCircularTable table1 = ((LVDamAntFile)fm.CurrentFile).Planes[0].DataTable;
				LVCircularTable table2 = ((LVDamAntFile)fm.CurrentFile).Planes[1].DataTable;

				// The directivity is shown with one decimal, for example 7.4.
				NWDataLabel.Text = LVDamAntUtil.CalculateDirectivity(table1, table2).ToString("F1");

				ShowDirectivity();
			}
			else
				HideDirectivity();
		}

		protected RaltaLia.Acq.IAcqDataProvider InitializeAcq()
		{
			return null;
		}
	
		protected override void OnCreateObjects(object sender, EventArgs e)
		{
			base.OnCreateObjects (sender, e);

			// We create the objects
			LVDamAntModule parentModule = (LVDamAntModule)LVDamAnt.GetApp().CurrentModule;
			// The sender of OnCreateObjects is the Direct3D device, which the surface is created
			// on.
			Device dev = (Device)sender;

			mAxis = new SharpDX3DAxis(renderer3d.GetDevice, 3, SharpDX.Color.Red, SharpDX.Color.Lime, SharpDX.Color.Blue, Matrix.Identity, false);

			System.Drawing.Color colorSys = ((System.Drawing.Color)parentModule.Settings[19].Value);
			// The surface takes its trace colour from setting 19 and starts on a flat table until
			// UpdateCircularTables fills it.
			mSurface = new SharpDX3DPolarClosedSurface(dev, new SharpDX.Color(colorSys.R, colorSys.G, colorSys.B, colorSys.A), new SharpDX.Color(50, 50, 50), new SharpDX.Color(200, 100, 200), 100, new LVSphericTable(360, 360, 1, 1), true);

			// We update the cartesian tables
			UpdateCircularTables();

			// We update the directivity
			UpdateDirectivity();

			// We adjust the surfaces
			AdjustResolution();
			// Resolution and display mode are applied only after mSurface exists, since both
			// return early while it is null.
			AdjustSurfaces();

			// We add the objects to the 3DRenderer
			Objects3D.Add(mAxis);
			Objects3D.Add(mSurface);
		}

		protected override void Render()
		{
			base.Render ();
		}

		/// <summary>
		/// Show directivity info.
		/// </summary>
		private void ShowDirectivity()
		{
			NWSymbolLabel.Show();
			NWDataLabel.Show();
			NWUnitsLabel.Show();
		}
		/// <summary>
		/// Hide directivity info.
		/// </summary>
		private void HideDirectivity()
		{
			NWSymbolLabel.Hide();
			NWDataLabel.Hide();
			NWUnitsLabel.Hide();
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.mLanguageProvider = new RaltaLia.Windows.Forms.LVLanguagePropertyProvider(this.components);
            this.NWUnitsLabel = new RaltaLia.Windows.Forms.LVLabel();
            this.NWSymbolLabel = new RaltaLia.Windows.Forms.LVLabel();
            this.NWDataLabel = new RaltaLia.Windows.Forms.LVLabel();
            this.SuspendLayout();
            // 
            // mHelpProvider
            // 
            this.mHelpProvider.HelpNamespace = RaltaLia.Windows.Forms.LVForm.GetProgramFilesX86Dir() + "\\Zallevia Didactic\\Helps\\LVDamAnt0.chm";
            // 
            // NWUnitsLabel
            // 
            this.NWUnitsLabel.BackColor = System.Drawing.Color.Transparent;
            this.NWUnitsLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.NWUnitsLabel.ForeColor = System.Drawing.Color.Yellow;
            this.NWUnitsLabel.Location = new System.Drawing.Point(64, 8);
            this.NWUnitsLabel.Name = "NWUnitsLabel";
            this.NWUnitsLabel.Size = new System.Drawing.Size(48, 16);
            this.NWUnitsLabel.TabIndex = 2;
            this.NWUnitsLabel.Text = "dB";
            this.mLanguageProvider.SetTranslationID(this.NWUnitsLabel, "LKEY_66");
            // 
            // NWSymbolLabel
            // 
            this.NWSymbolLabel.BackColor = System.Drawing.Color.Transparent;
            this.NWSymbolLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.NWSymbolLabel.ForeColor = System.Drawing.Color.Yellow;
            this.NWSymbolLabel.Location = new System.Drawing.Point(0, 8);
            this.NWSymbolLabel.Name = "NWSymbolLabel";
            this.NWSymbolLabel.Size = new System.Drawing.Size(32, 16);
            this.NWSymbolLabel.TabIndex = 0;
            this.NWSymbolLabel.Text = "D:";
            this.NWSymbolLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.mLanguageProvider.SetTranslationID(this.NWSymbolLabel, "LKEY_282");
            // 
            // NWDataLabel
            // 
            this.NWDataLabel.BackColor = System.Drawing.Color.Transparent;
            this.NWDataLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.NWDataLabel.ForeColor = System.Drawing.Color.Yellow;
            this.NWDataLabel.Location = new System.Drawing.Point(32, 8);
            this.NWDataLabel.Name = "NWDataLabel";
            this.NWDataLabel.Size = new System.Drawing.Size(32, 16);
            this.NWDataLabel.TabIndex = 1;
            this.NWDataLabel.Text = "0.0";
            this.NWDataLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // LV3DGraphic
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(2477, 1100);
            this.Controls.Add(this.NWUnitsLabel);
            this.Controls.Add(this.NWSymbolLabel);
            this.Controls.Add(this.NWDataLabel);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.HelpFileName = "LVDamAnt0.chm";
            this.mHelpProvider.SetHelpKeyword(this, "html/lvda2prp.htm");
            this.HelpKeyword = "html/lvda2prp.htm";
            this.HelpNamespace = RaltaLia.Windows.Forms.LVForm.GetProgramFilesX86Dir() + "\\Zallevia Didactic\\Helps\\LVDamAnt0.chm";
            this.mHelpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.HelpNavigator = System.Windows.Forms.HelpNavigator.Topic;
            this.Name = "LV3DGraphic";
            this.mHelpProvider.SetShowHelp(this, true);
            this.mLanguageProvider.SetTranslationID(this, "LKEY_3");
            this.ResumeLayout(false);

		}
		#endregion

	
		/// <summary>
		/// Called when settings have been modified, we watch data modifications
		/// </summary>
		/// <param name="sender">Object that sent the event.</param>
		/// <param name="e">Event information.</param>
		private void OnSettingChanged(object sender, EventArgs e)
		{
			// Depending on the setting value, we update
			switch(((LVSetting)sender).Id)
			{
				case 0:
					AdjustSurfaces();
					break;
				case 1:
					AdjustResolution();
					break;
				case 18:
					// The sender is the changed LVSetting, so its value is cast to the type that
					// setting holds.
					ScreenColor = (global::System.Drawing.Color)((LVSetting)sender).Value;
					break;
				case 19:
					TraceColor = (global::System.Drawing.Color)((LVSetting)sender).Value;
					break;
			}
		}

		/// <summary>
		/// Called when the file has been changed, we reset and update all values
		/// </summary>
		/// <param name="sender">Object that sent the event.</param>
		/// <param name="e">Event information.</param>
		private void FileManager_CurrentFileChanged(object sender, FileEventArgs e)
		{
			// Hidden views skip the rebuild; OnVisibleChanged rebuilds when the view is shown
			// again.
			if (Visible)
			{
				// We update the cartesian tables
				UpdateCircularTables();

				// We update the directivity
				UpdateDirectivity();
			}
		}
		/// <summary>
		/// Called when the file data have been changed, we reset the corresponding values.
		/// </summary>
		/// <param name="sender">Object that sent the event.</param>
		/// <param name="e">Event information.</param>
		private void FileManager_CurrentFileDataChanged(object sender, FileEventArgs e)
		{
			// Depending on the Id, we update some indicators
			switch (e.ParamId)
			{
				case LVDamAntFile.ParamId.Datapoint:
					// We update the cartesian tables
					UpdateCircularTables();

					// We update the directivity
					UpdateDirectivity();
					break;
			}
		}
		/// <summary>
		/// Changes the visible property of the control. 
		/// </summary>
		/// <param name="sender">Object that sent the event.</param>
		/// <param name="e">Event information.</param>
		private void OnVisibleChanged(object sender, EventArgs e)
		{
			// Created is checked so no rebuild runs before the window handle and 3D objects exist.
			if (Visible && Created)
			{
				// We update the cartesian tables
				UpdateCircularTables();

				// We update the directivity
				UpdateDirectivity();
			}
		}
	}
}
