/*
 * Edits the current module's settings and the application's language through a reusable dialog
 * that is hidden rather than closed. SynchronizeDisplayToSettings copies settings into the
 * controls and disables Apply, and SynchronizeSettingsToDisplay writes the controls back. Any
 * control change enables Apply, OK and Apply write the settings back, and Cancel or closing
 * reloads the controls so unapplied edits are discarded. Module settings are indexed by position:
 * 0 is the 3D display mode, 1 the resolution, 2 the zero position and 3 the antenna file path,
 * while application setting 0 is the language name.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using RaltaLia;
using RaltaLia.Localization;
using RaltaLia.Windows.Forms;
using RaltaLia.Acq; 

namespace RaltaLia.LVDamAnt
{
	public partial class LVOptionsFrm : LVForm
	{
		#region Members
		private LVLanguagePropertyProvider mLanguageProvider;
		private System.ComponentModel.IContainer components;
		private RaltaLia.Windows.Forms.LVGroupBox mPathGroupBox;
		private RaltaLia.Windows.Forms.LVButton mOkButton;
		private RaltaLia.Windows.Forms.LVButton mCancelButton;
		private System.Windows.Forms.TextBox mPathTextBox;
		private RaltaLia.Windows.Forms.LVButton mBrowseButton;
		private RaltaLia.Windows.Forms.LVGroupBox mLanguageGroupBox;
		private RaltaLia.Windows.Forms.LVGroupBox m2DViewGroupBox;
		private RaltaLia.Windows.Forms.LVGroupBox m3DViewGroupBox;
		private RaltaLia.Windows.Forms.LVLabel mLanguageLabel;
        private RaltaLia.Windows.Forms.LVLanguageComboBox mLanguageComboBox;
		private RaltaLia.Windows.Forms.LVRadioButton mSurfacesRadio;
		private RaltaLia.Windows.Forms.LVRadioButton mLinesRadio;
		private System.Windows.Forms.FolderBrowserDialog mFolderBrowser;
		private RaltaLia.Windows.Forms.LVEnumComboBoxes mZeroPosComboBox;
		private RaltaLia.Windows.Forms.LVLabel mZeroPosLabel;
		private RaltaLia.Windows.Forms.LVLabel mResLabel;
		private RaltaLia.Windows.Forms.LVEnumComboBoxes mResComboBox;
		private RaltaLia.Windows.Forms.LVButton mApplyButton;
		#endregion
		
		#region Constructor
		public LVOptionsFrm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // Initialize the combo boxes
            mZeroPosComboBox.EnumType = typeof(LVPolarZeroPosition);
            // The enum types must be set before SynchronizeDisplayToSettings selects values in
            // these combo boxes.
            mResComboBox.EnumType = typeof(LV3dDisplayRes);

			// register the multi language dictionary.
			LVLanguage.LanguagePropertyProviderHashtable.Add( this, this.mLanguageProvider );
			
            mLanguageComboBox.GenerateLanguage(Application.StartupPath, "en");

            // Fills the controls once at construction, and OnLoad repeats it when the form is
            // loaded.
            SynchronizeDisplayToSettings();
		}

		public System.Resources.ResourceManager GetRessMgr()
		{
			// Returns the translation resources of the assembly this form is compiled into.
			return LVLanguage.GetTranslateResManager(System.Reflection.Assembly.GetExecutingAssembly());
		}
		#endregion

		#region Overloaded methods
		protected override void Dispose(bool disposing)
		{
			// The components container owns the language provider created in InitializeComponent,
			// so disposing it releases the provider too.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Methods
        protected void SynchronizeSettingsToDisplay()
        {
  			// Gets the current module as a LVDamAnt module.
			LVDamAntModule mod = (LVDamAntModule) LVDamAnt.GetApp().CurrentModule;

            // Keep actual concerned settings
            LV3dDisplayMode DisplayMode = (LV3dDisplayMode)mod.Settings[0].Value;
            // Previous values are captured before any write so that each setting is changed only
            // when the control differs from it.
            Object ZeroPosType = mod.Settings[2].Value;
            Object ResType = mod.Settings[1].Value;

            string CurrentLanguage = (string)LVDamAnt.GetApp().Settings[0].Value;

            // Must be done before changing the language
            mod.Settings[3].Value = mPathTextBox.Text;

            // The values are boxed enums, so Equals compares them by value rather than by
            // reference.
            if (!Equals(mZeroPosComboBox.GetSelectedObject(0), ZeroPosType))
            {
                mod.Settings[2].Value = mZeroPosComboBox.GetSelectedObject(0);
            }

            if (!Equals(mResComboBox.GetSelectedObject(0), ResType))
            {
                mod.Settings[1].Value = mResComboBox.GetSelectedObject(0);
            }

            // The culture name such as "fr" is compared as a string with the stored language
            // setting.
            if (mLanguageComboBox.SelectedCultureInfo.CultureInfo.Name != CurrentLanguage)
            {
                // The wait cursor stays visible while the language setting is assigned and is
                // reset to the arrow at the end of the method.
                this.Cursor = Cursors.WaitCursor;
                LVDamAnt.GetApp().Settings[0].Value = mLanguageComboBox.SelectedCultureInfo.CultureInfo.Name;
            }

            // The radio buttons map to the two modes: the mode is written only when the checked
            // button disagrees with the stored mode.
            if (DisplayMode == LV3dDisplayMode.Lines && mSurfacesRadio.Checked)
            {
                mod.Settings[0].Value = LV3dDisplayMode.Surfaces;
            }
            if (DisplayMode == LV3dDisplayMode.Surfaces && mLinesRadio.Checked)
            {
                mod.Settings[0].Value = LV3dDisplayMode.Lines;
            }

            this.Cursor = Cursors.Arrow;
        }

        protected void SynchronizeDisplayToSettings() 
        {
			// Gets the current module as a LVDamAnt module.
			LVDamAntModule mod = (LVDamAntModule) LVDamAnt.GetApp().CurrentModule;
            // The path text box is read-only, so this assignment and the Browse button are the
            // only ways its text changes.
            mPathTextBox.Text = (string)mod.Settings[3].Value;
            mZeroPosComboBox.SetSelectedObject(0, mod.Settings[2].Value);
            mResComboBox.SetSelectedObject(0, mod.Settings[1].Value);

            mLanguageComboBox.SetLanguage((string)LVDamAnt.GetApp().Settings[0].Value);

            // Any mode other than Surfaces is shown as Lines.
            if ((LV3dDisplayMode)mod.Settings[0].Value == LV3dDisplayMode.Surfaces)
            {
                mSurfacesRadio.Checked = true;
                mLinesRadio.Checked = false;
            }
            else
            {
                mLinesRadio.Checked = true;
                mSurfacesRadio.Checked = false;
            }

            // Setting the controls above raises their change handlers, which enable Apply, so
            // disabling it must come last.
            this.mApplyButton.Enabled = false;
		}
		#endregion

		#region Methods Availables from Class
		public void OnTranslate()
		{
		}
		#endregion

		#region Event handling
		private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
            // Simulates the click of Cancel.
            SynchronizeDisplayToSettings();
			// Cancelling the close and hiding keeps the same form instance for the next time the
			// dialog is shown, with its controls already reset to the saved settings.
			e.Cancel = true;
			this.Hide();
		}

		private void mOkButton_Click(object sender, System.EventArgs e)
		{
            SynchronizeSettingsToDisplay();
			this.Hide();
            // The Apply button is disabled because the controls and the settings match after the
            // write.
            this.mApplyButton.Enabled = false;
		}

		private void mCancelButton_Click(object sender, System.EventArgs e)
		{
            SynchronizeDisplayToSettings();
			this.Hide();
		}

		/// <summary>
		/// Method called when the Browse button is pressed
		/// </summary>
		private void mBrowseButton_Click(object sender, System.EventArgs e)
		{
			// Gets the current module as a LVDamAnt module.
			LVDamAntModule mod = (LVDamAntModule) LVDamAnt.GetApp().CurrentModule;

            // The browser starts at the saved path, not at a path chosen earlier but not yet
            // applied.
            mFolderBrowser.SelectedPath = (string)mod.Settings[3].Value;
			
			// Shows dialog and wait for the user response
			if (mFolderBrowser.ShowDialog() == DialogResult.OK)
			{
                mPathTextBox.Text = mFolderBrowser.SelectedPath;
                // The new path is only shown in the text box; it reaches the settings on OK or
                // Apply.
                this.mApplyButton.Enabled = true;
			}
		}

		private void OnLoad(object sender, System.EventArgs e)
		{
			SynchronizeDisplayToSettings();
		}

		private void mApplyButton_Click(object sender, System.EventArgs e)
		{
            SynchronizeSettingsToDisplay();
            this.mApplyButton.Enabled = false;
		}

        private void mLanguageComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.mApplyButton.Enabled = true;
        }

        /// <summary>
        /// Called to activate the Apply button
        /// </summary>
        private void mResComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.mApplyButton.Enabled = true;
        }

        /// <summary>
        /// Called to activate the Apply button
        /// </summary>
        private void mZeroPosComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.mApplyButton.Enabled = true;
        }

        /// <summary>
        /// Called to activate the Apply button
        /// </summary>
        private void mSurfacesRadio_CheckedChanged(object sender, EventArgs e)
        {
            // The Designer wires both radio buttons to this handler, so switching either one
            // enables Apply.
            this.mApplyButton.Enabled = true;
        }
        #endregion
    }
}
