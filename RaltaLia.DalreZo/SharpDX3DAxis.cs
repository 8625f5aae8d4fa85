using SharpDX;
using SharpDX.Direct3D;
using SharpDX.Direct3D11;

namespace RaltaLia.DalreZo
{
	/// <summary>
	/// This class provides the three axes, as arrows from the origin along X, Y and Z, to render in the
	/// 3D viewport.
	/// </summary>
	public class SharpDX3DAxis : SharpDX3DObject
	{
		#region Constructor
		public SharpDX3DAxis(Device device, float length, Color xColor, Color yColor, Color zColor, Matrix Transformation, bool affectedByLight) : base(device, PrimitiveTopology.TriangleList, affectedByLight)
		{
			// The arrows run along Z: turning about Y brings Z onto X, turning back about X brings it
			// onto Y.
			childObjects.Add(new SharpDX3DArrow(device, length, xColor, Matrix.RotationY(MathUtil.PiOverTwo) * Transformation, affectedByLight));
			childObjects.Add(new SharpDX3DArrow(device, length, yColor, Matrix.RotationX(-MathUtil.PiOverTwo) * Transformation, affectedByLight));
			childObjects.Add(new SharpDX3DArrow(device, length, zColor, Transformation, affectedByLight));
		}
		#endregion
	}
}
