using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace RaltaLia
{
	/// <summary>
	/// The open files of a module. Each file sits in a slot whose index is its id; a closed file
	/// frees its slot for the next one. One file is current. A change in a file is passed on as
	/// AnyFileDataChanged and, for the current file, as CurrentFileChanged and
	/// CurrentFileDataChanged.
	/// </summary>
	public class LVFileManager
	{
		private ArrayList mSlots = new ArrayList();
		private int mCurrentID = -1;
		private string mNewFileDefaultExt = "";
		private int mNewFileCount;

		public event FileEventHandler CurrentFileChanged;
		public event FileEventHandler CurrentFileDataChanged;
		public event FileEventHandler AnyFileDataChanged;
		public event FileEventHandler AnyFileDeleted;
		public event FileEventHandler NewFileOpened;

		/// <summary>
		/// Extension of the files this manager saves, without the dot.
		/// </summary>
		public string NewFileDefaultExt
		{
			get { return mNewFileDefaultExt; }
			set { mNewFileDefaultExt = value; }
		}

		/// <summary>
		/// The file of slot aId; null for a free slot.
		/// </summary>
		public LVFile this[int aId]
		{
			get { return (LVFile)mSlots[aId]; }
		}

		/// <summary>
		/// Number of slots, free ones included.
		/// </summary>
		public int NumberOfFiles
		{
			get { return mSlots.Count; }
		}

		/// <summary>
		/// The open files, in slot order.
		/// </summary>
		public LVFile[] Files
		{
			get
			{
				ArrayList files = new ArrayList();
				foreach (LVFile file in mSlots)
				{
					if (file != null)
						files.Add(file);
				}
				return (LVFile[])files.ToArray(typeof(LVFile));
			}
		}

		/// <summary>
		/// Id of the current file, -1 when no file is open.
		/// </summary>
		public int CurrentID
		{
			get { return mCurrentID; }
			set
			{
				if (mCurrentID != value)
				{
					mCurrentID = value;
					if (CurrentFileChanged != null)
						CurrentFileChanged(this, new FileEventArgs(mCurrentID, LVFile.ParamId.FileName));
				}
			}
		}

		public LVFile CurrentFile
		{
			get { return mCurrentID < 0 ? null : this[mCurrentID]; }
		}

		/// <summary>
		/// Gives a file never saved its name: "New" and a number, with the default extension.
		/// </summary>
		public void NameNewFile(LVFile aFile)
		{
			mNewFileCount++;
			aFile.FileName = "New" + mNewFileCount + "." + mNewFileDefaultExt;
		}

		/// <summary>
		/// Puts aFile in the first free slot, makes it current and returns its id.
		/// </summary>
		public int Add(LVFile aFile)
		{
			int id = mSlots.IndexOf(null);
			if (id < 0)
				id = mSlots.Add(null);
			mSlots[id] = aFile;
			aFile.Id = id;
			aFile.FileChanged += new FileEventHandler(OnFileChanged);
			if (NewFileOpened != null)
				NewFileOpened(this, new FileEventArgs(id, LVFile.ParamId.FileName));
			CurrentID = id;
			return id;
		}

		/// <summary>
		/// Reads a file saved by Save and adds it.
		/// </summary>
		public int Open(string aFileName)
		{
			LVFile file;
			using (FileStream stream = File.OpenRead(aFileName))
				file = (LVFile)new BinaryFormatter().Deserialize(stream);
			file.FileName = aFileName;
			return Add(file);
		}

		/// <summary>
		/// Writes the file of slot aId as its binary serialisation and gives it that name.
		/// </summary>
		public void Save(int aId, string aFileName)
		{
			using (FileStream stream = File.Create(aFileName))
				new BinaryFormatter().Serialize(stream, this[aId]);
			this[aId].ReadOnly = false;
			this[aId].FileName = aFileName;
		}

		/// <summary>
		/// Frees the slot of aId; if it was the current file, the last open file becomes current.
		/// </summary>
		public void Close(int aId)
		{
			this[aId].FileChanged -= new FileEventHandler(OnFileChanged);
			mSlots[aId] = null;
			if (AnyFileDeleted != null)
				AnyFileDeleted(this, new FileEventArgs(aId, LVFile.ParamId.FileName));
			if (mCurrentID == aId)
			{
				LVFile[] files = Files;
				CurrentID = files.Length == 0 ? -1 : files[files.Length - 1].Id;
			}
		}

		private void OnFileChanged(object sender, FileEventArgs e)
		{
			if (AnyFileDataChanged != null)
				AnyFileDataChanged(this, e);
			if (e.FileId == mCurrentID)
			{
				if (CurrentFileDataChanged != null)
					CurrentFileDataChanged(this, e);
				if (CurrentFileChanged != null)
					CurrentFileChanged(this, e);
			}
		}
	}
}
