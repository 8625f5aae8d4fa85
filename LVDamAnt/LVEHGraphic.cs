/*
 * Shows the current file's two antenna plane tables as polar surfaces in a 3D view: plane E on the
 * XY plane, plane H on the XZ plane, with coordinate axes. The constructor hooks module settings
 * and file-manager events, and Dispose unhooks them. OnCreateObjects builds the axis and both
 * surfaces. UpdateCircularTables then fills the surfaces from the file and runs again whenever the
 * file, its data or the view's visibility changes. Setting changes recolor the background, the
 * surfaces and the legend squares. Print draws a text legend and a scaled render of the 3D scene.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Windows.Forms;
using SharpDX;
using SharpDX.Direct3D11;
using RaltaLia.Acq;
using RaltaLia.Windows;
using RaltaLia.Windows.Forms;
using RaltaLia.Windows.GuiComponents;
using RaltaLia.Windows.GuiComponents._3D;
using RaltaLia.DalreZo;
using RaltaLia.Localization;
using RaltaLia.LVDamAnt.Windows.GuiComponents;
using RaltaLia.LVDamAnt.Acq.Data;
using Color = System.Drawing.Color;

namespace RaltaLia.LVDamAnt
{
    /// <summary>
    /// Plane E is paired with surface XY and label planEColorLabel, and plane H with surface XZ and
    /// label planHColorLabel, in every member.
    /// </summary>
    public class LVEHGraphic : RaltaLia.DalreZo.LV3dDocument, ITranslatableContainer
    {
        private IContainer components;
        private LVLanguagePropertyProvider mLanguageProvider;
        private RaltaLia.Windows.Forms.LVLabel planEColorLabel;
        private RaltaLia.Windows.Forms.LVLabel planHColorLabel;
        private RaltaLia.Windows.Forms.LVLabel planELabel;
        private RaltaLia.Windows.Forms.LVLabel planHLabel;
        private RaltaLia.DalreZo.SharpDX3DAxis mAxis;
        /// <summary>
        /// Null until OnCreateObjects runs; UpdateCircularTables returns early while either surface
        /// is null.
        /// </summary>
        private RaltaLia.DalreZo.SharpDX3DPolarPlanSurface mSurfaceXY;
        private RaltaLia.DalreZo.SharpDX3DPolarPlanSurface mSurfaceXZ;

        #region Constructor / Destructor

        /// <summary>
        /// The direct casts throw InvalidCastException if the current module is not an
        /// LVDamAntModule.
        /// </summary>
        public LVEHGraphic() : base()
        {
            LVDamAntModule lLVDamAntModule = (LVDamAntModule)LVDamAnt.GetApp().CurrentModule;
            LVFileManager lLVFileManager = lLVDamAntModule.FileManager;

            InitializeComponent();

            // Comes after InitializeComponent, because mLanguageProvider is only created there.
            LVLanguage.LanguagePropertyProviderHashtable.Add(this, mLanguageProvider);

            //Settings are set before anything is done, because the OnCreateObjects requires it.
            lLVDamAntModule.Settings[LVSetting.ID_SCREEN_COLOR3D].SettingChanged += new System.EventHandler(OnSettingChanged);
            lLVDamAntModule.Settings[LVSetting.ID_PLANE_COLOR_E].SettingChanged += new System.EventHandler(OnSettingChanged);
            lLVDamAntModule.Settings[LVSetting.ID_PLANE_COLOR_H].SettingChanged += new System.EventHandler(OnSettingChanged);

            lLVFileManager.CurrentFileChanged += new FileEventHandler(this.FileManager_CurrentFileChanged);
            lLVFileManager.CurrentFileDataChanged += new FileEventHandler(this.FileManager_CurrentFileDataChanged);

            this.VisibleChanged += new System.EventHandler(OnVisibleChanged);

            // The setting handler only runs on later changes, so the initial background color is
            // read here once.
            this.ScreenColor = (Color)lLVDamAntModule.Settings[LVSetting.ID_SCREEN_COLOR3D].Value;
        }

        public Color ScreenColor
        {
            set {
                this.BackColor = value;
            }
            get { return this.BackColor;  }
        }

        /// <summary>
        /// The getter reads the legend square, so the legend is the stored value; the setter needs
        /// mSurfaceXY from OnCreateObjects, since it calls it directly.
        /// </summary>
        public Color PlaneEColor
        {
            get { return planEColorLabel.BackColor; }
            set
            {
                planEColorLabel.BackColor = value;
                mSurfaceXY.changeColor(value);
                this.Refresh();
            }
        }

        public Color PlaneHColor
        {
            get { return planHColorLabel.BackColor; }
            set
            {
                planHColorLabel.BackColor = value;
                mSurfaceXZ.changeColor(value);
                this.Refresh();
            }
        }

        /// <summary>
        /// The legend is drawn at the top left before any transform. The 3D render is then scaled
        /// to fit the page. On a portrait area 800 wide, a 1600-wide render gets ratio 0.5 and is
        /// drawn 800 wide. On a landscape area 600 high, a 1000-high render gets 600/1000*0.9 =
        /// 0.54 and starts 40 units right.
        /// </summary>
        public void Print(Graphics g)
        {
            Font         lArialFont = new Font("Arial", 10, FontStyle.Regular);
            SolidBrush   lBrushText = new SolidBrush(Color.Black);

            // Rebuilds the surface tables, so the render shows the current file's data.
            UpdateCircularTables();

            g.DrawString("E", lArialFont, lBrushText, 0, 0);
            g.DrawString("H", lArialFont, lBrushText, 0, lArialFont.Height + 5);

            // Rebuilt from R, G and B only, so the square prints opaque even if the setting color
            // has alpha.
            Color lNewColor = Color.FromArgb(PlaneEColor.R, PlaneEColor.G, PlaneEColor.B);

            using (SolidBrush lBrushE = new SolidBrush(lNewColor))
                g.FillRectangle(lBrushE,            g.MeasureString("E", lArialFont).Width + 10, 4,                        10, 10);
            lNewColor = Color.FromArgb(PlaneHColor.R, PlaneHColor.G, PlaneHColor.B);
            using (SolidBrush lBrushH = new SolidBrush(lNewColor))
                g.FillRectangle(lBrushH, g.MeasureString("H", lArialFont).Width + 10, lArialFont.Height + 10,   10, 10);

            if (g.VisibleClipBounds.Width < g.VisibleClipBounds.Height)
            {
                // Applies only to the drawing after it, moving the render 50 units below the
                // legend on portrait pages.
                g.TranslateTransform(0, 50);
            }
            Bitmap lScreenshot = renderer3d.GeneratePrint();
            float lRatio;

            if (g.VisibleClipBounds.Width < g.VisibleClipBounds.Height)
            {
                lRatio = g.VisibleClipBounds.Width / lScreenshot.Size.Width;
                g.DrawImage(lScreenshot, 0, 0, lRatio * lScreenshot.Size.Width, lRatio * lScreenshot.Size.Height);
            }
            else
            {
                lRatio = g.VisibleClipBounds.Height / lScreenshot.Size.Height * 0.9f;
                g.DrawImage(lScreenshot, 40 , 0, lRatio * lScreenshot.Size.Width, lRatio * lScreenshot.Size.Height);
            }
            // The bitmap, font and text brush are created here and released here; the plane
            // brushes are freed by their using blocks.
            lScreenshot.Dispose();
            lArialFont.Dispose();
            lBrushText.Dispose();
        }

        #endregion

        #region ITranslatableContainer Members

		/// <summary>
		/// Uses the same keys that InitializeComponent gives the window and the two plane labels
		/// through SetTranslationID.
		/// </summary>
		public override void OnTranslate(object paramSender, System.EventArgs paramEvent)
		{
			base.OnTranslate(paramSender, paramEvent);
			
			this.Text             = LVLanguage.GetText("LKEY_4", System.Reflection.Assembly.GetExecutingAssembly());

            this.planELabel.Text = LVLanguage.GetText("LKEY_112", Assembly.GetExecutingAssembly());
            this.planHLabel.Text = LVLanguage.GetText("LKEY_113", Assembly.GetExecutingAssembly());
        }

		/// <summary>
		/// returns the resource manager to get the translation from this class
		/// </summary>
		public System.Resources.ResourceManager GetRessMgr()
		{
			return LVLanguage.GetTranslateResManager( System.Reflection.Assembly.GetExecutingAssembly());
		}


        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Removing a new delegate works because delegates with the same target and method
            // compare equal.
            this.VisibleChanged -= new System.EventHandler(OnVisibleChanged);

            // When the program ends, the application is gone before the main window disposes its
            // views, and with it what they are hooked to.
            if (disposing && (LVDamAnt.GetApp() != null))
            {
                LVDamAntModule lLVDamAntModule = (LVDamAntModule)LVDamAnt.GetApp().CurrentModule;
                LVFileManager lLVFileManager = lLVDamAntModule.FileManager;

                lLVDamAntModule.Settings[LVSetting.ID_SCREEN_COLOR3D].SettingChanged -= new System.EventHandler(OnSettingChanged);
                lLVDamAntModule.Settings[LVSetting.ID_PLANE_COLOR_E].SettingChanged -= new System.EventHandler(OnSettingChanged);
                lLVDamAntModule.Settings[LVSetting.ID_PLANE_COLOR_H].SettingChanged -= new System.EventHandler(OnSettingChanged);

                lLVFileManager.CurrentFileChanged -= new FileEventHandler(this.FileManager_CurrentFileChanged);
                lLVFileManager.CurrentFileDataChanged -= new FileEventHandler(this.FileManager_CurrentFileDataChanged);
            }
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Always returns null, so this view supplies no acquisition data provider.
        /// </summary>
        protected RaltaLia.Acq.IAcqDataProvider InitializeAcq()
        {
            return null;
        }

        #region Component Designer generated code

        /// <summary>
        /// Designer layout: the E label and its 8x8 color square sit above the H label and its
        /// square at the top left, on a black background.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mLanguageProvider = new RaltaLia.Windows.Forms.LVLanguagePropertyProvider(this.components);
            this.planHLabel = new RaltaLia.Windows.Forms.LVLabel();
            this.planELabel = new RaltaLia.Windows.Forms.LVLabel();
            this.planHColorLabel = new RaltaLia.Windows.Forms.LVLabel();
            this.planEColorLabel = new RaltaLia.Windows.Forms.LVLabel();
            this.SuspendLayout();
            // 
            // mHelpProvider
            // 
            this.mHelpProvider.HelpNamespace = RaltaLia.Windows.Forms.LVForm.GetProgramFilesX86Dir() + "\\Zallevia Didactic\\Helps\\LVDamAnt0.chm";
            // 
            // planHLabel
            // 
            this.planHLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.planHLabel.ForeColor = System.Drawing.Color.Yellow;
            this.planHLabel.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.planHLabel.Location = new System.Drawing.Point(-8, 32);
            this.planHLabel.Name = "planHLabel";
            this.planHLabel.Size = new System.Drawing.Size(32, 24);
            this.planHLabel.TabIndex = 9;
            this.planHLabel.Text = "H";
            this.planHLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.mLanguageProvider.SetTranslationID(this.planHLabel, "LKEY_113");
            // 
            // planELabel
            // 
            this.planELabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.planELabel.ForeColor = System.Drawing.Color.Yellow;
            this.planELabel.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.planELabel.Location = new System.Drawing.Point(-8, 8);
            this.planELabel.Name = "planELabel";
            this.planELabel.Size = new System.Drawing.Size(32, 24);
            this.planELabel.TabIndex = 8;
            this.planELabel.Text = "E";
            this.planELabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.mLanguageProvider.SetTranslationID(this.planELabel, "LKEY_112");
            // 
            // planHColorLabel
            // 
            this.planHColorLabel.BackColor = System.Drawing.Color.Cyan;
            this.planHColorLabel.Location = new System.Drawing.Point(32, 40);
            this.planHColorLabel.Name = "planHColorLabel";
            this.planHColorLabel.Size = new System.Drawing.Size(8, 8);
            this.planHColorLabel.TabIndex = 7;
            // 
            // planEColorLabel
            // 
            this.planEColorLabel.BackColor = System.Drawing.Color.Fuchsia;
            this.planEColorLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.planEColorLabel.Location = new System.Drawing.Point(32, 16);
            this.planEColorLabel.Name = "planEColorLabel";
            this.planEColorLabel.Size = new System.Drawing.Size(8, 8);
            this.planEColorLabel.TabIndex = 6;
            // 
            // LVEHGraphic
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(1292, 972);
            this.Controls.Add(this.planHLabel);
            this.Controls.Add(this.planELabel);
            this.Controls.Add(this.planHColorLabel);
            this.Controls.Add(this.planEColorLabel);
            this.DockPadding.All = 2;
            this.HelpFileName = "LVDamAnt0.chm";
            this.mHelpProvider.SetHelpKeyword(this, "html/lvda2prp.htm");
            this.HelpKeyword = "html/lvda2prp.htm";
            this.HelpNamespace = RaltaLia.Windows.Forms.LVForm.GetProgramFilesX86Dir() + "\\Zallevia Didactic\\Helps\\LVDamAnt0.chm";
            this.mHelpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.HelpNavigator = System.Windows.Forms.HelpNavigator.Topic;
            this.Name = "LVEHGraphic";
            this.mHelpProvider.SetShowHelp(this, true);
            this.mLanguageProvider.SetTranslationID(this, "LKEY_4");
            this.ResumeLayout(false);
        }

        #endregion

        #region User Code

        /// <summary>
        /// Must call the base first, because the objects below are built on renderer3d's device.
        /// With no application, nothing is created and the fields stay null.
        /// </summary>
        protected override void OnCreateObjects(object sender, EventArgs e)
        {
            base.OnCreateObjects(sender, e);
            LVModularApp lLVModularApp = LVDamAnt.GetApp();

            if (lLVModularApp == null)
                return;
            LVModule lLVModule = (LVDamAntModule)lLVModularApp.CurrentModule;
            // Axis colors are red, lime and blue, with an identity transform.
            mAxis       = new RaltaLia.DalreZo.SharpDX3DAxis(renderer3d.GetDevice, 3, SharpDX.Color.Red, SharpDX.Color.Lime, SharpDX.Color.Blue, Matrix.Identity, false);

            Color lNewColorE = (Color)lLVModule.Settings[LVSetting.ID_PLANE_COLOR_E].Value;
            // Each System.Drawing color is copied channel by channel, alpha included, and used for
            // both color arguments. The 360/1 table is empty until UpdateCircularTables fills it.
            mSurfaceXY = new RaltaLia.DalreZo.SharpDX3DPolarPlanSurface(this.renderer3d.GetDevice, new SharpDX.Color(lNewColorE.R, lNewColorE.G, lNewColorE.B, lNewColorE.A), new SharpDX.Color(lNewColorE.R, lNewColorE.G, lNewColorE.B, lNewColorE.A), SharpDX3DPlan.PlanXY, new LVCircularTable(360f, 1f), false);

            Color lNewColorH = (Color)lLVModule.Settings[LVSetting.ID_PLANE_COLOR_H].Value;
            mSurfaceXZ = new RaltaLia.DalreZo.SharpDX3DPolarPlanSurface(this.renderer3d.GetDevice, new SharpDX.Color(lNewColorH.R, lNewColorH.G, lNewColorH.B, lNewColorH.A), new SharpDX.Color(lNewColorH.R, lNewColorH.G, lNewColorH.B, lNewColorH.A), SharpDX3DPlan.PlanXZ, new LVCircularTable(360f, 1f), false);

            // Both surfaces exist by now, so this call does not return early. The renderer list is
            // then rebuilt to include them.
            UpdateCircularTables();
            UpdateRendererObjectsList();
            planEColorLabel.BackColor = lNewColorE;
            planHColorLabel.BackColor = lNewColorH;
        }

        /// <summary>
        /// Turns each plane table into radii as (30 + value) / 30, angle by angle, from 0 up to Max
        /// in steps of Increment. A value of 0 gives 1, -15 gives 0.5, -30 gives 0 and 3 gives 1.1.
        /// With no current file, a plane count other than 2, or a null table, both surfaces get
        /// empty 360/1 tables. Every path ends with Refresh.
        /// </summary>
        protected void UpdateCircularTables()
        {
            LVFileManager  lLVFileManager         = ((LVFileModule)LVDamAnt.GetApp().CurrentModule).FileManager;
            LVCircularTable lLVCircularTablePlaneE;
            LVCircularTable lLVCircularTablePlaneH;

            if ((mSurfaceXY == null) || (mSurfaceXZ == null))
                return;
            
            if (lLVFileManager.CurrentFile != null)
            {
                // Index 0 is read as plane E and index 1 as plane H.
                lLVCircularTablePlaneE = ((LVDamAntFile)lLVFileManager.CurrentFile).Planes[0].DataTable;
                lLVCircularTablePlaneH = ((LVDamAntFile)lLVFileManager.CurrentFile).Planes[1].DataTable;
            }
            else
            {
                mSurfaceXY.Table = new LVCircularTable(360f, 1f);
                mSurfaceXZ.Table = new LVCircularTable(360f, 1f);
                this.Refresh();
                return;
            }

            if ((((LVDamAntFile)lLVFileManager.CurrentFile).NumberOfPlanes == 2) && (lLVCircularTablePlaneE != null) && (lLVCircularTablePlaneH != null))
            {
                // New tables keep the source range and step, so the source data is left unchanged.
                LVCircularTable lLVCircularTableModifiedPlaneE = new LVCircularTable(lLVCircularTablePlaneE.Max, lLVCircularTablePlaneE.Increment);
                LVCircularTable lLVCircularTableModifiedPlaneH = new LVCircularTable(lLVCircularTablePlaneH.Max, lLVCircularTablePlaneH.Increment);

                for (float lAngle = 0; lAngle < lLVCircularTablePlaneE.Max;  lAngle += lLVCircularTablePlaneE.Increment)
                {

                    lLVCircularTableModifiedPlaneE[lAngle] = (30 + lLVCircularTablePlaneE[lAngle])/30f;
                }
                for (float lAngle = 0; lAngle < lLVCircularTablePlaneH.Max; lAngle += lLVCircularTablePlaneH.Increment)
                {

                    lLVCircularTableModifiedPlaneH[lAngle] = (30 + lLVCircularTablePlaneH[lAngle]) / 30f;
                }
                mSurfaceXY.Table = lLVCircularTableModifiedPlaneE;
                mSurfaceXZ.Table = lLVCircularTableModifiedPlaneH;
            }
            else
            {
                mSurfaceXY.Table = new LVCircularTable(360f, 1f);
                mSurfaceXZ.Table = new LVCircularTable(360f, 1f);
            }
            this.Refresh();
        }

        /// <summary>
        /// Clearing first means repeated calls do not add the three objects twice.
        /// </summary>
        protected override void UpdateRendererObjectsList()
        {
            this.renderer3d.ClearObjectsList();

            this.renderer3d.AddObject(mAxis);
            this.renderer3d.AddObject(mSurfaceXY);
            this.renderer3d.AddObject(mSurfaceXZ);
        }

        /// <summary>
        /// The sender is cast to LVSetting, and ids other than the three hooked in the constructor
        /// are ignored.
        /// </summary>
        private void OnSettingChanged(object sender, System.EventArgs e)
        {
            LVSetting lSetting = ((LVSetting)sender);

            switch (lSetting.Id)
            {
                case LVSetting.ID_SCREEN_COLOR3D:
                    this.ScreenColor = (Color)lSetting.Value;
                    break;

                case LVSetting.ID_PLANE_COLOR_E:
                    this.PlaneEColor = (Color)lSetting.Value;
                    break;

                case LVSetting.ID_PLANE_COLOR_H:
                    this.PlaneHColor= (Color)lSetting.Value;
                    break;
            }
        }

        /// <summary>
        /// A hidden view skips the update; OnVisibleChanged brings it up to date when it is shown.
        /// </summary>
        private void FileManager_CurrentFileChanged(object sender, FileEventArgs e)
        {
            if (this.Visible == true)
            {
                UpdateCircularTables();
            }
        }

        /// <summary>
        /// Reacts only to data changes of the current file, whether or not the view is visible.
        /// </summary>
        private void FileManager_CurrentFileDataChanged(object sender, FileEventArgs e)
        {
            if (e.ParamId == LVFile.ParamId.Data)
            {
                UpdateCircularTables();
            }
        }


        private void OnVisibleChanged(object sender, System.EventArgs e)
        {
            // The Created check keeps the update from running before the view has been created.
            if ((this.Visible == true) && (this.Created == true))
            {
                UpdateCircularTables();
            }
        }
        #endregion
    }
}
