using RaltaLia;

namespace RaltaLia.LVDamAnt
{
	/// <summary>
	/// Static access point to the running application; every handler reaches the current module
	/// through it.
	/// </summary>
	public partial class LVDamAnt
    {
	}
}
