using SharpDX;
using SharpDX.Direct3D;
using SharpDX.Direct3D11;

namespace RaltaLia.DalreZo
{
	/// <summary>
	/// This class provides a line object to render in the 3D viewport, from its origin along Z.
	/// </summary>
	public class SharpDX3DLine : SharpDX3DObject
	{
		#region Constructor
		public SharpDX3DLine(Device device, float length, Color c, Matrix Transformation, bool affectedByLight) : base(device, PrimitiveTopology.LineList, affectedByLight)
		{
			vertexList.Add(new SharpDX3DVertex(Vector3.TransformCoordinate(Vector3.Zero, Transformation), Vector3.Zero, c, affectedByLight));
			vertexList.Add(new SharpDX3DVertex(Vector3.TransformCoordinate(new Vector3(0.0f, 0.0f, length), Transformation), Vector3.Zero, c, affectedByLight));
			UpdateVertexBuffer(device);
		}
		#endregion
	}
}
