namespace RaltaLia.LVDamAnt.Acq.Data
{
	/// <summary>
	/// Summary description for NAMESPACE.
	/// </summary>
	public class NAMESPACE
	{
		public NAMESPACE()
		{
		}
	}
}
