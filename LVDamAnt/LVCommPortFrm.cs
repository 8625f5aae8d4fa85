/*
 * Edits the current LVDamAnt module's communication port and parallel port address settings. The
 * constructor loads the stored settings into the controls. OK writes the controls back into the
 * settings. Cancel, or closing the window, reloads the controls from the settings. The form is
 * hidden rather than closed, so the same instance can be shown again. The Advanced button toggles
 * the form's height to show or hide the address row. Choosing USB disables the address box, and
 * choosing a parallel port fills in a preset hex address.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using RaltaLia;
using RaltaLia.Windows.Forms;
using RaltaLia.Localization;
using RaltaLia.LVDamAnt;

namespace RaltaLia.LVDamAnt
{
	/// <summary>
	/// Summary description for LVCommPortFrm.
	/// </summary>
	public class LVCommPortFrm : LVForm, ITranslatableContainer
	{
		#region Attributes

		private LVEnumComboBoxes	mComPortComboBox;
		private LVGroupBox			mComPortGroupBox;
		private LVButton			mOkButton;
		private LVButton			mCancelButton;
		private LVButton			mAdvancedButton;
		private LVLanguagePropertyProvider	mLanguageProvider;

		private System.ComponentModel.IContainer components;
    private GroupBox mSeparator;
		private LVLabel mLabel1;
    private LVNumericTextBox mPortAddressBox;
		/// <summary>
		/// Starts false, so the form opens collapsed, with the port address row cut off below the
		/// separator.
		/// </summary>
		private bool mExtended = false;

		#endregion
		#region Methods

		/// <summary>
		/// Constructor with required parameters.
		/// </summary>
		public LVCommPortFrm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Set after InitializeComponent, which leaves EnumType null, so the combo box is
			// filled from the LVComPort values.
			mComPortComboBox.EnumType = typeof(LVComPort);

			// Four hex digits, so the largest address that can be typed is FFFF.
			mPortAddressBox.MaxLength = 4;
			mPortAddressBox.BaseMode = 16;

			// Registers this form's translation provider with LVLanguage, keyed by the form
			// itself.
			LVLanguage.LanguagePropertyProviderHashtable.Add(this, mLanguageProvider);

			// Applies the collapsed size and button text before the stored settings are loaded.
			SynchronizeDisplay();
			((LVDamAntModule) LVDamAnt.GetApp().CurrentModule).Settings[(int)LVDamAntSettingID.ComPort].SettingChanged += new EventHandler(OnSettingChanged);
			((LVDamAntModule) LVDamAnt.GetApp().CurrentModule).Settings[(int)LVDamAntSettingID.PortAddress].SettingChanged += new EventHandler(OnSettingChanged);
			SynchronizeDisplayToSettings();
		}

		#region Dispose Method

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
            base.Dispose(disposing);
		}
		#endregion

		/// <summary>
		/// Method used to tell the translation framework which resource manager 
		/// is used by the implementing class.
		/// </summary>
		/// <returns>
		/// The <see cref="System.Resources.ResourceManager" /> used by the implementing class.
		/// </returns>
		public System.Resources.ResourceManager GetRessMgr()
		{
			return  LVLanguage.GetTranslateResManager(System.Reflection.Assembly.GetExecutingAssembly()); 
		}

		/// <summary>
		/// Picks the height from mExtended: 214 shows the separator and port address row, while 155
		/// cuts the form off above them. The button text switches between two translation keys to
		/// match.
		/// </summary>
		protected void SynchronizeDisplay()
		{
			if (mExtended)
			{
				Size = new Size(331, 214);
				mAdvancedButton.Text = LVLanguage.GetText("LKEY_29",System.Reflection.Assembly.GetExecutingAssembly());
			}
			else
			{
				Size = new Size(331, 155);
				mAdvancedButton.Text = LVLanguage.GetText("LKEY_28",System.Reflection.Assembly.GetExecutingAssembly());
			}
		}

		/// <summary>
		/// Copies the controls into the module settings; the module listens to SettingChanged on
		/// both of these settings and writes them to the acquisition IO.
		/// </summary>
		protected void SynchronizeSettingsToDisplay()
		{
			((LVDamAntModule) LVDamAnt.GetApp().CurrentModule).Settings[(int)LVDamAntSettingID.ComPort].Value = (LVComPort)mComPortComboBox.GetSelectedObject(0);
			((LVDamAntModule) LVDamAnt.GetApp().CurrentModule).Settings[(int)LVDamAntSettingID.PortAddress].Value = (int)mPortAddressBox.NumericValue;
		}

		protected void SynchronizeDisplayToSettings()
		{
			mComPortComboBox.SetSelectedObject(0, (LVComPort)((LVDamAntModule) LVDamAnt.GetApp().CurrentModule).Settings[(int)LVDamAntSettingID.ComPort].Value);
			// The address is shown in hex to match the box's base 16, e.g. a stored 888 becomes
			// "378".
			mPortAddressBox.Text = ((int) ((LVDamAntModule) LVDamAnt.GetApp().CurrentModule).Settings[(int)LVDamAntSettingID.PortAddress].Value).ToString("X");
		}

		private void OnSettingChanged (object sender, EventArgs e)
		{
			if (sender != null)
			{
				if (((LVSetting) sender).Id == (int) LVDamAntSettingID.ComPort)
				{
				}
			}
		}

		#endregion

		#region Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.mComPortGroupBox = new RaltaLia.Windows.Forms.LVGroupBox();
			this.mComPortComboBox = new RaltaLia.Windows.Forms.LVEnumComboBoxes();
			this.mOkButton = new RaltaLia.Windows.Forms.LVButton();
			this.mCancelButton = new RaltaLia.Windows.Forms.LVButton();
			this.mAdvancedButton = new RaltaLia.Windows.Forms.LVButton();
			this.mLanguageProvider = new RaltaLia.Windows.Forms.LVLanguagePropertyProvider(this.components);
			this.mLabel1 = new RaltaLia.Windows.Forms.LVLabel();
			this.mSeparator = new System.Windows.Forms.GroupBox();
			this.mPortAddressBox = new RaltaLia.Windows.Forms.LVNumericTextBox();
			this.mComPortGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// mHelpProvider
			// 
			this.mHelpProvider.HelpNamespace = RaltaLia.Windows.Forms.LVForm.GetProgramFilesX86Dir() + @"\Zallevia Didactic\Helps\LVDamAnt0.chm";


			// 
			// mComPortGroupBox
			// 
			this.mComPortGroupBox.Controls.Add(this.mComPortComboBox);
			this.mComPortGroupBox.Location = new System.Drawing.Point(12, 12);
			this.mComPortGroupBox.Name = "mComPortGroupBox";
			this.mComPortGroupBox.Size = new System.Drawing.Size(189, 93);
			this.mComPortGroupBox.TabIndex = 0;
			this.mComPortGroupBox.TabStop = false;
			this.mComPortGroupBox.Text = "Communication Port";
			this.mLanguageProvider.SetTranslationID(this.mComPortGroupBox, "LKEY_24");
			// 
			// mComPortComboBox
			// 
			this.mComPortComboBox.AutoExcludeSelection = true;
			this.mComPortComboBox.ComboBoxNumber = 1;
			this.mComPortComboBox.EnumType = null;
			this.mComPortComboBox.Location = new System.Drawing.Point(10, 33);
			this.mComPortComboBox.Name = "mComPortComboBox";
			this.mComPortComboBox.Size = new System.Drawing.Size(144, 28);
			this.mComPortComboBox.Sort = false;
			this.mComPortComboBox.TabIndex = 0;
			this.mComPortComboBox.ComboBoxChanged += new System.EventHandler(this.mComPortComboBox_ComboBoxChanged);
			// 
			// mOkButton
			// 
			this.mOkButton.Location = new System.Drawing.Point(207, 12);
			this.mOkButton.Name = "mOkButton";
			this.mOkButton.Size = new System.Drawing.Size(96, 27);
			this.mOkButton.TabIndex = 1;
			this.mOkButton.Text = "OK";
			this.mLanguageProvider.SetTranslationID(this.mOkButton, "LKEY_26");
			this.mOkButton.Click += new System.EventHandler(this.mOkButton_Click);
			// 
			// mCancelButton
			// 
			this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.mCancelButton.Location = new System.Drawing.Point(207, 45);
			this.mCancelButton.Name = "mCancelButton";
			this.mCancelButton.Size = new System.Drawing.Size(96, 27);
			this.mCancelButton.TabIndex = 2;
			this.mCancelButton.Text = "Cancel";
			this.mLanguageProvider.SetTranslationID(this.mCancelButton, "LKEY_27");
			this.mCancelButton.Click += new System.EventHandler(this.mCancelButton_Click);
			// 
			// mAdvancedButton
			// 
			this.mAdvancedButton.Location = new System.Drawing.Point(207, 78);
			this.mAdvancedButton.Name = "mAdvancedButton";
			this.mAdvancedButton.Size = new System.Drawing.Size(96, 27);
			this.mAdvancedButton.TabIndex = 3;
			this.mAdvancedButton.Text = "<< Advanced";
			this.mLanguageProvider.SetTranslationID(this.mAdvancedButton, "LKEY_29");
			this.mAdvancedButton.Click += new System.EventHandler(this.mAdvancedButton_Click);
			// 
			// mLabel1
			// 
			this.mLabel1.Location = new System.Drawing.Point(12, 137);
			this.mLabel1.Name = "mLabel1";
			this.mLabel1.Size = new System.Drawing.Size(135, 19);
			this.mLabel1.TabIndex = 5;
			this.mLabel1.Text = "Port address :";
			this.mLanguageProvider.SetTranslationID(this.mLabel1, "LKEY_30");
			// 
			// mSeparator
			// 
			this.mSeparator.Location = new System.Drawing.Point(12, 111);
			this.mSeparator.Name = "mSeparator";
			this.mSeparator.Size = new System.Drawing.Size(291, 10);
			this.mSeparator.TabIndex = 4;
			this.mSeparator.TabStop = false;
			// 
			// mPortAddressBox
			// 
			this.mPortAddressBox.AllowFloat = false;
			this.mPortAddressBox.AllowNegative = false;
			this.mPortAddressBox.BaseMode = 16;
			this.mPortAddressBox.Location = new System.Drawing.Point(153, 134);
			this.mPortAddressBox.Name = "mPortAddressBox";
			this.mPortAddressBox.NumericValue = ((float)(888));
			this.mPortAddressBox.Size = new System.Drawing.Size(67, 21);
			this.mPortAddressBox.TabIndex = 6;
			this.mPortAddressBox.Text = "378";
			this.mPortAddressBox.ValueMask = "";
			// 
			// LVCommPortFrm
			// 
			this.AcceptButton = this.mOkButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.mCancelButton;
			this.ClientSize = new System.Drawing.Size(313, 183);
			this.ControlBox = false;
			this.Controls.Add(this.mLabel1);
			this.Controls.Add(this.mPortAddressBox);
			this.Controls.Add(this.mSeparator);
			this.Controls.Add(this.mAdvancedButton);
			this.Controls.Add(this.mCancelButton);
			this.Controls.Add(this.mOkButton);
			this.Controls.Add(this.mComPortGroupBox);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HelpFileName = "LVDamAnt0.chm";
			this.mHelpProvider.SetHelpKeyword(this, "html/lvda85it.htm");
			this.HelpKeyword = "html/lvda85it.htm";
 
            
            this.HelpNamespace = RaltaLia.Windows.Forms.LVForm.GetProgramFilesX86Dir() + @"\Zallevia Didactic\Helps\LVDamAnt0.chm";
			this.mHelpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
			this.HelpNavigator = System.Windows.Forms.HelpNavigator.Topic;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LVCommPortFrm";
			this.mHelpProvider.SetShowHelp(this, true);
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Communication Port";
			this.mLanguageProvider.SetTranslationID(this, "LKEY_24");
			this.Closing += new System.ComponentModel.CancelEventHandler(this.OnClosing);
			this.mComPortGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region Accessors

		#endregion

		#region Event handlers

		private void mOkButton_Click(object sender, System.EventArgs e)
		{
			// Commits the edits, then hides instead of closing so the same form can be shown
			// again.
			SynchronizeSettingsToDisplay();
      this.Hide();
		}

		private void mCancelButton_Click(object sender, System.EventArgs e)
		{
			// Discards edits by reloading the stored settings.
			SynchronizeDisplayToSettings();
      this.Hide();
		}

		private void mAdvancedButton_Click(object sender, System.EventArgs e)
		{
			mExtended = !mExtended;
			SynchronizeDisplay();
		}

		private void OnClosing(object sender, CancelEventArgs e)
		{
			SynchronizeDisplayToSettings();
			// Cancelling the close keeps the form alive; as with Cancel, edits are discarded.
			e.Cancel = true;
			this.Hide();
		}

		private void mComPortComboBox_ComboBoxChanged(object sender, System.EventArgs e)
		{
      // USB needs no address, so the box and its label are disabled and no preset is written.
      if ((LVComPort)((LVEnumComboBoxes) sender).GetSelectedObject(0) == LVComPort.USB)
      {
        mPortAddressBox.Enabled = false;
        mLabel1.Enabled = false;              
        return;
      }
      else
      {
        mPortAddressBox.Enabled = true;
        mLabel1.Enabled = true;  
      }

			// Each parallel port choice fills in its preset hex address; any other value leaves
			// the text unchanged.
			switch ((LVComPort)((LVEnumComboBoxes) sender).GetSelectedObject(0))
			{
				case LVComPort.LPT1:
					mPortAddressBox.Text = "378";
					break;

				case LVComPort.LPT2:
					mPortAddressBox.Text = "278";
					break;

				case LVComPort.LPT3:
					mPortAddressBox.Text = "3BC";
					break;
			}
		}
		#endregion
    
    }

}
