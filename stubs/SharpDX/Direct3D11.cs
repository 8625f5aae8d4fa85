// Stand-in for SharpDX.Direct3D11 (Direct3D 11 does not run here): the device takes buffers, shaders,
// states and draw calls and renders nothing.
using System;
using System.Runtime.InteropServices;
using SharpDX.Direct3D;
using SharpDX.DXGI;

namespace SharpDX.Direct3D11
{
	public enum ResourceUsage { Default = 0, Staging = 3 }
	[Flags] public enum BindFlags { None = 0, VertexBuffer = 1, IndexBuffer = 2, ConstantBuffer = 4, DepthStencil = 64 }
	[Flags] public enum CpuAccessFlags { None = 0, Read = 0x20000 }
	[Flags] public enum ResourceOptionFlags { None = 0 }
	[Flags] public enum DepthStencilClearFlags { Depth = 1, Stencil = 2 }
	[Flags] public enum DeviceCreationFlags { None = 0, BgraSupport = 32 }
	public enum CullMode { None = 1 }
	public enum FillMode { Wireframe = 2, Solid = 3 }

	public struct RasterizerStateDescription
	{
		public FillMode FillMode;
		public CullMode CullMode;
		public bool IsMultisampleEnabled;
		public bool IsAntialiasedLineEnabled;
	}

	public struct Texture2DDescription
	{
		public int Width;
		public int Height;
		public int MipLevels;
		public int ArraySize;
		public Format Format;
		public SampleDescription SampleDescription;
		public ResourceUsage Usage;
		public BindFlags BindFlags;
		public CpuAccessFlags CpuAccessFlags;
		public ResourceOptionFlags OptionFlags;
	}

	public struct InputElement
	{
		public string SemanticName;
		public int SemanticIndex;
		public Format Format;
		public int Slot;

		public InputElement(string name, int index, Format format, int slot)
		{
			SemanticName = name;
			SemanticIndex = index;
			Format = format;
			Slot = slot;
		}
	}

	public struct VertexBufferBinding
	{
		public Buffer Buffer;
		public int Stride;
		public int Offset;

		public VertexBufferBinding(Buffer buffer, int stride, int offset)
		{
			Buffer = buffer;
			Stride = stride;
			Offset = offset;
		}
	}

	/// <summary>Any object made by the device.</summary>
	public class DeviceChild : IDisposable
	{
		public void Dispose()
		{
		}
	}

	public class Resource : DeviceChild
	{
		private IntPtr mPointer;

		/// <summary>A handle to this object, which Texture2D(IntPtr) resolves.</summary>
		public IntPtr NativePointer
		{
			get
			{
				// Here the pointer is a weak GCHandle to this managed object, not a COM pointer as
				// in SharpDX. A weak handle does not keep the object alive, so Texture2D(IntPtr)
				// needs the source texture to still exist.
				if (mPointer == IntPtr.Zero)
					mPointer = GCHandle.ToIntPtr(GCHandle.Alloc(this, GCHandleType.Weak));
				return mPointer;
			}
		}
	}

	public class Buffer : Resource
	{
		public Buffer(Device device, int sizeInBytes, ResourceUsage usage, BindFlags bindFlags, CpuAccessFlags accessFlags, ResourceOptionFlags optionFlags, int structureByteStride)
		{
		}

		public static Buffer Create<T>(Device device, BindFlags bindFlags, T[] data) where T : struct
		{
			// data is only measured here, whereas SharpDX uploads it into the new buffer.
			return new Buffer(device, Utilities.SizeOf<T>() * data.Length, ResourceUsage.Default, bindFlags, CpuAccessFlags.None, ResourceOptionFlags.None, 0);
		}
	}

	public class Texture2D : Resource
	{
		public Texture2D(Device device, Texture2DDescription description)
		{
			Description = description;
		}

		/// <summary>
		/// This builds a new texture with the source's description and no device, whereas SharpDX
		/// wraps the same native object.
		/// </summary>
		public Texture2D(IntPtr nativePtr) : this(null, ((Texture2D)GCHandle.FromIntPtr(nativePtr).Target).Description)
		{
		}

		public Texture2DDescription Description { get; private set; }

		public T QueryInterface<T>() where T : class
		{
			// Any T other than Surface gives null here. SharpDX throws when the interface is not
			// supported.
			return new Surface(Description.Width, Description.Height) as T;
		}
	}

	public class RenderTargetView : DeviceChild
	{
		public RenderTargetView(Device device, Resource resource)
		{
			Resource = resource;
		}

		public Resource Resource { get; private set; }
	}

	public class DepthStencilView : DeviceChild
	{
		public DepthStencilView(Device device, Resource resource)
		{
		}
	}

	public class VertexShader : DeviceChild
	{
		public VertexShader(Device device, byte[] shaderBytecode)
		{
		}
	}

	public class PixelShader : DeviceChild
	{
		public PixelShader(Device device, byte[] shaderBytecode)
		{
		}
	}

	public class InputLayout : DeviceChild
	{
		public InputLayout(Device device, byte[] shaderBytecode, InputElement[] elements)
		{
		}
	}

	public class RasterizerState : DeviceChild
	{
		public RasterizerState(Device device, RasterizerStateDescription description)
		{
		}
	}

	public class Device : DeviceChild
	{
		private Device()
		{
			ImmediateContext = new DeviceContext();
		}

		public DeviceContext ImmediateContext { get; private set; }

		public static void CreateWithSwapChain(DriverType driverType, DeviceCreationFlags flags, SwapChainDescription swapChainDescription, out Device device, out SwapChain swapChain)
		{
			device = new Device();
			swapChain = new SwapChain(device, swapChainDescription);
		}
	}

	public class DeviceContext
	{
		public RasterizerStage Rasterizer { get; } = new RasterizerStage();
		public OutputMergerStage OutputMerger { get; } = new OutputMergerStage();
		public InputAssemblerStage InputAssembler { get; } = new InputAssemblerStage();
		public VertexShaderStage VertexShader { get; } = new VertexShaderStage();
		public PixelShaderStage PixelShader { get; } = new PixelShaderStage();

		public void ClearRenderTargetView(RenderTargetView view, Color4 color)
		{
		}

		public void ClearDepthStencilView(DepthStencilView view, DepthStencilClearFlags flags, float depth, byte stencil)
		{
		}

		public void UpdateSubresource<T>(ref T data, Resource resource) where T : struct
		{
		}

		public void CopyResource(Resource source, Resource destination)
		{
		}

		public void Draw(int vertexCount, int startVertexLocation)
		{
		}

		public void DrawIndexed(int indexCount, int startIndexLocation, int baseVertexLocation)
		{
		}
	}

	public class RasterizerStage
	{
		public RasterizerState State { get; set; }

		public void SetViewport(ViewportF viewport)
		{
		}

		public void SetViewport(float x, float y, float width, float height, float minZ, float maxZ)
		{
		}
	}

	public class OutputMergerStage
	{
		public void SetTargets(DepthStencilView depthStencilView, RenderTargetView renderTargetView)
		{
		}

		public void SetRenderTargets(DepthStencilView depthStencilView, RenderTargetView renderTargetView)
		{
		}
	}

	public class InputAssemblerStage
	{
		public InputLayout InputLayout { get; set; }
		public PrimitiveTopology PrimitiveTopology { get; set; }

		public void SetVertexBuffers(int slot, VertexBufferBinding binding)
		{
		}

		public void SetIndexBuffer(Buffer indexBuffer, Format format, int offset)
		{
		}
	}

	public class VertexShaderStage
	{
		public void SetConstantBuffer(int slot, Buffer buffer)
		{
		}

		public void Set(VertexShader shader)
		{
		}
	}

	public class PixelShaderStage
	{
		public void SetConstantBuffer(int slot, Buffer buffer)
		{
		}

		public void Set(PixelShader shader)
		{
		}
	}
}
