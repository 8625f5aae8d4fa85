/*
 * Base class for the 3D drawables: it holds a device, a material, a lighting flag and a list of
 * child objects. Setting AffectedByLight copies the flag down through the whole child tree. Draw
 * applies a material to the stored device, then recursively draws each child with the same
 * lighting-pass flag. The color properties convert between System.Drawing.Color bytes and Color4
 * channels from 0 to 1.
 */
using System.Collections;

using SharpDX;
using SharpDX.Direct3D9;

namespace RaltaLia.Windows.GuiComponents._3D
{
	public class LV3dObject
	{
		#region Members
		
		protected bool mAffectedByLight = true;
		/// <summary>
		/// Child objects; only entries that are LV3dObject get the light flag or are drawn, and
		/// other entries are skipped.
		/// </summary>
		protected ArrayList m3dObjectList = null;
		protected Material mMat;
		protected bool mMaterialEnabled = false;
		protected Device mDevice;
		/// <summary>
		/// A default-constructed material shared by every instance, used whenever MaterialEnabled
		/// is false.
		/// </summary>
		static private Material defaultMat;
		
		#endregion
		#region Builders and
		static LV3dObject()
		{
			defaultMat = new Material();
		}
		
		public LV3dObject( Device aDevice )
		{
			m3dObjectList = new ArrayList();
			mMat = new Material();
			mDevice = aDevice;
		}
		public LV3dObject( Device aDevice, Material aMaterial )
		{
			m3dObjectList = new ArrayList();
			mDevice = aDevice;
			mMat = aMaterial;
		}
		#endregion
		#region Properties

		public bool AffectedByLight
		{
			get { return mAffectedByLight; }
			// Each child runs this same setter, so the flag reaches every nested level, such as an
			// arrow's tip cylinder.
			set {
				mAffectedByLight = value;
				// Update affectedby light in inner objects
				for ( int i = 0; i < m3dObjectList.Count; i++ )
				{
					if ( m3dObjectList[i] is LV3dObject )
						( ( LV3dObject )m3dObjectList[i] ).AffectedByLight = mAffectedByLight;
				}
			}
		}
		public bool MaterialEnabled
		{
			get { return mMaterialEnabled; }
			set { mMaterialEnabled = value; }
		}
		public System.Drawing.Color Ambient
		{
			// The getter truncates the scaled channel, so 0.5 becomes 127.
			get { return System.Drawing.Color.FromArgb( ( int )( mMat.Ambient.Alpha * 255 ), ( int )( mMat.Ambient.Red * 255 ), ( int )( mMat.Ambient.Green * 255 ), ( int )( mMat.Ambient.Blue * 255 ) ); }
			// Color bytes 0-255 are scaled to the 0-1 channels of Color4 and back, so a set then
			// get round-trips, e.g. R=200 stays 200.
			set { mMat.Ambient = new Color4( value.R / 255f, value.G / 255f, value.B / 255f, value.A / 255f ); }
		}
		public System.Drawing.Color Diffuse
		{
			get { return System.Drawing.Color.FromArgb( ( int )( mMat.Diffuse.Alpha * 255 ), ( int )( mMat.Diffuse.Red * 255 ), ( int )( mMat.Diffuse.Green * 255 ), ( int )( mMat.Diffuse.Blue * 255 ) ); }
			set { mMat.Diffuse = new Color4( value.R / 255f, value.G / 255f, value.B / 255f, value.A / 255f ); }
		}
		public System.Drawing.Color Specular
		{
			get { return System.Drawing.Color.FromArgb( ( int )( mMat.Specular.Alpha * 255 ), ( int )( mMat.Specular.Red * 255 ), ( int )( mMat.Specular.Green * 255 ), ( int )( mMat.Specular.Blue * 255 ) ); }
			set { mMat.Specular = new Color4( value.R / 255f, value.G / 255f, value.B / 255f, value.A / 255f ); }
		}
		public float SpecularSharpness
		{
			get { return mMat.Power; }
			set { mMat.Power = value; }
		}
		public static Material DefaultMaterial
		{
			get { return defaultMat; }
		}
		#endregion
		#region Drawing Methods
		/// <summary>
		/// aLight selects a pass; derived classes draw their own geometry only when AffectedByLight
		/// equals it.
		/// </summary>
		public virtual void Draw( Device aDevice, bool aLight )
		{
			// For inner objects, they inherit of the mother's object
			// material
			if ( mMaterialEnabled )
				mDevice.Material = mMat;
			else
				mDevice.Material = defaultMat;
			
			// Each child's own Draw sets the device material again before drawing its children.
			for ( int i = 0; i < m3dObjectList.Count; i++ )
			{
				if ( m3dObjectList[i] is LV3dObject )
					( ( LV3dObject )m3dObjectList[i] ).Draw( aDevice, aLight );
			}
		}
		#endregion
	}
}
