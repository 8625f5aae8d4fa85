/*
 * Shows a tabbed dialog with one FileSumInfoPanel page for each file the current module's file
 * manager holds. Each time the form becomes visible, it throws the old pages away and builds new
 * ones. It then selects the page of the current file, and it keeps following that file through the
 * CurrentFileChanged event. OK saves every panel and hides the form. Cancel and the window's close
 * button only hide it, so the same instance is reused.
 */
using RaltaLia.Windows.GuiComponents;
using RaltaLia.Windows.Forms;
using RaltaLia.LVDamAnt.Acq.Data;
using RaltaLia.Localization;
using System.Windows.Forms;

namespace RaltaLia.LVDamAnt
{
	/// <summary>
	/// Summary description for LVSumInfoFrm.
	/// </summary>
	public class LVSumInfoFrm : LVForm, ITranslatableContainer
	{
		#region Fields
		#region Components
		protected LVLanguagePropertyProvider languageProvider;
		private LVButton okButton;
		private LVButton cancelButton;
		private System.ComponentModel.IContainer components;
		#endregion
		#endregion

		#region GUI
		private LVTabControl fileTab;
		#endregion

		#region Construction
		public LVSumInfoFrm()
		{
			//
			// Required for Windows Form Designer support
			//

			InitializeComponent();

			((LVDamAntModule)LVDamAnt.GetApp().CurrentModule).FileManager.CurrentFileChanged += new FileEventHandler(FileManager_CurrentFileChanged);

			LVLanguage.LanguagePropertyProviderHashtable.Add(this, languageProvider);
		}
		#endregion

		#region ITranslatableContainer implementation
		public System.Resources.ResourceManager GetRessMgr()
		{
			return LVLanguage.GetTranslateResManager(System.Reflection.Assembly.GetExecutingAssembly());
		}
		#endregion

		#region Update
		/// <summary>
		/// Pages are matched to files by their Tag, which holds the file Id. The old pages are
		/// disposed through a copied list because disposing a page removes it from fileTab.Controls
		/// while the loop runs. Since this runs on every show, panel edits not saved with OK are
		/// lost at the next show.
		/// </summary>
		protected void SynchronizeDisplayToFiles()
		{
			LVFileManager lFileManager = ((LVFileModule)LVDamAnt.GetApp().CurrentModule).FileManager;
			LVFile[] files = lFileManager.Files;

			// The pages of the last show are disposed with their panels, which leave the static
			// Translate event.
			foreach (Control page in new System.Collections.ArrayList(fileTab.Controls))
				page.Dispose();
			fileTab.Controls.Clear();

			for(int i=0; i<files.Length; i++)
			{
				AddFile((LVDamAntFile)files[i]);
			}

			// A CurrentID of -1 means there is no current file, so the tab control keeps whatever
			// selection it has.
			if (lFileManager.CurrentID == -1)
				return;

			for(int i=0; i<fileTab.Controls.Count; i++)
			{
				if (fileTab.Controls[i] is TabPage && (int)((TabPage)fileTab.Controls[i]).Tag == lFileManager.CurrentID)
				{
					fileTab.SelectedTab = (TabPage)fileTab.Controls[i];
				}
			}
		}
		#endregion

		#region Add
		/// <summary>
		/// Tag stores aFile.Id, which the selection loops read back with an (int) cast to find this
		/// page.
		/// </summary>
		protected void AddFile(LVDamAntFile aFile)
		{
			TabPage fileTabPage = new TabPage();
			FileSumInfoPanel fileSumInfoPanel;

			fileSumInfoPanel = new FileSumInfoPanel();
			fileSumInfoPanel.Location = new System.Drawing.Point(8, 8);
			fileSumInfoPanel.Size = new System.Drawing.Size(376, 488);
			fileSumInfoPanel.TabIndex = 0;
			fileSumInfoPanel.File = aFile;

			fileTabPage.Controls.Add(fileSumInfoPanel);
			fileTabPage.Location = new System.Drawing.Point(4, 22);
			fileTabPage.Name = aFile.Name + "Tab";
			fileTabPage.Size = new System.Drawing.Size(390, 492);
			fileTabPage.TabIndex = 0;
			fileTabPage.Text = aFile.Name;
			fileTabPage.Tag = aFile.Id;
			fileTab.Controls.Add(fileTabPage);
		}
		#endregion

		#region Misc
		#region Init
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.fileTab = new RaltaLia.Windows.Forms.LVTabControl();
			this.okButton = new RaltaLia.Windows.Forms.LVButton();
			this.cancelButton = new RaltaLia.Windows.Forms.LVButton();
			this.languageProvider = new RaltaLia.Windows.Forms.LVLanguagePropertyProvider(this.components);
			this.SuspendLayout();
			// 
			// mHelpProvider
			// 
			this.mHelpProvider.HelpNamespace = RaltaLia.Windows.Forms.LVForm.GetProgramFilesX86Dir() + "\\Zallevia Didactic\\Helps\\LVDamAnt0.chm";
			// 
			// fileTab
			// 
			this.fileTab.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Top);
			this.fileTab.Location = new System.Drawing.Point(10, 18);
			this.fileTab.Name = "fileTab";
			this.fileTab.SelectedIndex = 0;
			this.fileTab.Size = new System.Drawing.Size(393, 507);
			this.fileTab.TabIndex = 0;
			// 
			// okButton
			// 
			this.okButton.Location = new System.Drawing.Point(216, 546);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(90, 26);
			this.okButton.TabIndex = 1;
			this.okButton.Text = "OK";
			this.languageProvider.SetTranslationID(this.okButton, "LKEY_26");
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom);
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(312, 546);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(90, 26);
			this.cancelButton.TabIndex = 2;
			this.cancelButton.Text = "Cancel";
			this.languageProvider.SetTranslationID(this.cancelButton, "LKEY_27");
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// LVSumInfoFrm
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(418, 591);
			this.ControlBox = false;
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.fileTab);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.HelpFileName = "LVDamAnt0.chm";
			this.mHelpProvider.SetHelpKeyword(this, "html/lvda54vp.htm");
			this.HelpKeyword = "html/lvda54vp.htm";
			this.HelpNamespace = RaltaLia.Windows.Forms.LVForm.GetProgramFilesX86Dir() + "\\Zallevia Didactic\\Helps\\LVDamAnt0.chm";
			this.mHelpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
			this.HelpNavigator = System.Windows.Forms.HelpNavigator.Topic;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LVSumInfoFrm";
			this.mHelpProvider.SetShowHelp(this, true);
			this.ShowInTaskbar = false;
			this.Text = "Summary Info";
			this.languageProvider.SetTranslationID(this, "LKEY_114");
			this.Closing += new System.ComponentModel.CancelEventHandler(this.OnClosing);
			this.VisibleChanged += new System.EventHandler(this.OnVisicilityChanged);
			this.ResumeLayout(false);

		}
		#endregion

		#region Handling
		/// <summary>
		/// Only FileSumInfoPanel controls that sit directly on a page are saved, which is where
		/// AddFile places them.
		/// </summary>
		private void okButton_Click(object sender, System.EventArgs e)
		{
			// Save data and close
			for(int i=0; i<this.fileTab.Controls.Count; i++)
			{
				for (int j=0; j<this.fileTab.Controls[i].Controls.Count; j++)
				{
					if (this.fileTab.Controls[i].Controls[j] is FileSumInfoPanel)
					{
						((FileSumInfoPanel)this.fileTab.Controls[i].Controls[j]).SaveData();
					}
				}
			}

			this.Hide();
		}

		private void cancelButton_Click(object sender, System.EventArgs e)
		{
			this.Hide();
		}

		/// <summary>
		/// Cancelling the close keeps the form alive for reuse; the next show rebuilds its pages.
		/// </summary>
		private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			e.Cancel = true;
			this.Hide();
		}

		/// <summary>
		/// If no page has a matching Tag, the current selection is left as it is.
		/// </summary>
		private void FileManager_CurrentFileChanged(object sender, FileEventArgs e)
		{
			for(int i=0; i<fileTab.Controls.Count; i++)
			{
				if (fileTab.Controls[i] is TabPage && (int)((TabPage)fileTab.Controls[i]).Tag == e.FileId)
				{
					fileTab.SelectedTab = (TabPage)fileTab.Controls[i];
				}
			}
		}

		/// <summary>
		/// Only becoming visible triggers a rebuild; hiding leaves the existing pages untouched.
		/// </summary>
		private void OnVisicilityChanged(object sender, System.EventArgs e)
		{
			if (Visible)
				SynchronizeDisplayToFiles();
		}
		#endregion
		#endregion
	}
}
