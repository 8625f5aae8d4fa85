using System;
using SharpDX;
using SharpDX.Direct3D;
using SharpDX.Direct3D11;
using SharpDX.DXGI;

namespace RaltaLia.DalreZo
{
	public partial class Renderer3D
	{
		/// <summary>
		/// Creates the device and its swap chain on the window, in the BGRA format that Renderer2D
		/// draws into.
		/// </summary>
		private void InitDevice(IntPtr windowsHandle)
		{
			SwapChainDescription description = new SwapChainDescription()
			{
				BufferCount = 1,
				ModeDescription = new ModeDescription(width, height, new Rational(60, 1), Format.B8G8R8A8_UNorm),
				IsWindowed = true,
				OutputHandle = windowsHandle,
				SampleDescription = new SampleDescription(1, 0),
				SwapEffect = SwapEffect.Discard,
				Usage = Usage.RenderTargetOutput
			};
			SharpDX.Direct3D11.Device.CreateWithSwapChain(DriverType.Hardware, DeviceCreationFlags.BgraSupport, description, out d3dDevice, out swapChain);
		}
	}

	/// <summary>
	/// World, view and projection matrices of the vertex shader's first constant buffer
	/// </summary>
	public struct WorldData
	{
		public Matrix WorldMat;
		public Matrix ViewMat;
		public Matrix ProjMat;

		public static int SIZE = 3 * Utilities.SizeOf<Matrix>();
	}
}
