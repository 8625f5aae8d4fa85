namespace RaltaLia.LVDamAnt
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Collections;
	using System.Windows.Forms;
	using System.Threading;
	using System.Resources;

	// Start editing here...
	using RaltaLia;
	using RaltaLia.Acq;
	using RaltaLia.Windows.Forms;
	using RaltaLia.Windows.GuiComponents;
	using RaltaLia.Localization;
	using RaltaLia.LVDamAnt.Acq.Data;
	// ...end editing.

	///<summary>
	/// Contains the <see cref="RaltaLia.LVDamAnt.LVCartGraphic">LVCartGraphic</see> forms
	/// <c><see cref="RaltaLia.Windows.Forms.LVForm">LVForm</see></c> class.
	///</summary>
	public class LVCartGraphic : LVDocument, ITranslatableContainer
	{
		//------------------------------------------------------------------------
		//
		//                      Data members
		//
		//------------------------------------------------------------------------
		private const int						ScreenColorSettingId = 20;
		private const int						GridColorSettingId = 21;
		private const int						AxisColorSettingId = 22;

		private LVLanguagePropertyProvider		mLanguageProvider;
		private ArrayList						mAcqClients = new ArrayList();
		private LVGraphicPanel					mGraphicPanel;
		protected LVGraphicCenterLinAxis		mOrdonne;
		protected LVGraphicLinAxis				mAbscis;
		protected LVGraphicBorders				mBorders;
        protected ArrayList						mCurves;
		protected LVGraphicCurve				mAcqCurve;
		/// <summary>
        /// Graph Grid
		/// </summary>
		protected LVGraphicGrid					mGrid;
		private System.ComponentModel.IContainer	components;
        //------------------------------------------------------------------------
		//
		//                      Constructor
		//
		//------------------------------------------------------------------------

		///<summary> 
		/// Constructor
		///</summary>
		public LVCartGraphic()
		{			
			// The current module is assumed to be an LVDamAntModule. If it is not, the cast throws
			// and the window cannot be built.
			LVDamAntModule module = (LVDamAntModule)LVDamAnt.GetApp().CurrentModule;
			LVFileManager files = module.FileManager;


			// InitializeComponent creates mGraphicPanel and mLanguageProvider, so it must run
			// before the language provider is registered and before InitializeGraphic uses the
			// panel.
			InitializeComponent();

			LVLanguage.LanguagePropertyProviderHashtable.Add(this,mLanguageProvider);
            this.mCurves = new System.Collections.ArrayList();
            // mCurves and mAcqCurve must exist before InitializeGraphic runs, because
            // InitializeGraphic calls UpdateCircularTables and that method uses both of them.
            this.mAcqCurve = new RaltaLia.Windows.Forms.LVGraphicCurve();

            InitializeGraphic();
			module.Settings[ScreenColorSettingId].SettingChanged += new EventHandler(OnSettingChanged);
			module.Settings[GridColorSettingId].SettingChanged += new EventHandler(OnSettingChanged);
			module.Settings[AxisColorSettingId].SettingChanged += new EventHandler(OnSettingChanged);
			files.CurrentFileDataChanged += new FileEventHandler(FileManager_CurrentFileDataChanged);
			files.AnyFileDataChanged += new FileEventHandler(FileManager_AnyFileDataChanged);
			files.AnyFileDeleted += new FileEventHandler(FileManager_AnyFileDeleted);
			files.NewFileOpened += new FileEventHandler(FileManager_NewFileOpened);
			module.AntennaMotorStarted += new EventHandler(OnAntennaMotorStarted);
			module.AntennaMotorStopped += new EventHandler(OnAntennaMotorStopped);
			module.ConnectionChanged += new ConnectEventHandler(OnConnectionChanged);

			module.PrePlottingFinished += new EventHandler(OnPrePlottingFinished);
			VisibleChanged += new EventHandler(OnVisibleChanged);

			// Only one acquisition client is ever added. The motor and connection handlers always
			// use mAcqClients[0].
			mAcqClients.Add(new LVAcqClient("LVDamAnt", new InitializeAcq(InitializeAcq), new UpdateData(UpdateData)));
			// The colours from the settings are applied last, because ScreenColor, GridColor and
			// AxisColor all use the panel, grid and axes that were created above. These values
			// override the green-on-black defaults set in InitializeGraphic.
			ScreenColor = (Color)(module.Settings[ScreenColorSettingId].Value);
			GridColor = (Color)(module.Settings[GridColorSettingId].Value);
			AxisColor = (Color)(module.Settings[AxisColorSettingId].Value);
			
		}
		//------------------------------------------------------------------------
		//
		//                      Properties
		//
		//------------------------------------------------------------------------

		/// <summary>
		/// Gets or sets the background color of the form and of the graphic panels.
		/// </summary>
		public Color ScreenColor
		{
			get
			{
				return BackColor;
			}
			set
			{
				this.BackColor = value;
				mGraphicPanel.MainPanelcolor  = value;
				mGraphicPanel.EastPanelcolor  = value;
				mGraphicPanel.NorthPanelcolor = value;
				mGraphicPanel.WestPanelcolor  = value;
				mGraphicPanel.SouthPanelcolor = value;
				mGraphicPanel.BackColor = value;
			}
		}

		/// <summary>
		/// Gets or sets the color of the grid.
		/// </summary>
		public Color GridColor
		{
			get
			{
				return mGrid.ItemColor;
			}
			set
			{
				mGrid.ItemColor = value;
				mGraphicPanel.Refresh();
			}
		}

		/// <summary>
		/// Gets or sets the color of the axes and of the grid border.
		/// </summary>
		public Color AxisColor
		{
			get
			{
				return mAbscis.ItemColor;
			}
			set
			{
				mAbscis.ItemColor = value;
				mAbscis.TextColor = value;
				mOrdonne.ItemColor = value;
				mOrdonne.TextColor = value;
				mGrid.BorderColor = value;
				mGraphicPanel.Refresh();
			}
		}

		//------------------------------------------------------------------------
		//
		//                      Methods
		//
		//------------------------------------------------------------------------

		/// <summary>
		/// Prints the graphic in black on the given graphics surface.
		/// </summary>
		/// <param name="g">Graphics surface to print on.</param>
		public void Print (Graphics g)
		{
			// The current axis and grid colours are saved so they can be restored after the black
			// print pass.
			Color c_tx_abs = mAbscis.TextColor;
			Color c_item_abs = mAbscis.ItemColor;
			Color c_tx_ord = mOrdonne.TextColor;
			Color c_item_ord = mOrdonne.ItemColor;
			Color c_grid_brd = mGrid.BorderColor;
			Color c_grid_item = mGrid.ItemColor;

			Size s_panel = mGraphicPanel.Size;

			// The panel is resized to a fixed print size and the file curves are rebuilt, so the
			// printed curves are laid out for that size. The on-screen size is saved first and put
			// back after printing.
			mGraphicPanel.Size = new Size(926,825);
			this.UpdateCircularTables();
			// UpdateCircularTables has just recreated every file curve, so this wider line width
			// applies to the printed curves. It also applies to the acquisition curve, which is
			// always entry 0 of mCurves.
			for(int i = 0 ; i < mCurves.Count ; i++)
			{
				((LVGraphicCurve)mCurves[i]).LineWidth = 1.5f;
			}
			mAbscis.TextColor = Color.Black;
			mAbscis.ItemColor = Color.Black;
			mOrdonne.TextColor = Color.Black;
			mOrdonne.ItemColor = Color.Black;
			mGrid.BorderColor = Color.Black;
			mGrid.ItemColor = Color.Black;

			mGraphicPanel.Print(g);

			mAbscis.TextColor = c_tx_abs;
			mAbscis.ItemColor = c_item_abs;
			mOrdonne.TextColor = c_tx_ord;
			mOrdonne.ItemColor = c_item_ord;			
			mGrid.BorderColor = c_grid_brd;
			mGrid.ItemColor = c_grid_item;
			mGraphicPanel.Size = new Size(s_panel.Width,s_panel.Height);

			// The loop resets every curve, including the acquisition curve, to a width of 1 after
			// printing. Any other width the curves had before printing is not restored.
			for(int i = 0 ; i < mCurves.Count ; i++)
			{
				((LVGraphicCurve)mCurves[i]).LineWidth = 1f;
			}
			// The surface is shifted down by the printed height so that anything drawn on g after
			// this call lands below the printed graphic.
			g.TranslateTransform (0,825);
		}

		#region ITranslatableContainer Members

		/// <summary>
		/// Method invoked whhen a translation occurs. It updates the text of the associated objects.
		/// </summary>
		/// <param name="paramSender">Object the issues the translate event</param>
		/// <param name="paramEvent">Object that contains the event arguments.</param>
		public override void OnTranslate(Object paramSender, EventArgs paramEvent)
		{
			base.OnTranslate (paramSender, paramEvent);
			// Start editing here...
			this.Text = LVLanguage.GetText("LKEY_5", System.Reflection.Assembly.GetExecutingAssembly());
			// ...end editing.
		}

		#endregion

		/// <summary>
		/// Clears the acquisition curve and stops drawing it.
		/// </summary>
		public void FlushAcqData()
		{
			mAcqCurve.ClearData();
			mAcqCurve.DoDraw = false;
			mGraphicPanel.Refresh();
		}

		/// <summary>
		/// Gets the ressource manager for the class.
		/// </summary>
		/// <returns>The <c><see cref="ResourceManager">ResourceManager</see></c> for the class.</returns>
		public ResourceManager GetRessMgr ()
		{
			return (LVLanguage.GetTranslateResManager(System.Reflection.Assembly.GetExecutingAssembly()));
		}

		/// <summary>
		/// Creates and configures the axes and the grid of the graphic.
		/// </summary>
		protected void InitializeGraphic()
		{
			
			mOrdonne = new LVGraphicCenterLinAxis();
			mAbscis = new LVGraphicLinAxis();
			mBorders = new LVGraphicBorders();
			mGrid = new LVGraphicGrid();

			// These green colours are only defaults. The constructor replaces them with the
			// colours from the settings right after this method returns.
			this.mGrid.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(0)))));
			this.mGrid.ItemColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(100)))), ((int)(((byte)(0)))));
			this.mGrid.HorizontalDivisionNb = 12;
			this.mGrid.VerticalDivisionNb = 12;
            // The vertical axis runs from -30 dB to 0 dB in steps of 5 dB, which gives 7 labels.
            // The horizontal axis runs from -180° to 180° in steps of 30°, which gives 13 labels.
            this.mOrdonne.Max = 0F;
            this.mOrdonne.Min = -30F;
            this.mOrdonne.Spacing = 5F;
            this.mOrdonne.Orientation = RaltaLia.Windows.Forms.Orientation.YAxis;
            this.mOrdonne.ItemColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(0)))));
			this.mOrdonne.TextColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(0)))));
            this.mOrdonne.ShowLastNumber = true;
			this.mOrdonne.Units = "(dB)";
			this.mOrdonne.ShowUnits = true;
            this.mAbscis.Max = 180F;
            this.mAbscis.Min = -180F;
            this.mAbscis.Spacing = 30F;
            this.mAbscis.Orientation = RaltaLia.Windows.Forms.Orientation.XAxis;
            this.mAbscis.ItemColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(0)))));
			this.mAbscis.TextColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(0)))));
            this.mAbscis.ShowLastNumber = true;
			this.mAbscis.Units = "( ° )";
			this.mAbscis.ShowUnits = true;

			this.UpdateCircularTables();

			// These widths replace the ones set in InitializeComponent.
			this.mGraphicPanel.SouthPanelWidth = 60;
			this.mGraphicPanel.WestPanelWidth  = 10;
			this.mGraphicPanel.EastPanelWidth  = 10;
			this.mGraphicPanel.NorthPanelWidth = 5;
			
			this.mGraphicPanel.AddDrawableToPanel(mGrid,RaltaLia.Windows.Forms.Orientation.Center);
            this.mGraphicPanel.AddDrawableToPanel(mAbscis, RaltaLia.Windows.Forms.Orientation.XAxis);
			this.mGraphicPanel.AddDrawableToPanel(mOrdonne,RaltaLia.Windows.Forms.Orientation.Center);


		}


		/// <summary>
		/// Dispose of the form
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose( bool disposing )
		{			
			// The visibility handler, the acquisition threads and the subscriptions made in the
			// constructor are released here. When the program ends, the application is gone before
			// the main window disposes its views, and with it what they are hooked to.
			VisibleChanged -= new EventHandler(OnVisibleChanged);
			foreach(LVAcqClient client in mAcqClients)
			{
				client.StopThread();
			}
			if(disposing && LVDamAnt.GetApp() != null)
			{
				LVDamAntModule module = (LVDamAntModule)LVDamAnt.GetApp().CurrentModule;
				LVFileManager files = module.FileManager;

				module.Settings[ScreenColorSettingId].SettingChanged -= new EventHandler(OnSettingChanged);
				module.Settings[GridColorSettingId].SettingChanged -= new EventHandler(OnSettingChanged);
				module.Settings[AxisColorSettingId].SettingChanged -= new EventHandler(OnSettingChanged);
				files.CurrentFileDataChanged -= new FileEventHandler(FileManager_CurrentFileDataChanged);
				files.AnyFileDataChanged -= new FileEventHandler(FileManager_AnyFileDataChanged);
				files.AnyFileDeleted -= new FileEventHandler(FileManager_AnyFileDeleted);
				files.NewFileOpened -= new FileEventHandler(FileManager_NewFileOpened);
				module.AntennaMotorStarted -= new EventHandler(OnAntennaMotorStarted);
				module.AntennaMotorStopped -= new EventHandler(OnAntennaMotorStopped);
				module.ConnectionChanged -= new ConnectEventHandler(OnConnectionChanged);
				module.PrePlottingFinished -= new EventHandler(OnPrePlottingFinished);
			}
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		//------------------------------------------------------------------------
		//
		//                      Protected methods
		//
		//------------------------------------------------------------------------

		/// <summary>
		/// Rebuilds the curves of the enabled planes of all open files.
		/// </summary>
		protected void UpdateCircularTables()
		{
			LVFile[] files = ((LVFileModule)LVDamAnt.GetApp().CurrentModule).FileManager.Files;
			int i = 0;

			// The list is rebuilt from scratch each time, with the acquisition curve kept at index
			// 0. The event handlers reach it through that fixed slot, and Print relies on it being
			// included in mCurves.
			mCurves.Clear();
			mCurves.Add(mAcqCurve);
			// All curves are removed from the centre panel before the current set is added back,
			// so repeated rebuilds do not stack duplicate curves.
			mGraphicPanel.RemoveDrawableFromPanel(typeof(LVGraphicCurve),RaltaLia.Windows.Forms.Orientation.Center);
			mGraphicPanel.AddDrawableToPanel(mAcqCurve,RaltaLia.Windows.Forms.Orientation.Center);

			for (int j = 0; j < files.Length; j++)
			{
				if(files != null)
				{
					for(int p = 0; p < ((LVDamAntFile)files[j]).NumberOfPlanes; p++)
					{
						if(((LVDamAntFile)files[j]).Planes[p].Enabled)
						{
							// ArrayList.Add returns the index of the new entry, which is then used
							// to configure that curve.
							i = mCurves.Add(new LVGraphicCurve());
							((LVGraphicCurve)mCurves[i]).HorizontalAxis = mAbscis;
							((LVGraphicCurve)mCurves[i]).VerticalAxis = mOrdonne;
						
							// Each file plane is sampled at whole degrees from -180 to 179, read
							// from DataTable at k+360, so the angle -180 maps to index 180 and 179
							// maps to index 539. The table must therefore hold at least 540
							// entries.
							for(int k = -180 ; k < 180 ; k++)
							{
								((LVGraphicCurve)mCurves[i]).AddData(k,((LVDamAntFile)files[j]).Planes[p].DataTable[k+360]);
							}
						
							((LVGraphicCurve)mCurves[i]).DoDraw = true;
							((LVGraphicCurve)mCurves[i]).ItemColor = ((LVDamAntFile)files[j]).Planes[p].Color;

							mGraphicPanel.AddDrawableToPanel(((LVGraphicCurve)mCurves[i]),RaltaLia.Windows.Forms.Orientation.Center);

						}
					}
				}
			}
			mGraphicPanel.Refresh();
		}
		//------------------------------------------------------------------------
		//
		//                      Protected methods
		//
		//------------------------------------------------------------------------

		/// <summary>
		/// Method asking for an Acquisition instance
		/// </summary>
		/// <returns>The acquisition System instance</returns>
		protected IAcqDataProvider InitializeAcq()
		{
			// The acquisition data is set up as LVDamAntAcqData, and UpdateData relies on that
			// type when it casts each received item.
			LVBasicAcqDataProvider p = (LVBasicAcqDataProvider)((LVModule)LVDamAnt.GetApp().CurrentModule).AcqFactory.CreateInstance(typeof(LVBasicAcqDataProvider), null); 
			p.InitDataReception(typeof(LVDamAntAcqData),1);		


			mAcqCurve.HorizontalAxis = mAbscis;
			mAcqCurve.VerticalAxis = mOrdonne;
			mAcqCurve.DoDraw = true;
			// The curve is set to draw again, so points added after FlushAcqData become visible
			// once acquisition is set up again.
			mAcqCurve.MajorId = -1;
			mAcqCurve.MinorId = 0;
			mAcqCurve.LineWidth = 1f;
			mAcqCurve.ItemColor = Color.White;
			mAcqCurve.TraceLeftToRightOnly = true;



			return p;
		}

		/// <summary>
		/// Adds the received acquisition data to the acquisition curve.
		/// </summary>
		/// <param name="aData">The received acquisition data.</param>
		protected void UpdateData(LVAcqData[] aData)
		{
			// A null or empty batch adds nothing and causes no repaint.
			if(aData == null || aData.Length == 0)
			{
				return;
			}
			string thread = Thread.CurrentThread.Name;

			// Only calls made on the thread named "LVDamAnt" add points. That is the name given to
			// the acquisition client in the constructor, so calls from any other thread are
			// ignored. The points are added on the window's thread, where the curve is cleared,
			// rebuilt and drawn.
			if(thread == "LVDamAnt")
			{
				BeginInvoke(new MethodInvoker(delegate
				{
					for(int i = 0 ; i < aData.Length ; i++)
					{
						// Acquired angles above 180 are folded into the axis range by subtracting 360,
						// so 270 is plotted at -90. Angles of 180 or less are plotted as received.
						if(((LVDamAntAcqData)aData[i]).Angle > 180)
						{
							mAcqCurve.AddData(((LVDamAntAcqData)aData[i]).Angle - 360,((LVDamAntAcqData)aData[i]).Signal);
							
						}
						else
						{
							mAcqCurve.AddData(((LVDamAntAcqData)aData[i]).Angle,((LVDamAntAcqData)aData[i]).Signal);
						}
					}
					mGraphicPanel.Refresh();
				}));
			}
		}

        #region component designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent ()
        {
			this.components = new System.ComponentModel.Container();
			this.mLanguageProvider = new RaltaLia.Windows.Forms.LVLanguagePropertyProvider(this.components);
			this.mGraphicPanel = new RaltaLia.Windows.Forms.LVGraphicPanel();
			this.SuspendLayout();
			// 
			// mHelpProvider
			// 
			this.mHelpProvider.HelpNamespace = RaltaLia.Windows.Forms.LVForm.GetProgramFilesX86Dir() + "\\Zallevia Didactic\\Helps\\LVDamAnt0.chm";
			// 
			// mGraphicPanel
			// 
			this.mGraphicPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mGraphicPanel.BackColor = System.Drawing.Color.Black;
			this.mGraphicPanel.EastPanelcolor = System.Drawing.Color.Black;
			this.mGraphicPanel.EastPanelWidth = 40;
			this.mGraphicPanel.Location = new System.Drawing.Point(16, 24);
			this.mGraphicPanel.MainPanelcolor = System.Drawing.Color.Black;
			this.mGraphicPanel.Name = "mGraphicPanel";
			this.mGraphicPanel.NorthPanelcolor = System.Drawing.Color.Black;
			this.mGraphicPanel.NorthPanelWidth = 24;
			this.mGraphicPanel.ScalePanel = 1;
			this.mGraphicPanel.ScrollablePanel = false;
			this.mGraphicPanel.SelectableCurve = false;
			this.mGraphicPanel.Size = new System.Drawing.Size(1260, 1008);
			this.mGraphicPanel.SouthPanelcolor = System.Drawing.Color.Black;
			this.mGraphicPanel.SouthPanelWidth = 24;
			this.mGraphicPanel.TabIndex = 0;
			this.mGraphicPanel.WestPanelcolor = System.Drawing.Color.Black;
			this.mGraphicPanel.WestPanelWidth = 40;
			// 
			// LVCartGraphic
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.Black;
			this.ClientSize = new System.Drawing.Size(1292, 1036);
			this.Controls.Add(this.mGraphicPanel);
			this.DockPadding.All = 2;
			this.HelpFileName = "LVDamAnt0.chm";
			this.mHelpProvider.SetHelpKeyword(this, "html/lvda2phtml/lvda2prp.htmrp.htm");
			this.HelpKeyword = "html/lvda2phtml/lvda2prp.htmrp.htm";
			this.HelpNamespace = RaltaLia.Windows.Forms.LVForm.GetProgramFilesX86Dir() + "\\Zallevia Didactic\\Helps\\LVDamAnt0.chm";
			this.mHelpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
			this.HelpNavigator = System.Windows.Forms.HelpNavigator.Topic;
			this.Name = "LVCartGraphic";
			this.mHelpProvider.SetShowHelp(this, true);
			this.mLanguageProvider.SetTranslationID(this, "LKEY_5");
			this.ResumeLayout(false);

        }
        #endregion
		//------------------------------------------------------------------------
		//
		//                      Events
		//
		//------------------------------------------------------------------------

		private void OnSettingChanged (Object sender, EventArgs e)
		{
			LVSetting setting = (LVSetting)sender;

			switch(setting.Id)
			{
				// The setting IDs are the same constants the constructor subscribed to. Changes to
				// any other setting are ignored.
				case ScreenColorSettingId:
					ScreenColor = (Color)setting.Value;
					break;
				case GridColorSettingId:
					GridColor = (Color)setting.Value;
					break;
				case AxisColorSettingId:
					AxisColor = (Color)setting.Value;
					break;
			}
		}

		private void FileManager_CurrentFileDataChanged (Object sender, FileEventArgs e )
		{
			// If the received message is a new data reception for the current port,
			// it updates the graphic window.
			if(e.ParamId == LVFile.ParamId.Data)
			{
				UpdateCircularTables();
			}
		}

		private void FileManager_AnyFileDataChanged (Object sender, FileEventArgs e )
		{
			// If the received message is a new data reception for the current port,
			// it updates the graphic window.
			if(e.ParamId == LVFile.ParamId.DataReduce)
			{
				UpdateCircularTables();
			}
		}

		private void OnAntennaMotorStarted (Object sender, EventArgs e)
		{
			// Clearing the acquisition curve when the motor starts makes each sweep begin with an
			// empty trace.
			mAcqCurve.ClearData();
		}

		private void OnAntennaMotorStopped (Object sender, EventArgs e)
		{
			((LVAcqClient)mAcqClients[0]).SuspendThread();
		}

		private void OnConnectionChanged (Object sender, ConnectEventArgs args)
		{
			if(args.State == ConnectState.Disconnected)
			{
				((LVAcqClient)mAcqClients[0]).SuspendThread();
				FlushAcqData();
			}
		}

		private void OnPrePlottingFinished (Object sender, EventArgs e)
		{
			mAcqCurve.DoDraw = true;
			((LVAcqClient)mAcqClients[0]).ResumeThread();
		}

		private void FileManager_AnyFileDeleted (Object sender, FileEventArgs e)
		{
			UpdateCircularTables();
		}

		private void FileManager_NewFileOpened (Object sender, FileEventArgs e)
		{
			// A newly opened file is plotted only while the window is visible. Otherwise
			// OnVisibleChanged rebuilds the curves when the window is shown.
			if(Visible == true)
			{
				UpdateCircularTables();
			}
		}

		private void OnVisibleChanged (Object sender, EventArgs e)
		{
			// The Created check stops a rebuild before the window handle exists.
			if(Visible == true && Created == true)
			{
				UpdateCircularTables();
			}
		}
	}
}
