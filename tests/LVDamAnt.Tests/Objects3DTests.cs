/*
 * Checks the 3D objects: an arrow hands its colour to its cylinder, a drawn object with material
 * enabled sets the device's diffuse material, an axis takes a new arrow and passes light changes
 * to it, and a spheric table survives binary serialization.
 */
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using RaltaLia.Windows.GuiComponents._3D;
using SharpDX;
using SharpDX.Direct3D9;
using Xunit;
using static LVDamAnt.Tests.Private;

namespace LVDamAnt.Tests
{
	/// <summary>
	/// The 3D objects of the GUI components: their colours, their parts and the spheric table they are built on.
	/// </summary>
	public class Objects3DTests
	{
		[Fact]
		public void ObjectsTakeTheirColoursAndAnAxisDrawsTheArrowItIsGiven()
		{
			Device device = new Device();
			System.Drawing.Color red = System.Drawing.Color.FromArgb(255, 200, 0, 0);
			LV3dArrow arrow = new LV3dArrow(device, red, new Vector3(-1, 0, 0), new Vector3(1, 0, 0));
			Assert.Equal(red, Field<System.Drawing.Color>(Field<LV3dCylinder>(arrow, "mCylinder"), "mColor"));

			LV3dObject plain = new LV3dObject(device) { MaterialEnabled = true, Diffuse = System.Drawing.Color.FromArgb(255, 128, 64, 32) };
			plain.Draw(device, true);
			// Color4 takes channels from 0 to 1, so the 128 of the colour becomes 128 / 255.
			Assert.Equal(new Color4(128 / 255f, 64 / 255f, 32 / 255f, 1), device.Material.Diffuse);
			Assert.Equal(System.Drawing.Color.FromArgb(255, 128, 64, 32), plain.Diffuse);

			LV3dAxis axis = new LV3dAxis(device);
			LV3dArrow old = axis.AxisX;
			axis.AxisX = arrow;
			axis.AffectedByLight = false;
			Assert.False(arrow.AffectedByLight);
			axis.AffectedByLight = true;
			// The arrow replaced by the swap no longer follows the axis, so it does not become
			// true.
			Assert.False(old.AffectedByLight);
			// After the swap, the axis still keeps three objects in its list.
			Assert.Equal(3, Field<ArrayList>(axis, "m3dObjectList").Count);
		}

		[Fact]
		public void SphericTableKeepsItsValuesThroughSerialization()
		{
			LVSphericTable table = new LVSphericTable(360, 180, 10, 20);
			table[30, 40] = 0.5f;
			MemoryStream stream = new MemoryStream();
			new BinaryFormatter().Serialize(stream, table);
			stream.Position = 0;
			LVSphericTable copy = (LVSphericTable)new BinaryFormatter().Deserialize(stream);
			Assert.Equal(180, copy.YMax);
			// The copy keeps its bound and the value set at 30, 40.
			Assert.Equal(0.5f, copy[30, 40]);
		}
	}
}
