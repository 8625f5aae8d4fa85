/*
 * Lets the user change the maximum-value angle of one plane in the current file. The plane index
 * comes from module setting 9, which is read again each time the controls are filled and each time
 * OK is pressed. UpdateControls copies the stored angle into the read-only From label and the
 * editable To box on load and on every visibility change. OK parses the To box and writes the
 * integer back before hiding. Cancel and the close box only hide the form, so one instance is
 * shown again and refilled each time.
 */
using RaltaLia.LVDamAnt.Acq.Data;
using RaltaLia.Localization;
using RaltaLia.Windows.Forms;
using RaltaLia.Windows.GuiComponents;

namespace RaltaLia.LVDamAnt
{
	/// <summary>
	/// Summary description for MSLPositionForm.
	/// </summary>
	public class MSLPositionForm : LVForm
	{
		#region Fields

		#region GUI
		private LVGroupBox lvGroupBox1;
		private LVLabel FromLabel;
		private LVLabel FromTitleLabel;
		private LVLabel ToTitleLabel;
		private LVLabel ArrowLabel;
		private LVButton OkButton;
		/// <summary>
		/// Takes integers only, with a sign allowed and at most 4 characters, for example "-180".
		/// </summary>
		private LVNumericTextBox ToText;
		private LVLanguagePropertyProvider languageProvider;
		private LVButton cancelButton;
		#endregion

		#region Components
		private System.ComponentModel.IContainer components;
		#endregion
		#endregion

		#region Construction & Destruction

		public MSLPositionForm()
		{
			InitializeComponent();

			// The provider is stored under this form so that its translation IDs, such as the
			// title's "LKEY_290", can be applied.
			LVLanguage.LanguagePropertyProviderHashtable.Add(this, languageProvider);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The components container is released only on an explicit Dispose. It owns
			// languageProvider, which InitializeComponent created with it.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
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
			this.lvGroupBox1 = new RaltaLia.Windows.Forms.LVGroupBox();
			this.ToText = new RaltaLia.Windows.Forms.LVNumericTextBox();
			this.ToTitleLabel = new RaltaLia.Windows.Forms.LVLabel();
			this.FromTitleLabel = new RaltaLia.Windows.Forms.LVLabel();
			this.FromLabel = new RaltaLia.Windows.Forms.LVLabel();
			this.ArrowLabel = new RaltaLia.Windows.Forms.LVLabel();
			this.OkButton = new RaltaLia.Windows.Forms.LVButton();
			this.cancelButton = new RaltaLia.Windows.Forms.LVButton();
			this.languageProvider = new RaltaLia.Windows.Forms.LVLanguagePropertyProvider(this.components);
			this.lvGroupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// mHelpProvider
			// 
			this.mHelpProvider.HelpNamespace = RaltaLia.Windows.Forms.LVForm.GetProgramFilesX86Dir() + "\\Zallevia Didactic\\Helps\\LVDamAnt0.chm";
			// 
			// lvGroupBox1
			// 
			this.lvGroupBox1.Controls.Add(this.ToText);
			this.lvGroupBox1.Controls.Add(this.ToTitleLabel);
			this.lvGroupBox1.Controls.Add(this.FromTitleLabel);
			this.lvGroupBox1.Controls.Add(this.FromLabel);
			this.lvGroupBox1.Controls.Add(this.ArrowLabel);
			this.lvGroupBox1.Location = new System.Drawing.Point(8, 8);
			this.lvGroupBox1.Name = "lvGroupBox1";
			this.lvGroupBox1.Size = new System.Drawing.Size(224, 80);
			this.lvGroupBox1.TabIndex = 0;
			this.lvGroupBox1.TabStop = false;
			// 
			// ToText
			// 
			this.ToText.AllowFloat = false;
			this.ToText.AllowNegative = true;
			this.ToText.BaseMode = 10;
			this.ToText.Location = new System.Drawing.Point(144, 48);
			this.ToText.MaxLength = 4;
			this.ToText.Name = "ToText";
			this.ToText.NumericValue = ((float)(1));
			this.ToText.Size = new System.Drawing.Size(64, 20);
			this.ToText.TabIndex = 4;
			this.ToText.Text = "1";
			this.ToText.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.ToText.ValueMask = "";
			// 
			// ToTitleLabel
			// 
			this.ToTitleLabel.Location = new System.Drawing.Point(144, 24);
			this.ToTitleLabel.Name = "ToTitleLabel";
			this.ToTitleLabel.Size = new System.Drawing.Size(64, 16);
			this.ToTitleLabel.TabIndex = 3;
			this.ToTitleLabel.Text = "To (°)";
			this.ToTitleLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.languageProvider.SetTranslationID(this.ToTitleLabel, "LKEY_255");
			// 
			// FromTitleLabel
			// 
			this.FromTitleLabel.Location = new System.Drawing.Point(24, 24);
			this.FromTitleLabel.Name = "FromTitleLabel";
			this.FromTitleLabel.Size = new System.Drawing.Size(64, 16);
			this.FromTitleLabel.TabIndex = 0;
			this.FromTitleLabel.Text = "From (°)";
			this.FromTitleLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.languageProvider.SetTranslationID(this.FromTitleLabel, "LKEY_254");
			// 
			// FromLabel
			// 
			this.FromLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.FromLabel.Location = new System.Drawing.Point(24, 48);
			this.FromLabel.Name = "FromLabel";
			this.FromLabel.Size = new System.Drawing.Size(64, 20);
			this.FromLabel.TabIndex = 1;
			this.FromLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// ArrowLabel
			// 
			this.ArrowLabel.Location = new System.Drawing.Point(96, 48);
			this.ArrowLabel.Name = "ArrowLabel";
			this.ArrowLabel.Size = new System.Drawing.Size(40, 20);
			this.ArrowLabel.TabIndex = 2;
			this.ArrowLabel.Text = "--->";
			this.ArrowLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// OkButton
			// 
			this.OkButton.Location = new System.Drawing.Point(8, 96);
			this.OkButton.Name = "OkButton";
			this.OkButton.Size = new System.Drawing.Size(104, 24);
			this.OkButton.TabIndex = 1;
			this.OkButton.Text = "OK";
			this.languageProvider.SetTranslationID(this.OkButton, "LKEY_26");
			this.OkButton.Click += new System.EventHandler(this.OnOkButtonClick);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(128, 96);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(104, 24);
			this.cancelButton.TabIndex = 2;
			this.cancelButton.Text = "Cancel";
			this.languageProvider.SetTranslationID(this.cancelButton, "LKEY_27");
			this.cancelButton.Click += new System.EventHandler(this.OnCancelButtonClick);
			// 
			// MSLPositionForm
			// 
			this.AcceptButton = this.OkButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(240, 126);
			this.ControlBox = false;
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.OkButton);
			this.Controls.Add(this.lvGroupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.HelpFileName = "LVDamAnt0.chm";
			this.HelpKeyword = "html/lvda85it.htm";
			this.mHelpProvider.SetHelpKeyword(this, "html/lvda85it.htm");
			this.HelpNamespace = RaltaLia.Windows.Forms.LVForm.GetProgramFilesX86Dir() + "\\Zallevia Didactic\\Helps\\LVDamAnt0.chm";
			this.HelpNavigator = System.Windows.Forms.HelpNavigator.Topic;
			this.mHelpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MSLPositionForm";
			this.mHelpProvider.SetShowHelp(this, true);
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Set MSL Position";
			this.languageProvider.SetTranslationID(this, "LKEY_290");
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MSLPositionForm_Closing);
			this.Load += new System.EventHandler(this.OnLoad);
			this.VisibleChanged += new System.EventHandler(this.OnVisibleChanged);
			this.lvGroupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Update

		/// <summary>
		/// Fills both the From and To boxes with the plane's current angle. If the plane value is
		/// negative or there is no file, the old text stays.
		/// </summary>
		private void UpdateControls()
		{
			LVFileModule lModule = (LVFileModule)LVDamAnt.GetApp().CurrentModule;
			LVFileManager lFileManager = lModule.FileManager;
			LVDamAntFile lFile;

			// A negative value here skips both the display and the save.
			int currentPlane = (int)lModule.Settings[9].Value; 

			if (currentPlane >= 0)
			{
				lFile = (LVDamAntFile)lFileManager[lFileManager.CurrentFile.Id];
				if (lFile != null)
				{
					// From and To start equal. With a stored angle of 45, both show "45", and
					// pressing OK without editing writes 45 back unchanged.
					this.FromLabel.Text = System.Convert.ToString(lFile.Planes[currentPlane].MaxValueAngle);
					this.ToText.Text = System.Convert.ToString(lFile.Planes[currentPlane].MaxValueAngle);
				}
			}
		}
		#endregion

		#region Event handling

		private void OnOkButtonClick(object sender, System.EventArgs e)
		{
			LVFileModule lModule = (LVFileModule)LVDamAnt.GetApp().CurrentModule;
			LVFileManager lFileManager = lModule.FileManager;
			LVDamAntFile lSrcFile;

			// The setting is read again rather than kept from UpdateControls, so the write goes to
			// whichever plane is selected at the moment of the click.
			int currentPlane = (int)lModule.Settings[9].Value; 
			int angle;

			if (currentPlane >= 0)
			{
				lSrcFile = (LVDamAntFile)lFileManager[lFileManager.CurrentFile.Id];
				// The box text is parsed as an integer and written straight into the plane; a text
				// that is no whole number, as "" or "-", leaves the plane as it was.
				if (lSrcFile != null && int.TryParse(this.ToText.Text, out angle))
				{
					lSrcFile.Planes[currentPlane].MaxValueAngle = angle;
				}
			}

			// The form hides whether or not a value was written, and hiding fires
			// OnVisibleChanged.
			Hide();
		}
	
		private void OnCancelButtonClick(object sender, System.EventArgs e)
		{
			Hide();
		}

		/// <summary>
		/// Runs on both show and hide, so the boxes are reset whenever visibility changes.
		/// </summary>
		private void OnVisibleChanged(object sender, System.EventArgs e)
		{
			UpdateControls();
		}
		private void OnLoad(object sender, System.EventArgs e)
		{
			UpdateControls();
		}

		/// <summary>
		/// Closing only hides the form, so one instance is reused and reloaded by OnVisibleChanged.
		/// </summary>
		private void MSLPositionForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			Hide();
			e.Cancel = true;
		}
		#endregion
	}
}
