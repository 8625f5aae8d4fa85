using System.Collections.Generic;
using SharpDX.Direct3D11;
using SharpDX.Direct2D1;
using SharpDX.DirectWrite;
using SharpDX;

namespace RaltaLia.DalreZo
{
	/// <summary>
	/// This class provides a 2d renderer to draw texts
	/// </summary>
	public class Renderer2D
	{
		#region Constructor
		/// <summary>
		/// Create a new 2D renderer linked to a 3D renderer
		/// </summary>
		/// <param name="swapChain">3D renderer swap chain</param>
		public Renderer2D(SharpDX.DXGI.SwapChain swapChain)
		{
			factory2D = new SharpDX.Direct2D1.Factory(SharpDX.Direct2D1.FactoryType.SingleThreaded, DebugLevel.Information);
			directWriteFactory = new SharpDX.DirectWrite.Factory();

			// Direct2D draws straight into the swap chain back buffer, so the chain needs a BGRA
			// format and this renderer must be rebuilt whenever those buffers are resized.
			SharpDX.DXGI.Surface surface = swapChain.GetBackBuffer<SharpDX.DXGI.Surface>(0);
			RenderTargetProperties rtp = new RenderTargetProperties(
				   RenderTargetType.Hardware,
				   new PixelFormat(SharpDX.DXGI.Format.B8G8R8A8_UNorm, AlphaMode.Premultiplied), 96, 96, RenderTargetUsage.None, FeatureLevel.Level_10);
			renderTarget2D = new RenderTarget(factory2D, surface, rtp);
			// The render target keeps its own reference, so the surface handle can be released here.
			surface.Dispose();
		}
		#endregion

		#region Public and protected methods
		/// <summary>
		/// Add a text to the list of texts to render.
		/// </summary>
		/// <param name="text">text object with color and position</param>
		public void AddText(CustomText text)
		{
			textsList.Add(text);
		}

		/// <summary>
		/// Create a new text object that will be displayed by this renderer.
		/// </summary>
		/// <param name="aText">text to be displayed</param>
		/// <param name="aTextColor">text color</param>
		/// <param name="aX">x text position in window</param>
		/// <param name="aY">y text position in window</param>
		/// <returns></returns>
		public CustomText CreateText(string aText, Color4 aTextColor, float aX, float aY, float size)
		{
			// The layout box is sized at 30 units per character and 100 high; RectangleF takes
			// width and height, so the right and bottom also grow with aX and aY.
			return new CustomText(aText, aTextColor, new RectangleF(aX, aY, aX + aText.Length * 30, aY + 100), new SharpDX.DirectWrite.TextFormat(
				directWriteFactory, "Arial", SharpDX.DirectWrite.FontWeight.Bold, SharpDX.DirectWrite.FontStyle.Normal, size));
		}

		/// <summary>
		/// Dispose all texts to be rendered
		/// </summary>
		public void Dispose()
		{
			if (renderTarget2D != null)
				renderTarget2D.Dispose();

			if (factory2D != null)
				factory2D.Dispose();

			if (textsList != null)
			{
				foreach (CustomText text in textsList)
					if (text.Format != null)
						text.Format.Dispose();
				textsList.Clear();
			}

			if (directWriteFactory != null)
				directWriteFactory.Dispose();
		}

		public void Draw()
		{
			// Texts are drawn in the order they were added, on top of whatever the back buffer
			// already holds.
			renderTarget2D.BeginDraw();
			for (int i = 0; i < textsList.Count; i++)
			{
				using (SharpDX.Direct2D1.SolidColorBrush brush = new SharpDX.Direct2D1.SolidColorBrush(renderTarget2D, textsList[i].Color))
					renderTarget2D.DrawText(textsList[i].Text, textsList[i].Format, textsList[i].Location, brush);
			}
			renderTarget2D.EndDraw();
		}
		#endregion

		#region Private members
		private SharpDX.Direct2D1.Factory factory2D;
		private RenderTarget renderTarget2D;
		private SharpDX.DirectWrite.Factory directWriteFactory;
		private List<CustomText> textsList = new List<CustomText>();
		#endregion
	}
}
