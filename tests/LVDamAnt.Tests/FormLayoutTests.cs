using System.Drawing;
using System.Windows.Forms;
using RaltaLia.Windows.Forms;
using Xunit;

namespace LVDamAnt.Tests
{
	public class FormLayoutTests
	{
		/// <summary>
		/// A control anchored right and bottom that is hidden while its form is resized shows at
		/// its distance to the new edges, as the 2D view's cursor labels do; Mono takes a hidden
		/// control's distances anew where it stands when layout resumes.
		/// </summary>
		[Fact]
		public void AHiddenAnchoredControlFollowsTheEdgesOfItsResizedForm()
		{
			using (LVForm form = new LVForm())
			{
				form.ClientSize = new Size(400, 300);
				Label label = new Label();
				label.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
				label.Bounds = new Rectangle(300, 250, 50, 20);
				form.Controls.Add(label);
				form.Show();
				label.Visible = false;
				form.ClientSize = new Size(250, 200);
				form.SuspendLayout();
				form.ResumeLayout(false);
				label.Visible = true;
				Assert.Equal(new Point(150, 150), label.Location);
			}
		}

		/// <summary>
		/// A dialog without control box whose text is set last, as the designer writes the page
		/// setup and options dialogs, keeps its client size when the text gives it a caption.
		/// </summary>
		[Fact]
		public void ADialogKeepsItsClientSizeWhenItsTextComesAfterItsControlBox()
		{
			using (LVForm form = new LVForm())
			{
				form.ClientSize = new Size(362, 334);
				form.ControlBox = false;
				form.FormBorderStyle = FormBorderStyle.FixedSingle;
				form.Text = "Page Setup";
				form.Show();
				Assert.Equal(new Size(362, 334), form.ClientSize);
			}
		}
	}
}
