/*
 * Draws measured antenna radiation patterns on a polar dB axis inside a Windows Forms document.
 * Each enabled plane of every loaded file becomes one circular curve, and a live acquisition curve
 * with its own angle cursor is drawn as well. The constructor builds the axis, two measuring
 * cursors, a plot-start triangle and a three-item context menu, then hooks module settings, file
 * manager, panel mouse, motor and connection events, which Dispose unhooks again.
 * UpdateCircularTables rebuilds mCurves with the acquisition curve at index 0. Mouse down picks
 * the nearest curve or cursor, mouse move drags it, and mouse up writes a dragged curve back into
 * its plane's data table. Motor events resume and suspend the acquisition client, whose UpdateData
 * batches move the acquisition cursor and, once pre-plotting ends, append points.
 */
namespace RaltaLia.LVDamAnt
{
	using System;
	using System.Collections;
    using System.Drawing;
    using System.Reflection;
    using System.Resources;
    using System.Windows.Forms;
	using RaltaLia;
	using RaltaLia.Acq;
    using RaltaLia.Windows.GuiComponents;
	using RaltaLia.Windows.Forms;
	using RaltaLia.Windows.GuiComponents._3D;
    using RaltaLia.Localization;
    using RaltaLia.LVDamAnt.Acq.Data;

	/// <summary>
	/// Polar graph of the measured antenna radiation patterns.
	/// </summary>
    public class LV2DGraphic : LVDocument, ITranslatableContainer
    {
        /// <summary>
        /// Shared by every curve and cursor for pixel-to-axis conversions; InitializeGraphic gives
        /// it 0 to 360 degrees and -30 to 0 dB.
        /// </summary>
        protected LVGraphicPolarAxis mPolarAxis;
        /// <summary>
        /// Last value read from setting 2; AdjustZeroPosition turns it into the axis ZeroPosition
        /// in degrees.
        /// </summary>
        protected LVPolarZeroPosition mZeroPosition;

        /// <summary>
        /// Index 0 always holds mAcqCurve, followed by one curve per enabled plane in file order,
        /// then plane order. UpdateCircularTables clears and refills it, so any index kept from
        /// before a rebuild may point at a different plane.
        /// </summary>
        protected ArrayList mCurves;
        /// <summary>
        /// Live trace filled by UpdateData; InitializeAcq gives it MajorId -1, MinorId 0 and a cap
        /// of 360 points.
        /// </summary>
        protected LVGraphicPolarCurve mAcqCurve;

        /// <summary>
        /// MajorId 1 makes the move handler write this cursor's angle to CursorValue1; cursor2 uses
        /// MajorId 2 and CursorValue2.
        /// </summary>
        protected LVGraphicPolarCursor cursor1;
        protected LVGraphicPolarCursor cursor2;
        /// <summary>
        /// Follows the angle of the latest acquisition sample; CanBeSelected is false, so
        /// DetectNearestCursor never picks it.
        /// </summary>
        protected LVGraphicPolarCursor cursorAcq;
        /// <summary>
        /// Marks the angle from which plotting starts; mouse up stores its angle in setting 23, and
        /// UpdateData waits for cursorAcq to reach it.
        /// </summary>
        protected LVGraphicPolarTriangleCursor cursorPlotStart;

        private LVLanguagePropertyProvider mLanguageProvider;
        private System.ComponentModel.IContainer components;
        private LVGraphicPanel mGraphicPanel;
        private LVLabel cursDiffLabel;
        private LVLabel curs2Label;
        private LVLabel curs1Label;
        private new LVLabel angleLabel;
        private LVLabel cursDiffTitleLabel;
        private LVLabel curs2TitleLabel;
        private LVLabel curs1TitleLabel;

        /// <summary>
        /// Set by DetectNearestObj and its helpers, null when nothing was hit; the move and
        /// mouse-up handlers choose their action by its runtime type.
        /// </summary>
        private LVGraphicDrawable objSelected = null;
        /// <summary>
        /// Ordinal of the hit curve among the curves the panel passed to the last mouse down, read
        /// as an index into mCurves; -1 when no curve was hit.
        /// </summary>
        private int selectedCurve = -1;
        /// <summary>
        /// Ordinal of the hit cursor among the polar cursors in the same object array, -1 when none
        /// was hit.
        /// </summary>
        private int selectedCursor = -1;
        /// <summary>
        /// Axis angle, truncated to an int, where a curve drag began; the move handler shifts the
        /// curve by the current angle minus this value.
        /// </summary>
        private int originAngle;
        /// <summary>
        /// Plane index of the selected curve, -1 for none; the SelectedMinorId setter also copies
        /// it into setting 9.
        /// </summary>
        private int selectedMinorId = -1;
        /// <summary>
        /// File Id of the selected curve. Together with selectedMinorId it lets
        /// UpdateCircularTables draw that curve at width 3 after a rebuild.
        /// </summary>
        private int selectedMajorId = -1;
        /// <summary>
        /// True while the motor turns but cursorAcq has not yet reached the plot-start angle;
        /// samples then move the cursor without being plotted.
        /// </summary>
        private bool prePlotting;

        /// <summary>
        /// Holds the single client created in the constructor; the motor and connection handlers
        /// reach it as element 0.
        /// </summary>
        private ArrayList mAcqClients = new ArrayList();

        /// <summary>
        /// While true, a mouse down places the plot-start triangle instead of selecting; mouse up
        /// stores the angle and clears the flag.
        /// </summary>
        private bool plottingStartMode = false;
        private Cursor mousePlottingStartCursor;


        /// <summary>
        /// The setter records the plane, writes it to setting 9 and raises SelectingPlane. It
        /// enables the three context menu items only when a plane is selected, that is, when the
        /// value is not -1.
        /// </summary>
        public int SelectedMinorId
        {
            get { return selectedMinorId; }
            set
            {
                LVFileModule mod = (LVFileModule)LVDamAnt.GetApp().CurrentModule;
                EventArgs e = new EventArgs();

                selectedMinorId = value;
                mod.Settings[9].Value = value;

                if (this.SelectingPlane != null) this.SelectingPlane(this, e);

                // Items 0, 1 and 2 are delete, MSL position and colour, in the order the
                // constructor and OnTranslate add them.
                this.ContextMenu.MenuItems[0].Enabled = selectedMinorId != -1;
                this.ContextMenu.MenuItems[1].Enabled = selectedMinorId != -1;
                this.ContextMenu.MenuItems[2].Enabled = selectedMinorId != -1;
            }
        }

        public Cursor CursorPlottingStart
        {
            get { return mousePlottingStartCursor; }
            set { mousePlottingStartCursor = value; }
        }

        /// <summary>
        /// Swaps the mouse pointer and hides the triangle, so the triangle appears only after a
        /// click in this mode places it.
        /// </summary>
        public bool PlottingStartMode
        {
            get { return plottingStartMode; }
            set
            {
                plottingStartMode = value;

                if (plottingStartMode) this.Cursor = mousePlottingStartCursor;
                else this.Cursor = Cursors.Arrow;

                cursorPlotStart.DoDraw = false;
            }
        }

        /// <summary>
        /// Sets the form and all five panel regions to one background, then picks black or white
        /// label text for contrast.
        /// </summary>
        public Color ScreenColor
        {
            get { return this.BackColor; }
            set
            {
                this.BackColor = value;

                // Change control background color to adapt to the new color scheme
                Color f;

                mGraphicPanel.MainPanelcolor = value;
                mGraphicPanel.EastPanelcolor = value;
                mGraphicPanel.NorthPanelcolor = value;
                mGraphicPanel.WestPanelcolor = value;
                mGraphicPanel.SouthPanelcolor = value;

                // Sums the three channels against 374, about a third of the 765 maximum. For
                // example, light grey 200,200,200 gives 600 and black text, while navy 0,0,128
                // gives 128 and white text.
                if (this.BackColor.R + this.BackColor.G + this.BackColor.B > 374)
                    f = Color.Black;
                else
                    f = Color.White;
				
                this.curs1TitleLabel.ForeColor = f;
                this.curs2TitleLabel.ForeColor = f;
                this.cursDiffTitleLabel.ForeColor = f;

                this.curs1Label.ForeColor = f;
                this.curs2Label.ForeColor = f;
                this.cursDiffLabel.ForeColor = f;
                this.angleLabel.ForeColor = f;
            }
        }

        /// <summary>
        /// The grid lines and the dB scale text share one colour.
        /// </summary>
        public Color GridColor
        {
            get { return mPolarAxis.ItemColor; }
            set
            {
                mPolarAxis.ItemColor = value;
                mPolarAxis.TextColor = value;
                mGraphicPanel.Refresh();
            }
        }

        /// <summary>
        /// The angle labels and the outer border share one colour.
        /// </summary>
        public Color AxisColor
        {
            get { return mPolarAxis.AngularTextColor; }
            set
            {
                mPolarAxis.AngularTextColor = value;
                mPolarAxis.BorderColor = value;
                mGraphicPanel.Refresh();
            }
        }

        /// <summary>
        /// The title label over cursor 1's value takes the cursor's colour, so the label can be
        /// matched to its line.
        /// </summary>
        public Color Cursor1Color
        {
            get { return cursor1.ItemColor; }
            set
            {
                cursor1.ItemColor = value;
                curs1TitleLabel.ForeColor = value;
                mGraphicPanel.Refresh();
            }
        }

        public Color Cursor2Color
        {
            get { return cursor2.ItemColor; }
            set
            {
                cursor2.ItemColor = value;
                curs2TitleLabel.ForeColor = value;
                mGraphicPanel.Refresh();
            }
        }

        /// <summary>
        /// Also true when the acquisition curve, index 0, was the one hit.
        /// </summary>
        public bool AnyPlaneSelected
        {
            get { return (selectedCurve == -1) ? false : true; }
        }

        public LVGraphicPolarCurve AcqCurve
        {
            get { return mAcqCurve; }
        }

        public event EventHandler SelectingPlane;
        public event EventHandler ColorChanged;
        public event EventHandler AcqDataFlushed;

		/// <summary>
		/// Dispose removes the event subscriptions below.
		/// </summary>
		public LV2DGraphic()
        {
            // Reads the module to hook its settings and events and to load the initial colours.
            LVDamAntModule mod = (LVDamAntModule)LVDamAnt.GetApp().CurrentModule;
            LVFileManager manager = mod.FileManager;

			// The menu must exist before the items are added below.
			this.ContextMenu = new ContextMenu();
			//
			// Required for Win Form Designer support
			//
			InitializeComponent();

			// Registers the form's language provider under this form as key; Hashtable.Add throws
			// if the same form is already a key.
			LVLanguage.LanguagePropertyProviderHashtable.Add(this, mLanguageProvider);

            // Both must exist before InitializeGraphic, whose call to UpdateCircularTables clears
            // mCurves and puts mAcqCurve first.
            mCurves = new ArrayList();
            mAcqCurve = new LVGraphicPolarCurve();

            this.InitializeGraphic();
            this.InitializeCursorLabel();

			// The items must stay in this order, because SelectedMinorId and OnTranslate address
			// them by index 0, 1 and 2.
			EventHandler handler = new EventHandler(OnDeleteClick);
			this.ContextMenu.MenuItems.Add(LVLanguage.GetText("LKEY_134", System.Reflection.Assembly.GetExecutingAssembly()), handler);
            mLanguageProvider.SetTranslationID(this.ContextMenu.MenuItems[0], "LKEY_134");

            handler = new EventHandler(OnSetMSLPositionClick);
            this.ContextMenu.MenuItems.Add(LVLanguage.GetText("LKEY_139", System.Reflection.Assembly.GetExecutingAssembly()), handler);
            mLanguageProvider.SetTranslationID(this.ContextMenu.MenuItems[1], "LKEY_139");

            handler = new EventHandler (OnChangeColorClick);
            this.ContextMenu.MenuItems.Add(LVLanguage.GetText("LKEY_135", System.Reflection.Assembly.GetExecutingAssembly()), handler);
            mLanguageProvider.SetTranslationID(this.ContextMenu.MenuItems[2], "LKEY_135");

            // Kept disabled until a mouse down sets SelectedMinorId to a plane.
            this.ContextMenu.MenuItems[0].Enabled = false;
            this.ContextMenu.MenuItems[1].Enabled = false;
            this.ContextMenu.MenuItems[2].Enabled = false;

            // Dispose removes exactly this list of setting subscriptions, so an id added here must
            // be added to its array too.
            mod.Settings[2].SettingChanged += new EventHandler(OnSettingChanged);
            mod.Settings[LVSettingsId.EnableCursors].SettingChanged += new EventHandler(OnSettingChanged);
            mod.Settings[LVSettingsId.CursorValue1].SettingChanged += new EventHandler(OnSettingChanged);
            mod.Settings[LVSettingsId.CursorValue2].SettingChanged += new EventHandler(OnSettingChanged);
            mod.Settings[10].SettingChanged += new EventHandler(OnSettingChanged);
            mod.Settings[11].SettingChanged += new EventHandler(OnSettingChanged);
            mod.Settings[12].SettingChanged += new EventHandler(OnSettingChanged);
            mod.Settings[13].SettingChanged += new EventHandler(OnSettingChanged);
            mod.Settings[14].SettingChanged += new EventHandler(OnSettingChanged);

            // Any of these file events can call UpdateCircularTables and so renumber mCurves.
            manager.CurrentFileDataChanged += new FileEventHandler(FileManager_CurrentFileDataChanged);
            manager.AnyFileDataChanged += new FileEventHandler(FileManager_AnyFileDataChanged);
            manager.AnyFileDeleted += new FileEventHandler(FileManager_AnyFileDeleted);
            manager.NewFileOpened += new FileEventHandler(FileManager_NewFileOpened);

            // Mouse down selects, move drags and mouse up commits; the three share objSelected,
            // selectedCurve and originAngle.
            mGraphicPanel.CenterPanelObjMouseDown += new ObjectClick(mGraphicPanel_CenterPanelObjMouseDown);
            mGraphicPanel.CenterPanelObjMove += new ObjectMove(mGraphicPanel_CenterPanelObjMove);
            mGraphicPanel.CenterPanelObjMouseUp += new ObjectMouseUp(mGraphicPanel_CenterPanelObjMouseUp);

            // Start flushes the trace and resumes acquisition, stopping closes the trace, and
            // stopped suspends acquisition and unlocks dragging.
            mod.AntennaMotorStarted += new EventHandler(OnAntennaMotorStarted);
            mod.AntennaMotorStopping += new EventHandler(OnAntennaMotorStopping);
            mod.AntennaMotorStopped += new EventHandler(OnAntennaMotorStopped);

            mod.ConnectionChanged += new ConnectEventHandler(OnConnectionChanged);

            this.VisibleChanged += new EventHandler(OnVisibleChanged);

            // The client name is the same string that UpdateData requires as the current thread's
            // name before it does any work.
            mAcqClients.Add(new LVAcqClient("LVDamAnt", new InitializeAcq (InitializeAcq), new UpdateData(UpdateData)));

            // Init curve and axis colors
            this.ScreenColor = (Color)mod.Settings[10].Value;
            // ScreenColor has to run before the cursor colours, because it resets the title
            // labels' text colour, which Cursor1Color and Cursor2Color then override.
            this.GridColor = (Color)mod.Settings[11].Value;
            this.AxisColor = (Color)mod.Settings[12].Value;
            this.Cursor1Color = (Color)mod.Settings[13].Value;
            this.Cursor2Color = (Color)mod.Settings[14].Value;

            // The cursors start disabled; OnSettingChanged hides them and their seven labels when
            // this setting changes.
            mod.Settings[LVSettingsId.EnableCursors].Value = false;

            // Alpha 0 gives the labels a transparent background over the graphic.
            curs1TitleLabel.BackColor = Color.FromArgb(0, 255, 255, 255);
            curs2TitleLabel.BackColor = Color.FromArgb(0, 255, 255, 255);
            cursDiffTitleLabel.BackColor = Color.FromArgb(0, 255, 255, 255);

            curs1Label.BackColor = Color.FromArgb(0, 255, 255, 255);
            curs2Label.BackColor = Color.FromArgb(0, 255, 255, 255);
            cursDiffLabel.BackColor = Color.FromArgb(0, 255, 255, 255);
            angleLabel.BackColor = Color.FromArgb(0, 255, 255, 255);

            // Stays the arrow until a caller sets CursorPlottingStart.
            mousePlottingStartCursor = System.Windows.Forms.Cursors.Arrow;
        }
		
        #region Public Methods

        public void Print(Graphics g)
        {
            // Temporarily switches the axis to black with finer subdivisions and thicker curves
            // for paper, prints, then restores the saved axis values and sets every curve width to
            // 1.
            LVDamAntModule mod = (LVDamAntModule)LVDamAnt.GetApp().CurrentModule;

            // Save current settings.
            Color axisColor = mPolarAxis.ItemColor;
            Color borderColor = mPolarAxis.BorderColor;
            Color gridTextColor = mPolarAxis.TextColor;
            Color angleTextColor = mPolarAxis.AngularTextColor;
            int subSpacing = mPolarAxis.SubSpacing;
            int angularSubSpacing = mPolarAxis.AngularSubSpacing;

            Color[] acqColor = new Color[mCurves.Count];

            // Rebuilds the curves first, so the width loop below covers the files as they are now.
            UpdateCircularTables();
            for (int i = 0; i < mCurves.Count; i++)
            {
                ((LVGraphicPolarCurve)mCurves[i]).LineWidth = 1.5f;
            }

            // Subdivides each major step by the counts in settings 34 and 33. For example, a
            // spacing of 30 divided by 4 gives 7 after the int cast.
            mPolarAxis.AngularSubSpacing = (int)(mPolarAxis.AngularSpacing / (int)mod.Settings[34].Value);
            mPolarAxis.SubSpacing = (int)((mPolarAxis.Spacing) / (int)mod.Settings[33].Value);
            mPolarAxis.ItemColor = Color.Black;
            mPolarAxis.BorderColor = Color.Black;
            mPolarAxis.TextColor = Color.Black;
            mPolarAxis.AngularTextColor = Color.Black;

            // The panel renders with the print settings only between these two blocks.
            mGraphicPanel.Print(g);

            // Restore settings.
            mPolarAxis.ItemColor = axisColor;
            mPolarAxis.BorderColor = borderColor;
            mPolarAxis.TextColor = gridTextColor;
            mPolarAxis.AngularTextColor = angleTextColor;
            mPolarAxis.SubSpacing = subSpacing;
            mPolarAxis.AngularSubSpacing = angularSubSpacing;
            for (int i = 0; i < mCurves.Count; i++)
            {
                ((LVGraphicPolarCurve)mCurves[i]).LineWidth = 1f;
            }
        }

        /// <summary>
        /// Reloads the form title, the cursor label titles and the menu texts for the current
        /// language.
        /// </summary>
        public override void OnTranslate(object paramSender, EventArgs paramEvent)
        {
            base.OnTranslate(paramSender, paramEvent);

            this.Text = LVLanguage.GetText("LKEY_2", System.Reflection.Assembly.GetExecutingAssembly());

            curs1TitleLabel.Text = LVLanguage.GetText("LKEY_247", System.Reflection.Assembly.GetExecutingAssembly());
            curs2TitleLabel.Text = LVLanguage.GetText("LKEY_248", System.Reflection.Assembly.GetExecutingAssembly());
            cursDiffTitleLabel.Text = LVLanguage.GetText("LKEY_249", System.Reflection.Assembly.GetExecutingAssembly());
            angleLabel.Text = LVLanguage.GetText("LKEY_250", System.Reflection.Assembly.GetExecutingAssembly());

            // Rebuilds the three items in the same order and disables them regardless of
            // SelectedMinorId; the next assignment to SelectedMinorId enables them again.
            this.ContextMenu.MenuItems.Clear();
            EventHandler handler = new EventHandler(OnDeleteClick);
            this.ContextMenu.MenuItems.Add(LVLanguage.GetText("LKEY_134", System.Reflection.Assembly.GetExecutingAssembly()), handler);
            mLanguageProvider.SetTranslationID(this.ContextMenu.MenuItems[0], "LKEY_134");

            handler = new EventHandler(OnSetMSLPositionClick);
            this.ContextMenu.MenuItems.Add(LVLanguage.GetText("LKEY_139", System.Reflection.Assembly.GetExecutingAssembly()), handler);
            mLanguageProvider.SetTranslationID(this.ContextMenu.MenuItems[1], "LKEY_139");

            handler = new EventHandler(OnChangeColorClick);
            this.ContextMenu.MenuItems.Add(LVLanguage.GetText("LKEY_135", System.Reflection.Assembly.GetExecutingAssembly()), handler);
            mLanguageProvider.SetTranslationID(this.ContextMenu.MenuItems[2], "LKEY_135");

            this.ContextMenu.MenuItems[0].Enabled = false;
            this.ContextMenu.MenuItems[1].Enabled = false;
            this.ContextMenu.MenuItems[2].Enabled = false;
        }

        /// <summary>
        /// Gives the translation resources of the assembly that holds this form.
        /// </summary>
        public ResourceManager GetRessMgr()
        {
            return LVLanguage.GetTranslateResManager(System.Reflection.Assembly.GetExecutingAssembly()); 
        }

        /// <summary>
        /// A selected acquisition curve is only flushed. A selected plane curve is traced to its
        /// file and plane, and that plane is reset to an empty, disabled state with a flat data
        /// table.
        /// </summary>
        public void DeleteSelectedCurves()
        {
            LVFileManager manager = ((LVFileModule)LVDamAnt.GetApp().CurrentModule).FileManager;
            LVDamAntFile file = null;

            if (objSelected != null)
            {
                // Delete the curve (empty the plane)
                if (objSelected == mAcqCurve)
                {
                    FlushAcqData();
                    objSelected = null;

                    return;
                }

                // Linear search for the file whose Id equals the curve's MajorId; null entries are
                // skipped, and no match leaves file null.
                for (int i = 0; i < manager.NumberOfFiles; i++)
                {
                    file = (LVDamAntFile)manager[i];
                    // selectedCurve comes from the last mouse down and indexes mCurves, which must
                    // not have been rebuilt since.
                    if ((file != null) && (file.Id == ((LVGraphicPolarCurve)mCurves[selectedCurve]).MajorId)) break;
                    file = null;
                }

                if (file != null)
                {
                    int n = ((LVGraphicPolarCurve)mCurves[selectedCurve]).MinorId;

                    // Clears the plane's status, time, attenuation and peak angle along with its
                    // data.
                    file.Planes[n].Enabled = false;
                    file.Planes[n].Empty = true;
                    file.Planes[n].AcquisitionTime = new DateTime(0);
                    file.Planes[n].Attenuation = 0;
                    file.Planes[n].MaxValueAngle = 0;

                    // Create or load a new circular table
                    LVCircularTable circularTab = new LVCircularTable(360, 1);

                    // Fills all 360 entries with -30, the axis minimum set in InitializeGraphic.
                    for (int i = 0; i < 360; i++) circularTab[i] = -30f;

                    file.Planes[n].DataTable = circularTab;
                }

                // The selection is dropped whether or not a matching file was found.
                objSelected = null;
            }
        }

        /// <summary>
        /// Works on the current file, and the plane index is SelectedMinorId, which must not be -1
        /// here. The acquisition curve (MinorId 0 too) is no plane and keeps its colour. The chosen
        /// colour is stored even when the dialog is cancelled, since it still holds the old colour
        /// then.
        /// </summary>
        public void ChangeSelectedCurveColor()
        {
            LVDamAntFile file = (LVDamAntFile)((LVFileModule)LVDamAnt.GetApp().CurrentModule).FileManager.CurrentFile;
            if ((file == null) || (objSelected == mAcqCurve)) return;

            AntFilePlane plane = file.Planes[this.SelectedMinorId];

            ColorDialog myNewDialog = new ColorDialog();
            myNewDialog.Color = plane.Color;
            myNewDialog.ShowDialog();
            // The drawn curve takes plane.Color when UpdateCircularTables next rebuilds mCurves.
            plane.Color = myNewDialog.Color;
            EventArgs e = new EventArgs();
            // Listeners are told every time, whether or not the colour actually changed.
            if (this.ColorChanged != null) this.ColorChanged(this, e);
        }

        /// <summary>
        /// Empties and hides the acquisition trace, then raises AcqDataFlushed. It is called on
        /// motor start, on disconnect and when the acquisition curve is deleted.
        /// </summary>
        public void FlushAcqData()
        {
            mAcqCurve.ClearData();

            mAcqCurve.DoDraw = false;
            mGraphicPanel.Refresh();

            if (this.AcqDataFlushed != null) this.AcqDataFlushed(this, new EventArgs());
        }

        /// <summary>
        /// Moves only the drawn acquisition cursor back to 0 degrees; the curve data is untouched.
        /// </summary>
        public void ResetAntennaPosition()
        {
            cursorAcq.Angle = 0;
            mGraphicPanel.Refresh();
        }

        /// <summary>
        /// Places the two cursors on the -3 dB edges around the selected plane's stored maximum.
        /// One scan runs forward from the peak angle and one runs backward, and each stops at the
        /// first point strictly below the maximum minus 3.
        /// </summary>
        public void SetCursorAt3dB()
        {
            float MaxValue;
            int angle = 0;

            LVDamAntModule mod = (LVDamAntModule)LVDamAnt.GetApp().CurrentModule;
            LVGraphicPolarCurve curve = new LVGraphicPolarCurve();

            // selectedCurve 0 is the acquisition curve, which has no stored maximum.
            if (selectedCurve == 0) return;

            if (objSelected is LVGraphicPolarCurve)
            {
                curve = (LVGraphicPolarCurve)objSelected;
                // The selected curve's plane: a click on a curve makes its file the current one.
                MaxValue = ((LVDamAntFile)mod.FileManager.CurrentFile).Planes[selectedMinorId].MaxValue;
                angle = ((LVDamAntFile)mod.FileManager.CurrentFile).Planes[selectedMinorId].MaxValueAngle;

                int i;
                for (i = 0; i < curve.Data.Count; i++)
                {
                    // For example, with the peak 0 dB at 90 and points 90 to 119 at -3 dB or
                    // above, point 120 at -4 puts cursor1 at 120.
                    if (((PointF)curve.Data[(i + angle) % curve.Data.Count]).Y < (MaxValue - 3))
                    {
                        cursor1.Angle = ((i + angle) % curve.Data.Count);
                        mod.Settings[LVSettingsId.CursorValue1].Value = cursor1.Angle;
                        break;
                    }
                }

                // Well, there is no point crossing the 3dB line !
                if (i == curve.Data.Count)
                {
                    MessageBox.Show(this, LVLanguage.GetText("LKEY_296", System.Reflection.Assembly.GetExecutingAssembly()), System.Reflection.Assembly.GetEntryAssembly().GetName().Name, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                // Starting at i = Count - 1 visits the angle just below the peak, 89 in the
                // example, and goes downward. A first hit at 60 puts cursor2 there, and
                // OnSettingChanged then shows a difference of 60.
                for (i = (curve.Data.Count - 1); i >= 0; i--)
                {
                    if (((PointF)curve.Data[(i + angle) % curve.Data.Count]).Y < (MaxValue - 3))
                    {
                        cursor2.Angle = ((i + angle) % curve.Data.Count);
                        mod.Settings[LVSettingsId.CursorValue2].Value = cursor2.Angle;
                        break;
                    }
                }
            }

            mGraphicPanel.Refresh();
        }

        /// <summary>
        /// Tells whether the acquisition trace holds at least one point.
        /// </summary>
        public bool AcqCurveData()
        {
            if (mAcqCurve.Data.Count > 0) return true;

            return false;
        }

        #endregion // Public Methods


        #region Protected

        /// <summary>
        /// Creates the axis and the four cursors, styles them, and adds the axis and cursors to the
        /// panel's centre. It must run after InitializeComponent, since it uses mGraphicPanel.
        /// </summary>
        protected void InitializeGraphic()
        {
            // Polar Axis
            mPolarAxis = new LVGraphicPolarAxis();

            // Hard cursors
            cursor1 = new LVGraphicPolarCursor();
            cursor2 = new LVGraphicPolarCursor();
            cursorAcq = new LVGraphicPolarCursor();
            cursorPlotStart = new LVGraphicPolarTriangleCursor(1, 1);

            // cursor 1
            cursor1.LineWidth = 1.0f;
            cursor1.ItemColor = Color.FromArgb(255, 0, 0);
            // Cursor 1 starts at 45 and cursor 2 at 315, 90 degrees apart across 0.
            cursor1.Angle = 45;
            cursor1.Axis = mPolarAxis;
            cursor1.DoDraw = false;
            cursor1.MajorId = 1;
            cursor1.CanBeSelected = true;

            // cursor 2
            cursor2.LineWidth = 1.0f;
            cursor2.ItemColor = Color.FromArgb(255, 255, 0);
            cursor2.Angle = 315;
            cursor2.Axis = mPolarAxis;
            cursor2.DoDraw = false;
            cursor2.MajorId = 2;
            cursor2.CanBeSelected = true;

            // cursorAcq
            cursorAcq.LineWidth = 1.0f;
            cursorAcq.ItemColor = Color.White;
            cursorAcq.Angle = 0;
            cursorAcq.Axis = mPolarAxis;
            cursorAcq.DoDraw = false;
            // The acquisition cursor only follows data and can never be picked or dragged.
            cursorAcq.CanBeSelected = false;

            // Polar Axis
            mPolarAxis.AngularMax = 360;
            mPolarAxis.AngularMin = 0;
            // Spokes every 30 degrees and rings every 5 dB from -30 to 0.
            mPolarAxis.AngularSpacing = 30;
            mPolarAxis.Max = 0;
            mPolarAxis.Min = -30;
            mPolarAxis.Spacing = 5;
            mPolarAxis.RotationDir = LVRotationDir.CCW;
            mPolarAxis.ScaleInverted = false;
            mPolarAxis.ItemColor = Color.FromArgb(0, 100, 0);
            mPolarAxis.TextColor = Color.FromArgb(0, 100, 0);
            mPolarAxis.BorderColor = Color.FromArgb(0, 255, 0);
            mPolarAxis.AngularTextColor = Color.FromArgb(0, 255, 0);
            mPolarAxis.AngularUnits = LVGraphicPolarAxis.UnitsDegrees;
            mPolarAxis.ShowAngularUnits = true;
            mPolarAxis.AngularOffset = 7;
            // 30 plus the angular offset of 7 gives 37.
            mPolarAxis.BorderLength = 30 + (int)mPolarAxis.AngularOffset;
            mPolarAxis.Units = "dB";
            mPolarAxis.ShowUnits = true;

            // angularCursorPlotStart
            cursorPlotStart.Angle = 0;
            cursorPlotStart.Axis = mPolarAxis;
            cursorPlotStart.ItemColor = Color.FromArgb(0, 128, 0);
            cursorPlotStart.LineWidth = 1.0f;
            cursorPlotStart.DoDraw = false;
            cursorPlotStart.CanBeSelected = true;

            // The zero position and the curves need mPolarAxis, so both calls come after it is
            // built.
            this.AdjustZeroPosition();
            this.UpdateCircularTables();

            mGraphicPanel.SouthPanelWidth = 1;
            mGraphicPanel.WestPanelWidth = 1;
            mGraphicPanel.EastPanelWidth = 1;
            mGraphicPanel.NorthPanelWidth = 1;

            mGraphicPanel.AddDrawableToPanel(mPolarAxis, RaltaLia.Windows.Forms.Orientation.O_CENTER);
            mGraphicPanel.AddDrawableToPanel(cursor1, RaltaLia.Windows.Forms.Orientation.O_CENTER);
            mGraphicPanel.AddDrawableToPanel(cursor2, RaltaLia.Windows.Forms.Orientation.O_CENTER);
            mGraphicPanel.AddDrawableToPanel(cursorAcq, RaltaLia.Windows.Forms.Orientation.O_CENTER);
            mGraphicPanel.AddDrawableToPanel(cursorPlotStart, RaltaLia.Windows.Forms.Orientation.O_CENTER);
        }

        /// <summary>
        /// Rebuilds every plane curve from the files' data tables and re-registers them with the
        /// panel. The panel receives the curves in the same order as mCurves, which is what lets a
        /// panel curve ordinal be used as an mCurves index.
        /// </summary>
        protected void UpdateCircularTables()
        {
            LVDamAntFile file;
            LVFile[] files = ((LVFileModule)LVDamAnt.GetApp().CurrentModule).FileManager.Files;
            int i = 0;

            mCurves.Clear();
            mCurves.Add(mAcqCurve);

            // Removes every polar curve from the panel, then adds the acquisition curve back
            // first.
            mGraphicPanel.RemoveDrawableFromPanel(typeof(LVGraphicPolarCurve), RaltaLia.Windows.Forms.Orientation.O_CENTER);
            mGraphicPanel.AddDrawableToPanel(mAcqCurve, RaltaLia.Windows.Forms.Orientation.O_CENTER);

            for (int n = 0; n < files.Length; n++)
            {
                file = (LVDamAntFile)files[n];
                if (file == null) continue;

                for (int p = 0; p < file.NumberOfPlanes; p++)
                {
                    if (file.Planes[p].Enabled == false) continue;

                    // For example, a first file with planes 0 and 2 enabled and a second with
                    // plane 1 give mCurves = acquisition, file1/0, file1/2, file2/1, so file1/2
                    // sits at index 2.
                    i = mCurves.Add(new LVGraphicPolarCurve()); // new color information

                    ((LVGraphicPolarCurve)mCurves[i]).Axis = mPolarAxis;
                    ((LVGraphicPolarCurve)mCurves[i]).Circular = true;

                    ((LVGraphicPolarCurve)mCurves[i]).MajorId = files[n].Id;
                    ((LVGraphicPolarCurve)mCurves[i]).MinorId = p;

                    if ((p == selectedMinorId) && (files[n].Id == selectedMajorId)) ((LVGraphicPolarCurve)mCurves[i]).LineWidth = 3;

                    // Adds one point per whole degree from 0 to 359, so point k holds angle k.
                    // SetCursorAt3dB and the mouse-up write-back rely on that.
                    for (float e = 0; e < 360; e++)
                        ((LVGraphicPolarCurve)mCurves[i]).AddData(e, file.Planes[p].DataTable[e]);

                    ((LVGraphicPolarCurve)mCurves[i]).DoDraw = true;
                    ((LVGraphicPolarCurve)mCurves[i]).ItemColor = file.Planes[p].Color;

                    mGraphicPanel.AddDrawableToPanel((LVGraphicPolarCurve)mCurves[i], RaltaLia.Windows.Forms.Orientation.O_CENTER);
                }
            }

            mGraphicPanel.Refresh();
        }

        /// <summary>
        /// Maps the stored side to the axis angle where 0 degrees is drawn: right 0, top 90, left
        /// 180, bottom 270. Any other value leaves the previous angle in place.
        /// </summary>
        protected void AdjustZeroPosition()
        {
            mZeroPosition = (LVPolarZeroPosition)((LVDamAntModule)(LVDamAnt.GetApp().CurrentModule)).Settings[2].Value;
            switch (mZeroPosition)
            {
                case LVPolarZeroPosition.Top:
                    mPolarAxis.ZeroPosition = 90;
                    break;
                case LVPolarZeroPosition.Bottom:
                    mPolarAxis.ZeroPosition = 270;
                    break;
                case LVPolarZeroPosition.Left:
                    mPolarAxis.ZeroPosition = 180;
                    break;
                case LVPolarZeroPosition.Right:
                    mPolarAxis.ZeroPosition = 0;
                    break;
            }

            mGraphicPanel.Refresh();
        }

        /// <summary>
        /// Callback given to the acquisition client in the constructor. It obtains a data provider
        /// from the module factory, prepares reception of LVDamAntAcqData, and sets the acquisition
        /// curve up as an open, non-draggable trace of at most 360 points.
        /// </summary>
        protected IAcqDataProvider InitializeAcq()
        {
            LVBasicAcqDataProvider acqDataProvider;

            acqDataProvider = (LVBasicAcqDataProvider)((LVDamAntModule)(LVDamAnt.GetApp().CurrentModule)).AcqFactory.CreateInstance(typeof(LVBasicAcqDataProvider), null);
            acqDataProvider.InitDataReception(typeof(LVDamAntAcqData), 1);

            mAcqCurve.Axis = mPolarAxis;
            mAcqCurve.CanBeShifted = false;
            mAcqCurve.Circular = false;
            mAcqCurve.DoDraw = true;
            mAcqCurve.MajorId = -1;
            mAcqCurve.MinorId = 0;
            mAcqCurve.LineWidth = 1;
            mAcqCurve.ItemColor = Color.White;
            mAcqCurve.MaxDataNumber = 360;

            return acqDataProvider;
        }

        /// <summary>
        /// Called on the acquisition thread, which hands each batch to the window's thread; it does
        /// work only when the calling thread is named "LVDamAnt".
        /// </summary>
        protected void UpdateData(LVAcqData[] aData)
        {
            if ((aData == null) || (aData.Length == 0)) return;

            string thread = System.Threading.Thread.CurrentThread.Name;

            if (thread == "LVDamAnt")
            {
                // The batch is plotted on the window's thread, where the flush, the clicks and the
                // drawing use the same curve and cursors.
                BeginInvoke(new MethodInvoker(delegate
                {
                    // Brings a negative start angle into 0 to 360; for example -30 becomes 330.
                    float plotStartAngle = cursorPlotStart.Angle;
                    if (plotStartAngle < 0) plotStartAngle += 360;

                    float angle, signal;

                    for (int i = 0; i < aData.Length; i++)
                    {
                        // Pre-plotting ends only when cursorAcq is exactly at the start angle. The
                        // module then starts plotting, and the sample handled in that pass is
                        // dropped.
                        if ((cursorAcq.Angle == plotStartAngle) && prePlotting)
                        {
                            prePlotting = false;
                            ((LVDamAntModule)LVDamAnt.GetApp().CurrentModule).ActivatePlotting();
                        }
                        else
                        {
                            angle = ((LVDamAntAcqData)aData[i]).Angle;
                            signal = ((LVDamAntAcqData)aData[i]).Signal;

                            // Repeated samples at the angle the cursor already shows are ignored.
                            if (angle != cursorAcq.Angle)
                            {
                                // Proceeds when the curve is empty or when the sample's angle
                                // differs from the first plotted point's angle. A sample back at
                                // the first angle is dropped, cursor move included, so one turn
                                // never adds that angle twice.
                                if ((mAcqCurve.Data.Count > 0) && (angle != ((PointF)mAcqCurve.Data[0]).X))
                                {
                                }
                                else if (mAcqCurve.Data.Count == 0)
                                {
                                }
                                else continue;

                                cursorAcq.Angle = angle;

                                // During pre-plotting only the cursor moves; afterwards points are
                                // added until the curve holds 360.
                                if ((prePlotting == false) && (mAcqCurve.Data.Count < 360))
                                    mAcqCurve.AddData(angle, signal);
                            }
                        }
                    }

                    mGraphicPanel.Refresh();
                }));
            }

        }

        /// <summary>
        /// Stops the acquisition threads and unhooks what the constructor hooked.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            this.VisibleChanged -= new EventHandler(OnVisibleChanged);

            // The acquisition threads are stopped whether or not disposing is true.
            foreach (LVAcqClient acqClient in this.mAcqClients) acqClient.StopThread();

            // When the program ends, the application is gone before the main window disposes
            // its views, and with it what they are hooked to.
            if (disposing && (LVDamAnt.GetApp() != null))
            {
                LVDamAntModule mod = (LVDamAntModule)LVDamAnt.GetApp().CurrentModule;
                LVFileManager manager = mod.FileManager;

                // The same setting ids as the constructor. A new delegate for the same method and
                // target compares equal, so -= removes the one added there.
                foreach (int i in new int[] { 2, LVSettingsId.EnableCursors, LVSettingsId.CursorValue1, LVSettingsId.CursorValue2, 10, 11, 12, 13, 14 })
                    mod.Settings[i].SettingChanged -= new EventHandler(OnSettingChanged);

                manager.CurrentFileDataChanged -= new FileEventHandler(FileManager_CurrentFileDataChanged);
                manager.AnyFileDataChanged -= new FileEventHandler(FileManager_AnyFileDataChanged);
                manager.AnyFileDeleted -= new FileEventHandler(FileManager_AnyFileDeleted);
                manager.NewFileOpened -= new FileEventHandler(FileManager_NewFileOpened);

                mod.AntennaMotorStarted -= new EventHandler(OnAntennaMotorStarted);
                mod.AntennaMotorStopping -= new EventHandler(OnAntennaMotorStopping);
                mod.AntennaMotorStopped -= new EventHandler(OnAntennaMotorStopped);
                mod.ConnectionChanged -= new ConnectEventHandler(OnConnectionChanged);
            }
            // components owns mLanguageProvider, which InitializeComponent created.
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }
        #endregion // Protected

        #region Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mLanguageProvider = new RaltaLia.Windows.Forms.LVLanguagePropertyProvider(this.components);
            this.mGraphicPanel = new RaltaLia.Windows.Forms.LVGraphicPanel();
            this.cursDiffLabel = new RaltaLia.Windows.Forms.LVLabel();
            this.curs2Label = new RaltaLia.Windows.Forms.LVLabel();
            this.curs1Label = new RaltaLia.Windows.Forms.LVLabel();
            this.angleLabel = new RaltaLia.Windows.Forms.LVLabel();
            this.cursDiffTitleLabel = new RaltaLia.Windows.Forms.LVLabel();
            this.curs2TitleLabel = new RaltaLia.Windows.Forms.LVLabel();
            this.curs1TitleLabel = new RaltaLia.Windows.Forms.LVLabel();
            this.SuspendLayout();
            // 
            // mHelpProvider
            // 
            this.mHelpProvider.HelpNamespace = (RaltaLia.Windows.Forms.LVForm.GetProgramFilesX86Dir() + @"\Zallevia Didactic\Helps\LVDamAnt0.chm");
            // 
            // mGraphicPanel
            // 
            this.mGraphicPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mGraphicPanel.EastPanelcolor = System.Drawing.Color.Black;
            this.mGraphicPanel.EastPanelWidth = 40;
            this.mGraphicPanel.Location = new System.Drawing.Point(0, 16);
            this.mGraphicPanel.MainPanelcolor = System.Drawing.Color.Black;
            this.mGraphicPanel.Name = "mGraphicPanel";
            this.mGraphicPanel.NorthPanelcolor = System.Drawing.Color.Black;
            this.mGraphicPanel.NorthPanelWidth = 24;
            this.mGraphicPanel.ScalePanel = 1;
            this.mGraphicPanel.ScrollablePanel = false;
            this.mGraphicPanel.SelectableCurve = false;
            this.mGraphicPanel.Size = new System.Drawing.Size(1260, 928);
            this.mGraphicPanel.SouthPanelcolor = System.Drawing.Color.Black;
            this.mGraphicPanel.SouthPanelWidth = 24;
            this.mGraphicPanel.TabIndex = 0;
            this.mGraphicPanel.WestPanelcolor = System.Drawing.Color.Black;
            this.mGraphicPanel.WestPanelWidth = 40;
            this.mGraphicPanel.KeyDown += new System.Windows.Forms.KeyEventHandler(this.mGraphicPanel_CenterPanelKeyDown);
            // 
            // cursDiffLabel
            // 
            this.cursDiffLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cursDiffLabel.BackColor = System.Drawing.Color.White;
            this.cursDiffLabel.Location = new System.Drawing.Point(296, 80);
            this.cursDiffLabel.Name = "cursDiffLabel";
            this.cursDiffLabel.Size = new System.Drawing.Size(48, 16);
            this.cursDiffLabel.TabIndex = 20;
            this.cursDiffLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // curs2Label
            // 
            this.curs2Label.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.curs2Label.BackColor = System.Drawing.Color.White;
            this.curs2Label.Location = new System.Drawing.Point(240, 80);
            this.curs2Label.Name = "curs2Label";
            this.curs2Label.Size = new System.Drawing.Size(48, 16);
            this.curs2Label.TabIndex = 21;
            this.curs2Label.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // curs1Label
            // 
            this.curs1Label.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.curs1Label.BackColor = System.Drawing.Color.White;
            this.curs1Label.Location = new System.Drawing.Point(184, 80);
            this.curs1Label.Name = "curs1Label";
            this.curs1Label.Size = new System.Drawing.Size(48, 16);
            this.curs1Label.TabIndex = 23;
            this.curs1Label.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // angleLabel
            // 
            this.angleLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.angleLabel.BackColor = System.Drawing.Color.White;
            this.angleLabel.Location = new System.Drawing.Point(112, 80);
            this.angleLabel.Name = "angleLabel";
            this.angleLabel.Size = new System.Drawing.Size(48, 16);
            this.angleLabel.TabIndex = 25;
            this.angleLabel.Text = "lvLabel4";
            this.angleLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // cursDiffTitleLabel
            // 
            this.cursDiffTitleLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cursDiffTitleLabel.BackColor = System.Drawing.Color.White;
            this.cursDiffTitleLabel.Location = new System.Drawing.Point(296, 48);
            this.cursDiffTitleLabel.Name = "cursDiffTitleLabel";
            this.cursDiffTitleLabel.Size = new System.Drawing.Size(48, 16);
            this.cursDiffTitleLabel.TabIndex = 24;
            this.cursDiffTitleLabel.Text = "lvLabel3";
            this.cursDiffTitleLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // curs2TitleLabel
            // 
            this.curs2TitleLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.curs2TitleLabel.BackColor = System.Drawing.Color.White;
            this.curs2TitleLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.curs2TitleLabel.Location = new System.Drawing.Point(240, 48);
            this.curs2TitleLabel.Name = "curs2TitleLabel";
            this.curs2TitleLabel.Size = new System.Drawing.Size(48, 16);
            this.curs2TitleLabel.TabIndex = 22;
            this.curs2TitleLabel.Text = "lvLabel2";
            this.curs2TitleLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // curs1TitleLabel
            // 
            this.curs1TitleLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.curs1TitleLabel.BackColor = System.Drawing.Color.White;
            this.curs1TitleLabel.Location = new System.Drawing.Point(184, 48);
            this.curs1TitleLabel.Name = "curs1TitleLabel";
            this.curs1TitleLabel.Size = new System.Drawing.Size(48, 16);
            this.curs1TitleLabel.TabIndex = 26;
            this.curs1TitleLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // LV2DGraphic
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(1292, 972);
            this.Controls.Add(this.cursDiffLabel);
            this.Controls.Add(this.curs2Label);
            this.Controls.Add(this.curs1Label);
            this.Controls.Add(this.angleLabel);
            this.Controls.Add(this.cursDiffTitleLabel);
            this.Controls.Add(this.curs2TitleLabel);
            this.Controls.Add(this.curs1TitleLabel);
            this.Controls.Add(this.mGraphicPanel);
            this.DockPadding.All = 2;
            this.HelpFileName = "LVDamAnt0.chm";
            this.mHelpProvider.SetHelpKeyword(this, "html/lvda2prp.htm");
            this.HelpKeyword = "html/lvda2prp.htm";
            this.HelpNamespace = (RaltaLia.Windows.Forms.LVForm.GetProgramFilesX86Dir() + @"\Zallevia Didactic\Helps\LVDamAnt0.chm");
            this.HelpNavigator = System.Windows.Forms.HelpNavigator.Topic;
            this.mHelpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.Name = "LV2DGraphic";
            this.mHelpProvider.SetShowHelp(this, true);
            this.Text = "2D";
            this.mLanguageProvider.SetTranslationID(this, "LKEY_2");
            this.ResumeLayout(false);

        }
        #endregion

        #region Private
        /// <summary>
        /// Lays the cursor readouts out from the panel's right edge in columns 50 pixels apart,
        /// titles on row 2 and values on row 16, with angleLabel one column further left as the row
        /// caption. For example, with Right = 1260 the titles sit at 1110, 1160 and 1210.
        /// </summary>
        private void InitializeCursorLabel()
        {
            this.curs1TitleLabel.Location = new Point(this.mGraphicPanel.Right - 150, 2);
            this.curs2TitleLabel.Location = new Point(this.mGraphicPanel.Right - 100, 2);
            this.cursDiffTitleLabel.Location = new Point(this.mGraphicPanel.Right - 50, 2);

            this.angleLabel.Location = new Point(this.mGraphicPanel.Right - 200, 16);
            this.curs1Label.Location = new Point(this.mGraphicPanel.Right - 150, 16);
            this.curs2Label.Location = new Point(this.mGraphicPanel.Right - 100, 16);
            this.cursDiffLabel.Location = new Point(this.mGraphicPanel.Right - 50, 16);

            // Translation ids let a language change replace these titles.
            this.mLanguageProvider.SetTranslationID(this.curs1TitleLabel, "LKEY_247");
            this.mLanguageProvider.SetTranslationID(this.curs2TitleLabel, "LKEY_248");
            this.mLanguageProvider.SetTranslationID(this.cursDiffTitleLabel, "LKEY_249");
            this.mLanguageProvider.SetTranslationID(this.angleLabel, "LKEY_250");
        }
        #endregion

        #region Event Handler
        /// <summary>
        /// Dispatches on the Id of the setting that changed and applies it to the display.
        /// </summary>
        private void OnSettingChanged(object sender, EventArgs e)
        {
            LVDamAntModule mod = (LVDamAntModule)LVDamAnt.GetApp().CurrentModule;
            int id = ((LVSetting)sender).Id;

            switch (id)
            {
                case 2: // Zero position
                    AdjustZeroPosition();
                    break;
                case 3: // Connection port
                    break;
                case 4: // Encoder port
                case 5: // Polling period
                    break;
                case LVSettingsId.EnableCursors: // Show cursors
                    // Showing the cursors also writes their current angles to the value settings,
                    // so the readouts are filled when they appear.
                    cursor1.DoDraw = (bool)((LVSetting)sender).Value;
                    cursor2.DoDraw = (bool)((LVSetting)sender).Value;
                    mod.Settings[LVSettingsId.CursorValue1].Value = cursor1.Angle;
                    mod.Settings[LVSettingsId.CursorValue2].Value = cursor2.Angle;
                    curs1TitleLabel.Visible = (bool)((LVSetting)sender).Value;
                    curs2TitleLabel.Visible = (bool)((LVSetting)sender).Value;
                    cursDiffTitleLabel.Visible = (bool)((LVSetting)sender).Value;
                    angleLabel.Visible = (bool)((LVSetting)sender).Value;
                    curs1Label.Visible = (bool)((LVSetting)sender).Value;
                    curs2Label.Visible = (bool)((LVSetting)sender).Value;
                    cursDiffLabel.Visible = (bool)((LVSetting)sender).Value;
                    mGraphicPanel.Refresh();
                    break;
                case LVSettingsId.CursorValue1: // Cursor 1
                    // The readout uses the cursor's own angle in the 0 to 360 range; for example
                    // -45 shows as 315. Callers therefore set the cursor before they write the
                    // setting.
                    float diff = (cursor1.Angle < 0) ? cursor1.Angle + 360 : cursor1.Angle;
                    this.curs1Label.Text = Convert.ToInt32(diff).ToString();
                    // The difference is folded to at most 180. For example, 45 and 315 give 270,
                    // which becomes 90.
                    diff = Math.Abs(cursor2.Angle - cursor1.Angle);
                    if (diff > 180) diff = 360 - diff;
                    this.cursDiffLabel.Text = Convert.ToInt32(diff).ToString();
                    break;
                case LVSettingsId.CursorValue2: // Cursor 2
                    diff = (cursor2.Angle < 0) ? cursor2.Angle + 360 : cursor2.Angle;
                    this.curs2Label.Text = Convert.ToInt32(diff).ToString();
                    diff = Math.Abs(cursor2.Angle - cursor1.Angle);
                    if (diff > 180) diff = 360 - diff;
                    this.cursDiffLabel.Text = Convert.ToInt32(diff).ToString();
                    break;
                case 10: // Rad diag screen color
                    ScreenColor = (Color)((LVSetting)sender).Value;
                    break;
                case 11:	// Rad diag grid color
                    GridColor = (Color)((LVSetting)sender).Value;
                    break;
                case 12:	// Rad diag axis color
                    AxisColor = (Color)((LVSetting)sender).Value;
                    break;
                case 13: // Rad diag  cursor 1 color
                    Cursor1Color = (Color)((LVSetting)sender).Value;
                    break;
                case 14: // Rad diag  cursor 2 color
                    Cursor2Color = (Color)((LVSetting)sender).Value;
                    break;
                case 23: // PlotStart Position
                    // Moves the plot-start triangle to the stored angle.
                    cursorPlotStart.Angle = (int)((LVSetting)sender).Value;
                    mGraphicPanel.Refresh();
                    break;
                default:
                    break;
            }
        }

        private void OnDeleteClick(object sender, EventArgs e)
        {
          this.DeleteSelectedCurves();
        }

        /// <summary>
        /// Opens the MSL position form modally and disposes it when it closes.
        /// </summary>
        private void OnSetMSLPositionClick(object sender, EventArgs e)
        {
          // The acquisition curve (MinorId 0 too) is no plane whose maximum could be moved.
          if (objSelected == mAcqCurve) return;
          MSLPositionForm frm = new MSLPositionForm();
          frm.ShowDialog();
          frm.Dispose();
        }

        private void OnChangeColorClick(object sender, EventArgs e)
        {
          this.ChangeSelectedCurveColor();
        }

        private void FileManager_CurrentFileDataChanged(object sender, FileEventArgs e)
        {
            // Only a change of the PositionsLSFarField parameter rebuilds the curves.
            switch (e.ParamId)
            {
                case LVFile.ParamId.PositionsLSFarField:
                    this.UpdateCircularTables();
                    break;
                default:
                    break;
            }
        }

        private void FileManager_AnyFileDataChanged(object sender, FileEventArgs e)
        {
            switch (e.ParamId)
            {
                case LVFile.ParamId.PlaneName:
                case LVFile.ParamId.PlaneParameter:
                    this.UpdateCircularTables();
                    break;
                case LVFile.ParamId.FileName:
                    // A file rename clears the plane selection, which also disables the context
                    // menu items.
                    this.SelectedMinorId = -1;
                    break;
                case LVFile.ParamId.DeviceName:
                case LVFile.ParamId.DeviceSerialNumber:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// In plot-start mode the click only places the triangle. Otherwise it resets the
        /// selection, finds the nearest object, records curve ids and the drag origin, and widens
        /// the hit object to 3.
        /// </summary>
        private void mGraphicPanel_CenterPanelObjMouseDown(object sender, int x, int y, LVGraphicDrawable[] obj)
        {
            LVFileModule mod = ((LVFileModule)LVDamAnt.GetApp().CurrentModule);

            PointF coord;

            if (plottingStartMode)
            {
                coord = mPolarAxis.GetAxisDataFromImgData(x, y);

                // Normalises the angle into 0 to 359; for example -30 becomes 330 and 370 becomes
                // 10.
                cursorPlotStart.Angle = (int)((360 + coord.X) % 360);

                cursorPlotStart.DoDraw = true;
                mGraphicPanel.Refresh();

                return;
            }

            int minorId = -1;
            selectedCurve = -1;
            selectedCursor = -1;
            selectedMajorId = -1;

            int result = DetectNearestObj(x, y, obj);

            if (objSelected is LVGraphicPolarCurve)
            {
                selectedCurve = result;
                // result is a curve ordinal only because objSelected is a curve here; for a cursor
                // it counts cursors, and for the triangle it is 0.
                minorId = ((LVGraphicPolarCurve)mCurves[result]).MinorId;
                selectedMajorId = ((LVGraphicPolarCurve)mCurves[result]).MajorId;
                coord = ((LVGraphicPolarCurve)objSelected).Axis.GetAxisDataFromImgData(x, y);
                originAngle = (int)(coord.X);
                ((LVGraphicPolarCurve)objSelected).ClearCurrentAngle();

                // Making the curve's file current is what lets SetCursorAt3dB and
                // ChangeSelectedCurveColor look the plane up through CurrentFile.
                if (objSelected != this.AcqCurve) mod.FileManager.CurrentID = selectedMajorId;
            }
            else if (objSelected is LVGraphicPolarCursor)
            {
                selectedCursor = result;
            }

            // A hit triangle, a hit cursor or an empty hit leaves minorId at -1 and so clears the
            // plane selection.
            SelectedMinorId = minorId;

            for (int j = 0; j < obj.GetLength(0); j++)
                obj[j].LineWidth = (objSelected == obj[j]) ? 3 : 1;

            mGraphicPanel.Refresh();
        }

        /// <summary>
        /// All candidates share one gap, starting at 15 pixels, passed by ref, so each hit narrows
        /// it and the closest curve or cursor wins. A targeted triangle ignores the gap, but a
        /// later curve or cursor within it still replaces the triangle.
        /// </summary>
        private int DetectNearestObj(int x, int y, LVGraphicDrawable[] obj)
        {
            double gap = 15.0;

            int numCurve = -1;
            int numCursor = -1;
            int result = -1;

            objSelected = null;

            for (int i = 0; i < obj.GetLength(0); i++)
            {
                if (obj[i] is LVGraphicPolarCurve)
                {
                    numCurve++;

                    // Curves that cannot be shifted are counted but never hit. The acquisition
                    // curve is unshiftable between OnAntennaMotorStarted and
                    // OnAntennaMotorStopped.
                    if (((LVGraphicPolarCurve)obj[i]).CanBeShifted)
                    {
                        if (DetectNearestCurve(x, y, (LVGraphicPolarCurve)obj[i], ref gap))
                            result = numCurve;
                    }
                }

                else if (obj[i] is LVGraphicPolarCursor)
                {
                    numCursor++;

                    if (DetectNearestCursor(x, y, (LVGraphicPolarCursor)obj[i], ref gap))
                        result = numCursor;
                }

                else if (obj[i] is LVGraphicPolarTriangleCursor)
                {
                    if (((LVGraphicPolarTriangleCursor)obj[i]).CanBeSelected)
                    {
                        if (((LVGraphicPolarTriangleCursor)obj[i]).IsTargeted(x, y))
                        {
                            objSelected = obj[i];
                            result = 0;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Takes the pixel distance from the click to each data point. For example, a point at
        /// 100,100 and a click at 103,104 are 5 pixels apart, which beats a gap of 15.
        /// </summary>
        private bool DetectNearestCurve(int x, int y, LVGraphicPolarCurve curve, ref double gap)
        {
            bool found = false;
            float px;
            float py;
            Point pixels;
            double imgGap;

            for (int i = 0; i < curve.Data.Count; i++)
            {
                px = ((PointF)curve.Data[i]).X;
                py = ((PointF)curve.Data[i]).Y;

                pixels = curve.Axis.GetImgDataFromAxisData(px, py);
                imgGap = Math.Sqrt((pixels.X - x) * (pixels.X - x) + (pixels.Y - y) * (pixels.Y - y));

                if (imgGap < gap)
                {
                    gap = imgGap;
                    objSelected = curve;
                    found = true;
                }
            }

            return found;
        }

        /// <summary>
        /// Measures the angle between the cursor line, running from its axis-Max point to its
        /// axis-Min point, and the click as seen from the Max point. The angle is wrapped into -pi
        /// to pi, and its distance is radius times angle; for example 100 pixels out and 0.1 radian
        /// off gives 10.
        /// </summary>
        private bool DetectNearestCursor(int x, int y, LVGraphicPolarCursor cursorObj, ref double gap)
        {
            if (!cursorObj.CanBeSelected) return false;

            Point center = cursorObj.Axis.GetImgDataFromAxisData(cursorObj.Angle, cursorObj.Axis.Max);
            Point end = cursorObj.Axis.GetImgDataFromAxisData(cursorObj.Angle, cursorObj.Axis.Min);
            float cursorAngle = (float)Math.Atan2((y - center.Y), (x - center.X));
            float startAngle = (float)Math.Atan2((end.Y - center.Y), (end.X - center.X));
            float angle = cursorAngle - startAngle;
            if (angle < -(float)Math.PI) angle += 2 * (float)Math.PI;
            else if (angle > (float)Math.PI) angle -= 2 * (float)Math.PI;

            double imgGap = Math.Abs(Math.Sqrt((center.X - x) * (center.X - x) + (center.Y - y) * (center.Y - y)) * angle);

            if (imgGap < gap)
            {
                gap = imgGap;
                objSelected = cursorObj;
                return true;
            }

            return false;
        }

        private void mGraphicPanel_CenterPanelObjMove(object sender, int x, int y)
        {
            LVDamAntModule mod = ((LVDamAntModule)LVDamAnt.GetApp().CurrentModule);

            LVGraphicPolarCurve curve = new LVGraphicPolarCurve();
            LVGraphicPolarCursor cursor = new LVGraphicPolarCursor();
            PointF coord = new PointF(0, 0);

            if (objSelected is LVGraphicPolarCurve)
            {
                curve = (LVGraphicPolarCurve)objSelected;
                coord = curve.Axis.GetAxisDataFromImgData(x, y);
                // The offset is the total from the mouse-down angle; for example an origin of 40
                // and a current angle of 55 pass 15.
                curve.ShiftData(((int)coord.X) - originAngle);
                mGraphicPanel.Refresh();
            }
            else if (objSelected is LVGraphicPolarCursor)
            {
                cursor = (LVGraphicPolarCursor)objSelected;
                coord = cursor.Axis.GetAxisDataFromImgData(x, y);
                cursor.Angle = (int)((360 + coord.X) % 360);

                // Only cursors 1 and 2 have readout settings; writing them refreshes the labels
                // through OnSettingChanged.
                if (cursor.MajorId == 1)
                {
                    mod.Settings[LVSettingsId.CursorValue1].Value = cursor.Angle;
                }
                else if (cursor.MajorId == 2)
                {
                    mod.Settings[LVSettingsId.CursorValue2].Value = cursor.Angle;
                }

                mGraphicPanel.Refresh();
            }

            else if (objSelected is LVGraphicPolarTriangleCursor)
            {
                coord = ((LVGraphicPolarTriangleCursor)objSelected).Axis.GetAxisDataFromImgData(x, y);

                cursorPlotStart.Angle = (int)((360 + coord.X) % 360);
                mGraphicPanel.Refresh();
            }
        }

        private void mGraphicPanel_CenterPanelObjMouseUp()
        {
            LVFileManager manager = ((LVFileModule)LVDamAnt.GetApp().CurrentModule).FileManager;

            // Leaves plot-start mode through the field, not the property, so the triangle placed
            // by the click stays drawn.
            if (plottingStartMode)
            {
                ((LVFileModule)LVDamAnt.GetApp().CurrentModule).Settings[23].Value = (int)cursorPlotStart.Angle;

                plottingStartMode = false;

                this.Cursor = Cursors.Arrow;
            }

            // Copies the dragged curve's 360 values back into its plane, but only if that plane is
            // still enabled. The file search finds a file only for a curve whose MajorId equals a
            // file Id.
            if (objSelected is LVGraphicPolarCurve)
            {
                LVDamAntFile file = null;

                for (int i = 0; i < manager.NumberOfFiles; i++)
                {
                    file = (LVDamAntFile)manager[i];
                    // The selectedCurve < mCurves.Count check guards against the list being
                    // rebuilt during the drag.
                    if ((file != null) && (selectedCurve < mCurves.Count) && (file.Id == ((LVGraphicPolarCurve)mCurves[selectedCurve]).MajorId)) break;
                    file = null;
                }

                if (file != null)
                {
                    int n = ((LVGraphicPolarCurve)mCurves[selectedCurve]).MinorId;

                    if (file.Planes[n].Enabled)
                    {
                        // Create or load a new circular table
                        LVCircularTable circularTab = new LVCircularTable(360, 1);

                        for (int i = 0; i < 360; i++)
                            circularTab[i] = ((PointF)((LVGraphicPolarCurve)mCurves[selectedCurve]).Data[i]).Y;

                        file.Planes[n].DataTable = circularTab;
                    }
                }
            }
            else if (objSelected is LVGraphicPolarTriangleCursor)
            {
                ((LVFileModule)LVDamAnt.GetApp().CurrentModule).Settings[23].Value = (int)cursorPlotStart.Angle;
            }
        }

        /// <summary>
        /// Clears the old trace, locks the triangle and decides whether plotting starts now. It
        /// starts at once when the acquisition cursor already sits on the start angle or no
        /// triangle is shown; otherwise UpdateData waits for the start angle.
        /// </summary>
        private void OnAntennaMotorStarted(object sender, EventArgs e)
        {
            FlushAcqData();

            mAcqCurve.Circular = false;
            mAcqCurve.DoDraw = true;
            mAcqCurve.CanBeShifted = false;
            mAcqCurve.LineWidth = 1;
            cursorPlotStart.CanBeSelected = false;

            if ((cursorAcq.Angle == cursorPlotStart.Angle) || (cursorPlotStart.DoDraw == false))
            {
                prePlotting = false;
                ((LVDamAntModule)LVDamAnt.GetApp().CurrentModule).ActivatePlotting();
            }
            else prePlotting = true;
            ((LVAcqClient)mAcqClients[0]).ResumeThread();
        }

        /// <summary>
        /// Switches the trace to circular drawing while the motor slows down.
        /// </summary>
        private void OnAntennaMotorStopping(object sender, EventArgs e)
        {
            mAcqCurve.Circular = true;
            mGraphicPanel.Refresh();
        }

        /// <summary>
        /// Suspends acquisition, then lets the trace be dragged and the triangle be placed again.
        /// </summary>
        private void OnAntennaMotorStopped(object sender, EventArgs e)
        {
            ((LVAcqClient)mAcqClients[0]).SuspendThread();
            mAcqCurve.CanBeShifted = true;
            cursorPlotStart.CanBeSelected = true;
            cursorPlotStart.DoDraw = false;
            mGraphicPanel.Refresh();
        }

        private void OnConnectionChanged(object sender, ConnectEventArgs args)
        {
            // On disconnect, acquisition is suspended and the cursor and trace are hidden; any
            // other state shows the cursor again.
            if (args.State == ConnectState.Disconnected)
            {
                ((LVAcqClient)mAcqClients[0]).SuspendThread();
                cursorAcq.DoDraw = false;
                FlushAcqData();
            }
            else
            {
                cursorAcq.DoDraw = true;
                mGraphicPanel.Refresh();
            }
        }

        void FileManager_AnyFileDeleted(object sender, FileEventArgs e)
        {
            this.UpdateCircularTables();
        }

        void FileManager_NewFileOpened(object sender, FileEventArgs e)
        {
            // A file opened while the form is hidden is picked up by OnVisibleChanged once the
            // form is shown again.
            if (this.Visible) this.UpdateCircularTables();
        }

        void OnVisibleChanged(object sender, EventArgs e)
        {
            // Created prevents a rebuild before the window handle exists.
            if (this.Visible && this.Created) this.UpdateCircularTables();
        }

        void mGraphicPanel_CenterPanelKeyDown(object sender, KeyEventArgs e)
        {
            // Escape returns the curves and both cursors to width 1 and drops objSelected;
            // selectedCurve and SelectedMinorId keep their values.
            if (e.KeyData == Keys.Escape)
            {
                for (int i = 0; i < mCurves.Count; i++)
                    ((LVGraphicPolarCurve)mCurves[i]).LineWidth = 1;

                cursor1.LineWidth = 1;
                cursor2.LineWidth = 1;
                mGraphicPanel.Refresh();
                this.objSelected = null;
            }
        }
        #endregion
    }
}
