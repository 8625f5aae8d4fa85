using System.ComponentModel;

namespace RaltaLia.LVDamAnt
{
	/// <summary>
	/// Defines values for the type of COM Port supported by Antenna Pattern Measurement software.
	/// </summary>
	public enum LVComPort
	{
		/// <summary>
		/// Each Description holds a translation ID in the same LKEY_ form the language provider
		/// uses, not display text.
		/// </summary>
		[Description("LKEY_38")]
		LPT1,
		[Description("LKEY_39")]
		LPT2,
		[Description("LKEY_40")]
		LPT3,
		[Description("LKEY_41")]
		USB
	}

	/// <summary>
	/// Every value is negative, so none equals a zero or positive number.
	/// </summary>
	enum NewAntennaFile
	{
		None = -3,
		New2Planes = -2,
		New8Patterns = -1
	}

	/// <summary>
	/// Defines values for the position of the zero point on the radar chart.
	/// </summary>
	public enum LVPolarZeroPosition
	{
		/// <summary>
		/// Member order fixes the implicit values 0 to 3, so reordering changes any stored numeric
		/// value.
		/// </summary>
		[Description("LKEY_34")]
		Top,
		[Description("LKEY_35")]
		Bottom,
		[Description("LKEY_36")]
		Left,
		[Description("LKEY_37")]
		Right
	}

	/// <summary>
	/// Defines values for the type of 3D display (surfaces or lines).
	/// </summary>
	public enum LV3dDisplayMode
	{
		[Description("LKEY_32")]
		Surfaces,
		[Description("LKEY_33")]
		Lines
	}

	/// <summary>
	/// Defines values for the type of 3D display resolution (high, medium or low).
	/// </summary>
	public enum LV3dDisplayRes
	{
		[Description("LKEY_57")]
		High,
		[Description("LKEY_58")]
		Med,
		[Description("LKEY_59")]
		Low
	}
}
