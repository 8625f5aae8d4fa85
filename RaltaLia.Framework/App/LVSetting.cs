using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Xml;

namespace RaltaLia
{
	/// <summary>
	/// One setting: an id in its table and a value; each assignment raises SettingChanged.
	/// </summary>
	public class LVSetting
	{
		/// <summary>
		/// Ids of the E/H view colours in the module's table.
		/// </summary>
		public const int ID_SCREEN_COLOR3D = 15;
		public const int ID_PLANE_COLOR_E = 16;
		public const int ID_PLANE_COLOR_H = 17;

		private int mId;
		private object mValue;

		public event EventHandler SettingChanged;

		public LVSetting(int aId, object aDefaultValue)
		{
			mId = aId;
			mValue = aDefaultValue;
		}

		public int Id
		{
			get { return mId; }
		}

		public object Value
		{
			get { return mValue; }
			set
			{
				mValue = value;
				if (SettingChanged != null)
					SettingChanged(this, EventArgs.Empty);
			}
		}
	}

	/// <summary>
	/// A table of settings indexed by id; derived tables add their settings with their defaults.
	/// </summary>
	public abstract class LVSettings
	{
		private Hashtable mSettings = new Hashtable();

		protected void Add(int aId, object aDefaultValue)
		{
			mSettings[aId] = new LVSetting(aId, aDefaultValue);
		}

		public LVSetting this[int aId]
		{
			get { return (LVSetting)mSettings[aId]; }
		}

		public ICollection All
		{
			get { return mSettings.Values; }
		}

		public void Load(LVXmlSettingsPersistor aPersistor)
		{
			aPersistor.Load(this);
		}

		public void Save(LVXmlSettingsPersistor aPersistor)
		{
			aPersistor.Save(this);
		}
	}

	/// <summary>
	/// Keeps a settings table as XML in the user's settings folder, in a folder named after the
	/// table's assembly: &lt;ApplicationData&gt;/&lt;assembly&gt;/&lt;name&gt;.xml, the name being the
	/// assembly's unless given. Each value is written with the invariant converter of the type of
	/// its default value, and read back to that type.
	/// </summary>
	public class LVXmlSettingsPersistor
	{
		private string mName;

		public LVXmlSettingsPersistor() : this(null)
		{
		}

		public LVXmlSettingsPersistor(string aName)
		{
			mName = aName;
		}

		public static string GetFolder(Type aType)
		{
			return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), aType.Assembly.GetName().Name);
		}

		private string GetFileName(LVSettings aSettings)
		{
			return Path.Combine(GetFolder(aSettings.GetType()), (mName ?? aSettings.GetType().Assembly.GetName().Name) + ".xml");
		}

		/// <summary>
		/// Reads the stored values; a missing file or an unknown id leaves the defaults.
		/// </summary>
		public void Load(LVSettings aSettings)
		{
			string fileName = GetFileName(aSettings);
			if (!File.Exists(fileName))
				return;
			XmlDocument doc = new XmlDocument();
			doc.Load(fileName);
			foreach (XmlElement element in doc.DocumentElement.GetElementsByTagName("Setting"))
			{
				LVSetting setting = aSettings[int.Parse(element.GetAttribute("Id"))];
				if (setting != null)
					setting.Value = TypeDescriptor.GetConverter(setting.Value.GetType()).ConvertFromInvariantString(element.GetAttribute("Value"));
			}
		}

		public void Save(LVSettings aSettings)
		{
			string fileName = GetFileName(aSettings);
			Directory.CreateDirectory(Path.GetDirectoryName(fileName));
			XmlDocument doc = new XmlDocument();
			doc.AppendChild(doc.CreateElement("Settings"));
			foreach (LVSetting setting in aSettings.All)
			{
				XmlElement element = doc.CreateElement("Setting");
				element.SetAttribute("Id", setting.Id.ToString());
				element.SetAttribute("Value", TypeDescriptor.GetConverter(setting.Value.GetType()).ConvertToInvariantString(setting.Value));
				doc.DocumentElement.AppendChild(element);
			}
			doc.Save(fileName);
		}
	}
}
