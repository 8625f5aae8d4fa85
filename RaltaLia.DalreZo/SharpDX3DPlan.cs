using RaltaLia.Windows.GuiComponents._3D;

namespace RaltaLia.DalreZo
{
	/// <summary>
	/// Plane of a SharpDX3DPolarPlanSurface, valued as the LV3dPlan whose geometry it takes.
	/// </summary>
	public enum SharpDX3DPlan
	{
		PlanXY = (int)LV3dPlan.XY,
		PlanXZ = (int)LV3dPlan.XZ
	}
}
