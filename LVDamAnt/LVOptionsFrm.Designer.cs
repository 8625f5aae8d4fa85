namespace RaltaLia.LVDamAnt {
    using System;
    public partial class LVOptionsFrm {
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.mLanguageProvider = new RaltaLia.Windows.Forms.LVLanguagePropertyProvider(this.components);
            this.mApplyButton = new RaltaLia.Windows.Forms.LVButton();
            this.mOkButton = new RaltaLia.Windows.Forms.LVButton();
            this.mCancelButton = new RaltaLia.Windows.Forms.LVButton();
            this.mBrowseButton = new RaltaLia.Windows.Forms.LVButton();
            this.m2DViewGroupBox = new RaltaLia.Windows.Forms.LVGroupBox();
            this.mZeroPosComboBox = new RaltaLia.Windows.Forms.LVEnumComboBoxes();
            this.mZeroPosLabel = new RaltaLia.Windows.Forms.LVLabel();
            this.m3DViewGroupBox = new RaltaLia.Windows.Forms.LVGroupBox();
            this.mResLabel = new RaltaLia.Windows.Forms.LVLabel();
            this.mLinesRadio = new RaltaLia.Windows.Forms.LVRadioButton();
            this.mSurfacesRadio = new RaltaLia.Windows.Forms.LVRadioButton();
            this.mResComboBox = new RaltaLia.Windows.Forms.LVEnumComboBoxes();
            this.mLanguageLabel = new RaltaLia.Windows.Forms.LVLabel();
            this.mPathGroupBox = new RaltaLia.Windows.Forms.LVGroupBox();
            this.mPathTextBox = new System.Windows.Forms.TextBox();
            this.mLanguageGroupBox = new RaltaLia.Windows.Forms.LVGroupBox();
            this.mLanguageComboBox = new RaltaLia.Windows.Forms.LVLanguageComboBox();
            this.mFolderBrowser = new System.Windows.Forms.FolderBrowserDialog();
            this.m2DViewGroupBox.SuspendLayout();
            this.m3DViewGroupBox.SuspendLayout();
            this.mPathGroupBox.SuspendLayout();
            this.mLanguageGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // mHelpProvider
            // 
            this.mHelpProvider.HelpNamespace = RaltaLia.Windows.Forms.LVForm.GetProgramFilesX86Dir() + @"\Zallevia Didactic\Helps\LVDamAnt0.chm";
            // 
            // mApplyButton
            // 
            this.mApplyButton.Location = new System.Drawing.Point(424, 256);
            this.mApplyButton.Name = "mApplyButton";
            this.mApplyButton.Size = new System.Drawing.Size(88, 23);
            this.mApplyButton.TabIndex = 6;
            this.mApplyButton.Text = "Apply";
            this.mLanguageProvider.SetTranslationID(this.mApplyButton, "LKEY_55");
            this.mApplyButton.Click += new System.EventHandler(this.mApplyButton_Click);
            // 
            // mOkButton
            // 
            this.mOkButton.Location = new System.Drawing.Point(232, 256);
            this.mOkButton.Name = "mOkButton";
            this.mOkButton.Size = new System.Drawing.Size(88, 23);
            this.mOkButton.TabIndex = 4;
            this.mOkButton.Text = "OK";
            this.mLanguageProvider.SetTranslationID(this.mOkButton, "LKEY_26");
            this.mOkButton.Click += new System.EventHandler(this.mOkButton_Click);
            // 
            // mCancelButton
            // 
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelButton.Location = new System.Drawing.Point(328, 256);
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Size = new System.Drawing.Size(88, 23);
            this.mCancelButton.TabIndex = 5;
            this.mCancelButton.Text = "Cancel";
            this.mLanguageProvider.SetTranslationID(this.mCancelButton, "LKEY_27");
            this.mCancelButton.Click += new System.EventHandler(this.mCancelButton_Click);
            // 
            // mBrowseButton
            // 
            this.mBrowseButton.Location = new System.Drawing.Point(384, 32);
            this.mBrowseButton.Name = "mBrowseButton";
            this.mBrowseButton.Size = new System.Drawing.Size(88, 23);
            this.mBrowseButton.TabIndex = 1;
            this.mBrowseButton.Text = "Browse...";
            this.mLanguageProvider.SetTranslationID(this.mBrowseButton, "LKEY_53");
            this.mBrowseButton.Click += new System.EventHandler(this.mBrowseButton_Click);
            // 
            // m2DViewGroupBox
            // 
            this.m2DViewGroupBox.Controls.Add(this.mZeroPosComboBox);
            this.m2DViewGroupBox.Controls.Add(this.mZeroPosLabel);
            this.m2DViewGroupBox.Location = new System.Drawing.Point(16, 88);
            this.m2DViewGroupBox.Name = "m2DViewGroupBox";
            this.m2DViewGroupBox.Size = new System.Drawing.Size(240, 64);
            this.m2DViewGroupBox.TabIndex = 1;
            this.m2DViewGroupBox.TabStop = false;
            this.m2DViewGroupBox.Text = "2D View";
            this.mLanguageProvider.SetTranslationID(this.m2DViewGroupBox, "LKEY_49");
            // 
            // mZeroPosComboBox
            // 
            this.mZeroPosComboBox.AutoExcludeSelection = true;
            this.mZeroPosComboBox.ComboBoxNumber = 1;
            this.mZeroPosComboBox.EnumType = null;
            this.mZeroPosComboBox.Location = new System.Drawing.Point(128, 24);
            this.mZeroPosComboBox.Name = "mZeroPosComboBox";
            this.mZeroPosComboBox.Size = new System.Drawing.Size(104, 24);
            this.mZeroPosComboBox.Sort = false;
            this.mZeroPosComboBox.TabIndex = 1;
            this.mZeroPosComboBox.ComboBoxChanged += new System.EventHandler(this.mZeroPosComboBox_SelectedIndexChanged);
            // 
            // mZeroPosLabel
            // 
            this.mZeroPosLabel.Location = new System.Drawing.Point(16, 24);
            this.mZeroPosLabel.Name = "mZeroPosLabel";
            this.mZeroPosLabel.Size = new System.Drawing.Size(96, 23);
            this.mZeroPosLabel.TabIndex = 0;
            this.mZeroPosLabel.Text = "Zero Position";
            this.mLanguageProvider.SetTranslationID(this.mZeroPosLabel, "LKEY_51");
            // 
            // m3DViewGroupBox
            // 
            this.m3DViewGroupBox.Controls.Add(this.mResLabel);
            this.m3DViewGroupBox.Controls.Add(this.mLinesRadio);
            this.m3DViewGroupBox.Controls.Add(this.mSurfacesRadio);
            this.m3DViewGroupBox.Controls.Add(this.mResComboBox);
            this.m3DViewGroupBox.Location = new System.Drawing.Point(264, 16);
            this.m3DViewGroupBox.Name = "m3DViewGroupBox";
            this.m3DViewGroupBox.Size = new System.Drawing.Size(248, 136);
            this.m3DViewGroupBox.TabIndex = 2;
            this.m3DViewGroupBox.TabStop = false;
            this.m3DViewGroupBox.Text = "3D View";
            this.mLanguageProvider.SetTranslationID(this.m3DViewGroupBox, "LKEY_50");
            // 
            // mResLabel
            // 
            this.mResLabel.Location = new System.Drawing.Point(16, 32);
            this.mResLabel.Name = "mResLabel";
            this.mResLabel.Size = new System.Drawing.Size(88, 23);
            this.mResLabel.TabIndex = 0;
            this.mResLabel.Text = "Resolution";
            this.mLanguageProvider.SetTranslationID(this.mResLabel, "LKEY_60");
            // 
            // mLinesRadio
            // 
            this.mLinesRadio.Location = new System.Drawing.Point(128, 80);
            this.mLinesRadio.Name = "mLinesRadio";
            this.mLinesRadio.TabIndex = 3;
            this.mLinesRadio.Text = "Lines";
            this.mLanguageProvider.SetTranslationID(this.mLinesRadio, "LKEY_33");
            this.mLinesRadio.CheckedChanged += new System.EventHandler(this.mSurfacesRadio_CheckedChanged);
            // 
            // mSurfacesRadio
            // 
            this.mSurfacesRadio.Location = new System.Drawing.Point(16, 80);
            this.mSurfacesRadio.Name = "mSurfacesRadio";
            this.mSurfacesRadio.TabIndex = 2;
            this.mSurfacesRadio.Text = "Surfaces";
            this.mLanguageProvider.SetTranslationID(this.mSurfacesRadio, "LKEY_32");
            this.mSurfacesRadio.CheckedChanged += new System.EventHandler(this.mSurfacesRadio_CheckedChanged);
            // 
            // mResComboBox
            // 
            this.mResComboBox.AutoExcludeSelection = true;
            this.mResComboBox.ComboBoxNumber = 1;
            this.mResComboBox.EnumType = null;
            this.mResComboBox.Location = new System.Drawing.Point(120, 32);
            this.mResComboBox.Name = "mResComboBox";
            this.mResComboBox.Size = new System.Drawing.Size(104, 24);
            this.mResComboBox.Sort = false;
            this.mResComboBox.TabIndex = 1;
            this.mResComboBox.ComboBoxChanged += new System.EventHandler(this.mResComboBox_SelectedIndexChanged);
            // 
            // mLanguageLabel
            // 
            this.mLanguageLabel.Location = new System.Drawing.Point(16, 24);
            this.mLanguageLabel.Name = "mLanguageLabel";
            this.mLanguageLabel.Size = new System.Drawing.Size(96, 23);
            this.mLanguageLabel.TabIndex = 0;
            this.mLanguageLabel.Text = "Language";
            this.mLanguageProvider.SetTranslationID(this.mLanguageLabel, "LKEY_48");
            // 
            // mPathGroupBox
            // 
            this.mPathGroupBox.Controls.Add(this.mBrowseButton);
            this.mPathGroupBox.Controls.Add(this.mPathTextBox);
            this.mPathGroupBox.Location = new System.Drawing.Point(16, 160);
            this.mPathGroupBox.Name = "mPathGroupBox";
            this.mPathGroupBox.Size = new System.Drawing.Size(496, 72);
            this.mPathGroupBox.TabIndex = 3;
            this.mPathGroupBox.TabStop = false;
            this.mPathGroupBox.Text = "Path to the Antenna Files";
            this.mLanguageProvider.SetTranslationID(this.mPathGroupBox, "LKEY_280");
            // 
            // mPathTextBox
            // 
            this.mPathTextBox.Location = new System.Drawing.Point(16, 32);
            this.mPathTextBox.Name = "mPathTextBox";
            this.mPathTextBox.ReadOnly = true;
            this.mPathTextBox.Size = new System.Drawing.Size(352, 20);
            this.mPathTextBox.TabIndex = 0;
            this.mPathTextBox.Text = "";
            // 
            // mLanguageGroupBox
            // 
            this.mLanguageGroupBox.Controls.Add(this.mLanguageComboBox);
            this.mLanguageGroupBox.Controls.Add(this.mLanguageLabel);
            this.mLanguageGroupBox.Location = new System.Drawing.Point(16, 16);
            this.mLanguageGroupBox.Name = "mLanguageGroupBox";
            this.mLanguageGroupBox.Size = new System.Drawing.Size(240, 64);
            this.mLanguageGroupBox.TabIndex = 0;
            this.mLanguageGroupBox.TabStop = false;
            // 
            // mLanguageComboBox
            // 
            this.mLanguageComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mLanguageComboBox.Location = new System.Drawing.Point(128, 24);
            this.mLanguageComboBox.Name = "mLanguageComboBox";
            this.mLanguageComboBox.Size = new System.Drawing.Size(104, 21);
            this.mLanguageComboBox.TabIndex = 1;
            this.mLanguageComboBox.SelectedIndexChanged += new System.EventHandler(this.mLanguageComboBox_SelectedIndexChanged);
            // 
            // LVOptionsFrm
            // 
            this.AcceptButton = this.mOkButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.mCancelButton;
            this.ClientSize = new System.Drawing.Size(522, 289);
            this.ControlBox = false;
            this.Controls.Add(this.m3DViewGroupBox);
            this.Controls.Add(this.m2DViewGroupBox);
            this.Controls.Add(this.mLanguageGroupBox);
            this.Controls.Add(this.mCancelButton);
            this.Controls.Add(this.mOkButton);
            this.Controls.Add(this.mApplyButton);
            this.Controls.Add(this.mPathGroupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HelpFileName = "LVDamAnt0.chm";
            this.HelpKeyword = "html\\lvda9tte.htm";
            this.mHelpProvider.SetHelpKeyword(this, "html\\lvda9tte.htm");
            this.HelpNamespace = RaltaLia.Windows.Forms.LVForm.GetProgramFilesX86Dir() + @"\Zallevia Didactic\Helps\LVDamAnt0.chm";
            this.HelpNavigator = System.Windows.Forms.HelpNavigator.Topic;
            this.mHelpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LVOptionsFrm";
            this.mHelpProvider.SetShowHelp(this, true);
            this.ShowInTaskbar = false;
            this.Text = "Options";
            this.mLanguageProvider.SetTranslationID(this, "LKEY_47");
            this.Closing += new System.ComponentModel.CancelEventHandler(this.OnClosing);
            this.Load += new System.EventHandler(this.OnLoad);
            this.m2DViewGroupBox.ResumeLayout(false);
            this.m3DViewGroupBox.ResumeLayout(false);
            this.mPathGroupBox.ResumeLayout(false);
            this.mLanguageGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
