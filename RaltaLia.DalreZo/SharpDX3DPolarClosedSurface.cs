using SharpDX;
using SharpDX.Direct3D;
using SharpDX.Direct3D11;
using RaltaLia.Windows.GuiComponents._3D;

namespace RaltaLia.DalreZo
{
	/// <summary>
	/// This class provides a closed surface whose radius at each theta and phi comes from a spheric
	/// table, at the points of LV3dPolarClosedSurface: one vertex per step of theta and phi, joined
	/// as triangles, or as the lines of the grid when wired.
	/// </summary>
	public class SharpDX3DPolarClosedSurface : SharpDX3DObject
	{
		#region Constructor
		/// <summary>
		/// The ambient and specular colours and the specular power are those of Renderer3D's lights,
		/// the same for every object, so they are not kept here.
		/// </summary>
		public SharpDX3DPolarClosedSurface(Device device, Color c, Color ambient, Color specular, float specularPower, LVSphericTable table, bool affectedByLight) : base(device, PrimitiveTopology.TriangleList, affectedByLight)
		{
			color = c;
			this.table = table;
			CreateVertices();
		}
		#endregion

		#region Properties
		public Color Color
		{
			get { return color; }
			set { color = value; CreateVertices(); }
		}

		public FillMode WiredState
		{
			set { wiredState = value; CreateVertices(); }
		}

		/// <summary>
		/// Number of steps of theta over its angle
		/// </summary>
		public float ThetaResolution
		{
			set { geometry.ThetaResolution = value; CreateVertices(); }
		}

		/// <summary>
		/// Number of steps of phi over its angle
		/// </summary>
		public float PhiResolution
		{
			set { geometry.PhiResolution = value; CreateVertices(); }
		}

		public LVSphericTable Table
		{
			set { table = value; CreateVertices(); }
		}
		#endregion

		#region Private methods
		private void CreateVertices()
		{
			int thetaCount = (int)geometry.ThetaResolution;
			int phiCount = (int)geometry.PhiResolution;
			float thetaStep = geometry.ThetaAngle / geometry.ThetaResolution;
			float phiStep = geometry.PhiAngle / geometry.PhiResolution;
			Vector3[,] points = new Vector3[thetaCount, phiCount];
			for (int i = 0; i < thetaCount; i++)
				for (int j = 0; j < phiCount; j++)
					points[i, j] = geometry.GetPointFromPolar(table[i * thetaStep, j * phiStep], i * thetaStep, j * phiStep);

			vertexList.Clear();
			indexList.Clear();
			for (int i = 0; i < thetaCount; i++)
			{
				// The grid closes on itself in both directions.
				int nextI = (i + 1) % thetaCount;
				for (int j = 0; j < phiCount; j++)
				{
					int nextJ = (j + 1) % phiCount;
					Vector3 normal = Vector3.Cross(points[nextI, j] - points[(i + thetaCount - 1) % thetaCount, j],
						points[i, nextJ] - points[i, (j + phiCount - 1) % phiCount]);
					vertexList.Add(new SharpDX3DVertex(points[i, j], Vector3.Normalize(normal), color, affectedByLight));
					if (wiredState == FillMode.Wireframe)
						indexList.AddRange(new int[] { i * phiCount + j, nextI * phiCount + j, i * phiCount + j, i * phiCount + nextJ });
					else
						indexList.AddRange(new int[] { i * phiCount + j, nextI * phiCount + j, i * phiCount + nextJ,
							i * phiCount + nextJ, nextI * phiCount + j, nextI * phiCount + nextJ });
				}
			}
			topology = wiredState == FillMode.Wireframe ? PrimitiveTopology.LineList : PrimitiveTopology.TriangleList;
			UpdateVertexBuffer(device);
		}
		#endregion

		#region Private members
		private LV3dPolarClosedSurface geometry = new LV3dPolarClosedSurface(null);  //< angles, resolutions and points of the surface
		private LVSphericTable table;                                                //< radius at each theta and phi
		private Color color;                                                         //< vertex colour
		private FillMode wiredState = FillMode.Solid;                                //< solid triangles or wired grid
		#endregion
	}
}
