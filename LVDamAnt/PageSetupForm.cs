/*
 * Shows a page-setup dialog whose controls mirror print options stored at fixed indices 25 to 34
 * of the current module's Settings list. The constructor builds the controls, registers the form
 * with the language table, then loads the controls from those settings. OK writes the controls
 * back to the settings and hides the form. Cancel reloads the controls from the settings and hides
 * it. Closing is cancelled, so one instance keeps its state between showings and each show
 * reflects whatever the last OK or Cancel left.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using RaltaLia.Localization;
using RaltaLia.Windows.Forms;

namespace RaltaLia.LVDamAnt
{
	/// <summary>
	/// Summary description for PageSetupForm.
	/// </summary>
	public class PageSetupForm : LVForm
	{
		#region Fields

		private RaltaLia.Windows.Forms.LVLabel lvLabel2;
		private RaltaLia.Windows.Forms.LVLabel lvLabel3;
		private RaltaLia.Windows.Forms.LVGroupBox lvGroupBox1;
		private RaltaLia.Windows.Forms.LVGroupBox lvGroupBox2;
		private RaltaLia.Windows.Forms.LVButton okButton;
		private RaltaLia.Windows.Forms.LVButton cancelButton;
		private RaltaLia.Windows.Forms.LVCheckBox printDateCheckBox;
		private RaltaLia.Windows.Forms.LVCheckBox printTimeCheckBox;
		private RaltaLia.Windows.Forms.LVCheckBox firstPageCheckBox;
		private RaltaLia.Windows.Forms.LVComboBox dbScaleComboBox;
		private RaltaLia.Windows.Forms.LVComboBox angleScaleComboBox;
		private RaltaLia.Windows.Forms.LVLabel printTitleLabel;
		/// <summary>
		/// Holds the translation keys given to each control in InitializeComponent; the constructor
		/// adds it to the shared language table keyed by this form.
		/// </summary>
		private RaltaLia.Windows.Forms.LVLanguagePropertyProvider languageProvider;
		private RaltaLia.Windows.Forms.LVCheckBox print2DCheckBox;
		private RaltaLia.Windows.Forms.LVCheckBox print3DCheckBox;
		private RaltaLia.Windows.Forms.LVGroupBox lvGroupBox3;
		private RaltaLia.Windows.Forms.LVCheckBox printCartCheckBox;
		private RaltaLia.Windows.Forms.LVCheckBox printEHCheckBox;
		private System.Windows.Forms.TextBox printTitleTextBox;
		/// <summary>
		/// Container created first in InitializeComponent and passed to languageProvider's
		/// constructor; Dispose releases it.
		/// </summary>
		private System.ComponentModel.IContainer components;

		#endregion
		
		#region Constructors & Destructor

		/// <summary>
		/// InitializeComponent has to run first, since both the table registration and the settings
		/// load use the controls and languageProvider it creates.
		/// </summary>
		public PageSetupForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Adds this form to language property provider hastable.
			LVLanguage.LanguagePropertyProviderHashtable.Add(this,languageProvider);

			// Synchronize display with Settings objects
			SynchronizeDisplayToSettings();
			
		} // PageSetupForm()



		#endregion

		#region Protected methods

		/// <summary>
		/// The indices 25 to 34 must match those in SynchronizeDisplayToSettings. The values
		/// written here are the types that method casts back: bool, string and int.
		/// </summary>
		protected void SynchronizeSettingsToDisplay()
		{
			// Synchronize display with Settings objects
			LVDamAntModule lvModule = (LVDamAntModule)LVDamAnt.GetApp().CurrentModule;
			// Index map: 25 date, 26 time, 27 first page, 28 title, 29 to 32 the four document
			// checkboxes, 33 dB per division, 34 degrees per division.
			lvModule.Settings[29].Value = this.print2DCheckBox.Checked;
			lvModule.Settings[30].Value = this.print3DCheckBox.Checked;
			lvModule.Settings[32].Value = this.printCartCheckBox.Checked;
			lvModule.Settings[31].Value = this.printEHCheckBox.Checked;
			lvModule.Settings[28].Value = this.printTitleTextBox.Text;
			lvModule.Settings[25].Value = this.printDateCheckBox.Checked; 
			lvModule.Settings[26].Value = this.printTimeCheckBox.Checked; 
			lvModule.Settings[27].Value = this.firstPageCheckBox.Checked;
			// A scale typed that is not a whole number keeps the stored one, which its box shows
			// again. The listed items are 1 and 5 for dB and 5, 10, 15 and 30 for degrees.
			int scale;
			// Any whole number is kept, listed or not: "7" stores 7 at index 33. "abc" fails to
			// parse, so index 33 stays as it was and its value is written back into the box.
			if (Int32.TryParse(this.dbScaleComboBox.Text, out scale))
				lvModule.Settings[33].Value = scale;
			else
				this.dbScaleComboBox.Text = lvModule.Settings[33].Value.ToString();
			if (Int32.TryParse(this.angleScaleComboBox.Text, out scale))
				lvModule.Settings[34].Value = scale;
			else
				this.angleScaleComboBox.Text = lvModule.Settings[34].Value.ToString();
		}

		protected void SynchronizeDisplayToSettings()
		{
			// The unboxing casts below need each setting to hold exactly the type
			// SynchronizeSettingsToDisplay writes. A null or differently typed value at a bool or
			// int index throws here, and so does the constructor that calls this.
			LVDamAntModule lvModule = (LVDamAntModule)LVDamAnt.GetApp().CurrentModule;
			// Synchronize display with Settings objects
			this.print2DCheckBox.Checked = (bool)lvModule.Settings[29].Value;
			this.print3DCheckBox.Checked = (bool)lvModule.Settings[30].Value;
			this.printCartCheckBox.Checked = (bool)lvModule.Settings[32].Value;
			this.printEHCheckBox.Checked = (bool)lvModule.Settings[31].Value;
			this.printTitleTextBox.Text = (string)lvModule.Settings[28].Value;
			this.printDateCheckBox.Checked = (bool)lvModule.Settings[25].Value; 
			this.printTimeCheckBox.Checked = (bool)lvModule.Settings[26].Value; 
			this.firstPageCheckBox.Checked = (bool)lvModule.Settings[27].Value;
			// Selection is by string, so the stored int is formatted to match the text items, for
			// example 10 becomes "10".
			this.dbScaleComboBox.SelectedItem = ((int)lvModule.Settings[33].Value).ToString(); 
			this.angleScaleComboBox.SelectedItem = ((int)lvModule.Settings[34].Value).ToString(); 
		}

		#endregion

		#region Clean up

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Managed components are released only on an explicit dispose; base.Dispose runs in
			// both cases.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.printTitleTextBox = new System.Windows.Forms.TextBox();
			this.okButton = new RaltaLia.Windows.Forms.LVButton();
			this.cancelButton = new RaltaLia.Windows.Forms.LVButton();
			this.printDateCheckBox = new RaltaLia.Windows.Forms.LVCheckBox();
			this.printTimeCheckBox = new RaltaLia.Windows.Forms.LVCheckBox();
			this.firstPageCheckBox = new RaltaLia.Windows.Forms.LVCheckBox();
			this.dbScaleComboBox = new RaltaLia.Windows.Forms.LVComboBox();
			this.angleScaleComboBox = new RaltaLia.Windows.Forms.LVComboBox();
			this.printTitleLabel = new RaltaLia.Windows.Forms.LVLabel();
			this.lvLabel2 = new RaltaLia.Windows.Forms.LVLabel();
			this.lvLabel3 = new RaltaLia.Windows.Forms.LVLabel();
			this.lvGroupBox1 = new RaltaLia.Windows.Forms.LVGroupBox();
			this.lvGroupBox2 = new RaltaLia.Windows.Forms.LVGroupBox();
			this.languageProvider = new RaltaLia.Windows.Forms.LVLanguagePropertyProvider(this.components);
			this.print2DCheckBox = new RaltaLia.Windows.Forms.LVCheckBox();
			this.print3DCheckBox = new RaltaLia.Windows.Forms.LVCheckBox();
			this.printCartCheckBox = new RaltaLia.Windows.Forms.LVCheckBox();
			this.printEHCheckBox = new RaltaLia.Windows.Forms.LVCheckBox();
			this.lvGroupBox3 = new RaltaLia.Windows.Forms.LVGroupBox();
			this.SuspendLayout();
			// 
			// mHelpProvider
			// 
			this.mHelpProvider.HelpNamespace = RaltaLia.Windows.Forms.LVForm.GetProgramFilesX86Dir() + @"\Zallevia Didactic\Helps\LVDamAnt0.chm";
			// 
			// printTitleTextBox
			// 
			this.printTitleTextBox.AccessibleRole = System.Windows.Forms.AccessibleRole.Text;
			this.printTitleTextBox.Location = new System.Drawing.Point(32, 48);
			this.printTitleTextBox.Name = "printTitleTextBox";
			this.printTitleTextBox.Size = new System.Drawing.Size(304, 20);
			this.printTitleTextBox.TabIndex = 2;
			this.printTitleTextBox.Text = "";
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(264, 264);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 17;
			this.okButton.Text = "OK";
			this.languageProvider.SetTranslationID(this.okButton, "LKEY_26");
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(264, 296);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 18;
			this.cancelButton.Text = "Cancel";
			this.languageProvider.SetTranslationID(this.cancelButton, "LKEY_27");
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// printDateCheckBox
			// 
			this.printDateCheckBox.Location = new System.Drawing.Point(32, 80);
			this.printDateCheckBox.Name = "printDateCheckBox";
			this.printDateCheckBox.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.printDateCheckBox.Size = new System.Drawing.Size(136, 16);
			this.printDateCheckBox.TabIndex = 3;
			this.printDateCheckBox.Text = "Printe Date";
			this.languageProvider.SetTranslationID(this.printDateCheckBox, "LKEY_267");
			// 
			// printTimeCheckBox
			// 
			this.printTimeCheckBox.Location = new System.Drawing.Point(208, 80);
			this.printTimeCheckBox.Name = "printTimeCheckBox";
			this.printTimeCheckBox.Size = new System.Drawing.Size(136, 16);
			this.printTimeCheckBox.TabIndex = 5;
			this.printTimeCheckBox.Text = "Print Time";
			this.languageProvider.SetTranslationID(this.printTimeCheckBox, "LKEY_268");
			// 
			// firstPageCheckBox
			// 
			this.firstPageCheckBox.Location = new System.Drawing.Point(32, 104);
			this.firstPageCheckBox.Name = "firstPageCheckBox";
			this.firstPageCheckBox.Size = new System.Drawing.Size(304, 16);
			this.firstPageCheckBox.TabIndex = 4;
			this.firstPageCheckBox.Text = "Begin data table on first page";
			this.languageProvider.SetTranslationID(this.firstPageCheckBox, "LKEY_269");
			// 
			// dbScaleComboBox
			// 
			this.dbScaleComboBox.Items.AddRange(new object[] {
			"1",
			"5"});
			this.dbScaleComboBox.Location = new System.Drawing.Point(128, 256);
			this.dbScaleComboBox.Name = "dbScaleComboBox";
			this.dbScaleComboBox.Size = new System.Drawing.Size(88, 21);
			this.dbScaleComboBox.TabIndex = 14;
			// 
			// angleScaleComboBox
			// 
			this.angleScaleComboBox.Items.AddRange(new object[] {
			"5",
			"10",
			"15",
			"30"});
			this.angleScaleComboBox.Location = new System.Drawing.Point(128, 288);
			this.angleScaleComboBox.Name = "angleScaleComboBox";
			this.angleScaleComboBox.Size = new System.Drawing.Size(88, 21);
			this.angleScaleComboBox.TabIndex = 16;
			// 
			// printTitleLabel
			// 
			this.printTitleLabel.Location = new System.Drawing.Point(32, 32);
			this.printTitleLabel.Name = "printTitleLabel";
			this.printTitleLabel.Size = new System.Drawing.Size(304, 16);
			this.printTitleLabel.TabIndex = 1;
			this.printTitleLabel.Text = "Print Title";
			this.languageProvider.SetTranslationID(this.printTitleLabel, "LKEY_266");
			// 
			// lvLabel2
			// 
			this.lvLabel2.Location = new System.Drawing.Point(32, 256);
			this.lvLabel2.Name = "lvLabel2";
			this.lvLabel2.Size = new System.Drawing.Size(88, 16);
			this.lvLabel2.TabIndex = 13;
			this.lvLabel2.Text = "dB / div.";
			this.languageProvider.SetTranslationID(this.lvLabel2, "LKEY_277");
			// 
			// lvLabel3
			// 
			this.lvLabel3.Location = new System.Drawing.Point(32, 288);
			this.lvLabel3.Name = "lvLabel3";
			this.lvLabel3.Size = new System.Drawing.Size(88, 16);
			this.lvLabel3.TabIndex = 15;
			this.lvLabel3.Text = "Degrees / div.";
			this.languageProvider.SetTranslationID(this.lvLabel3, "LKEY_278");
			// 
			// lvGroupBox1
			// 
			this.lvGroupBox1.Location = new System.Drawing.Point(16, 232);
			this.lvGroupBox1.Name = "lvGroupBox1";
			this.lvGroupBox1.Size = new System.Drawing.Size(224, 88);
			this.lvGroupBox1.TabIndex = 12;
			this.lvGroupBox1.TabStop = false;
			this.lvGroupBox1.Text = "Printed 2D Graph Scales";
			this.languageProvider.SetTranslationID(this.lvGroupBox1, "LKEY_276");
			// 
			// lvGroupBox2
			// 
			this.lvGroupBox2.Location = new System.Drawing.Point(16, 8);
			this.lvGroupBox2.Name = "lvGroupBox2";
			this.lvGroupBox2.Size = new System.Drawing.Size(336, 120);
			this.lvGroupBox2.TabIndex = 0;
			this.lvGroupBox2.TabStop = false;
			this.lvGroupBox2.Text = "General";
			this.languageProvider.SetTranslationID(this.lvGroupBox2, "LKEY_96");
			// 
			// print2DCheckBox
			// 
			this.print2DCheckBox.Location = new System.Drawing.Point(32, 168);
			this.print2DCheckBox.Name = "print2DCheckBox";
			this.print2DCheckBox.Size = new System.Drawing.Size(176, 16);
			this.print2DCheckBox.TabIndex = 8;
			this.print2DCheckBox.Text = "Print 2D View (+Table)";
			this.languageProvider.SetTranslationID(this.print2DCheckBox, "LKEY_272");
			// 
			// print3DCheckBox
			// 
			this.print3DCheckBox.Location = new System.Drawing.Point(208, 168);
			this.print3DCheckBox.Name = "print3DCheckBox";
			this.print3DCheckBox.Size = new System.Drawing.Size(128, 16);
			this.print3DCheckBox.TabIndex = 10;
			this.print3DCheckBox.Text = "Print 3D View";
			this.languageProvider.SetTranslationID(this.print3DCheckBox, "LKEY_273");
			// 
			// printCartCheckBox
			// 
			this.printCartCheckBox.Location = new System.Drawing.Point(32, 192);
			this.printCartCheckBox.Name = "printCartCheckBox";
			this.printCartCheckBox.Size = new System.Drawing.Size(176, 16);
			this.printCartCheckBox.TabIndex = 9;
			this.printCartCheckBox.Text = "Print Cartesian View";
			this.languageProvider.SetTranslationID(this.printCartCheckBox, "LKEY_274");
			// 
			// printEHCheckBox
			// 
			this.printEHCheckBox.Location = new System.Drawing.Point(208, 192);
			this.printEHCheckBox.Name = "printEHCheckBox";
			this.printEHCheckBox.Size = new System.Drawing.Size(128, 16);
			this.printEHCheckBox.TabIndex = 11;
			this.printEHCheckBox.Text = "Print EH View";
			this.languageProvider.SetTranslationID(this.printEHCheckBox, "LKEY_275");
			// 
			// lvGroupBox3
			// 
			this.lvGroupBox3.Location = new System.Drawing.Point(16, 144);
			this.lvGroupBox3.Name = "lvGroupBox3";
			this.lvGroupBox3.Size = new System.Drawing.Size(336, 72);
			this.lvGroupBox3.TabIndex = 7;
			this.lvGroupBox3.TabStop = false;
			this.lvGroupBox3.Text = "Documents to Print";
			this.languageProvider.SetTranslationID(this.lvGroupBox3, "LKEY_271");
			// 
			// PageSetupForm
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(362, 334);
			this.ControlBox = false;
			this.Controls.Add(this.printEHCheckBox);
			this.Controls.Add(this.printCartCheckBox);
			this.Controls.Add(this.firstPageCheckBox);
			this.Controls.Add(this.lvLabel3);
			this.Controls.Add(this.lvLabel2);
			this.Controls.Add(this.printTitleLabel);
			this.Controls.Add(this.angleScaleComboBox);
			this.Controls.Add(this.dbScaleComboBox);
			this.Controls.Add(this.printTimeCheckBox);
			this.Controls.Add(this.printDateCheckBox);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.printTitleTextBox);
			this.Controls.Add(this.lvGroupBox1);
			this.Controls.Add(this.print2DCheckBox);
			this.Controls.Add(this.print3DCheckBox);
			this.Controls.Add(this.lvGroupBox3);
			this.Controls.Add(this.lvGroupBox2);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.HelpFileName = "LVDamAnt0.chm";
			this.mHelpProvider.SetHelpKeyword(this, "html/lvda0a7k.htm");
			this.HelpKeyword = "html/lvda0a7k.htm";
			this.HelpNamespace = RaltaLia.Windows.Forms.LVForm.GetProgramFilesX86Dir() + @"\Zallevia Didactic\Helps\LVDamAnt0.chm";
			this.mHelpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
			this.HelpNavigator = System.Windows.Forms.HelpNavigator.Topic;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PageSetupForm";
			this.mHelpProvider.SetShowHelp(this, true);
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Page Setup";
			this.languageProvider.SetTranslationID(this, "LKEY_264");
			this.Closing += new System.ComponentModel.CancelEventHandler(this.PageSetupForm_Closing);
			this.ResumeLayout(false);

		}
		#endregion
		
		#region Form event handlers

		private void okButton_Click(object sender, System.EventArgs e)
		{
			// Writes the controls into the settings before hiding, so the stored values are in
			// place by the time the caller sees the form close.
			this.SynchronizeSettingsToDisplay();
			// Hide is used instead of Close so this instance, and the values just saved, stay
			// available for the next showing.
			Hide();
		}

		private void cancelButton_Click(object sender, System.EventArgs e)
		{
			// Discards unsaved edits by reloading the controls from the settings, so the next time
			// the hidden form is shown it matches what was stored.
			this.SynchronizeDisplayToSettings();
			// Same reason as OK: hiding keeps the instance, now reset to the stored values.
			Hide();
		}

		/// <summary>
		/// Closing is cancelled and the form only hidden, so one instance is kept and reused; the
		/// constructor's sync with the settings then runs only once, which is why Cancel has to
		/// resync by hand.
		/// </summary>
		private void PageSetupForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Stops any close request, including one from the keyboard, so the form is never
			// destroyed by closing; only Dispose ends it.
			e.Cancel = true;
			Hide();
		}
		#endregion
	}
}
