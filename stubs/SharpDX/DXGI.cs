// Stand-in for SharpDX.DXGI (DXGI does not run here): a swap chain whose buffers have the window's size
// and are never shown; a mapped surface is a blank image of that size.
using System;
using System.Runtime.InteropServices;
using SharpDX.Direct3D11;

namespace SharpDX.DXGI
{
	public enum Format { Unknown = 0, R32G32B32A32_Float = 2, R32G32B32_Float = 6, D32_Float_S8X24_UInt = 20, R32_Float = 41, R32_UInt = 42, B8G8R8A8_UNorm = 87 }
	[Flags] public enum Usage { RenderTargetOutput = 32 }
	public enum SwapEffect { Discard = 0 }
	[Flags] public enum PresentFlags { None = 0 }
	[Flags] public enum SwapChainFlags { None = 0 }
	[Flags] public enum MapFlags { Read = 1 }

	public struct SampleDescription
	{
		public int Count;
		public int Quality;

		public SampleDescription(int count, int quality)
		{
			Count = count;
			Quality = quality;
		}
	}

	public struct Rational
	{
		public int Numerator;
		public int Denominator;

		public Rational(int numerator, int denominator)
		{
			Numerator = numerator;
			Denominator = denominator;
		}
	}

	public struct ModeDescription
	{
		public int Width;
		public int Height;
		public Rational RefreshRate;
		public Format Format;

		public ModeDescription(int width, int height, Rational refreshRate, Format format)
		{
			Width = width;
			Height = height;
			RefreshRate = refreshRate;
			Format = format;
		}
	}

	public struct SwapChainDescription
	{
		public ModeDescription ModeDescription;
		public SampleDescription SampleDescription;
		public Usage Usage;
		public int BufferCount;
		public IntPtr OutputHandle;
		public bool IsWindowed;
		public SwapEffect SwapEffect;
	}

	public class SwapChain : IDisposable
	{
		private Device mDevice;
		private SwapChainDescription mDescription;

		internal SwapChain(Device device, SwapChainDescription description)
		{
			mDevice = device;
			mDescription = description;
		}

		/// <summary>The back buffer as a Texture2D or a Surface.</summary>
		public T GetBackBuffer<T>(int index) where T : class
		{
			// Each call makes a new blank texture from the stored description. In SharpDX the
			// result wraps the chain's own back buffer instead.
			Texture2D buffer = new Texture2D(mDevice, new Texture2DDescription()
			{
				Width = mDescription.ModeDescription.Width,
				Height = mDescription.ModeDescription.Height,
				MipLevels = 1,
				ArraySize = 1,
				Format = mDescription.ModeDescription.Format,
				SampleDescription = mDescription.SampleDescription,
				BindFlags = BindFlags.None
			});
			return buffer as T ?? buffer.QueryInterface<T>();
		}

		/// <summary>
		/// This does nothing here, whereas SharpDX presents the back buffer to the window.
		/// </summary>
		public void Present(int syncInterval, PresentFlags flags)
		{
		}

		/// <summary>Zero width and height take the window's client size.</summary>
		public void ResizeBuffers(int bufferCount, int width, int height, Format newFormat, SwapChainFlags flags)
		{
			// bufferCount and newFormat are ignored here. DXGI applies a new format unless it is
			// Unknown, and a new buffer count unless it is zero.
			System.Windows.Forms.Control window = System.Windows.Forms.Control.FromHandle(mDescription.OutputHandle);
			if (width == 0 && window != null)
				width = window.ClientSize.Width;
			if (height == 0 && window != null)
				height = window.ClientSize.Height;
			if (width != 0)
				mDescription.ModeDescription.Width = width;
			if (height != 0)
				mDescription.ModeDescription.Height = height;
		}

		public void Dispose()
		{
		}
	}

	public class Surface : IDisposable
	{
		private int mWidth;
		private int mHeight;
		private IntPtr mData;

		internal Surface(int width, int height)
		{
			mWidth = width;
			mHeight = height;
		}

		/// <summary>Blank 32-bit pixels of the surface's size.</summary>
		public DataRectangle Map(MapFlags flags)
		{
			int size = mWidth * mHeight * 4;
			mData = Marshal.AllocHGlobal(size);
			Utilities.ClearMemory(mData, 0, size);
			return new DataRectangle(mData, mWidth * 4);
		}

		public void Unmap()
		{
			Marshal.FreeHGlobal(mData);
			mData = IntPtr.Zero;
		}

		public void Dispose()
		{
		}
	}
}
