using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using RaltaLia.Acq;

namespace RaltaLia
{
	public enum ModuleConnectionMode
	{
		DISCONNECTED,
		CONNECTED
	}

	/// <summary>
	/// What an application needs to create one of its modules.
	/// </summary>
	public class LVModuleInfo
	{
		private Type mModuleType;

		public LVModuleInfo(Type aModuleType)
		{
			mModuleType = aModuleType;
		}

		public LVModule CreateModule()
		{
			return (LVModule)Activator.CreateInstance(mModuleType);
		}
	}

	/// <summary>
	/// One part of an application: its settings, its acquisition functionality and factory, its
	/// connection mode and its controls, the first form of which is the module's form.
	/// </summary>
	public abstract class LVModule : IInitializable
	{
		protected LVSettings mSettings;
		protected LVFunctionality mFunctionality;
		protected IFactory mAcqFactory;
		protected ArrayList mControls = new ArrayList();
		protected ModuleConnectionMode mConnectionMode = ModuleConnectionMode.DISCONNECTED;

		public static LVModuleInfo GetModuleInfo(Type aModuleType)
		{
			return new LVModuleInfo(aModuleType);
		}

		public LVSettings Settings
		{
			get { return mSettings; }
		}

		public IFactory AcqFactory
		{
			get { return mAcqFactory; }
		}

		public Form ModuleForm
		{
			get
			{
				foreach (object control in mControls)
				{
					if (control is Form)
						return (Form)control;
				}
				return null;
			}
		}

		public virtual int Initialize()
		{
			return 0;
		}

		public virtual void Dispose()
		{
			mControls.Clear();
		}

		public abstract void StartInstrument(Type instrument);

		protected abstract void InitializeAcq();

		protected abstract void InitRemotingRelationship(Type[] types, string knownInstrumentName, string channelUri);

		protected abstract void OnInstrumentLoaded(RaltaLia.Instruments.LVInstrumentEventArgs e);

		protected abstract void OnInstrumentClosing(RaltaLia.Instruments.LVInstrumentEventArgs e);
	}

	/// <summary>
	/// A module that works on files: a file manager and the list of the files used last, of the
	/// given size, kept in the module's settings folder under the given name.
	/// </summary>
	public abstract class LVFileModule : LVModule
	{
		protected LVFileManager fileManager = new LVFileManager();
		private int mRecentSize;
		private string mRecentName;
		private ArrayList mRecentFiles = new ArrayList();

		protected LVFileModule(int aRecentSize, string aRecentName)
		{
			mRecentSize = aRecentSize;
			mRecentName = aRecentName;
			if (File.Exists(RecentFileName))
			{
				foreach (string line in File.ReadAllLines(RecentFileName))
				{
					if (line.Length > 0 && mRecentFiles.Count < mRecentSize)
						mRecentFiles.Add(line);
				}
			}
		}

		public LVFileManager FileManager
		{
			get { return fileManager; }
		}

		/// <summary>
		/// The files used last, the latest first.
		/// </summary>
		public string[] RecentFiles
		{
			get { return (string[])mRecentFiles.ToArray(typeof(string)); }
		}

		/// <summary>
		/// Puts aFileName first in the recent files; the oldest falls off past the list's size.
		/// </summary>
		public void AddRecentFile(string aFileName)
		{
			mRecentFiles.Remove(aFileName);
			mRecentFiles.Insert(0, aFileName);
			if (mRecentFiles.Count > mRecentSize)
				mRecentFiles.RemoveAt(mRecentSize);
		}

		public void RemoveRecentFile(string aFileName)
		{
			mRecentFiles.Remove(aFileName);
		}

		private string RecentFileName
		{
			get { return Path.Combine(LVXmlSettingsPersistor.GetFolder(GetType()), mRecentName); }
		}

		/// <summary>
		/// Stores the recent files.
		/// </summary>
		public override void Dispose()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(RecentFileName));
			File.WriteAllLines(RecentFileName, RecentFiles);
			base.Dispose();
		}
	}
}

namespace RaltaLia.Instruments
{
	public class LVInstrumentEventArgs : EventArgs
	{
	}
}
