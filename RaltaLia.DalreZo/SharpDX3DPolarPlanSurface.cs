using SharpDX;
using SharpDX.Direct3D;
using SharpDX.Direct3D11;
using RaltaLia.Windows.GuiComponents._3D;

namespace RaltaLia.DalreZo
{
	/// <summary>
	/// This class provides a flat surface in one plane whose radius at each angle comes from a
	/// circular table, at the points of LV3dPolarPlanSurface: a fan of triangles from the centre and
	/// a border line around it.
	/// </summary>
	public class SharpDX3DPolarPlanSurface : SharpDX3DObject
	{
		#region Constructor
		public SharpDX3DPolarPlanSurface(Device device, Color c, Color borderColor, SharpDX3DPlan plan, LVCircularTable table, bool affectedByLight) : base(device, PrimitiveTopology.TriangleList, affectedByLight)
		{
			color = c;
			this.borderColor = borderColor;
			geometry.Plan = (LV3dPlan)plan;
			border = new SharpDX3DObject(device, PrimitiveTopology.LineStrip, affectedByLight);
			childObjects.Add(border);
			Table = table;
		}
		#endregion

		#region Properties and public methods
		/// <summary>
		/// The table also sets the angle and the number of steps, one per value.
		/// </summary>
		public LVCircularTable Table
		{
			set
			{
				table = value;
				geometry.Table = value;
				CreateVertices();
			}
		}

		/// <summary>
		/// Gives the surface and its border the colour.
		/// </summary>
		public void changeColor(System.Drawing.Color c)
		{
			color = borderColor = new Color(c.R, c.G, c.B, c.A);
			CreateVertices();
		}
		#endregion

		#region Private methods
		private void CreateVertices()
		{
			int count = (int)geometry.ThetaResolution;
			float step = geometry.ThetaAngle / geometry.ThetaResolution;
			Vector3 normal = Vector3.Normalize(Vector3.Cross(geometry.GetPointFromPolar(1, 0), geometry.GetPointFromPolar(1, 90)));

			vertexList.Clear();
			indexList.Clear();
			border.vertexList.Clear();
			vertexList.Add(new SharpDX3DVertex(Vector3.Zero, normal, color, affectedByLight));
			for (int k = 0; k < count; k++)
			{
				Vector3 point = geometry.GetPointFromPolar(table[k * step], k * step);
				vertexList.Add(new SharpDX3DVertex(point, normal, color, affectedByLight));
				border.vertexList.Add(new SharpDX3DVertex(point, normal, borderColor, affectedByLight));
				indexList.AddRange(new int[] { 0, k + 1, (k + 1) % count + 1 });
			}
			border.vertexList.Add(border.vertexList[0]);
			UpdateVertexBuffer(device);
			border.UpdateVertexBuffer(device);
		}
		#endregion

		#region Private members
		private LV3dPolarPlanSurface geometry = new LV3dPolarPlanSurface(null);  //< plane, angle, resolution and points of the surface
		private LVCircularTable table;                                           //< radius at each angle
		private Color color;                                                     //< surface colour
		private Color borderColor;                                               //< border colour
		private SharpDX3DObject border;                                          //< line around the surface
		#endregion
	}
}
