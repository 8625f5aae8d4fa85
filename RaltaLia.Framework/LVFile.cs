using System;
using System.IO;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace RaltaLia
{
	public delegate void FileEventHandler(object sender, FileEventArgs e);

	/// <summary>
	/// Tells which file changed, what changed in it and, for a plane or a curve, its index.
	/// </summary>
	public class FileEventArgs : EventArgs
	{
		private int fileId;
		private LVFile.ParamId paramId;
		private int index;

		public FileEventArgs(int aFileId, LVFile.ParamId aParamId) : this(aFileId, aParamId, -1)
		{
		}

		public FileEventArgs(int aFileId, LVFile.ParamId aParamId, int aIndex)
		{
			fileId = aFileId;
			paramId = aParamId;
			index = aIndex;
		}

		public int FileId { get { return fileId; } }
		public LVFile.ParamId ParamId { get { return paramId; } }
		public int Index { get { return index; } }
	}

	/// <summary>
	/// Base of the documents kept by a file module: an id given by the file manager, a name and
	/// extension taken from the file name, a read-only flag and the FileChanged event that the
	/// views follow. Derived files add their own content to the serialisation.
	/// </summary>
	[Serializable]
	public abstract class LVFile : ISerializable
	{
		/// <summary>
		/// What changed. The files raise the first names; the views listen to the others, which
		/// stand for the same changes: a name (FileName), the data of a plane (DataTable), a plane
		/// shown or not (Enabled), a plane's colour (Color), a plane measured or not (Empty).
		/// </summary>
		public enum ParamId
		{
			FileName, ReadOnly, DataTable, Color, Enabled, Empty, Attenuation, AcquisitionTime, Description, Author,
			Comments, antennaType, SurfaceTable, DeviceName, DeviceSerialNumber,
			NAME = FileName, NameAndNote = FileName,
			Data = DataTable, Datapoint = DataTable, PlaneChecked = DataTable, PositionsLSFarField = DataTable,
			Plane = Enabled, PlaneName = Enabled, DataReduce = Enabled,
			DisplayColorChanged = Color, PlaneParameter = Color,
			PlaneActif = Empty
		}

		protected int id = -1;
		protected string fileName = "";
		protected bool readOnly = false;

		[field: NonSerialized]
		public event FileEventHandler FileChanged;

		protected LVFile()
		{
		}

		protected LVFile(SerializationInfo info, StreamingContext ctxt)
		{
		}

		public virtual void GetObjectData(SerializationInfo info, StreamingContext ctxt)
		{
		}

		public virtual int Id
		{
			get { return id; }
			set { id = value; }
		}

		/// <summary>
		/// Full path of the file; a bare name for a file never saved.
		/// </summary>
		public string FileName
		{
			get { return fileName; }
			set
			{
				fileName = value;
				SendFileChanged(this, new FileEventArgs(id, ParamId.FileName));
			}
		}

		public string Name
		{
			get { return Path.GetFileNameWithoutExtension(fileName.Replace('\\', '/')); }
		}

		public string Extension
		{
			get { return Path.GetExtension(fileName).TrimStart('.'); }
		}

		public bool ReadOnly
		{
			get { return readOnly; }
			set
			{
				readOnly = value;
				SendFileChanged(this, new FileEventArgs(id, ParamId.ReadOnly));
			}
		}

		protected void SendFileChanged(object sender, FileEventArgs e)
		{
			if (FileChanged != null)
				FileChanged(sender, e);
		}

		public static void ShowUnknownFileFormat()
		{
			MessageBox.Show("Unknown file format.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}
}
