using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace RaltaLia.Windows.Forms
{
	/// <summary>
	/// One language of an LVLanguageComboBox, shown under its own name.
	/// </summary>
	public class LVLanguageItem
	{
		private CultureInfo mCultureInfo;

		public LVLanguageItem(CultureInfo aCultureInfo)
		{
			mCultureInfo = aCultureInfo;
		}

		public CultureInfo CultureInfo
		{
			get { return mCultureInfo; }
		}

		public override string ToString()
		{
			return mCultureInfo.NativeName;
		}
	}

	/// <summary>
	/// Lists the languages the program ships: the default language, which the assemblies carry
	/// themselves, and each culture folder beside the program holding the program's satellite
	/// translation ("&lt;culture&gt;\&lt;program&gt;.resources.dll").
	/// </summary>
	public class LVLanguageComboBox : ComboBox
	{
		public LVLanguageItem SelectedCultureInfo
		{
			get { return (LVLanguageItem)SelectedItem; }
		}

		public void GenerateLanguage(string aDirectory, string aDefaultLanguage)
		{
			Items.Clear();
			Items.Add(new LVLanguageItem(CultureInfo.GetCultureInfo(aDefaultLanguage)));
			Assembly program = Assembly.GetEntryAssembly();
			if (program == null || !Directory.Exists(aDirectory))
				return;
			string satellite = program.GetName().Name + ".resources.dll";
			foreach (string folder in Directory.GetDirectories(aDirectory))
			{
				string name = Path.GetFileName(folder);
				if (name != aDefaultLanguage && File.Exists(Path.Combine(folder, satellite)))
				{
					try
					{
						Items.Add(new LVLanguageItem(CultureInfo.GetCultureInfo(name)));
					}
					catch (ArgumentException)
					{
					}
				}
			}
		}

		/// <summary>
		/// Selects the language named aName ("en", "fr", ...), the default one when it is not listed.
		/// </summary>
		public void SetLanguage(string aName)
		{
			for (int i = 0; i < Items.Count; i++)
			{
				if (((LVLanguageItem)Items[i]).CultureInfo.Name == aName)
				{
					SelectedIndex = i;
					return;
				}
			}
			if (Items.Count > 0)
				SelectedIndex = 0;
		}
	}
}
