// Stand-in for RaltaLia.SoftwareUpdaterClient.LVSoftwareUpdater, the client of the maker's update
// server, which cannot be had: the check finds no update.
namespace RaltaLia.SoftwareUpdaterClient
{
	public class LVSoftwareUpdater
	{
		/// <summary>
		/// Returns whether a newer version than aVersion of aProductName is available: never.
		/// </summary>
		public static bool CheckForUpdate(bool aShowDialog, string aProductName, string aVersion)
		{
			return false;
		}
	}
}
