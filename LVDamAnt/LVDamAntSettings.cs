using System;
using System.Drawing;
using RaltaLia;

namespace RaltaLia.LVDamAnt
{
	/// <summary>
	/// Ids of the cursor settings in the module's table.
	/// </summary>
	public class LVSettingsId
	{
		public const int EnableCursors = 6;
		public const int CursorValue1 = 7;
		public const int CursorValue2 = 8;
	}

	/// <summary>
	/// Ids of the acquisition settings in the module's table.
	/// </summary>
	public enum LVDamAntSettingID
	{
		Speed = 36,
		Searching = 37,
		ComPort = 38,
		PortAddress = 39
	}

	/// <summary>
	/// The application's settings: 0 is the language, a culture name.
	/// </summary>
	public class LVDamAntSettings : LVSettings
	{
		/// <summary>
		/// Id of the attenuator setting (0 to 49 dB) in the module's table.
		/// </summary>
		public const int LVDamAnt_AttenValue = 35;

		public LVDamAntSettings()
		{
			Add(0, "en");
		}
	}

	/// <summary>
	/// The module's settings with their defaults: display modes, data folder, cursors, the colours
	/// of the views, page setup and acquisition.
	/// </summary>
	public class LVDamAntModuleSettings : LVSettings
	{
		public LVDamAntModuleSettings()
		{
			Add(0, LV3dDisplayMode.Surfaces);
			Add(1, LV3dDisplayRes.Med);
			Add(2, LVPolarZeroPosition.Top);
			Add(3, Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments));
			Add(LVSettingsId.EnableCursors, false);
			Add(LVSettingsId.CursorValue1, 45f);
			Add(LVSettingsId.CursorValue2, 315f);
			Add(9, -1);
			// 2D: screen, grid, axis, cursor 1, cursor 2
			Add(10, Color.Black);
			Add(11, Color.FromArgb(0, 100, 0));
			Add(12, Color.FromArgb(0, 255, 0));
			Add(13, Color.FromArgb(255, 0, 0));
			Add(14, Color.FromArgb(255, 255, 0));
			// E/H: screen, plane E, plane H
			Add(LVSetting.ID_SCREEN_COLOR3D, Color.Black);
			Add(LVSetting.ID_PLANE_COLOR_E, Color.Fuchsia);
			Add(LVSetting.ID_PLANE_COLOR_H, Color.Cyan);
			// 3D: screen, trace
			Add(18, Color.Black);
			Add(19, Color.Lime);
			// Cartesian: screen, grid, axis
			Add(20, Color.Black);
			Add(21, Color.FromArgb(0, 100, 0));
			Add(22, Color.FromArgb(0, 255, 0));
			Add(23, 0);
			// Page setup: date, time, file table page, title, 2D, 3D, E/H, cartesian, scales
			Add(25, false);
			Add(26, false);
			Add(27, false);
			Add(28, "");
			Add(29, false);
			Add(30, false);
			Add(31, false);
			Add(32, false);
			Add(33, 1);
			Add(34, 5);
			Add(LVDamAntSettings.LVDamAnt_AttenValue, 0);
			Add((int)LVDamAntSettingID.Speed, 0);
			Add((int)LVDamAntSettingID.Searching, 0);
			Add((int)LVDamAntSettingID.ComPort, LVComPort.USB);
			Add((int)LVDamAntSettingID.PortAddress, 888);
		}
	}
}
