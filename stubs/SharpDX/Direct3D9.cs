// Stand-in for SharpDX.Direct3D9 (Direct3D 9 does not run here): a device that takes materials, streams
// and draw calls and renders nothing.
using System;

namespace SharpDX.Direct3D9
{
	[Flags] public enum LockFlags { NoDirtyUpdate = 0x8000 }
	public enum PrimitiveType { LineList = 2, TriangleFan = 6 }

	public struct Material
	{
		public Color4 Diffuse;
		public Color4 Ambient;
		public Color4 Specular;
		public float Power;
	}

	public class VertexBuffer : IDisposable
	{
		public void Lock(int offsetToLock, int sizeToLock, LockFlags flags)
		{
		}

		public void Unlock()
		{
		}

		public void Dispose()
		{
		}
	}

	public class Device
	{
		public Material Material { get; set; }

		public void SetStreamSource(int streamNumber, VertexBuffer streamData, int offsetInBytes, int stride)
		{
		}

		public void DrawPrimitives(PrimitiveType primitiveType, int startVertex, int primitiveCount)
		{
		}
	}
}
