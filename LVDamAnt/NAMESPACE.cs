namespace RaltaLia.LVDamAnt
{
	/// <summary>
	/// Summary description for NAMESPACE.
	/// </summary>
	public class NAMESPACE
	{
		/// <summary>
		/// The class has no members beyond this empty constructor.
		/// </summary>
		public NAMESPACE()
		{
		}
	}
}
