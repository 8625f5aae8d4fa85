using System;
using SharpDX.Direct3D11;
using SharpDX.DXGI;
using SharpDX;
using SharpDX.Direct3D;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace RaltaLia.DalreZo
{
	/// <summary>
	/// This class provides a 3D renderer using directX 11
	/// </summary>
	public partial class Renderer3D
	{
		#region Constructor
		public Renderer3D(IntPtr windowsHandle, int clientWidth, int clientHeight)
		{
			width = clientWidth;
			height = clientHeight;
			rotationX = 0;
			rotationY = 0;
			translationZ = -4;
			// Order matters: shaders and targets both need the device, and the viewport must match
			// width and height before the first frame.
			InitDevice(windowsHandle);
			InitShaders();
			InitTarget();
			InitLights();
			d3dDevice.ImmediateContext.Rasterizer.SetViewport(new SharpDX.ViewportF(0, 0, width, height));
			worldConstantBuffer = new SharpDX.Direct3D11.Buffer(d3dDevice, WorldData.SIZE, ResourceUsage.Default, BindFlags.ConstantBuffer, CpuAccessFlags.None, ResourceOptionFlags.None, 0);
			cameraConstantBuffer = new SharpDX.Direct3D11.Buffer(d3dDevice, CameraData.SIZE, ResourceUsage.Default, BindFlags.ConstantBuffer, CpuAccessFlags.None, ResourceOptionFlags.None, 0);
			LightsConstantBuffer = new SharpDX.Direct3D11.Buffer(d3dDevice, LightData.SIZE, ResourceUsage.Default, BindFlags.ConstantBuffer, CpuAccessFlags.None, ResourceOptionFlags.None, 0);
			worldMatrices = new WorldData();
			state = new SharpDX.Direct3D11.RasterizerState(d3dDevice, new RasterizerStateDescription()
			{
				IsMultisampleEnabled = false,
				IsAntialiasedLineEnabled = false,
				CullMode = SharpDX.Direct3D11.CullMode.None,
				FillMode = SharpDX.Direct3D11.FillMode.Solid
			});
			d3dDevice.ImmediateContext.Rasterizer.State = state;
		}

		private void InitLights()
		{
			lights = new LightData();

			lights.ambientColor = new Color4(0.2f, 0.2f, 0.2f, 1.0f);
			//Light 1
			lights.diffuseColor1 = new Color4(0.2f, 0.2f, 0.2f, 0.1f);
			lights.lightPosition1 = new Vector3(-0.85f, -0.85f, -3.0f);
			lights.specularPower1 = 72.0f;
			//Light 2
			lights.diffuseColor2 = new Color4(0.2f, 0.2f, 0.2f, 0.1f);
			// Rotating by -90 degrees about Y moves the light from the front to one side; light 3
			// uses +90 degrees for the opposite side.
			lights.lightPosition2 = Vector3.Transform(new Vector3(-0.85f, 0.80f, -3.0f), Matrix3x3.RotationY(-MathUtil.PiOverTwo));
			lights.specularPower2 = 0;
			//Light 3
			lights.diffuseColor3 = new Color4(0.2f, 0.2f, 0.2f, 0.1f);
			lights.lightPosition3 = Vector3.Transform(new Vector3(-0.85f, 0.80f, -3.0f), Matrix3x3.RotationY(MathUtil.PiOverTwo));
			lights.specularPower3 = 0;
		}

		/// <summary>
		/// Light 3 is left at zero, so the printed scene is lit by the ambient light and two lights
		/// only.
		/// </summary>
		private void InitLightsForPrinting()
		{
			lights = new LightData();

			lights.ambientColor = new Color4(0.2f, 0.2f, 0.2f, 1.0f);
			//Light 1
			lights.diffuseColor1 = new Color4(0.2f, 0.2f, 0.2f, 0.1f);
			lights.lightPosition1 = new Vector3(-0.85f, -0.85f, -3.0f);
			lights.specularPower1 = 72.0f;
			//Light 2
			lights.diffuseColor2 = new Color4(0.2f, 0.2f, 0.2f, 0.1f);
			lights.lightPosition2 = Vector3.Transform(new Vector3(-0.85f, 0.80f, -3.0f), Matrix3x3.RotationY(-MathUtil.PiOverTwo));
			lights.specularPower2 = 0;
		}

		private void InitTarget()
		{
			using (Texture2D backBuffer = swapChain.GetBackBuffer<Texture2D>(0))
				renderTargetView = new RenderTargetView(d3dDevice, backBuffer);

			// Create depth buffer & view
			Texture2D depthBuffer = new Texture2D(d3dDevice, new Texture2DDescription()
			{
				Format = SharpDX.DXGI.Format.D32_Float_S8X24_UInt,
				ArraySize = 1,
				MipLevels = 1,
				Width = width,
				Height = height,
				SampleDescription = new SampleDescription(1, 0),
				Usage = ResourceUsage.Default,
				BindFlags = BindFlags.DepthStencil,
				CpuAccessFlags = CpuAccessFlags.None,
				OptionFlags = ResourceOptionFlags.None
			});

			depthStencilView = new DepthStencilView(d3dDevice, depthBuffer);
			// The view keeps its own reference, so the texture handle can be released here.
			depthBuffer.Dispose();

			// Setup targets and viewport for rendering
			d3dDevice.ImmediateContext.OutputMerger.SetTargets(depthStencilView, renderTargetView);

		}

		private void InitShaders()
		{
			String destinationFolder = (Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments)) + "\\Zallevia Didactic\\LVDam-Ant";
			if(!Directory.Exists(destinationFolder))
            {
				Directory.CreateDirectory(destinationFolder);
            }
			// Compiled shaders are copied from the working folder to a shared documents folder,
			// overwriting older copies, and loaded from there; both files must exist in the
			// working folder.
			File.Copy(Directory.GetCurrentDirectory() + "\\VertexShader.cso", destinationFolder + "\\VertexShader.cso", true);
			File.Copy(Directory.GetCurrentDirectory() + "\\PixelShader.cso", destinationFolder + "\\PixelShader.cso", true);

			byte[] data;
			using (var stream = new FileStream(destinationFolder + "\\VertexShader.cso", FileMode.Open))
			{
				data = new byte[stream.Length];
				stream.Read(data, 0, (int)stream.Length);
				vertexShader = new VertexShader(d3dDevice, data);
				// Layout from VertexShader input signature
				inputLayout = new InputLayout(d3dDevice, data, new[] {
					new InputElement("POSITION", 0, Format.R32G32B32_Float, 0),
					new InputElement("NORMAL", 0, Format.R32G32B32_Float, 0),
					new InputElement("COLOR", 0, Format.R32G32B32A32_Float, 0),
					new InputElement("AFFECTED_BY_LIGHT", 0, Format.R32_Float, 0)
				});
			}
			using (var stream = new FileStream(destinationFolder + "\\PixelShader.cso", FileMode.Open))
			{
				data = new byte[stream.Length];
				stream.Read(data, 0, (int)stream.Length);
				pixelShader = new PixelShader(d3dDevice, data);
			}
		}
		#endregion

		#region Properties
		public SharpDX.Direct3D11.Device GetDevice
		{
			get
			{
				return d3dDevice;
			}
		}

		/// <summary>
		/// Add a new 3D object in the renderer object list.
		/// </summary>
		/// <param name="obj">new 3D object to render</param>
		public void AddObject(SharpDX3DObject obj)
		{
			objectsList.Add(obj);
		}

		/// <summary>
		/// Clear the list of 3D objects to render.
		/// </summary>
		public void ClearObjectsList()
		{
			objectsList.Clear();
		}
		#endregion

		#region Rendering commands
		/// <summary>
		/// Zoom in and out the 3D viewport on mouse wheel event
		/// </summary>
		/// <param name="e">Mouse event arguments (used here to catch wheel Angle)</param>
		/// <param name="minZoom">Zoom Out value</param>
		/// <param name="maxZoom">Zoom In value</param>
		public void OnMouseWheel(System.Windows.Forms.MouseEventArgs e, float minZoom, float maxZoom)
		{
			// A standard wheel notch of 120 moves the camera by 0.24 units.
			float step = e.Delta / 500f;
			if (translationZ + step > minZoom && translationZ + step < maxZoom)
				translationZ += step;

			Draw();
		}

		/// <summary>
		/// Perform rotation on the 3D space
		/// </summary>
		/// <param name="angleX">angle to rotate on X axis</param>
		/// <param name="angleY">angle to rotate on Y axis</param>
		public void PerformRotation(float angleX, float angleY)
		{
			rotationX = angleX;
			rotationY = angleY;
		}

		public System.Drawing.Bitmap GeneratePrint()
		{
			DrawForPrinting();

			// The back buffer is copied into a CPU-readable staging texture because it cannot be
			// mapped directly.
			Texture2D backTexture = new Texture2D(renderTargetView.Resource.NativePointer);
			SharpDX.Direct3D11.Texture2DDescription description = backTexture.Description;
			description.BindFlags = SharpDX.Direct3D11.BindFlags.None;
			description.Usage = SharpDX.Direct3D11.ResourceUsage.Staging;
			description.CpuAccessFlags = SharpDX.Direct3D11.CpuAccessFlags.Read;
			description.SampleDescription = new SampleDescription(1, 0);
			Texture2D texture2D = new Texture2D(d3dDevice, description);

			d3dDevice.ImmediateContext.CopyResource(backTexture, texture2D);
			backTexture.Dispose();
			Surface surface = texture2D.QueryInterface<Surface>();
			texture2D.Dispose();

			DataRectangle dataRectangle = surface.Map(SharpDX.DXGI.MapFlags.Read);
			System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(description.Width, description.Height, dataRectangle.Pitch,
				 System.Drawing.Imaging.PixelFormat.Format32bppArgb, dataRectangle.DataPointer);
			// The bitmap over the mapped memory is copied before Unmap, since its pixel pointer is
			// invalid afterwards.
			System.Drawing.Bitmap copy = new System.Drawing.Bitmap(bitmap);
			bitmap.Dispose();
			surface.Unmap();
			surface.Dispose();
			return copy;
		}

		private void DrawForPrinting()
		{
			// Clearing to white here does not stop a later PreDraw in a frame from clearing to
			// black; the screen lights are put back once the print is drawn.
			d3dDevice.ImmediateContext.ClearRenderTargetView(renderTargetView, Color.White);
			d3dDevice.ImmediateContext.ClearDepthStencilView(depthStencilView,
																	 DepthStencilClearFlags.Depth | DepthStencilClearFlags.Stencil,
																	 1.0f,
																	 0);

			InitLightsForPrinting();
			Draw();
			InitLights();
		}

		/// <summary>
		/// Trigger an object rendering cycle
		/// </summary>
		public void Draw()
		{
			#region World transformation
			// Matrices are transposed because HLSL constant buffers read column-major by default.
			worldMatrices.WorldMat = Matrix.Transpose(Matrix.RotationY(rotationY)
				* Matrix.RotationX(rotationX));
			worldMatrices.ViewMat = Matrix.Transpose(Matrix.LookAtLH(new Vector3(0, 0, translationZ), new Vector3(0, 0, 0), Vector3.UnitY));
			// Near and far planes at 1 and 20 bound what is visible; the camera Z range of -12 to
			// -3 keeps the origin inside them.
			worldMatrices.ProjMat = Matrix.Transpose(Matrix.PerspectiveFovLH(MathUtil.PiOverFour,
							  width / (float)height, 1.0f, 20.0f));
			d3dDevice.ImmediateContext.UpdateSubresource(ref worldMatrices, worldConstantBuffer);
			d3dDevice.ImmediateContext.VertexShader.SetConstantBuffer(0, worldConstantBuffer);
			#endregion
			#region Camera transformation
			d3dDevice.ImmediateContext.UpdateSubresource(ref cameraInfo, cameraConstantBuffer);
			d3dDevice.ImmediateContext.VertexShader.SetConstantBuffer(1, cameraConstantBuffer);
			#endregion
			#region Lights transformations
			d3dDevice.ImmediateContext.UpdateSubresource(ref lights, LightsConstantBuffer);
			d3dDevice.ImmediateContext.PixelShader.SetConstantBuffer(0, LightsConstantBuffer);
			#endregion
			#region Assign Shaders
			d3dDevice.ImmediateContext.InputAssembler.InputLayout = inputLayout;
			d3dDevice.ImmediateContext.VertexShader.Set(vertexShader);
			d3dDevice.ImmediateContext.PixelShader.Set(pixelShader);
			#endregion
			#region Draw objects
			for (int i = 0; i < objectsList.Count; i++)
			{
				objectsList[i].Draw(d3dDevice.ImmediateContext);
			}
			#endregion
		}

		/// <summary>
		/// Dispose all DirectX resources
		/// </summary>
		public void Dispose()
		{
			if (state != null) state.Dispose();
			if (worldConstantBuffer != null) worldConstantBuffer.Dispose();
			if (cameraConstantBuffer != null) cameraConstantBuffer.Dispose();
			if (LightsConstantBuffer != null) LightsConstantBuffer.Dispose();
			if (vertexShader != null) vertexShader.Dispose();
			if (pixelShader != null) pixelShader.Dispose();
			if (inputLayout != null) inputLayout.Dispose();
			if (depthStencilView != null) depthStencilView.Dispose();
			if (renderTargetView != null) renderTargetView.Dispose();
			if (swapChain != null) swapChain.Dispose();
			if (d3dDevice != null) d3dDevice.Dispose();
		}

		/// <summary>
		/// Trigger needed settings before object rendering
		/// </summary>
		public void PreDraw()
		{
			d3dDevice.ImmediateContext.ClearRenderTargetView(renderTargetView, Color.Black);
			d3dDevice.ImmediateContext.ClearDepthStencilView(depthStencilView,
																	 DepthStencilClearFlags.Depth | DepthStencilClearFlags.Stencil,
																	 1.0f,
																	 0);
		}

		/// <summary>
		/// Trigger needed settings after object rendering
		/// </summary>
		public void PostDraw()
		{
			// A sync interval of 1 waits for vertical blank, which caps redraws at the display
			// rate.
			swapChain.Present(1, SharpDX.DXGI.PresentFlags.None);
		}

		public int Width
		{
			get { return width; }
			set { width = value; }
		}

		public int Height
		{
			get { return height; }
			set { height = value; }
		}

		/// <summary>
		/// Resize the 3D viewport to render object well.
		/// </summary>
		public void Resize()
		{
			// The input layout is null until shaders are bound in a first Draw; resizing before
			// that is skipped.
			if (d3dDevice.ImmediateContext.InputAssembler.InputLayout == null)
				return;
			try
			{
				// All references to the back buffer must be released before ResizeBuffers, or the
				// resize fails.
				d3dDevice.ImmediateContext.OutputMerger.SetRenderTargets(null, (RenderTargetView)null);
				renderTargetView.Dispose();
				depthStencilView.Dispose();
				// Zeros keep the buffer count and format and take the new size from the window.
				swapChain.ResizeBuffers(0, 0, 0, Format.Unknown, SwapChainFlags.None);
				InitTarget();
				d3dDevice.ImmediateContext.Rasterizer.SetViewport(0, 0, width, height, 0.0f, 1.0f);
			}
			catch (Exception e)
			{ Trace.WriteLine("Erreur avec le Resize du Renderer3D : " + e.Message); }
		}
		#endregion

		#region Private member
		private SharpDX.Direct3D11.Device d3dDevice;                                //< DirectX11 device
		private SwapChain swapChain;                                                //< DirectX11 swapchain
		private RenderTargetView renderTargetView;                                  //< DirectX11 rendertarget
		private DepthStencilView depthStencilView;                                  //< DirectX11 depth buffer
		private VertexShader vertexShader;                                          //< vertex shader object
		private PixelShader pixelShader;                                            //< pixel shader object
		private InputLayout inputLayout;                                            //< vertex attributes definition for shaders
		private int width;                                                          //< 3D viewport width
		private int height;                                                         //< 3D viewport height
		private SharpDX.Direct3D11.Buffer worldConstantBuffer;                                   //< world constant buffer ID (used by vertex shader)
		private SharpDX.Direct3D11.Buffer cameraConstantBuffer;                                  //< camera constant buffer ID (used by vertex shader)
		private SharpDX.Direct3D11.Buffer LightsConstantBuffer;                                  //< lights constant buffer ID (used by pixel shader)
		private float rotationX;                                                    //< rotation angle on x axis
		private float rotationY;                                                    //< rotation angle on y axis
		private float translationZ;                                                 //< translation on z axis
		private WorldData worldMatrices;                                            //< needed matrices for world transformation
		private CameraData cameraInfo;                                              //< needed matrices for view transformation
		private LightData lights;                                                   //< needed matrices for scene lights transformation
		private SharpDX.Direct3D11.RasterizerState state;                                        //< rasterizer state used to enabled / disable culling
		private List<SharpDX3DObject> objectsList = new List<SharpDX3DObject>();    //< list of objects to render
		#endregion
	}
}
