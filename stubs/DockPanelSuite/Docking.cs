// Stand-in for WeifenLuo.WinFormsUI.Docking (DockPanelSuite): only the members the project calls.
// DockContent derives from the framework's LVForm, so this source is compiled into the framework
// assembly. Contents dock into a DockPanel: documents as tabs, the others at a side with a
// caption and a splitter, or in a floating window.
using System;
using System.Drawing;
using System.Windows.Forms;
using RaltaLia.Windows.Forms;

namespace WeifenLuo.WinFormsUI.Docking
{
	public enum DockState
	{
		Unknown, Float, Document, DockTop, DockLeft, DockBottom, DockRight
	}

	/// <summary>
	/// The area of a main window that the contents dock into.
	/// </summary>
	public class DockPanel : Panel
	{
		private TabControl mDocuments = new TabControl();
		/// <summary>
		/// The tabs of the documents, shown or hidden, in the order they docked.
		/// </summary>
		private System.Collections.ArrayList mPages = new System.Collections.ArrayList();

		public DockPanel()
		{
			mDocuments.Dock = DockStyle.Fill;
			Controls.Add(mDocuments);
		}

		/// <summary>
		/// Places aPane at the side of aState, outside the contents docked before; a document
		/// becomes a tab.
		/// </summary>
		internal void Add(DockPane aPane, DockState aState)
		{
			if (aState == DockState.Document)
			{
				TabPage page = new TabPage(aPane.Content.TabText);
				aPane.Content.TextChanged += delegate { page.Text = aPane.Content.TabText; };
				aPane.Dock = DockStyle.Fill;
				page.Controls.Add(aPane);
				mDocuments.TabPages.Add(page);
				mPages.Add(page);
				aPane.Page = page;
				return;
			}
			DockStyle side = aState == DockState.DockLeft ? DockStyle.Left : aState == DockState.DockRight ? DockStyle.Right
				: aState == DockState.DockTop ? DockStyle.Top : DockStyle.Bottom;
			Splitter splitter = new Splitter();
			splitter.Dock = side;
			aPane.Dock = side;
			aPane.Size = aPane.Content.Size;
			Controls.Add(splitter);
			splitter.SendToBack();
			Controls.Add(aPane);
			aPane.SendToBack();
			aPane.Splitter = splitter;
		}

		/// <summary>
		/// Takes the tab of a hidden document out of the tab strip, and puts it back in its place.
		/// </summary>
		internal void ShowTab(TabPage aPage, bool aShow)
		{
			if (!aShow)
				mDocuments.TabPages.Remove(aPage);
			else if (!mDocuments.TabPages.Contains(aPage))
			{
				int index = 0;
				for (int i = 0; mPages[i] != aPage; i++)
					index += mDocuments.TabPages.Contains((TabPage)mPages[i]) ? 1 : 0;
				// The shown tab stays shown; Mono would keep its index, now the inserted tab's.
				TabPage selected = mDocuments.SelectedTab;
				mDocuments.TabPages.Insert(index, aPage);
				if (selected != null)
					mDocuments.SelectedTab = selected;
			}
		}
	}

	/// <summary>
	/// Holds one content, under a caption when docked at a side.
	/// </summary>
	public class DockPane : Panel
	{
		private DockContent mContent;
		private FloatWindow mFloatWindow;
		internal Splitter Splitter;
		internal TabPage Page;

		internal DockPane(DockContent aContent, bool aCaption)
		{
			mContent = aContent;
			aContent.TopLevel = false;
			aContent.FormBorderStyle = FormBorderStyle.None;
			aContent.Dock = DockStyle.Fill;
			Controls.Add(aContent);
			if (aCaption)
			{
				Label caption = new Label();
				caption.Dock = DockStyle.Top;
				caption.Height = 18;
				caption.BackColor = SystemColors.ActiveCaption;
				caption.ForeColor = SystemColors.ActiveCaptionText;
				caption.Text = aContent.TabText;
				aContent.TextChanged += delegate { caption.Text = aContent.TabText; };
				Controls.Add(caption);
			}
		}

		public DockContent Content
		{
			get { return mContent; }
		}

		public FloatWindow FloatWindow
		{
			get { return mFloatWindow; }
			set { mFloatWindow = value; }
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (Splitter != null)
				Splitter.Visible = Visible;
		}
	}

	/// <summary>
	/// The window of a floating content; closing it hides the content.
	/// </summary>
	public class FloatWindow : Form
	{
		internal FloatWindow(DockPane aPane, Form aOwner)
		{
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			ShowInTaskbar = false;
			Owner = aOwner;
			Text = aPane.Content.TabText;
			aPane.Content.TextChanged += delegate { Text = aPane.Content.TabText; };
			ClientSize = aPane.Content.Size;
			aPane.Dock = DockStyle.Fill;
			aPane.FloatWindow = this;
			Controls.Add(aPane);
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			if (e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				Hide();
			}
		}
	}

	/// <summary>
	/// A form that docks into a DockPanel.
	/// </summary>
	public class DockContent : LVForm
	{
		private DockState mDockState = DockState.Unknown;
		private string mTabText;
		private DockPane mPane;
		private DockPanel mPanel;

		public event EventHandler DockStateChanged;

		public string TabText
		{
			get { return mTabText ?? Text; }
			set { mTabText = value; }
		}

		public DockState DockState
		{
			get { return mDockState; }
		}

		public DockPane Pane
		{
			get { return mPane; }
		}

		/// <summary>
		/// Docks this content into aPanel at aState and shows it.
		/// </summary>
		public void Show(DockPanel aPanel, DockState aState)
		{
			// The scaling a form does to its font when it loads is done now, while the content
			// holds only its designed controls: the ones it adds later are made to its font.
			if (AutoScale)
			{
				SizeF autoScaleSize = GetAutoScaleSize(Font);
				Size size = new Size((int)Math.Round(autoScaleSize.Width), (int)Math.Round(autoScaleSize.Height));
				Scale((float)size.Width / AutoScaleBaseSize.Width, (float)size.Height / AutoScaleBaseSize.Height);
				AutoScaleBaseSize = size;
				AutoScale = false;
			}
			// A content docked out of sight takes its title now, before its first load.
			OnTranslate(this, EventArgs.Empty);
			mPane = new DockPane(this, aState != DockState.Document && aState != DockState.Float);
			mPanel = aPanel;
			if (aState == DockState.Float)
				new FloatWindow(mPane, aPanel.FindForm());
			else
				aPanel.Add(mPane, aState);
			mDockState = aState;
			// As under Windows, a window asked of the content in DockStateChanged (a renderer's) is
			// made inside its pane; Mono would make it a window of its own while the pane has none.
			CreateHandles(mPane);
			OnDockStateChanged(EventArgs.Empty);
			Show();
			if (mPane.FloatWindow != null)
				mPane.FloatWindow.Show();
		}

		private static void CreateHandles(Control aControl)
		{
			if (aControl.Parent != null)
				CreateHandles(aControl.Parent);
			if (!aControl.IsHandleCreated)
				_ = aControl.Handle;
		}

		protected virtual void OnDockStateChanged(EventArgs e)
		{
			if (DockStateChanged != null)
				DockStateChanged(this, e);
		}

		/// <summary>
		/// Hides or shows the pane (or floating window) of this content, and a document's tab.
		/// </summary>
		public bool IsHidden
		{
			get { return mPane.FloatWindow != null ? !mPane.FloatWindow.Visible : !mPane.Visible; }
			set
			{
				if (mPane.FloatWindow != null)
					mPane.FloatWindow.Visible = !value;
				else
					mPane.Visible = !value;
				if (mPane.Page != null)
					mPanel.ShowTab(mPane.Page, !value);
			}
		}
	}
}
