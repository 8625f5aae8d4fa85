// Stand-in for SharpDX.Direct2D1 and SharpDX.DirectWrite (Direct2D and DirectWrite do not run here):
// a render target that takes texts and draws nothing.
using System;
using SharpDX.DXGI;

namespace SharpDX.Direct2D1
{
	public enum FactoryType { SingleThreaded = 0 }
	public enum DebugLevel { Information = 3 }
	public enum RenderTargetType { Hardware = 2 }
	public enum AlphaMode { Premultiplied = 1 }
	[Flags] public enum RenderTargetUsage { None = 0 }
	public enum FeatureLevel { Level_10 = 0xa000 }

	public struct PixelFormat
	{
		public Format Format;
		public AlphaMode AlphaMode;

		public PixelFormat(Format format, AlphaMode alphaMode)
		{
			Format = format;
			AlphaMode = alphaMode;
		}
	}

	public struct RenderTargetProperties
	{
		public RenderTargetType Type;
		public PixelFormat PixelFormat;
		public float DpiX;
		public float DpiY;
		public RenderTargetUsage Usage;
		public FeatureLevel MinLevel;

		public RenderTargetProperties(RenderTargetType type, PixelFormat pixelFormat, float dpiX, float dpiY, RenderTargetUsage usage, FeatureLevel minLevel)
		{
			Type = type;
			PixelFormat = pixelFormat;
			DpiX = dpiX;
			DpiY = dpiY;
			Usage = usage;
			MinLevel = minLevel;
		}
	}

	public class Factory : IDisposable
	{
		public Factory(FactoryType factoryType, DebugLevel debugLevel)
		{
		}

		public void Dispose()
		{
		}
	}

	public class RenderTarget : IDisposable
	{
		public RenderTarget(Factory factory, Surface surface, RenderTargetProperties properties)
		{
		}

		public void BeginDraw()
		{
		}

		/// <summary>
		/// This draws nothing here, unlike Direct2D, which renders the text into the target between
		/// BeginDraw and EndDraw.
		/// </summary>
		public void DrawText(string text, DirectWrite.TextFormat textFormat, RectangleF layoutRect, SolidColorBrush brush)
		{
		}

		public void EndDraw()
		{
		}

		public void Dispose()
		{
		}
	}

	public class SolidColorBrush : IDisposable
	{
		public SolidColorBrush(RenderTarget renderTarget, Color4 color)
		{
		}

		public void Dispose()
		{
		}
	}
}

namespace SharpDX.DirectWrite
{
	public enum FontWeight { Normal = 400, Bold = 700 }
	public enum FontStyle { Normal = 0 }

	public class Factory : IDisposable
	{
		public void Dispose()
		{
		}
	}

	public class TextFormat : IDisposable
	{
		public TextFormat(Factory factory, string fontFamilyName, FontWeight fontWeight, FontStyle fontStyle, float fontSize)
		{
		}

		public void Dispose()
		{
		}
	}
}
