/*
 * Checks LVDamAntFile's storage formats and the pattern arithmetic of its planes. Files built by
 * TwoPlaneFile go through BinaryFormatter and through ExportFile/ImportFile, then AssertSamePlanes
 * compares them plane by plane. WriteOldFile writes the legacy binary layout byte by byte for
 * OpenOldFile to read. Beam and Constant build 360-entry tables with known peaks and levels.
 * Against them the tests check the peak, the half-power beamwidth, shifting the peak, directivity,
 * and the blend of the E and H planes into a 3D surface.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using RaltaLia.LVDamAnt.Acq.Data;
using RaltaLia.Windows.GuiComponents._3D;
using Xunit;

namespace LVDamAnt.Tests
{
	public class AntennaFileTests
	{
		// A pattern falling 0.5 dB per degree on both sides of its peak.
		static LVCircularTable Beam(int aPeakAngle)
		{
			LVCircularTable table = new LVCircularTable(360, 1);
			for (int i = 0; i < 360; i++)
			{
				// Math.Min(d, 360 - d) takes the shorter way round the circle. For a peak at 358
				// and i = 2: d = 356, the minimum is 4, so the value is -2.
				int d = Math.Abs(i - aPeakAngle) % 360;
				table[i] = -0.5f * Math.Min(d, 360 - d);
			}
			return table;
		}

		static LVDamAntFile TwoPlaneFile()
		{
			LVDamAntFile file = new LVDamAntFile(2);
			file.Description = "horn under test";
			file.Author = "bench";
			file.Comments = "first turn\r\nsecond turn";
			file.Type = AntennaType.Yagi;
			for (int p = 0; p < 2; p++)
			{
				// Peaks at 30° and 31° and attenuations 10 and 11 make the two planes differ from
				// each other.
				file.Planes[p].DataTable = Beam(30 + p);
				file.Planes[p].Attenuation = 10 + p;
				file.Planes[p].Enabled = true;
				file.Planes[p].Empty = false;
			}
			// Colour and acquisition time are set on one plane each and are checked only by the
			// serialisation test.
			file.Planes[0].Color = Color.Red;
			file.Planes[1].AcquisitionTime = new DateTime(2026, 1, 2, 3, 4, 5);
			return file;
		}

		static void AssertSamePlanes(LVDamAntFile expected, LVDamAntFile actual)
		{
			Assert.Equal(expected.NumberOfPlanes, actual.NumberOfPlanes);
			for (int p = 0; p < expected.NumberOfPlanes; p++)
			{
				for (int i = 0; i < 360; i++)
					Assert.Equal(expected.Planes[p].DataTable[i], actual.Planes[p].DataTable[i], 3);
				Assert.Equal(expected.Planes[p].Attenuation, actual.Planes[p].Attenuation);
				Assert.Equal(expected.Planes[p].Enabled, actual.Planes[p].Enabled);
				Assert.Equal(expected.Planes[p].Empty, actual.Planes[p].Empty);
			}
		}

		[Fact]
		public void SerialisationWritesAndReadsTheWholeFile()
		{
			LVDamAntFile file = TwoPlaneFile();
			MemoryStream stream = new MemoryStream();
			new BinaryFormatter().Serialize(stream, file);
			// The stream is rewound so that deserialising reads from the start.
			stream.Position = 0;
			LVDamAntFile back = (LVDamAntFile)new BinaryFormatter().Deserialize(stream);

			AssertSamePlanes(file, back);
			Assert.Equal(Color.Red.ToArgb(), back.Planes[0].Color.ToArgb());
			Assert.Equal(file.Planes[1].AcquisitionTime, back.Planes[1].AcquisitionTime);
			Assert.Equal(new[] { "horn under test", "bench", "first turn\r\nsecond turn" }, new[] { back.Description, back.Author, back.Comments });
			Assert.Equal(AntennaType.Yagi, back.Type);
			// MaxValueAngle comes from the data: Beam(30) has its 0 dB peak at 30.
			Assert.Equal(30, back.Planes[0].MaxValueAngle);
			Assert.NotNull(back.SurfaceTable);
		}

		[Fact]
		public void ExportThenImportGivesTheSamePlanesAndTexts()
		{
			LVDamAntFile file = TwoPlaneFile();
			string path = Path.GetTempFileName();
			LVDamAntFile.ExportFile(file, path);
			LVDamAntFile back = (LVDamAntFile)LVDamAntFile.ImportFile(path);
			File.Delete(path);

			AssertSamePlanes(file, back);
			Assert.Equal(AntennaType.Yagi, back.Type);
			Assert.Equal(file.Description, back.Description);
			Assert.Equal(file.Author, back.Author);
			Assert.Equal(file.Comments, back.Comments);
		}

		[Fact]
		public void ImportWithoutAngleSectionGivesTwoEmptyPlanes()
		{
			string path = Path.GetTempFileName();
			LVDamAntFile.ExportFile(TwoPlaneFile(), path);
			string text = File.ReadAllText(path);
			// The export is cut just before the "Angle\tE\tH" header. With no angle table left,
			// the import gives two empty planes, while header texts such as Author still come
			// through.
			File.WriteAllText(path, text.Substring(0, text.IndexOf("Angle\tE\tH")));
			LVDamAntFile back = (LVDamAntFile)LVDamAntFile.ImportFile(path);
			File.Delete(path);

			Assert.Equal(2, back.NumberOfPlanes);
			Assert.True(back.Planes[0].Empty && back.Planes[1].Empty);
			Assert.Equal("bench", back.Author);
		}

		static void WriteOldString(Stream aStream, string aText)
		{
			// The length goes out as two bytes, low byte first, followed by the ASCII bytes.
			aStream.WriteByte((byte)(aText.Length & 0xFF));
			aStream.WriteByte((byte)(aText.Length >> 8));
			byte[] bytes = Encoding.ASCII.GetBytes(aText);
			aStream.Write(bytes, 0, bytes.Length);
		}

		// Writes an old-format file whose plane records aFilled hold data: plane r reads -(i % 30) - r at
		// angle i and attenuation r + 3.
		static string WriteOldFile(params int[] aFilled)
		{
			string path = Path.GetTempFileName();
			using (FileStream s = File.Create(path))
			{
				WriteOldString(s, "RaltaLia LVDAM-ANT File 1.0");
				WriteOldString(s, "Some other antenna");
				WriteOldString(s, "desc");
				WriteOldString(s, "author");
				WriteOldString(s, "comments");
				// There are eight plane records. Each holds a byte that is 0 when filled and 1
				// when empty, a zero byte, a date string, an attenuation string, 360 four-byte
				// floats and 22 zero bytes.
				for (int r = 0; r < 8; r++)
				{
					bool filled = Array.IndexOf(aFilled, r) >= 0;
					s.WriteByte((byte)(filled ? 0 : 1));
					s.WriteByte(0);
					WriteOldString(s, filled ? "2020-05-06 07:08:09" : "");
					WriteOldString(s, filled ? (r + 3).ToString() : "");
					for (int i = 0; i < 360; i++)
						s.Write(BitConverter.GetBytes(filled ? (float)(-i % 30 - r) : 0f), 0, 4);
					s.Write(new byte[22], 0, 22);
				}
			}
			return path;
		}

		[Fact]
		public void OpenOldFileReadsTheLegacyLayout()
		{
			string path = WriteOldFile(0, 1);
			LVDamAntFile file = (LVDamAntFile)LVDamAntFile.OpenOldFile(path);
			File.Delete(path);

			Assert.Equal(2, file.NumberOfPlanes);
			// A type name with no matching AntennaType gives Custom, and the name shows up in the
			// Description.
			Assert.Equal(AntennaType.Custom, file.Type);
			Assert.Contains("Some other antenna", file.Description);
			Assert.Equal("author", file.Author);
			Assert.Equal(-(45 % 30) - 1, file.Planes[1].DataTable[45]);
			// Record 1 carries the attenuation string "4" (r + 3).
			Assert.Equal(4, file.Planes[1].Attenuation);
			Assert.Equal(new DateTime(2020, 5, 6, 7, 8, 9), file.Planes[0].AcquisitionTime);
			Assert.True(file.Planes[0].Enabled && !file.Planes[0].Empty);
		}

		[Fact]
		public void OpenOldFileKeepsAFilledPlaneOfSlotTwoOrHigherInItsSlot()
		{
			// Here a plane in slot 3 holds data, so all eight slots are kept and slot 1 stays
			// empty. With slots 0 and 1 filled, the test above gets just two planes.
			string path = WriteOldFile(0, 3);
			LVDamAntFile file = (LVDamAntFile)LVDamAntFile.OpenOldFile(path);
			File.Delete(path);

			Assert.Equal(8, file.NumberOfPlanes);
			Assert.Equal(-(45 % 30) - 3, file.Planes[3].DataTable[45]);
			Assert.Equal(6, file.Planes[3].Attenuation);
			Assert.True(file.Planes[1].Empty && !file.Planes[3].Empty);
		}

		[Theory]
		[InlineData(90)]
		[InlineData(0)]
		[InlineData(358)]
		public void PeakAndHalfPowerBeamwidthFollowThePlaneData(int aPeak)
		{
			AntFilePlane plane = new AntFilePlane(0, 0);
			LVCircularTable table = Beam(aPeak);
			// The peak is raised to 2 dB above Beam's 0. The 0 and 358 cases make the half-power
			// points wrap past 0°, for example 356° and 0° for a peak at 358°.
			table[aPeak] = 2;
			plane.DataTable = table;
			Assert.Equal(2, plane.MaxValue);
			Assert.Equal(aPeak, plane.MaxValueAngle);
			// 2.5 dB below the 2 dB peak one degree out, 3 dB two degrees out, on both sides.
			Assert.Equal(4, plane.BandWidth, 3);
		}

		[Fact]
		public void SettingThePeakAngleShiftsTheData()
		{
			AntFilePlane plane = new AntFilePlane(0, 0);
			plane.DataTable = Beam(10);
			float before = plane.DataTable[15];
			// Moving the peak from 10° to 350° rotates the data by -20°, so the value at 15° (5°
			// off the peak, -2.5) lands at 355°.
			plane.MaxValueAngle = 350;
			Assert.Equal(350, plane.MaxValueAngle);
			Assert.Equal(0, plane.DataTable[350]);
			Assert.Equal(before, plane.DataTable[355]);
		}

		static LVCircularTable Constant(float aValue, int aUntil = 360, float aRest = 0)
		{
			LVCircularTable table = new LVCircularTable(360, 1);
			for (int i = 0; i < 360; i++)
				table[i] = i < aUntil ? aValue : aRest;
			return table;
		}

		[Fact]
		public void DirectivityOfKnownPatterns()
		{
			// An isotropic pattern has 0 dB; one radiating in half of the H plane only, 3 dB.
			Assert.Equal(0, LVDamAntUtil.CalculateDirectivity(Constant(0), Constant(0)), 1);
			// The second H table is 0 dB over 0–179° and -200 dB elsewhere, which leaves almost no
			// power in that half.
			Assert.Equal(3.0, LVDamAntUtil.CalculateDirectivity(Constant(0), Constant(0, 180, -200)), 1);
		}

		[Fact]
		public void TwoPlanesMakeASurfaceBlendingEToItsOppositeAlongH()
		{
			// E is 1 dB over 0–179° and 3 dB over 180–359°; H is 2 dB everywhere. The expected
			// values fit 1 × 2 at second index 0 and 3 × 2 at 180, with 4 halfway at 90, and first
			// index 180 negates them.
			LVCircularTable e = Constant(1, 180, 3);
			LVSphericTable surface = LVDamAntUtil.From2PlansTo3D(e, Constant(2));
			Assert.Equal(2, surface[0, 0]);
			Assert.Equal(4, surface[0, 90]);
			Assert.Equal(6, surface[0, 180]);
			Assert.Equal(-2, surface[180, 0]);
			Assert.Equal(-6, surface[180, 180]);
		}
	}
}
