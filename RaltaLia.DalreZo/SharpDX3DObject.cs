using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using SharpDX;
using SharpDX.Direct3D;
using SharpDX.Direct3D11;
using SharpDX.DXGI;

namespace RaltaLia.DalreZo
{
	/// <summary>
	/// One vertex as Renderer3D's input layout declares it.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct SharpDX3DVertex
	{
		public Vector3 Position;
		public Vector3 Normal;
		public Color4 Color;
		/// <summary>
		/// 1 when the lights shade the vertex, 0 when its colour is drawn as it is.
		/// </summary>
		public float AffectedByLight;

		public SharpDX3DVertex(Vector3 position, Vector3 normal, Color4 color, bool affectedByLight)
		{
			Position = position;
			Normal = normal;
			Color = color;
			AffectedByLight = affectedByLight ? 1.0f : 0.0f;
		}
	}

	/// <summary>
	/// Base of the objects that Renderer3D draws: a vertex list of one topology, an index list when
	/// vertices are shared, and child objects drawn after it.
	/// </summary>
	public class SharpDX3DObject
	{
		#region Constructor
		public SharpDX3DObject(Device device, PrimitiveTopology topology, bool affectedByLight)
		{
			this.device = device;
			this.topology = topology;
			this.affectedByLight = affectedByLight;
		}
		#endregion

		#region Public and protected methods
		/// <summary>
		/// Draws the vertices, then the child objects.
		/// </summary>
		public void Draw(DeviceContext context)
		{
			if (vertexBuffer != null)
			{
				context.InputAssembler.PrimitiveTopology = topology;
				context.InputAssembler.SetVertexBuffers(0, new VertexBufferBinding(vertexBuffer, Utilities.SizeOf<SharpDX3DVertex>(), 0));
				if (indexBuffer != null)
				{
					context.InputAssembler.SetIndexBuffer(indexBuffer, Format.R32_UInt, 0);
					context.DrawIndexed(indexList.Count, 0, 0);
				}
				else
					context.Draw(vertexList.Count, 0);
			}
			for (int i = 0; i < childObjects.Count; i++)
				childObjects[i].Draw(context);
		}

		/// <summary>
		/// Loads the vertex and index lists into new buffers of the device.
		/// </summary>
		protected internal void UpdateVertexBuffer(Device device)
		{
			if (vertexBuffer != null)
				vertexBuffer.Dispose();
			if (indexBuffer != null)
				indexBuffer.Dispose();
			vertexBuffer = vertexList.Count > 0 ? SharpDX.Direct3D11.Buffer.Create(device, BindFlags.VertexBuffer, vertexList.ToArray()) : null;
			indexBuffer = indexList.Count > 0 ? SharpDX.Direct3D11.Buffer.Create(device, BindFlags.IndexBuffer, indexList.ToArray()) : null;
		}

		/// <summary>
		/// Triangles of a cylinder along Z centred on the origin, radius1 at -height/2 and radius2 at
		/// +height/2 (0 gives a cone), closed at each end of non-zero radius, then transformed.
		/// </summary>
		protected static List<SharpDX3DVertex> createCylinder(int slices, float radius1, float radius2, float height, Color c, Matrix transformation, bool affectedByLight)
		{
			List<SharpDX3DVertex> vertices = new List<SharpDX3DVertex>();
			Action<Vector3, Vector3> add = (p, n) => vertices.Add(new SharpDX3DVertex(Vector3.TransformCoordinate(p, transformation),
				Vector3.Normalize(Vector3.TransformNormal(n, transformation)), c, affectedByLight));
			Vector3 bottom = new Vector3(0, 0, -height / 2);
			Vector3 top = new Vector3(0, 0, height / 2);
			for (int i = 0; i < slices; i++)
			{
				Vector3 d1 = new Vector3((float)Math.Cos(MathUtil.TwoPi * i / slices), (float)Math.Sin(MathUtil.TwoPi * i / slices), 0);
				Vector3 d2 = new Vector3((float)Math.Cos(MathUtil.TwoPi * (i + 1) / slices), (float)Math.Sin(MathUtil.TwoPi * (i + 1) / slices), 0);
				// The side normal leans along Z as the radius shrinks from one end to the other.
				Vector3 n1 = d1 * height + new Vector3(0, 0, radius1 - radius2);
				Vector3 n2 = d2 * height + new Vector3(0, 0, radius1 - radius2);
				add(bottom + d1 * radius1, n1); add(top + d1 * radius2, n1); add(bottom + d2 * radius1, n2);
				add(bottom + d2 * radius1, n2); add(top + d1 * radius2, n1); add(top + d2 * radius2, n2);
				if (radius1 > 0)
				{
					add(bottom, -Vector3.UnitZ); add(bottom + d2 * radius1, -Vector3.UnitZ); add(bottom + d1 * radius1, -Vector3.UnitZ);
				}
				if (radius2 > 0)
				{
					add(top, Vector3.UnitZ); add(top + d1 * radius2, Vector3.UnitZ); add(top + d2 * radius2, Vector3.UnitZ);
				}
			}
			return vertices;
		}
		#endregion

		#region Protected members
		protected Device device;                                                            //< device the buffers are made on
		protected PrimitiveTopology topology;                                               //< how the vertices are joined
		protected bool affectedByLight;                                                     //< whether the lights shade the object
		protected internal List<SharpDX3DVertex> vertexList = new List<SharpDX3DVertex>();  //< vertices
		protected List<int> indexList = new List<int>();                                    //< vertex indices, empty when each vertex is drawn once in order
		protected List<SharpDX3DObject> childObjects = new List<SharpDX3DObject>();         //< objects drawn after this one
		protected SharpDX.Direct3D11.Buffer vertexBuffer;                                   //< vertex buffer of the device
		protected SharpDX.Direct3D11.Buffer indexBuffer;                                    //< index buffer of the device
		#endregion
	}
}
