using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace RaltaLia.LVDamAnt
{
	/// <summary>
	/// The splash screen shown while the program starts: the bitmap embedded as
	/// "RaltaLia.LVDamAnt.Resources.Splasher.bmp", kept on screen at least the minimum time.
	/// </summary>
	public class LVDamAntSplasher
	{
		private static Form mForm;
		private static DateTime mShown;
		private static int mMinimumTime;

		public static void Show()
		{
			mForm = new Form();
			mForm.FormBorderStyle = FormBorderStyle.None;
			mForm.StartPosition = FormStartPosition.CenterScreen;
			mForm.ShowInTaskbar = false;
			mForm.ClientSize = new Size(400, 250);
			mForm.BackgroundImage = new Bitmap(typeof(LVDamAntSplasher).Assembly.GetManifestResourceStream("RaltaLia.LVDamAnt.Resources.Splasher.bmp"));
			mForm.BackgroundImageLayout = ImageLayout.Stretch;
			mForm.Show();
			Application.DoEvents();
			mShown = DateTime.Now;
			mMinimumTime = 0;
		}

		/// <summary>
		/// Close waits until the splash screen has been shown aMilliseconds.
		/// </summary>
		public static void SetMinimumTime(int aMilliseconds)
		{
			mMinimumTime = aMilliseconds;
		}

		public static void Close()
		{
			int left = mMinimumTime - (int)(DateTime.Now - mShown).TotalMilliseconds;
			if (left > 0)
				Thread.Sleep(left);
			mForm.Close();
			mForm = null;
		}
	}
}
