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
	}

	/// <summary>
	/// Holds one content, under a caption when docked at a side.
	/// </summary>
	public class DockPane : Panel
	{
		private DockContent mContent;
		private FloatWindow mFloatWindow;
		internal Splitter Splitter;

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
				SizeF font = GetAutoScaleSize(Font);
				Size size = new Size((int)Math.Round(font.Width), (int)Math.Round(font.Height));
				Scale((float)size.Width / AutoScaleBaseSize.Width, (float)size.Height / AutoScaleBaseSize.Height);
				AutoScaleBaseSize = size;
				AutoScale = false;
			}
			// A content docked out of sight takes its title now, before its first load.
			OnTranslate(this, EventArgs.Empty);
			mPane = new DockPane(this, aState != DockState.Document && aState != DockState.Float);
			if (aState == DockState.Float)
				new FloatWindow(mPane, aPanel.FindForm());
			else
				aPanel.Add(mPane, aState);
			mDockState = aState;
			OnDockStateChanged(EventArgs.Empty);
			Show();
			if (mPane.FloatWindow != null)
				mPane.FloatWindow.Show();
		}

		protected virtual void OnDockStateChanged(EventArgs e)
		{
			if (DockStateChanged != null)
				DockStateChanged(this, e);
		}

		/// <summary>
		/// Hides or shows the pane (or floating window) of this content.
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
			}
		}
	}
}
