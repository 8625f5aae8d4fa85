using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.Serialization;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using RaltaLia.Localization;
using RaltaLia.Windows.Forms;
using RaltaLia.LVDamAnt.Acq.Data;

namespace RaltaLia.LVDamAnt
{
	/// <summary>
	/// The main window "LVDAM-ANT": the menus, and the module's views and panels docked in one
	/// DockPanel. The views and panels are created in the constructor, since the module hands its
	/// events on to the acquisition side once, in Initialize, right after.
	/// </summary>
	public class LVDamAntModuleFrm : LVForm, ITranslatableContainer
	{
		#region Views and panels
		public FileDisplayForm mFileDisplayForm;
		public LV2DGraphic m2DGraphic;
		public LVCartGraphic mCartGraphic;
		public LV3DGraphic m3DGraphic;
		public LVEHGraphic mEHGraphic;
		#endregion

		protected DockPanel mDockPanel;
		protected MenuStrip mMenuStrip;
		protected ToolStripMenuItem mFileMenu;
		protected ToolStripMenuItem mNewMenu;
		protected ToolStripMenuItem mNew2PlanesItem;
		protected ToolStripMenuItem mNew8PatternsItem;
		protected ToolStripMenuItem mOpenItem;
		protected ToolStripMenuItem mCloseItem;
		protected ToolStripMenuItem mSaveItem;
		protected ToolStripMenuItem mSaveAsItem;
		protected ToolStripMenuItem mImportItem;
		protected ToolStripMenuItem mExportItem;
		protected ToolStripMenuItem mRecentFilesMenu;
		protected ToolStripMenuItem mExitItem;
		protected ToolStripMenuItem mViewMenu;
		protected ToolStripMenuItem mFileManagerItem;
		protected ToolStripMenuItem mAcquisitionMenu;
		protected ToolStripMenuItem mToolsMenu;
		protected ToolStripMenuItem mHelpMenu;
		protected LVLanguagePropertyProvider mLanguageProvider;
		private System.ComponentModel.IContainer components;

		public LVDamAntModuleFrm()
		{
			InitializeComponent();
			LVLanguage.LanguagePropertyProviderHashtable.Add(this, mLanguageProvider);

			// The views and panels, each created and docked here.
			mFileDisplayForm = new FileDisplayForm();
			mFileDisplayForm.Show(mDockPanel, DockState.DockLeft);
			Initialize2DViews();
			// The 3D and E/H views as documents, each shown or hidden from the View menu.
			m3DGraphic = new LV3DGraphic();
			m3DGraphic.Show(mDockPanel, DockState.Document);
			mEHGraphic = new LVEHGraphic();
			mEHGraphic.Show(mDockPanel, DockState.Document);
			ToolStripMenuItem item3D = NewItem("m3DGraphicItem", "3D", "LKEY_3", null);
			item3D.Click += delegate { m3DGraphic.IsHidden = !item3D.Checked; };
			ToolStripMenuItem itemEH = NewItem("mEHGraphicItem", "E/H Planes", "LKEY_4", null);
			itemEH.Click += delegate { mEHGraphic.IsHidden = !itemEH.Checked; };
			foreach (ToolStripMenuItem item in new ToolStripMenuItem[] { item3D, itemEH })
			{
				item.CheckOnClick = true;
				item.Checked = true;
				mViewMenu.DropDownItems.Add(item);
			}
			InitializeDialogs();
			InitializeAcquisition();

			Module.FileManager.CurrentFileChanged += new FileEventHandler(OnCurrentFileChanged);
			EnableFileItems();
			UpdateRecentFiles();
			// A menu without entries yet stays hidden.
			foreach (ToolStripMenuItem menu in mMenuStrip.Items)
				menu.Visible = menu.DropDownItems.Count > 0;
		}

		protected LVDamAntModule Module
		{
			get { return (LVDamAntModule)LVDamAnt.GetApp().CurrentModule; }
		}

		public ResourceManager GetRessMgr()
		{
			return LVLanguage.GetTranslateResManager(Assembly.GetExecutingAssembly());
		}

		private string GetText(string aId)
		{
			return LVLanguage.GetText(aId, Assembly.GetExecutingAssembly());
		}

		#region File operations
		/// <summary>
		/// Adds a file to the manager and its display to the file manager panel.
		/// </summary>
		protected void AddFile(LVFileManager aFileManager, LVDamAntFile aFile)
		{
			aFileManager.Add(aFile);
			mFileDisplayForm.ManageNewFile(aFile);
		}

		internal void NewFile(NewAntennaFile aKind)
		{
			LVDamAntFile file = new LVDamAntFile(aKind == NewAntennaFile.New2Planes ? 2 : 8);
			Module.FileManager.NameNewFile(file);
			AddFile(Module.FileManager, file);
		}

		/// <summary>
		/// Opens aFileName: a saved antenna file, else a file of the old binary format.
		/// </summary>
		public void OpenFileWithoutDialog(LVFileManager aFileManager, string aFileName)
		{
			LVFile file;
			try
			{
				using (FileStream stream = File.OpenRead(aFileName))
					file = (LVFile)new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Deserialize(stream);
				file.FileName = aFileName;
			}
			catch (SerializationException)
			{
				file = LVDamAntFile.OpenOldFile(aFileName);
			}
			if (file == null)
				return;
			AddFile(aFileManager, (LVDamAntFile)file);
			Module.AddRecentFile(aFileName);
			UpdateRecentFiles();
		}

		/// <summary>
		/// Saves the current file under its name, or under a name the user gives when aAsk is set,
		/// when it was never saved, or when it came from another format.
		/// </summary>
		protected void SaveCurrentFile(bool aAsk)
		{
			LVFileManager fileManager = Module.FileManager;
			LVFile file = fileManager.CurrentFile;
			string fileName = file.FileName;
			if (aAsk || file.ReadOnly || !Path.IsPathRooted(fileName) || file.Extension != fileManager.NewFileDefaultExt)
			{
				SaveFileDialog dialog = new SaveFileDialog();
				dialog.FileName = file.Name + "." + fileManager.NewFileDefaultExt;
				dialog.DefaultExt = fileManager.NewFileDefaultExt;
				dialog.Filter = GetText("LKEY_316") + " (*.ant)|*.ant";
				dialog.InitialDirectory = (string)Module.Settings[3].Value;
				if (dialog.ShowDialog(this) != DialogResult.OK)
					return;
				fileName = dialog.FileName;
			}
			fileManager.Save(file.Id, fileName);
			Module.AddRecentFile(fileName);
			UpdateRecentFiles();
		}

		private string AskFileToOpen(string aFilter)
		{
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.Filter = aFilter;
			dialog.InitialDirectory = (string)Module.Settings[3].Value;
			return dialog.ShowDialog(this) == DialogResult.OK ? dialog.FileName : null;
		}

		/// <summary>
		/// Rebuilds the recent files menu, the latest first.
		/// </summary>
		protected void UpdateRecentFiles()
		{
			mRecentFilesMenu.DropDownItems.Clear();
			string[] files = Module.RecentFiles;
			for (int i = 0; i < files.Length; i++)
			{
				ToolStripMenuItem item = new ToolStripMenuItem((i + 1) + " " + files[i]);
				item.Tag = files[i];
				item.Click += new EventHandler(OnRecentFile);
				mRecentFilesMenu.DropDownItems.Add(item);
			}
			mRecentFilesMenu.Enabled = files.Length > 0;
		}

		private void EnableFileItems()
		{
			bool open = Module.FileManager.CurrentFile != null;
			mCloseItem.Enabled = open;
			mSaveItem.Enabled = open;
			mSaveAsItem.Enabled = open;
			mExportItem.Enabled = open;
		}
		#endregion

		#region 2D and cartesian views
		protected ToolStripMenuItem m2DItem, mCartItem, mCursorsItem, mCursorsAt3dBItem, mDeleteCurveItem, mCurveColorItem, mMSLPositionItem, mPlotStartItem;

		/// <summary>
		/// Creates and shows the 2D and cartesian views, with their menu entries: the views in View,
		/// the 2D operations in Tools, the plot start position in Acquisition.
		/// </summary>
		private void Initialize2DViews()
		{
			m2DGraphic = new LV2DGraphic();
			m2DGraphic.CursorPlottingStart = Cursors.Cross;
			m2DGraphic.Show(mDockPanel, DockState.Document);
			mCartGraphic = new LVCartGraphic();
			mCartGraphic.OnTranslate(this, EventArgs.Empty);
			mCartGraphic.Show(mDockPanel, DockState.Document);

			m2DItem = NewItem("m2DItem", "2D", "LKEY_2", delegate { m2DGraphic.IsHidden = !m2DItem.Checked; });
			mCartItem = NewItem("mCartItem", "Cartesian", "LKEY_5", delegate { mCartGraphic.IsHidden = !mCartItem.Checked; });
			m2DItem.CheckOnClick = mCartItem.CheckOnClick = true;
			m2DItem.Checked = mCartItem.Checked = true;
			mViewMenu.DropDownItems.AddRange(new ToolStripItem[] { m2DItem, mCartItem });

			mCursorsItem = NewItem("mCursorsItem", "Cursors", "LKEY_350", delegate { Module.Settings[LVSettingsId.EnableCursors].Value = mCursorsItem.Checked; });
			mCursorsItem.CheckOnClick = true;
			mCursorsAt3dBItem = NewItem("mCursorsAt3dBItem", "Cursors at -3 dB", "LKEY_351", delegate { Module.Settings[LVSettingsId.EnableCursors].Value = true; m2DGraphic.SetCursorAt3dB(); });
			mDeleteCurveItem = NewItem("mDeleteCurveItem", "Delete Curve", "LKEY_134", delegate { m2DGraphic.DeleteSelectedCurves(); });
			mCurveColorItem = NewItem("mCurveColorItem", "Change Color...", "LKEY_135", delegate { m2DGraphic.ChangeSelectedCurveColor(); });
			// Through the view's own MSL item, which leaves the acquired curve alone.
			mMSLPositionItem = NewItem("mMSLPositionItem", "Set MSL Position...", "LKEY_139", delegate { m2DGraphic.ContextMenu.MenuItems[1].PerformClick(); });
			mToolsMenu.DropDownItems.AddRange(new ToolStripItem[] { mCursorsItem, mCursorsAt3dBItem, new ToolStripSeparator(),
				mDeleteCurveItem, mCurveColorItem, mMSLPositionItem });
			mPlotStartItem = NewItem("mPlotStartItem", "Plot Start Position", "LKEY_352", delegate { m2DGraphic.PlottingStartMode = true; });
			mAcquisitionMenu.DropDownItems.Add(mPlotStartItem);

			Module.Settings[LVSettingsId.EnableCursors].SettingChanged += delegate { mCursorsItem.Checked = (bool)Module.Settings[LVSettingsId.EnableCursors].Value; };
			m2DGraphic.SelectingPlane += delegate { Enable2DItems(); };
			Enable2DItems();
		}

		/// <summary>
		/// The operations on a curve need a selected one.
		/// </summary>
		private void Enable2DItems()
		{
			bool selected = m2DGraphic.SelectedMinorId != -1;
			mCursorsAt3dBItem.Enabled = mDeleteCurveItem.Enabled = mCurveColorItem.Enabled = mMSLPositionItem.Enabled = selected;
		}
		#endregion

		#region Acquisition
		public LVAcquisitionDataFrm mAcquisitionDataForm;
		protected LVCommPortFrm mCommPortForm;
		protected ToolStripMenuItem mAcquisitionDataItem, mCommPortItem, mConnectItem, mDisconnectItem, mStartMotorItem, mStopMotorItem,
			mResetPositionItem, mStoreMenu, mFlushItem;
		private bool mConnected;
		private bool mMotorTurning;
		private DateTime mAcqTime;
		private int mAcqAttenuation;

		/// <summary>
		/// Creates the acquisition data panel and the acquisition entries: port, connection, motor,
		/// antenna position, storing and flushing the acquired turn.
		/// </summary>
		private void InitializeAcquisition()
		{
			mAcquisitionDataForm = new LVAcquisitionDataFrm();
			mAcquisitionDataForm.Show(mDockPanel, DockState.Float);
			// The floating panel goes over the window's lower left corner.
			Shown += delegate
			{
				Form floatWindow = ((DockPane)mAcquisitionDataForm.Parent).FloatWindow;
				floatWindow.Location = new System.Drawing.Point(Left + 8, Bottom - floatWindow.Height - 32);
				floatWindow.BringToFront();
			};
			// The panel only hides when closed; it goes with the window.
			FormClosed += delegate { mAcquisitionDataForm.Dispose(); };
			mAcquisitionDataItem = NewItem("mAcquisitionDataItem", "Acquisition Data", "LKEY_63", delegate { mAcquisitionDataForm.IsHidden = !mAcquisitionDataItem.Checked; });
			mAcquisitionDataItem.CheckOnClick = true;
			mAcquisitionDataItem.Checked = true;
			mViewMenu.DropDownItems.Add(mAcquisitionDataItem);

			mCommPortItem = NewItem("mCommPortItem", "Communication Port...", "LKEY_360", new EventHandler(OnCommPort));
			mConnectItem = NewItem("mConnectItem", "&Connect", "LKEY_361", delegate { Module.Connect(); });
			mDisconnectItem = NewItem("mDisconnectItem", "&Disconnect", "LKEY_362", delegate { Module.Disconnect(); });
			mStartMotorItem = NewItem("mStartMotorItem", "&Start Motor", "LKEY_363", delegate { Module.Start(); });
			mStopMotorItem = NewItem("mStopMotorItem", "S&top Motor", "LKEY_364", delegate { Module.Stop(); });
			mResetPositionItem = NewItem("mResetPositionItem", "&Reset Antenna Position", "LKEY_365", delegate { ResetAntennaPosition(); });
			mStoreMenu = NewItem("mStoreMenu", "Store Acquisition &in Plane", "LKEY_366", null);
			mFlushItem = NewItem("mFlushItem", "&Flush Acquisition", "LKEY_367", delegate { FlushAcqData(); });
			ToolStripItem[] first = { mCommPortItem, new ToolStripSeparator(), mConnectItem, mDisconnectItem, new ToolStripSeparator(), mStartMotorItem, mStopMotorItem };
			for (int i = 0; i < first.Length; i++)
				mAcquisitionMenu.DropDownItems.Insert(i, first[i]);
			mAcquisitionMenu.DropDownItems.AddRange(new ToolStripItem[] { mResetPositionItem, new ToolStripSeparator(), mStoreMenu, mFlushItem });
			mAcquisitionMenu.DropDownOpening += delegate { EnableAcquisitionItems(); };

			Module.ConnectionChanged += new RaltaLia.Acq.ConnectEventHandler(OnConnectionChanged);
			Module.AntennaMotorStarted += new EventHandler(OnAntennaMotorStarted);
			Module.AntennaMotorStopped += new EventHandler(OnAntennaMotorStopped);
		}

		/// <summary>
		/// Enables the entries as the connection, the motor and the acquired curve allow; the store
		/// entry lists the planes of the current file.
		/// </summary>
		private void EnableAcquisitionItems()
		{
			LVDamAntFile file = (LVDamAntFile)Module.FileManager.CurrentFile;
			mConnectItem.Enabled = !mConnected;
			mDisconnectItem.Enabled = mConnected;
			mStartMotorItem.Enabled = mConnected && !mMotorTurning;
			mStopMotorItem.Enabled = mConnected && mMotorTurning;
			mResetPositionItem.Enabled = mConnected && !mMotorTurning;
			mFlushItem.Enabled = !mMotorTurning && m2DGraphic.AcqCurveData();
			mStoreMenu.Enabled = mFlushItem.Enabled && file != null;
			mStoreMenu.DropDownItems.Clear();
			for (int i = 0; file != null && i < file.NumberOfPlanes; i++)
			{
				ToolStripMenuItem item = new ToolStripMenuItem(GetText("LKEY_" + ((file.NumberOfPlanes == 2 ? 112 : 103) + i)));
				item.Tag = i;
				item.Click += delegate(object sender, EventArgs e) { StoreAcquisition((int)((ToolStripItem)sender).Tag); };
				mStoreMenu.DropDownItems.Add(item);
			}
		}

		/// <summary>
		/// Makes the antenna's present position the zero of the angles read, and the plotting start,
		/// and puts the 2D view's antenna cursor there.
		/// </summary>
		public void ResetAntennaPosition()
		{
			RaltaLia.Acq.IIo io = (RaltaLia.Acq.IIo)Module.AcqFactory.GetInstanceOf(typeof(RaltaLia.Acq.IIo));
			io.Write(LVDamAntIO.RefAngle, io.Read(LVDamAntIO.CurAngle));
			io.Write(LVDamAntIO.PlottingStart, 0);
			m2DGraphic.ResetAntennaPosition();
		}

		/// <summary>
		/// Stores the acquired turn into plane aPlane of the current file: one level per degree,
		/// linear between the angles read, with the time and the attenuation of the turn.
		/// </summary>
		public void StoreAcquisition(int aPlane)
		{
			System.Collections.SortedList levels = new System.Collections.SortedList();
			foreach (System.Drawing.PointF p in m2DGraphic.AcqCurve.Data)
				levels[((int)Math.Round(p.X) % 360 + 360) % 360] = p.Y;
			RaltaLia.Windows.GuiComponents._3D.LVCircularTable table = new RaltaLia.Windows.GuiComponents._3D.LVCircularTable(360, 1);
			for (int k = 0; k < levels.Count; k++)
			{
				int a0 = (int)levels.GetKey(k);
				int a1 = (int)levels.GetKey((k + 1) % levels.Count) + (k + 1 < levels.Count ? 0 : 360);
				float v0 = (float)levels.GetByIndex(k);
				float v1 = (float)levels.GetByIndex((k + 1) % levels.Count);
				for (int a = a0; a < a1; a++)
					table[a] = v0 + (v1 - v0) * (a - a0) / (a1 - a0);
			}
			AntFilePlane plane = ((LVDamAntFile)Module.FileManager.CurrentFile).Planes[aPlane];
			plane.AcquisitionTime = mAcqTime;
			plane.Attenuation = mAcqAttenuation;
			plane.DataTable = table;
			plane.Empty = false;
			plane.Enabled = true;
		}

		/// <summary>
		/// Clears the acquired curve of the 2D and cartesian views.
		/// </summary>
		public void FlushAcqData()
		{
			m2DGraphic.FlushAcqData();
			mCartGraphic.FlushAcqData();
		}

		private void OnCommPort(object sender, EventArgs e)
		{
			if (mCommPortForm == null)
				mCommPortForm = new LVCommPortFrm();
			mCommPortForm.ShowDialog(this);
		}

		private void OnConnectionChanged(object sender, RaltaLia.Acq.ConnectEventArgs args)
		{
			mConnected = args.State == RaltaLia.Acq.ConnectState.Connected;
			if (!mConnected)
				SetMotorTurning(false);
		}

		private void OnAntennaMotorStarted(object sender, EventArgs e)
		{
			mAcqTime = DateTime.Now;
			mAcqAttenuation = (int)Module.Settings[LVDamAntSettings.LVDamAnt_AttenValue].Value;
			SetMotorTurning(true);
		}

		private void OnAntennaMotorStopped(object sender, EventArgs e)
		{
			SetMotorTurning(false);
		}

		/// <summary>
		/// The file manager's plane buttons are off while the motor turns. The stop and a failed
		/// connection come on the acquisition thread.
		/// </summary>
		private void SetMotorTurning(bool aTurning)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new Action<bool>(SetMotorTurning), aTurning);
				return;
			}
			mMotorTurning = aTurning;
			mFileDisplayForm.EnablePlans(!aTurning);
		}
		#endregion

		#region Menu handlers
		private void OnNew2Planes(object sender, EventArgs e)
		{
			NewFile(NewAntennaFile.New2Planes);
		}

		private void OnNew8Patterns(object sender, EventArgs e)
		{
			NewFile(NewAntennaFile.New8Patterns);
		}

		private void OnOpen(object sender, EventArgs e)
		{
			string fileName = AskFileToOpen(GetText("LKEY_316") + " (*.ant)|*.ant|" + GetText("LKEY_318") + " (*.*)|*.*");
			if (fileName != null)
				OpenFileWithoutDialog(Module.FileManager, fileName);
		}

		private void OnRecentFile(object sender, EventArgs e)
		{
			string fileName = (string)((ToolStripItem)sender).Tag;
			if (!File.Exists(fileName))
			{
				Module.RemoveRecentFile(fileName);
				UpdateRecentFiles();
				MessageBox.Show(this, GetText("LKEY_319") + "\n" + fileName, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			OpenFileWithoutDialog(Module.FileManager, fileName);
		}

		private void OnClose(object sender, EventArgs e)
		{
			Module.FileManager.Close(Module.FileManager.CurrentID);
		}

		private void OnSave(object sender, EventArgs e)
		{
			SaveCurrentFile(false);
		}

		private void OnSaveAs(object sender, EventArgs e)
		{
			SaveCurrentFile(true);
		}

		private void OnImport(object sender, EventArgs e)
		{
			string fileName = AskFileToOpen(GetText("LKEY_317") + " (*.txt)|*.txt|" + GetText("LKEY_318") + " (*.*)|*.*");
			if (fileName == null)
				return;
			LVDamAntFile file = (LVDamAntFile)LVDamAntFile.ImportFile(fileName);
			if (file != null)
				AddFile(Module.FileManager, file);
		}

		private void OnExport(object sender, EventArgs e)
		{
			LVFile file = Module.FileManager.CurrentFile;
			SaveFileDialog dialog = new SaveFileDialog();
			dialog.FileName = file.Name + ".txt";
			dialog.DefaultExt = "txt";
			dialog.Filter = GetText("LKEY_317") + " (*.txt)|*.txt";
			dialog.InitialDirectory = (string)Module.Settings[3].Value;
			if (dialog.ShowDialog(this) == DialogResult.OK)
				LVDamAntFile.ExportFile((LVDamAntFile)file, dialog.FileName);
		}

		private void OnExit(object sender, EventArgs e)
		{
			Close();
		}

		private void OnFileManagerItem(object sender, EventArgs e)
		{
			mFileDisplayForm.IsHidden = !mFileManagerItem.Checked;
		}

		private void OnCurrentFileChanged(object sender, FileEventArgs e)
		{
			EnableFileItems();
		}

		/// <summary>
		/// Closing the main window ends the application, which saves the settings.
		/// </summary>
		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			base.OnFormClosed(e);
			if (LVDamAnt.GetApp() != null)
				LVDamAnt.GetApp().Dispose();
		}
		#endregion

		#region Dialogs and print
		public LVOptionsFrm mOptionsFrm;
		public LVColorFrm mColorFrm;
		public LVSumInfoFrm mSumInfoFrm;
		public PageSetupForm mPageSetupForm;
		public PrintDocument mPrintDocument;
		protected ToolStripMenuItem mOptionsItem, mColorsItem, mSumInfoItem, mPageSetupItem, mPrintPreviewItem, mPrintItem;
		/// <summary>
		/// The pages still to print, by the id of the page setup setting that chose them: 27 the
		/// file table, 29 2D, 30 3D, 31 E/H, 32 cartesian.
		/// </summary>
		private ArrayList mPrintPages;
		private int mPrintFileIndex;

		/// <summary>
		/// Creates the options, colours, summary and page setup dialogs, the print document and
		/// their entries: summary, page setup, preview and print in File, options and colours in Tools.
		/// </summary>
		private void InitializeDialogs()
		{
			mOptionsFrm = new LVOptionsFrm();
			mColorFrm = new LVColorFrm();
			mSumInfoFrm = new LVSumInfoFrm();
			mPageSetupForm = new PageSetupForm();
			mPrintDocument = new PrintDocument();
			mPrintDocument.BeginPrint += new PrintEventHandler(OnBeginPrint);
			mPrintDocument.PrintPage += new PrintPageEventHandler(OnPrintPage);
			// The dialogs hide themselves on OK, Cancel and close, to be shown again (modeless);
			// they go with the window, before the application ends.
			Form[] dialogs = { mOptionsFrm, mColorFrm, mSumInfoFrm, mPageSetupForm };
			foreach (Form dialog in dialogs)
				components.Add(dialog);
			components.Add(mPrintDocument);
			FormClosed += delegate { foreach (Form dialog in dialogs) dialog.Dispose(); };

			mOptionsItem = NewItem("mOptionsItem", "&Options...", "LKEY_47", delegate { ShowDialogForm(mOptionsFrm); });
			mColorsItem = NewItem("mColorsItem", "&Colors...", "LKEY_281", delegate { ShowDialogForm(mColorFrm); });
			mToolsMenu.DropDownItems.Insert(0, mOptionsItem);
			mToolsMenu.DropDownItems.Insert(1, mColorsItem);
			mToolsMenu.DropDownItems.Insert(2, new ToolStripSeparator());
			mSumInfoItem = NewItem("mSumInfoItem", "Summary &Info...", "LKEY_114", delegate { ShowDialogForm(mSumInfoFrm); });
			mPageSetupItem = NewItem("mPageSetupItem", "Page Set&up...", "LKEY_264", delegate { ShowDialogForm(mPageSetupForm); });
			mPrintPreviewItem = NewItem("mPrintPreviewItem", "Print Pre&view...", "LKEY_341", new EventHandler(OnPrintPreview));
			mPrintItem = NewItem("mPrintItem", "&Print...", "LKEY_340", new EventHandler(OnPrint));
			mPrintItem.ShortcutKeys = Keys.Control | Keys.P;
			ToolStripItem[] items = { mSumInfoItem, new ToolStripSeparator(), mPageSetupItem, mPrintPreviewItem, mPrintItem, new ToolStripSeparator() };
			int exit = mFileMenu.DropDownItems.IndexOf(mExitItem);
			for (int i = 0; i < items.Length; i++)
				mFileMenu.DropDownItems.Insert(exit + i, items[i]);
		}

		private static void ShowDialogForm(Form aDialog)
		{
			aDialog.Show();
			aDialog.Activate();
		}

		/// <summary>
		/// Mono's preview and print dialogs each leave a print controller of their own on the
		/// document: each of Print Preview and Print begins with the standard one.
		/// </summary>
		private void OnPrintPreview(object sender, EventArgs e)
		{
			mPrintDocument.PrintController = new StandardPrintController();
			using (PrintPreviewDialog dialog = new PrintPreviewDialog())
			{
				dialog.Document = mPrintDocument;
				dialog.ShowDialog(this);
			}
		}

		private void OnPrint(object sender, EventArgs e)
		{
			mPrintDocument.PrintController = new StandardPrintController();
			using (PrintDialog dialog = new PrintDialog())
			{
				dialog.Document = mPrintDocument;
				if (dialog.ShowDialog(this) == DialogResult.OK)
					mPrintDocument.Print();
			}
		}

		/// <summary>
		/// Lists the pages that the page setup chose, the file table's marked by its setting 27.
		/// </summary>
		private void OnBeginPrint(object sender, PrintEventArgs e)
		{
			mPrintPages = new ArrayList();
			foreach (int id in new int[] { 29, 30, 31, 32 })
			{
				if ((bool)Module.Settings[id].Value)
					mPrintPages.Add(id);
			}
			// The file table (27) begins on the first page when the page setup asks; else it follows the 2D view.
			if ((bool)Module.Settings[27].Value)
				mPrintPages.Insert(0, 27);
			else if ((bool)Module.Settings[29].Value)
				mPrintPages.Insert(1, 27);
			mPrintFileIndex = 0;
		}

		/// <summary>
		/// Mono's printer Graphics has no clip bounds, by which the file table and the views measure
		/// the page: there the page is drawn on a bitmap of the page, at 200 dpi, and copied.
		/// </summary>
		private void OnPrintPage(object sender, PrintPageEventArgs e)
		{
			if (!e.Graphics.VisibleClipBounds.IsEmpty)
			{
				PrintPage(e);
				return;
			}
			using (Bitmap page = new Bitmap(e.PageBounds.Width * 2, e.PageBounds.Height * 2))
			{
				page.SetResolution(200, 200);
				using (Graphics g = Graphics.FromImage(page))
				{
					g.Clear(Color.White);
					g.ScaleTransform(2, 2);
					PrintPageEventArgs pageArgs = new PrintPageEventArgs(g, e.MarginBounds, e.PageBounds, e.PageSettings);
					PrintPage(pageArgs);
					e.HasMorePages = pageArgs.HasMorePages;
				}
				e.Graphics.DrawImage(page, 0f, 0f, e.PageBounds.Width, e.PageBounds.Height);
			}
		}

		/// <summary>
		/// Prints the title, date and time at the top of the page, below them the next page chosen:
		/// the file table, as many files as the page holds, or a view.
		/// </summary>
		private void PrintPage(PrintPageEventArgs e)
		{
			Graphics g = e.Graphics;
			Rectangle area = e.MarginBounds;
			float y = area.Top;
			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Center;
			using (Font titleFont = new Font("Arial", 14, FontStyle.Bold))
			using (Font font = new Font("Arial", 10))
			{
				string title = (string)Module.Settings[28].Value;
				if (title.Length > 0)
				{
					g.DrawString(title, titleFont, Brushes.Black, new RectangleF(area.Left, y, area.Width, titleFont.GetHeight(g)), format);
					y += titleFont.GetHeight(g);
				}
				DateTime now = DateTime.Now;
				string stamp = ((bool)Module.Settings[25].Value ? now.ToShortDateString() + " " : "") + ((bool)Module.Settings[26].Value ? now.ToShortTimeString() : "");
				if (stamp.Length > 0)
				{
					format.Alignment = StringAlignment.Far;
					g.DrawString(stamp.Trim(), font, Brushes.Black, new RectangleF(area.Left, y, area.Width, font.GetHeight(g)), format);
					y += font.GetHeight(g);
				}
			}
			y += 10;
			if (mPrintPages.Count == 0)
				return;

			int page = (int)mPrintPages[0];
			if (page == 27)
			{
				// The table centres itself on the page and pages itself by the files it printed.
				g.TranslateTransform(0, y);
				g.SetClip(new RectangleF(0, 0, e.PageBounds.Width, area.Bottom - y));
				mPrintFileIndex += mFileDisplayForm.Print(g, mPrintFileIndex);
				e.HasMorePages = mPrintFileIndex < Module.FileManager.NumberOfFiles;
				if (e.HasMorePages)
					return;
			}
			else
			{
				g.TranslateTransform(area.Left, y);
				g.SetClip(new RectangleF(0, 0, area.Width, area.Bottom - y));
				if (page == 29)
					m2DGraphic.Print(g);
				else if (page == 30)
					m3DGraphic.Print(g);
				else if (page == 31)
					mEHGraphic.Print(g);
				else
				{
					// The cartesian graph prints at its fixed size of 926 x 825, scaled down to the page.
					float scale = Math.Min(1f, Math.Min(area.Width / 926f, (area.Bottom - y) / 825f));
					g.ScaleTransform(scale, scale);
					mCartGraphic.Print(g);
				}
			}
			mPrintPages.RemoveAt(0);
			e.HasMorePages = mPrintPages.Count > 0;
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private ToolStripMenuItem NewItem(string aName, string aText, string aId, EventHandler aClick)
		{
			ToolStripMenuItem item = new ToolStripMenuItem(aText);
			item.Name = aName;
			if (aClick != null)
				item.Click += aClick;
			mLanguageProvider.SetTranslationID(item, aId);
			return item;
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.mLanguageProvider = new RaltaLia.Windows.Forms.LVLanguagePropertyProvider(this.components);
			this.mMenuStrip = new MenuStrip();
			this.mDockPanel = new DockPanel();

			this.mNew2PlanesItem = NewItem("mNew2PlanesItem", "2 Planes", "LKEY_302", new EventHandler(OnNew2Planes));
			this.mNew8PatternsItem = NewItem("mNew8PatternsItem", "8 Patterns", "LKEY_303", new EventHandler(OnNew8Patterns));
			this.mNewMenu = NewItem("mNewMenu", "&New", "LKEY_301", null);
			this.mNewMenu.DropDownItems.AddRange(new ToolStripItem[] { this.mNew2PlanesItem, this.mNew8PatternsItem });
			this.mOpenItem = NewItem("mOpenItem", "&Open...", "LKEY_304", new EventHandler(OnOpen));
			this.mOpenItem.ShortcutKeys = Keys.Control | Keys.O;
			this.mCloseItem = NewItem("mCloseItem", "&Close", "LKEY_305", new EventHandler(OnClose));
			this.mSaveItem = NewItem("mSaveItem", "&Save", "LKEY_306", new EventHandler(OnSave));
			this.mSaveItem.ShortcutKeys = Keys.Control | Keys.S;
			this.mSaveAsItem = NewItem("mSaveAsItem", "Save &As...", "LKEY_307", new EventHandler(OnSaveAs));
			this.mImportItem = NewItem("mImportItem", "&Import...", "LKEY_308", new EventHandler(OnImport));
			this.mExportItem = NewItem("mExportItem", "&Export...", "LKEY_309", new EventHandler(OnExport));
			this.mRecentFilesMenu = NewItem("mRecentFilesMenu", "&Recent Files", "LKEY_310", null);
			this.mExitItem = NewItem("mExitItem", "E&xit", "LKEY_311", new EventHandler(OnExit));
			this.mFileMenu = NewItem("mFileMenu", "&File", "LKEY_300", null);
			this.mFileMenu.DropDownItems.AddRange(new ToolStripItem[] {
				this.mNewMenu, this.mOpenItem, this.mCloseItem, new ToolStripSeparator(),
				this.mSaveItem, this.mSaveAsItem, new ToolStripSeparator(),
				this.mImportItem, this.mExportItem, new ToolStripSeparator(),
				this.mRecentFilesMenu, new ToolStripSeparator(), this.mExitItem });

			this.mFileManagerItem = NewItem("mFileManagerItem", "File Manager", "LKEY_123", new EventHandler(OnFileManagerItem));
			this.mFileManagerItem.CheckOnClick = true;
			this.mFileManagerItem.Checked = true;
			this.mViewMenu = NewItem("mViewMenu", "&View", "LKEY_312", null);
			this.mViewMenu.DropDownItems.AddRange(new ToolStripItem[] { this.mFileManagerItem });

			this.mAcquisitionMenu = NewItem("mAcquisitionMenu", "&Acquisition", "LKEY_313", null);
			this.mToolsMenu = NewItem("mToolsMenu", "&Tools", "LKEY_314", null);
			this.mHelpMenu = NewItem("mHelpMenu", "&Help", "LKEY_315", null);

			this.mMenuStrip.Items.AddRange(new ToolStripItem[] { this.mFileMenu, this.mViewMenu, this.mAcquisitionMenu, this.mToolsMenu, this.mHelpMenu });
			this.mMenuStrip.Name = "mMenuStrip";

			this.mDockPanel.Dock = DockStyle.Fill;
			this.mDockPanel.Name = "mDockPanel";

			this.ClientSize = new System.Drawing.Size(1024, 720);
			this.Controls.Add(this.mDockPanel);
			this.Controls.Add(this.mMenuStrip);
			this.MainMenuStrip = this.mMenuStrip;
			this.Name = "LVDamAntModuleFrm";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "LVDAM-ANT";
			this.HelpFileName = "LVDamAnt0.chm";
			this.HelpNamespace = LVForm.GetProgramFilesX86Dir() + "\\Zallevia Didactic\\Helps\\LVDamAnt0.chm";
			this.mHelpProvider.HelpNamespace = this.HelpNamespace;
			this.mHelpProvider.SetShowHelp(this, true);
		}
	}
}
