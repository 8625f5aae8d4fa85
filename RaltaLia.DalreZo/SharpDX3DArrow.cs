/*
 * Builds an arrow from cylinder vertices made by the shared helper and placed by Transformation,
 * plus a child SharpDX3DLine, then uploads the vertices.
 */
using System.Collections.Generic;
using SharpDX.Direct3D11;
using SharpDX.Direct3D;
using SharpDX;

namespace RaltaLia.DalreZo
{
	/// <summary>
	/// This class provides an arrow object to render in the 3D viewport.
	/// </summary>
	public class SharpDX3DArrow : SharpDX3DObject
	{
		#region Constructor
		public SharpDX3DArrow(Device device, float length, Color c, Matrix Transformation, bool affectedByLight) : base(device, PrimitiveTopology.TriangleList, affectedByLight)
		{
			vertexList.AddRange(SharpDX3DObject.createCylinder(20, 0.0075F * length, 0.0f, (length / 25), c, Transformation, affectedByLight));
			// The line is offset length/50 along Z before Transformation and given 24 × length /
			// 25, so for length 1 these are 0.02 and 0.96.
			childObjects.Add(new SharpDX3DLine(device, 24 * length / 25, c, Matrix.Translation(0.0f, 0.0f, length / 50) * Transformation, affectedByLight));
			UpdateVertexBuffer(device);
		}
		#endregion
	}
}
