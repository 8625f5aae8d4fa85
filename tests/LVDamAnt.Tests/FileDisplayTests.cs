using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RaltaLia.LVDamAnt.Acq.Data;
using RaltaLia.LVDamAnt.Windows.GuiComponents;
using RaltaLia.Windows.Forms;
using RaltaLia.Windows.GuiComponents._3D;
using Xunit;

namespace LVDamAnt.Tests
{
	/// <summary>
	/// One open file in the file manager, driven as FileDisplayForm drives it.
	/// </summary>
	public class FileDisplayTests
	{
		private static LVAntFileDisplay Show(LVDamAntFile aFile)
		{
			LVAntFileDisplay display = new LVAntFileDisplay();
			display.Size = new Size(300, 32);
			display.File = aFile;
			display.Selected = true;
			for (int i = 0; i < aFile.NumberOfPlanes; i++)
			{
				display.EnablePlane(i);
				display.UpdateColor(i);
			}
			return display;
		}

		private static LVCircularTable Pattern(int aPeakAngle, float aPeak, int aOtherAngle, float aOther)
		{
			LVCircularTable table = new LVCircularTable(360, 1);
			for (int i = 0; i < 360; i++)
				table[i] = -20;
			table[aPeakAngle] = aPeak;
			table[aOtherAngle] = aOther;
			return table;
		}

		[Fact]
		public void TogglingAMeasuredPlaneEnablesItWhileAnEmptyPlaneCannotBeToggled()
		{
			LVDamAntFile file = new LVDamAntFile(2);
			file.Planes[0].Empty = false;
			LVAntFileDisplay display = Show(file);

			Assert.True(display[0][1].Enabled);
			Assert.False(display[0][2].Enabled);
			((LVCheckBoxItem)display[0][1]).Checked = true;
			Assert.True(file.Planes[0].Enabled);
			Assert.False(file.Planes[1].Enabled);

			display.DisablePlaneButtons();
			Assert.False(display[0][1].Enabled);
			display.EnablePlaneButtons();
			Assert.True(display[0][1].Enabled);
			Assert.False(display[0][2].Enabled);
		}

		[Fact]
		public void APlaneColourShowsInItsSwatch()
		{
			LVDamAntFile file = new LVDamAntFile(8);
			LVAntFileDisplay display = Show(file);

			file.Planes[5].Color = Color.Red;
			display.UpdateColor(5);
			Assert.Equal(Color.Red, ((LVColorItem)display[4][6]).ItemColor);
			Assert.Equal("6", display[0][6].Text);
		}

		[Fact]
		public void CursorReadingsAreShownRelativeToThePlanePeak()
		{
			LVDamAntFile file = new LVDamAntFile(2);
			file.Planes[1].DataTable = Pattern(10, 2, 40, -3);
			LVAntFileDisplay display = Show(file);

			display.UpdateValue(0, 0);
			Assert.Equal("2", display[1][2].Text);
			Assert.Equal("10", display[2][2].Text);

			display.CursorsEnabled = true;
			display.UpdateValue(40, 10);
			Assert.Equal("-5", display[1][2].Text);
			Assert.Equal("0", display[2][2].Text);
			Assert.Equal("2", display[3][2].Text);
			Assert.Equal("Cursor 1 (dB)", display[1][0].Text);
		}

		[Fact]
		public void TheTitleFollowsTheFileNameAndOnlyAChangeOfSelectionIsRaised()
		{
			LVDamAntFile file = new LVDamAntFile(2);
			file.ReadOnly = true;
			LVAntFileDisplay display = Show(file);
			int selections = 0, unselections = 0;
			display.FileSelected += delegate { selections++; };
			display.FileUnSelected += delegate { unselections++; };

			file.FileName = "/data/horn.ant";
			display.Selected = true;
			display.Selected = false;
			display.Selected = false;

			Assert.Equal("horn.ant (read-only)", display.Controls.OfType<Label>().Single().Text);
			Assert.Equal(0, selections);
			Assert.Equal(1, unselections);
		}
	}
}
