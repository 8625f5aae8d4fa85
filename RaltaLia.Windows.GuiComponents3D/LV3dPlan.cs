/*
 * Names the three coordinate planes, each by its two axes.
 */
namespace RaltaLia.Windows.GuiComponents._3D
{
    public enum LV3dPlan
    {
        XY = 0,
        /// <summary>
        /// XZ is 2 and YZ is 1, so integer casts follow these values.
        /// </summary>
        XZ = 2,
        YZ = 1
    }
}
