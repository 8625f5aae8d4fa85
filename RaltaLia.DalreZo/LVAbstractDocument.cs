/*
 * Hosts a Direct3D 11 viewport in a dockable document window and turns mouse and keyboard input
 * into view changes. The structs mirror the shader constant buffers and the 2D text entries that
 * the renderers use. On Load a Renderer3D is built and a subclass creates its objects on that
 * device. Paint, Resize, wheel and drag events then call Draw, which clears, renders and presents
 * in that order. Drag angles are kept here and passed to the renderer before each drag redraw,
 * while the renderer keeps and clamps the wheel zoom itself.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing;
using SharpDX.Direct3D11;
using SharpDX.Direct3D;
using SharpDX.DXGI;
using SharpDX;

namespace RaltaLia.DalreZo
{
	#region Constant and data structure for VS shader
	/// <summary>
	/// Camera data available in vertex shader
	/// </summary>
	public struct CameraData 
	{
		public Vector3 CameraPos;
		/// <summary>
		/// Pads the struct so that SIZE is 12 + 4 = 16 bytes, a multiple of 16 as Direct3D 11
		/// requires for a constant buffer size.
		/// </summary>
		public float Padding;

		public static int SIZE = Utilities.SizeOf<Vector3>() +
			Utilities.SizeOf<float>();
	}

	/// <summary>
	/// Lights details available in pixel shader
	/// </summary>
	public struct LightData 
	{
		public Color4 ambientColor;
		public Color4 diffuseColor1;
		public Vector3 lightPosition1;
		public float specularPower1;
		public Color4 diffuseColor2;
		public Vector3 lightPosition2;
		public float specularPower2;
		public Color4 diffuseColor3;
		public Vector3 lightPosition3;
		public float specularPower3;

		/// <summary>
		/// Each Vector3 position and its float power fill one 16-byte register, so SIZE is 16 + 3 ×
		/// (16 + 12 + 4) = 112 bytes; the field order must match the pixel shader's buffer layout.
		/// </summary>
		public static int SIZE = Utilities.SizeOf<Color4>() +
			//light 1
			Utilities.SizeOf<Color4>() + Utilities.SizeOf<Vector3>() + Utilities.SizeOf<float>() +
			//light 2
			Utilities.SizeOf<Color4>() + Utilities.SizeOf<Vector3>() + Utilities.SizeOf<float>() +
			//light 3
			Utilities.SizeOf<Color4>() + Utilities.SizeOf<Vector3>() + Utilities.SizeOf<float>();
	}
	#endregion

	#region Structure for 2d text in viewport
	/// <summary>
	/// Contains data about text we want to render in the 3d viewport
	/// </summary>
	public struct CustomText
	{
		public string Text;
		public SharpDX.Color Color;
		public SharpDX.RectangleF Location;
		public SharpDX.DirectWrite.TextFormat Format;

		public CustomText(String text, Color4 color, SharpDX.RectangleF location, SharpDX.DirectWrite.TextFormat format)
		{
			Text = text;
			Color = (SharpDX.Color)color;
			Location = location;
			Format = format;
		}
	}
	#endregion

	/// <summary>
	/// Class which contains the 3D viewport
	/// </summary>
	public class LV3dDocument : Windows.GuiComponents.LVDocument
	{
		#region Constructor
		/// <summary>
		/// Cursors are loaded from resources embedded beside this type; the 3D device is created
		/// later, on Load, not here.
		/// </summary>
		public LV3dDocument()
		{
			InitializeComponent();

			// custom cursors
			mCursor = new Cursor(typeof(LV3dDocument), "Resources.Cursor3DNav.cur");
			mCursorV = new Cursor(typeof(LV3dDocument), "Resources.Cursor3DNavV.cur");
			mCursorH = new Cursor(typeof(LV3dDocument), "Resources.Cursor3DNavH.cur");
			this.Cursor = mCursor;

			m3dObjects = new ArrayList();
		}
		#endregion

		#region Events management
		void OnDockStateChanged(object sender, EventArgs e)
		{
			UpdateRenderer();
		}

		/// <summary>
		/// Function to call when you need to recreate the 3D renderer
		/// </summary>
		public void UpdateRenderer()
		{
			// The old device is disposed before a new one is made, so every buffer a subclass
			// built on it is invalid; OnCreateObjects is called with the new device so those
			// buffers can be rebuilt.
			if (renderer3d != null)
				renderer3d.Dispose();
			// Only a filled dock sizes the back buffer to the client area; any other dock state
			// gets a fixed 1292 × 1036 buffer.
			if (this.Dock == DockStyle.Fill)
				renderer3d = new Renderer3D(this.Handle, this.ClientSize.Width, this.ClientSize.Height);
			else
				renderer3d = new Renderer3D(this.Handle, 1292, 1036);
			OnCreateObjects(renderer3d.GetDevice, new EventArgs());
			UpdateRendererObjectsList();
		}

		/// <summary>
		/// Function to call when the renderer is asked for redraw itself
		/// </summary>
		public void Draw()
		{
			// Clearing, drawing and presenting must run in this order; any exception is swallowed
			// and that frame is skipped.
			try
			{
				BeforeRender();
				Render();
				AfterRender();
			}
			catch (Exception)
			{
			}
		}
		#endregion

		#region Properties
		public ArrayList Objects3D
		{
			get
			{
				return m3dObjects;
			}
			set
			{
				m3dObjects = value;
			}
		}

		/// <summary>
		/// Radians of rotation per pixel of drag; with the default 0.01, a 50-pixel drag turns the
		/// view by 0.5.
		/// </summary>
		public float PanSensitivity
		{
			get
			{
				return mSensibility;
			}
			set
			{
				mSensibility = value;
			}
		}

		/// <summary>
		/// Nothing ties MaxZoom to MinZoom; the key clamps in OnKeyUp need MaxZoom above MinZoom,
		/// otherwise the second clamp wins and the value ends at MinZoom.
		/// </summary>
		public float MaxZoom
		{
			get
			{
				return mMaxZoom;
			}
			set
			{
				mMaxZoom = value;
			}
		}

		public float MinZoom
		{
			get
			{
				return mMinZoom;
			}
			set
			{
				mMinZoom = value;
			}
		}
		#endregion

		#region Private and Protected members
		protected Renderer3D renderer3d;
		protected Cursor mCursor;
		protected Cursor mCursorV;
		protected Cursor mCursorH;
		protected bool mCtrlDown;
		protected bool mShiftDown;
		protected ArrayList m3dObjects;
		protected float mXRotateAngle;
		protected float mYRotateAngle;

		protected bool mMouseDown;
		/// <summary>
		/// Z values are negative camera distances, so the larger MaxZoom (-3) is the nearest
		/// allowed and MinZoom (-12) the farthest.
		/// </summary>
		protected float mMaxZoom = -3.0f;
		protected float mMinZoom = -12.0f;
		protected float mZTranslate = -1.5f;

		protected System.Drawing.Point mLastCursorPos = new System.Drawing.Point(0, 0);
		protected float mSensibility = 0.01f;
		#endregion

		#region Virtual methods to implement on the relevant child class
		/// <summary>
		/// Function to call to delete vertex buffers
		/// </summary>
		public virtual void DeleteVertexBuffers()
		{
		}

		/// <summary>
		/// Function to call to create vertex buffers
		/// </summary>
		public virtual void CreateVertexBuffers()
		{
		}
		#endregion

		protected override void OnKeyUp(KeyEventArgs e)
		{
			// Alt cancels both modifiers, so Ctrl+Alt or Shift+Alt shows the plain cursor and
			// frees both drag axes; Ctrl takes precedence over Shift for the cursor.
			mCtrlDown = e.Control && !e.Alt;
			mShiftDown = e.Shift && !e.Alt;
			if (mCtrlDown)
				this.Cursor = mCursorH;
			else if (mShiftDown)
				this.Cursor = mCursorV;
			else
				this.Cursor = mCursor;
			// KeyData includes modifiers, so Ctrl+Up or Shift+PageUp matches no case and changes
			// nothing.
			switch (e.KeyData)
			{
				case Keys.Up:
					// Arrow keys step the stored angles by 0.2 radians, but the renderer only
					// receives them through PerformRotation on the next mouse drag.
					mXRotateAngle += 0.2f;
					break;
				case Keys.Down:
					mXRotateAngle -= 0.2f;
					break;
				case Keys.Left:
					mYRotateAngle += 0.2f;
					break;
				case Keys.Right:
					mYRotateAngle -= 0.2f;
					break;
				case Keys.PageUp:
					// PageUp moves the camera 0.5 farther; from -11.8 it would reach -12.3 and is
					// clamped to -12.
					mZTranslate -= 0.5f;
					// Values nearer than mMaxZoom are pulled back to it and values farther than
					// mMinZoom up to it; with the defaults the result stays between -12 and -3.
					if (mZTranslate > mMaxZoom)
						mZTranslate = mMaxZoom;
					if (mZTranslate < mMinZoom)
						mZTranslate = mMinZoom;
					break;
				case Keys.PageDown:
					// PageDown moves 0.5 nearer; from -3.0 it reaches -2.5 and is clamped back to
					// -3.
					mZTranslate += 0.5f;
					if (mZTranslate > mMaxZoom)
						mZTranslate = mMaxZoom;
					if (mZTranslate < mMinZoom)
						mZTranslate = mMinZoom;
					break;
			}
			base.OnKeyUp(e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			mCtrlDown = e.Control && !e.Alt;
			mShiftDown = e.Shift && !e.Alt;

			if (mCtrlDown)
				this.Cursor = mCursorH;
			else if (mShiftDown)
				this.Cursor = mCursorV;
			else
				this.Cursor = mCursor;
			base.OnKeyDown(e);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			// Taking focus lets the key handlers track Ctrl and Shift afterwards.
			this.Focus();
			if (renderer3d != null)
				renderer3d.OnMouseWheel(e, mMinZoom, mMaxZoom);
			base.OnMouseWheel(e);
			// The renderer has already drawn without clearing or presenting; this full cycle shows
			// the new zoom.
			Draw();
		}

		#region DirectX management
		/// <summary>
		/// Virtual function to trigger when renderer has generated its 3D objects
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">arguments</param>
		protected virtual void OnCreateObjects(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Function to call to perform object rendering
		/// </summary>
		protected virtual void Render()
		{
			// Subclasses can refresh the renderer's object list here before each frame.
			UpdateRendererObjectsList();
			renderer3d.Draw();
		}

		protected virtual void UpdateRendererObjectsList()
		{
		}

		private Boolean InitializeGraphics()
		{
			try
			{
				// On device failure renderer3d stays null; later Draw calls then fail and are
				// swallowed, and the wheel and drags turn nothing.
				renderer3d = new Renderer3D(this.Handle, this.ClientSize.Width, this.ClientSize.Height);
				OnCreateObjects(renderer3d.GetDevice, new EventArgs());
				UpdateRendererObjectsList();
				return true;
			}
			catch (SharpDX.SharpDXException)
			{
				Console.WriteLine("Error creating the device.");
				return false;
			}
		}

		private void BeforeRender()
		{
			renderer3d.PreDraw();
		}

		private void AfterRender()
		{
			renderer3d.PostDraw();
		}
		#endregion

		private void OnPaint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Draw();
		}

		private void OnLoad(object sender, EventArgs e)
		{
			InitializeGraphics();
		}

		#region Mouse and Keyboard management
		private void OnMouseDown(object sender, MouseEventArgs e)
		{
			
            // Only the left button starts a drag; the window takes focus so later key events reach
            // it.
            this.Focus();
            if (e.Button == MouseButtons.Left)
                mMouseDown = true;
		}

		private void OnMouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
				mMouseDown = false;
		}

		protected virtual void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (mMouseDown)
			{
				// Ctrl locks horizontal motion and Shift locks vertical motion, and with both held
				// neither angle changes; dragging 50 pixels right at 0.01 subtracts 0.5 from the Y
				// angle.
				if (!mCtrlDown)
					mYRotateAngle -= (e.X - mLastCursorPos.X) * mSensibility;
				if (!mShiftDown)
					mXRotateAngle -= (e.Y - mLastCursorPos.Y)*mSensibility;
				if (renderer3d != null)
					renderer3d.PerformRotation(mXRotateAngle, mYRotateAngle);
				Draw();
			}
			// The position is tracked on every move, not only while dragging, so a new drag
			// measures from where the cursor was just before the press.
			mLastCursorPos.X = e.X;
			mLastCursorPos.Y = e.Y;
		}
		#endregion

		#region Components declaration
		/// <summary>
		/// Function to intialize all widgets
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// LV3dDocument
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.Black;
			this.ClientSize = new System.Drawing.Size(2755, 1092);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ForeColor = System.Drawing.Color.White;
			this.MinimumSize = new System.Drawing.Size(1, 1);
			this.Name = "LV3dDocument";
			this.mHelpProvider.SetShowHelp(this, true);
			this.DockStateChanged += new System.EventHandler(this.OnDockStateChanged);
			this.Load += new System.EventHandler(this.OnLoad);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
			this.Resize += new EventHandler(OnResize);
			this.ResumeLayout(false);
		}

		private void OnResize(object sender, EventArgs e)
		{
			// Zero sizes are raised to 1 so that the renderer never builds a zero-sized depth
			// buffer or divides by a zero height for the aspect ratio.
			if (this.Width == 0)
				this.Width = 1;
			if (this.Height == 0)
				this.Height = 1;
			// The renderer takes the control's outer Width and Height, not the ClientSize it was
			// created with; a hidden window keeps its old buffers.
			if (renderer3d != null && this.Visible)
			{
				renderer3d.Width = this.Width;
				renderer3d.Height = this.Height;
				renderer3d.Resize();
			}
			Draw();
		}

		private void SetupLights()
		{
		}

		private void DisableLights()
		{
		}

		#endregion
	}
}
