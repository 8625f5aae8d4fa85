using System.Windows.Forms;

namespace RaltaLia.Windows.Forms
{
	/// <summary>
	/// The framework's standard controls. Their translation is done by the form's
	/// LVLanguagePropertyProvider through the ids it holds for them.
	/// </summary>
	public class LVLabel : Label
	{
	}

	public class LVButton : Button
	{
	}

	public class LVGroupBox : GroupBox
	{
	}

	public class LVTextBox : TextBox
	{
	}

	public class LVCheckBox : CheckBox
	{
	}

	public class LVComboBox : ComboBox
	{
	}

	public class LVRadioButton : RadioButton
	{
	}

	public class LVTabControl : TabControl
	{
	}
}
