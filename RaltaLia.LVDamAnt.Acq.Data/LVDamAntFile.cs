/*
 * Models an antenna measurement file: antenna type, description, author and comments plus an array
 * of AntFilePlane objects whose change events are forwarded as file changes. Binary serialization
 * runs through GetObjectData and the SerializationInfo constructor, which hands every plane the
 * same info object and builds a 3D surface only for two-plane files. The static methods load a
 * legacy length-prefixed binary format and a tab-separated text format and write that text format;
 * both loaders round the plane count up to 2 or 8 and fill only planes that held data.
 */
using System;
using System.Drawing;
using System.Collections;
using System.IO;
using System.Reflection;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using RaltaLia.Localization;
using RaltaLia.Windows.GuiComponents._3D;

namespace RaltaLia.LVDamAnt.Acq.Data
{
	public enum PortType{[Description("LKEY_21")]Parallel, [Description("LKEY_22")]Usb};
	public enum LVDamAntIO{Attenuation, AntennaState, ConnectDelegate, MotorStoppedDelegate, MotorStoppingDelegate, Connected, PlottingStart, PortType, LptPortAddress, CurAngle, RefAngle, AntennaMotorSpeed, AntennaMotorMotion};
	public enum ArrayAntPlanes{[Description("LKEY_27")]_1, [Description("LKEY_28")]_2, [Description("LKEY_29")]_3, [Description("LKEY_30")]_4, [Description("LKEY_31")]_5, [Description("LKEY_32")]_6, [Description("LKEY_33")]_7, [Description("LKEY_34")]_8};
	/// <summary>
	/// E and H double as indexes 0 and 1 into Planes.
	/// </summary>
	public enum AntPlanes{[Description("LKEY_25")]E, [Description("LKEY_26")]H};
    /// <summary>
    /// Member order matters: the type is serialized as its int value and ConvertOldAntennaType
    /// casts loop indexes to it, so inserting a member remaps stored files.
    /// </summary>
    public enum AntennaType{[Description("LKEY_1")]HornSmall, [Description("LKEY_2")]HornLarge, [Description("LKEY_3")]HelicalRHCP,
							  [Description("LKEY_4")]HelicalLHCP, [Description("LKEY_5")]PatchSing, [Description("LKEY_6")]PatchSer, [Description("LKEY_7")]PatchPar,
							  [Description("LKEY_8")]WaveGuideS, [Description("LKEY_9")]WaveGuideOE, [Description("LKEY_10")]Yagi,[Description("LKEY_11")]DipoleHalf,
							  [Description("LKEY_12")]Dipole, [Description("LKEY_13")]DipoleOneAndHalf, [Description("LKEY_14")]MonopoleOGP, [Description("LKEY_15")]MonopoleD,
							  [Description("LKEY_16")]LoopCir, [Description("LKEY_17")]LoopLoz, [Description("LKEY_18")]LoopSqu, [Description("LKEY_19")]DipoleF, [Description("LKEY_20")]DipoleFWB,
							  [Description("LKEY_23")]Custom}
	/// <summary>
	/// Summary description for LVDamAntFile.
	/// </summary>
	 
	[Serializable()]
	public class LVDamAntFile : LVFile
	{
		protected AntennaType			antennaType = AntennaType.Dipole;
		protected string				author = "";
		protected string				comments = "";
		protected int					numberOfPlanes = 2;
		protected string				description = "";

		/// <summary>
		/// Length equals numberOfPlanes; both constructors wire each element's VariableChanged to
		/// LVDamAntFile_VariableChanged.
		/// </summary>
		protected AntFilePlane[]		planes;
		
		/// <summary>
		/// Set only by the deserializing constructor, and only for exactly two planes; otherwise
		/// null.
		/// </summary>
		protected LVSphericTable		surfaceTable;

		public LVDamAntFile(int aNumberOfPlanes) : base()
		{
			numberOfPlanes = aNumberOfPlanes;

			this.planes = new AntFilePlane[numberOfPlanes];
			for(int i = 0; i < planes.Length; i++)
			{
				// Planes take the file's current id; the Id setter updates them later.
				planes[i] = new AntFilePlane(this.id, i);
				planes[i].VariableChanged+=new FileEventHandler(LVDamAntFile_VariableChanged);
			}
		}

		public LVDamAntFile(SerializationInfo info, StreamingContext ctxt)
			: base(info, ctxt)
		{
			antennaType = (AntennaType)info.GetValue("antennaType", typeof(int));
			description = (string)info.GetValue("description", typeof(string));
			author = (string)info.GetValue("author", typeof(string));
			comments = (string)info.GetValue("comments", typeof(string));
			numberOfPlanes = (int)info.GetValue("numberOfPlanes", typeof(int));
			// ArrayAntPlanes has 8 members, so counts outside 0..8 are rejected before the array
			// is sized.
			if (numberOfPlanes < 0 || numberOfPlanes > Enum.GetValues(typeof(ArrayAntPlanes)).Length)
				throw new SerializationException("Invalid number of planes.");
			this.planes = new AntFilePlane[numberOfPlanes];
			
			for(int i = 0; i < planes.Length; i++)
			{
				planes[i] = new AntFilePlane(info, ctxt, id, i);
				planes[i].VariableChanged+=new FileEventHandler(LVDamAntFile_VariableChanged);
			}

			if (numberOfPlanes == 2)
				this.surfaceTable = LVDamAntUtil.From2PlansTo3D(this.planes[0].DataTable, this.planes[1].DataTable);
			else
  				this.surfaceTable = null;
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
		{
			// Key names and the int cast must match the deserializing constructor; planes add
			// their planeId-suffixed keys before the base data.
			info.AddValue("antennaType", (int)this.antennaType);
			info.AddValue("description", this.description);
			info.AddValue("author", this.author);
			info.AddValue("comments", this.comments);
			info.AddValue("numberOfPlanes", this.numberOfPlanes);
			for(int i = 0; i < this.planes.Length; i++)
			{
				this.planes[i].GetObjectData(info, ctxt);
			}
			base.GetObjectData(info, ctxt);
		}
		

        /// <summary>
        /// Reads the legacy binary format: a header string, four text fields, then 8 fixed-size
        /// plane records. Returns null when the file can't be opened or, after a message, when the
        /// header differs.
        /// </summary>
        public static LVFile OpenOldFile(string aFileName)
        {
			Stream S = null;

			LVCircularTable[] planeTable = new LVCircularTable[8];
			bool[] planeEmpty = new bool[8];
			byte[] TempBuffer = new byte[32];
			// 180 * 8 bytes hold one plane's 360 four-byte floats.
			byte[] TempBuffer2 = new byte[180 * 8];
			string[] szAcquisition_Time = new string[8];
			string[] szAttenuation = new string[8];
			int numberOfPlanes = 0;
			
			try
			{
				S = File.OpenRead(aFileName);  
			}
			catch
			{
				if (S != null)
					S.Close();
				return null;
			}


			string szFileType = ReadOldFileString(S);
			if(szFileType != "RaltaLia LVDAM-ANT File 1.0")
			{
				ShowUnknownFileFormat();			
				S.Close();
				return null;		
			}

			int i, j;

			string typeName = ReadOldFileString(S);
			string description = ReadOldFileString(S);
			string author = ReadOldFileString(S);
			string comments = ReadOldFileString(S);

			for(i = 0; i<8; i++)
			{                                                    
				{         
					//Read Boolean.
					S.Read(TempBuffer, 0, 2);
					// Only the first of the two bytes is tested; non-zero marks the plane empty.
					if(int.Parse(TempBuffer[0].ToString()) != 0)
						planeEmpty[i] = true;
					else
					{
						planeEmpty[i] = false;
						// This holds one past the last non-empty plane, so that every filled plane
						// keeps its own slot.
						numberOfPlanes = i + 1;
					}

					szAcquisition_Time[i] = new string(ReadOldFileString(S).ToCharArray());
					szAttenuation[i] = new string(ReadOldFileString(S).ToCharArray());

					//Read table.
					S.Read(TempBuffer2, 0, TempBuffer2.Length);
		
					//Read FileName.
					S.Read(TempBuffer, 0, 22);

					if(!planeEmpty[i])
					{
						planeTable[i] = new LVCircularTable(360, 1);
						for(j=0; j<360; j++)
						{
							planeTable[i][j] = BitConverter.ToSingle(TempBuffer2, j * 4);
						}							
					}
				}
			}

			// Example: data in planes 0 and 4 gives 5, rounded up to 8; data only in plane 1 gives
			// 2.
			if(numberOfPlanes <= 2)
				numberOfPlanes = 2;
			else if(numberOfPlanes < 8)
				numberOfPlanes = 8;

			LVDamAntFile TempFile = new LVDamAntFile(numberOfPlanes);
			TempFile.FileName = aFileName;
			TempFile.antennaType = ConvertOldAntennaType(typeName);
			TempFile.Comments =comments;
			TempFile.Author = author;
			TempFile.Description = description;
			// File.OpenRead gives a stream that can't write, so this marks the file read-only.
			TempFile.ReadOnly = !S.CanWrite;
			S.Close();
			// An unrecognized type name maps to Custom; the name is kept by prefixing it, after a
			// localized label, to the description.
			if(TempFile.antennaType == AntennaType.Custom)
			{
				string str = LVLanguage.GetText("LKEY_24", Assembly.GetExecutingAssembly());
				TempFile.Description = str + typeName + "\r\n" + TempFile.Description;
			}

			TempFile.Planes[(int)AntPlanes.E].Color = Color.Cyan;
			TempFile.Planes[(int)AntPlanes.H].Color = Color.Fuchsia;

			for(i = 0; i<8; i++)
			{
				if(!planeEmpty[i])
				{
					try
					{
						// An unparsable time is ignored and the plane keeps its default.
						TempFile.Planes[i].AcquisitionTime = DateTime.Parse(szAcquisition_Time[i]);
					}
					catch(Exception)
					{
					}

					// Empty planes keep the constructor defaults: disabled, empty, flat -30.
					TempFile.Planes[i].Empty = planeEmpty[i];
					TempFile.Planes[i].Enabled = true;
					TempFile.Planes[i].Attenuation = (szAttenuation[i].Length > 0)?float.Parse(szAttenuation[i]):0;
					TempFile.Planes[i].DataTable = planeTable[i];
				}
			}
			return TempFile;
		}

		/// <summary>
		/// Reads the text format ExportFile writes. SearchLine finds each field as the first line
		/// starting with its label, and values are cut at offsets equal to the written label
		/// lengths, e.g. 15 for "Antenna Type : " and 22 for "P - E - attenuation : ".
		/// </summary>
		public static LVFile ImportFile(string aFileName)
		{
			string	tempStr;
			string	typeName="";
			string	description="";
			string	author="";
			string	comments="";
			LVCircularTable[] planeTable = new LVCircularTable[8];
			bool[] planeEmpty = new bool[8];
			string[] szAttenuation = new string[]{"0","0","0","0","0","0","0","0"};
			int		numberOfPlanes = 0;
			int		i;
			int		j, k;
			LVDamAntFile TempFile;
			ArrayList fileLine = new ArrayList();

			TextReader		reader = File.OpenText(aFileName);
			tempStr = reader.ReadLine();
			while(tempStr != null)
			{
				fileLine.Add(tempStr);
				tempStr = reader.ReadLine();
			}
			reader.Close();

			tempStr = "Zallevia Didactic LVDAM-ANT File 1.2";
			if((i = SearchLine(fileLine, tempStr)) == -1)
			{
				ShowUnknownFileFormat();			
				return null;		
			}

			tempStr = "Antenna Type";
			if((i = SearchLine(fileLine, tempStr)) != -1)
			{
				typeName = ((string)fileLine[i]).Substring(15);
			}

			tempStr = "Description";
			if((i = SearchLine(fileLine, tempStr)) != -1)
			{
				tempStr = "Author";
				int authorLine = SearchLine(fileLine, tempStr);
				// If the "Author" line is missing, authorLine is -1 and the description stays empty.
				// The blank line that ExportFile writes before "Author" is not part of it.
				for(int l=i+1; l<authorLine-1; l++)
				{
					// Joining with "\r\n" rebuilds a multi-line description that was written as
					// several lines.
					description += ((l > i+1)?"\r\n":"") + (string)fileLine[l];
				}
			}
			
			tempStr = "Author";
			if((i = SearchLine(fileLine, tempStr)) != -1)
			{
				author = ((string)fileLine[i]).Substring(9);
			}

			tempStr = "Comments";
			if((i = SearchLine(fileLine, tempStr)) != -1)
			{
				tempStr = "P - E - attenuation";
				int attenuationLine = SearchLine(fileLine, tempStr);
				// The first comment line is the rest of the labelled line; later lines up to the
				// blank line before the attenuations are appended.
				comments = (((string)fileLine[i]).Substring(11));
				// Likewise, the blank line before the attenuations is not part of the comments.
				for(int l=i+1; l<attenuationLine-1; l++)
				{
					comments += "\r\n" + (string)fileLine[l];
				}
			}
			
			for(int l = 0; l<7; l++)
				szAttenuation[l]="0";
			
			tempStr = "P - E - attenuation";
			if((i = SearchLine(fileLine, tempStr)) != -1)
			{
				// Only E and H attenuations exist in this format; the other planes keep "0".
				szAttenuation[0] = ((string)fileLine[i]).Substring(22);
			}

			tempStr = "P - H - attenuation";
			if((i = SearchLine(fileLine, tempStr)) != -1)
			{
				szAttenuation[1] = ((string)fileLine[i]).Substring(22);
			}

			tempStr = "Angle\tE\tH";
			if((i = SearchLine(fileLine, tempStr)) != -1)
			{
				for(int l=0; l<8; l++)
					planeTable[l] = new LVCircularTable(360, 1);

				for(int l=0; l<360; l++)
				{
					i++;
					// Reset on every row, so the final count is the column count of the last of
					// the 360 rows.
					numberOfPlanes = 0;
					tempStr = (string)fileLine[i];

					// Drops the angle column, then reads tab-separated values in order. Example:
					// "5\t-3.2\t-7.1" sets plane 0 to -3.2 and plane 1 to -7.1 on that row and
					// counts 2. Columns past the eighth are ignored.
					k = tempStr.IndexOf("\t");
					tempStr = tempStr.Substring(k+1);
					j = 0;
					while(k != -1 && j < planeTable.Length)
					{
						k = tempStr.IndexOf("\t");
						if(k != -1)
						{
							planeTable[j][l] = System.Convert.ToSingle(tempStr.Substring(0,k));
							tempStr = tempStr.Substring(k+1);
						}
						else
							planeTable[j][l] = System.Convert.ToSingle(tempStr);

						planeEmpty[j] = false;
						numberOfPlanes++;
						j++;
					}
				}
			}

			// Planes below the column count hold data. With no table header the count is 0, giving
			// a two-plane file with both planes empty.
			for(int l=0; l<8; l++)
				planeEmpty[l] = (numberOfPlanes <= l)?true:false;
		
			if(numberOfPlanes <= 2)
				numberOfPlanes = 2;
			else if(numberOfPlanes < 8)
				numberOfPlanes = 8;

			TempFile = new LVDamAntFile(numberOfPlanes);
			TempFile.FileName = aFileName;
			TempFile.antennaType = ConvertOldAntennaType(typeName);
			TempFile.Comments =comments;
			TempFile.Author = author;
			TempFile.Description = description;
			// Only a type name that is not known is kept in the description; "Custom" itself is known.
			if(TempFile.antennaType == AntennaType.Custom && typeName != LVDescGetter.GetTranslateDesc(AntennaType.Custom))
			{
				string str = LVLanguage.GetText("LKEY_24", Assembly.GetExecutingAssembly());
				TempFile.Description = str + typeName + "\r\n" + TempFile.Description;
			}

			for(int l = 0; l<8; l++)
			{          
				if(!planeEmpty[l])
				{
					TempFile.Planes[l].Empty = planeEmpty[l];
					TempFile.Planes[l].Enabled = true;
					TempFile.Planes[l].Attenuation = (szAttenuation[l].Length > 0)?float.Parse(szAttenuation[l]):0;
					TempFile.Planes[l].DataTable = planeTable[l];					
				}
			}
			return TempFile;
		}

		/// <summary>
		/// File.CreateText replaces any existing file. The blank lines before "Author" and before
		/// the attenuations are where ImportFile's description and comments loops stop.
		/// </summary>
		public static void ExportFile(LVDamAntFile file, string aFileName)
		{
			TextWriter txtWriter = File.CreateText(aFileName);
			string str;

			str = "Zallevia Didactic LVDAM-ANT File 1.2";
			txtWriter.WriteLine(str);
			// ConvertOldAntennaType matches this translated text on import.
			str = "Antenna Type : " + LVDescGetter.GetTranslateDesc(file.antennaType);
			txtWriter.WriteLine(str);
			txtWriter.WriteLine("");
			
			txtWriter.WriteLine("Description");
			str = file.Description;
			txtWriter.WriteLine(str);
			txtWriter.WriteLine("");

			str = "Author : " + file.Author;
			txtWriter.WriteLine(str);

			str = "Comments : " + file.Comments ;
			txtWriter.WriteLine(str);
		
			txtWriter.WriteLine("");

			//Attenuation
			txtWriter.WriteLine("P - E - attenuation : " + file.Planes[(int)AntPlanes.E].Attenuation.ToString());
			txtWriter.WriteLine("P - H - attenuation : " + file.Planes[(int)AntPlanes.H].Attenuation.ToString());
			
			txtWriter.WriteLine("");

			// The header always names E and H, but one column is written per plane, so an 8-plane
			// file gets 8 value columns.
			txtWriter.WriteLine("Angle\tE\tH");
			for(int i = 0; i < 360; i++)
			{
				str = i.ToString();
				for(int j = 0; j < file.NumberOfPlanes; j++)
				{
					str += "\t";
					str += file.Planes[j].DataTable[i].ToString();
				}
				txtWriter.WriteLine(str);
			}
			txtWriter.WriteLine("");

			string str1="";
			string str2="";
			string str3="";
			// Per-plane MaxValue, MaxValueAngle and BandWidth follow the table; ImportFile reads
			// none of these rows.
			txtWriter.WriteLine("\tE\tH");
			for(int i = 0; i < file.NumberOfPlanes; i++)
			{
				str1 += "\t"  + file.Planes[i].MaxValue.ToString("0.00");
				str2 += "\t" + file.Planes[i].MaxValueAngle.ToString();
				str3 += "\t" + file.Planes[i].BandWidth.ToString("0.00");
			}
			txtWriter.WriteLine("MSL : " + str1);		
			txtWriter.WriteLine("MSP : " + str2);
			txtWriter.WriteLine("HPBW: " + str3);
			txtWriter.Close();
		}

		/// <summary>
		/// Unlike plane properties, these setters raise the file change on every assignment, even
		/// for an unchanged value.
		/// </summary>
		public AntennaType Type
		{
			get { return antennaType; }
			set 
			{ 
				antennaType = value;
				SendFileChanged(this, new FileEventArgs(this.id, ParamId.antennaType));
			}
		}
		public string Description
		{
			get { return description; }
			set 
			{ 
				description = value;
				SendFileChanged(this, new FileEventArgs(this.id, ParamId.Description));
			}
		}
		public string Author
		{
			get { return author; }
			set 
			{ 
				author = value;
				SendFileChanged(this, new FileEventArgs(this.id, ParamId.Author));
			}
		}
		public string Comments
		{
			get { return comments; }
			set 
			{ 
				comments = value;
				SendFileChanged(this, new FileEventArgs(this.id, ParamId.Comments));
			}
		}


		public LVSphericTable SurfaceTable
		{
			get { return surfaceTable; }
			set 
			{             
				SendFileChanged(this, new FileEventArgs(this.id, ParamId.SurfaceTable));
			}
		}

		public int NumberOfPlanes
		{
			get { return numberOfPlanes; }
		}

		public AntFilePlane[] Planes
		{
			get {return planes;}
		}
		/// <summary>
		/// Passes the new id to every plane so their events carry it.
		/// </summary>
		public override int Id
		{
			get { return base.Id; }
			set 
			{
				base.Id = value;
				for(int i = 0; i < this.numberOfPlanes; i++)
					planes[i].FileId = base.Id;
			}
		}

		/// <summary>
		/// Resets every plane to a flat -30 table.
		/// </summary>
		public void InitPlanes()
        {
			for(int i = 0; i < this.NumberOfPlanes; i++)
				this.Planes[i].InitPlane();
		}
		#region private_fct
		
		/// <summary>
		/// Returns the first member whose translated description equals str, else Custom. Casting
		/// the index works because the members keep the default values 0..n-1.
		/// </summary>
		private static AntennaType ConvertOldAntennaType(string str)
		{
			string[] strNames = Enum.GetNames(typeof(AntennaType));
			for(int i = 0; i < strNames.Length; i++)
			{
				if(LVDescGetter.GetTranslateDesc((AntennaType)i) == str)
					return (AntennaType)i;
			}

			return AntennaType.Custom;
		}

		/// <summary>
		/// Reads a 16-bit little-endian length, then that many single bytes, each cast to a char;
		/// length bytes 5 and 0 give a 5-character string.
		/// </summary>
		private static string ReadOldFileString(Stream aStream)
		{
			byte[] Temp = new byte[2];
			string str="";
			aStream.Read(Temp, 0, 2);
			int length = int.Parse(Temp[1].ToString()) << 8 ;
			length += int.Parse(Temp[0].ToString());
			for(int i = 0; i < length; i++)
				str += ((char)aStream.ReadByte()).ToString();
			return str;
		}

		/// <summary>
		/// Case-sensitive prefix match; returns the first matching index or -1.
		/// </summary>
		private static int SearchLine(ArrayList fileLine, string str)
		{
			int retIndex = -1;
			string str2;
			for(int i=0; i<fileLine.Count; i++)
			{
				str2 = (string)fileLine[i];
				if(str2.Length >= str.Length)
					if(str == (str2.Substring(0, str.Length)))
					{
						retIndex = i;
						break;
					}
			}	
			return retIndex;
		}
		#endregion

		/// <summary>
		/// Re-raises plane events as file changes with the file as sender, keeping the plane's args
		/// with file id, parameter and plane id.
		/// </summary>
		private void LVDamAntFile_VariableChanged(object sender, FileEventArgs e)
		{
			SendFileChanged(this, e);
		}
	}
}
