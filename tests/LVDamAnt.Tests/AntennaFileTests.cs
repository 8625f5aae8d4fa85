using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using RaltaLia.LVDamAnt.Acq.Data;
using Xunit;

namespace LVDamAnt.Tests
{
	public class AntennaFileTests
	{
		[Fact]
		public void TwoPlaneFileRoundTripsThroughItsSerialisation()
		{
			LVDamAntFile file = new LVDamAntFile(2);
			file.Author = "me";
			file.Planes[1].Attenuation = 12;
			MemoryStream stream = new MemoryStream();
			new BinaryFormatter().Serialize(stream, file);
			stream.Position = 0;
			LVDamAntFile back = (LVDamAntFile)new BinaryFormatter().Deserialize(stream);
			Assert.Equal("me", back.Author);
			Assert.Equal(12, back.Planes[1].Attenuation);
		}
	}
}
