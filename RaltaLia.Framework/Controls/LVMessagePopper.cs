using System.Drawing;
using System.Windows.Forms;

namespace RaltaLia.Windows.GuiComponents
{
	/// <summary>
	/// A small borderless topmost window showing one message while the caller works, e.g. during
	/// a connection attempt. Show replaces the message shown; Close removes it.
	/// </summary>
	public class LVMessagePopper
	{
		private static Form mForm;

		public static void Show(string aText)
		{
			Close();
			mForm = new Form();
			mForm.FormBorderStyle = FormBorderStyle.None;
			mForm.StartPosition = FormStartPosition.CenterScreen;
			mForm.TopMost = true;
			mForm.ShowInTaskbar = false;
			mForm.ClientSize = new Size(320, 64);
			Label label = new Label();
			label.Dock = DockStyle.Fill;
			label.BorderStyle = BorderStyle.FixedSingle;
			label.TextAlign = ContentAlignment.MiddleCenter;
			label.Text = aText;
			mForm.Controls.Add(label);
			mForm.Show();
			// The caller keeps the thread busy, so the window is painted now.
			mForm.Refresh();
		}

		public static void Close()
		{
			if (mForm != null)
			{
				mForm.Close();
				mForm.Dispose();
				mForm = null;
			}
		}
	}
}
