using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Threading;
using RaltaLia.Windows.Forms;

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

		/// <summary>
		/// The translation ids of each open container: container -> LVLanguagePropertyProvider. A
		/// container takes its texts as it registers, so that what its constructor sets afterwards stays.
		/// </summary>
		public static Hashtable LanguagePropertyProviderHashtable = new ProviderTable();

		private class ProviderTable : Hashtable
		{
			public override void Add(object aContainer, object aProvider)
			{
				base.Add(aContainer, aProvider);
				TranslateContainer(aContainer);
			}
		}

		/// <summary>
		/// Raised after a language change, once the containers' ids are translated.
		/// </summary>
		public static event EventHandler Translate;

		/// <summary>
		/// Takes the language from the application's setting 0 (a culture name such as "en") and
		/// follows its changes.
		/// </summary>
		public static void InitializeResourceManager()
		{
			LVSetting language = LVApp.GetInstance().Settings[0];
			Thread.CurrentThread.CurrentUICulture = new CultureInfo((string)language.Value);
			language.SettingChanged += new EventHandler(OnLanguageChanged);
		}

		private static void OnLanguageChanged(object sender, EventArgs e)
		{
			Thread.CurrentThread.CurrentUICulture = new CultureInfo((string)((LVSetting)sender).Value);
			foreach (object container in new ArrayList(LanguagePropertyProviderHashtable.Keys))
				TranslateContainer(container);
			if (Translate != null)
				Translate(null, EventArgs.Empty);
		}

		/// <summary>
		/// Sets the texts of the translation ids that aContainer registered, in the current language.
		/// </summary>
		public static void TranslateContainer(object aContainer)
		{
			LVLanguagePropertyProvider provider = (LVLanguagePropertyProvider)LanguagePropertyProviderHashtable[aContainer];
			if (provider != null)
				provider.Translate(aContainer is ITranslatableContainer ? ((ITranslatableContainer)aContainer).GetRessMgr()
					: GetTranslateResManager(aContainer.GetType().Assembly));
		}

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
	/// A form or control whose texts come from the translation table that GetRessMgr returns.
	/// </summary>
	public interface ITranslatableContainer
	{
		ResourceManager GetRessMgr();
	}

	/// <summary>
	/// Reads the translation id that an enum value carries in its Description attribute and
	/// returns its text from the table of the enum's assembly.
	/// </summary>
	public class LVDescGetter
	{
		public static string GetTranslateDesc(Enum aValue)
		{
			return LVLanguage.GetText(GetDesc(aValue), aValue.GetType().Assembly);
		}

		/// <summary>
		/// The translation id of aValue; its name when it has none.
		/// </summary>
		public static string GetDesc(Enum aValue)
		{
			FieldInfo field = aValue.GetType().GetField(aValue.ToString());
			if (field == null)
				return aValue.ToString();
			DescriptionAttribute[] attributes = (DescriptionAttribute[])field.GetCustomAttributes(typeof(DescriptionAttribute), false);
			if (attributes.Length == 0)
				return aValue.ToString();
			return attributes[0].Description;
		}
	}
}
