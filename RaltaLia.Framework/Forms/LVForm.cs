using System;
using System.Drawing;
using System.Windows.Forms;
using RaltaLia.Localization;

namespace RaltaLia.Windows.Forms
{
	/// <summary>
	/// Base of the project's forms: a help provider with the form's help file, keyword and
	/// navigator, and OnTranslate, called each time the language changes.
	/// </summary>
	public class LVForm : Form
	{
		private Size mLaidSize;
		protected HelpProvider mHelpProvider = new HelpProvider();
		private string mHelpFileName;
		private string mHelpKeyword;
		private string mHelpNamespace;
		private HelpNavigator mHelpNavigator;

		public LVForm()
		{
			LVLanguage.Translate += new EventHandler(OnTranslate);
		}

		public string HelpFileName
		{
			get { return mHelpFileName; }
			set { mHelpFileName = value; }
		}

		public string HelpKeyword
		{
			get { return mHelpKeyword; }
			set { mHelpKeyword = value; }
		}

		public string HelpNamespace
		{
			get { return mHelpNamespace; }
			set { mHelpNamespace = value; }
		}

		public HelpNavigator HelpNavigator
		{
			get { return mHelpNavigator; }
			set { mHelpNavigator = value; }
		}

		/// <summary>
		/// Called after the language changed, once the translation ids of the form are applied.
		/// </summary>
		public virtual void OnTranslate(object paramSender, EventArgs paramEvent)
		{
		}

		/// <summary>
		/// A form keeps its client size when its text gives it a caption, as under Windows; Mono kept
		/// the outer size of a form whose text came after its ControlBox=false, and lost the caption's height.
		/// </summary>
		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			if (!IsHandleCreated)
				ClientSize = ClientSize;
		}

		/// <summary>
		/// A form created after the language was set takes the texts of its ids as it registers them
		/// (LVLanguage), and those of its own OnTranslate when it first loads.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			OnTranslate(this, EventArgs.Empty);
		}

		/// <summary>
		/// Moves the controls anchored right or bottom (but not both sides) as the form grows, hidden
		/// ones too, as under Windows; Mono leaves hidden ones behind.
		/// </summary>
		protected override void OnLayout(LayoutEventArgs e)
		{
			Size grow = mLaidSize.IsEmpty ? Size.Empty : ClientSize - mLaidSize;
			mLaidSize = ClientSize;
			foreach (Control control in Controls)
			{
				if ((control.Anchor & (AnchorStyles.Left | AnchorStyles.Right)) == AnchorStyles.Right)
					control.Left += grow.Width;
				if ((control.Anchor & (AnchorStyles.Top | AnchorStyles.Bottom)) == AnchorStyles.Bottom)
					control.Top += grow.Height;
			}
			base.OnLayout(e);
		}

		/// <summary>
		/// Scaling moves the controls itself.
		/// </summary>
		protected override void ScaleCore(float dx, float dy)
		{
			mLaidSize = Size.Empty;
			base.ScaleCore(dx, dy);
		}

		public static string GetProgramFilesX86Dir()
		{
			return Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
		}

		/// <summary>
		/// A dialog that hides itself ends, as under Windows, by a close that its Closing handlers
		/// do not cancel; Mono would end it leaving the other windows disabled. So does a close that
		/// a Closing handler cancels to hide the dialog instead (its Cancel button, Escape, the close box).
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (!Visible && Modal)
				DialogResult = DialogResult.Cancel;
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			base.OnClosing(e);
			if (Modal && !Visible)
				e.Cancel = false;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				LVLanguage.Translate -= new EventHandler(OnTranslate);
				LVLanguage.LanguagePropertyProviderHashtable.Remove(this);
			}
			base.Dispose(disposing);
		}
	}

	/// <summary>
	/// Keeps the translation id of each control or menu item of a form; Translate sets their text
	/// from a translation table.
	/// </summary>
	public class LVLanguagePropertyProvider : System.ComponentModel.Component
	{
		private System.Collections.Hashtable mIds = new System.Collections.Hashtable();

		public LVLanguagePropertyProvider(System.ComponentModel.IContainer aContainer)
		{
			aContainer.Add(this);
		}

		public void SetTranslationID(object aTarget, string aId)
		{
			mIds[aTarget] = aId;
		}

		/// <summary>
		/// Sets the Text of every target that has an entry in aResMgr for the current UI culture.
		/// </summary>
		public void Translate(System.Resources.ResourceManager aResMgr)
		{
			foreach (System.Collections.DictionaryEntry entry in mIds)
			{
				string text = aResMgr.GetString((string)entry.Value, System.Globalization.CultureInfo.CurrentUICulture);
				if (text != null)
					entry.Key.GetType().GetProperty("Text").SetValue(entry.Key, text, null);
			}
		}
	}
}

namespace RaltaLia.Windows.GuiComponents
{
	/// <summary>
	/// A view of the module's files that docks as a document.
	/// </summary>
	public class LVDocument : WeifenLuo.WinFormsUI.Docking.DockContent
	{
	}
}
