using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace RaltaLia.Localization
{
	/// <summary>
	/// Translation tables: each assembly carries its own table, embedded as
	/// "&lt;assembly name&gt;.Language.resources", whose entries are the LKEY_n ids. The text of an
	/// id is read in the table of the assembly that asks for it, in the current UI culture.
	/// </summary>
	public class LVLanguage
	{
		private static Hashtable resManagers = new Hashtable();

		public static ResourceManager GetTranslateResManager(Assembly aAssembly)
		{
			lock (resManagers)
			{
				ResourceManager rm = (ResourceManager)resManagers[aAssembly];
				if (rm == null)
				{
					rm = new ResourceManager(aAssembly.GetName().Name + ".Language", aAssembly);
					resManagers[aAssembly] = rm;
				}
				return rm;
			}
		}

		/// <summary>
		/// The text of aId in the table of aAssembly; the id itself when the table lacks it.
		/// </summary>
		public static string GetText(string aId, Assembly aAssembly)
		{
			string text = null;
			try
			{
				text = GetTranslateResManager(aAssembly).GetString(aId, CultureInfo.CurrentUICulture);
			}
			catch (MissingManifestResourceException)
			{
			}
			return text ?? aId;
		}
	}

	/// <summary>
	/// Reads the translation id that an enum value carries in its Description attribute and
	/// returns its text from the table of the enum's assembly.
	/// </summary>
	public class LVDescGetter
	{
		public static string GetTranslateDesc(Enum aValue)
		{
			FieldInfo field = aValue.GetType().GetField(aValue.ToString());
			if (field == null)
				return aValue.ToString();
			DescriptionAttribute[] attributes = (DescriptionAttribute[])field.GetCustomAttributes(typeof(DescriptionAttribute), false);
			if (attributes.Length == 0)
				return aValue.ToString();
			return LVLanguage.GetText(attributes[0].Description, aValue.GetType().Assembly);
		}
	}
}
