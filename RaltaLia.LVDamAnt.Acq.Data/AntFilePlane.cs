/*
 * Holds one measured pattern plane of an antenna file: 360 one-degree samples plus color,
 * acquisition time, attenuation and enabled/empty flags. Assigning a table through DataTable
 * stores a clone, finds the peak level and angle, computes the width at 3 below the peak and
 * raises VariableChanged, so those derived values only stay current for tables set that way. The
 * owning file calls GetObjectData and the four-argument constructor, with every key suffixed by
 * planeId so several planes share one SerializationInfo.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using RaltaLia.Localization;
using RaltaLia.Windows.GuiComponents._3D;

namespace RaltaLia.LVDamAnt.Acq.Data
{
	[Serializable]
	public class AntFilePlane
	{
		/// <summary>
		/// fileId tags every VariableChanged event; planeId tags events too and suffixes every
		/// serialization key.
		/// </summary>
		protected int					fileId = -1;
		protected int					planeId = -1;
		protected Color					color;
		protected DateTime				acquisitionTime;
		protected float					attenuation;
		protected bool					enabled;
		protected bool					empty;
		protected LVCircularTable		dataTable;		 
		/// <summary>
		/// Derived values: only the DataTable setter recomputes them.
		/// </summary>
		protected float					maxValue;
		protected int					maxValueAngle;
		protected float					bandWidth;

        private int version = 1;

		public AntFilePlane(int aFileId, int aPlaneId)
		{			
			fileId = aFileId;
			planeId = aPlaneId;
			color = Color.Gray;
			acquisitionTime = new DateTime(0);
			attenuation = 0;    
			enabled = false;
			empty = true;
			// -30 is also the floor that the peak search in DataTable starts from.
			this.dataTable = new LVCircularTable(360, 1);

			for(int i = 0; i < 360; i++)
			{
				this.dataTable[i] = -30;
			}
			maxValue = -30;
		}

		/// <summary>
		/// Going through DataTable rather than the field recomputes peak, angle and width from the
		/// stored table.
		/// </summary>
		public AntFilePlane(SerializationInfo info, StreamingContext ctxt, int aFileId, int aPlaneId)
		{
			fileId = aFileId;
			planeId = aPlaneId;
			color = (Color)info.GetValue("colors" + this.planeId.ToString(), typeof(Color));
			acquisitionTime = (DateTime)info.GetValue("acquisitionTime" + this.planeId.ToString(), typeof(DateTime));
			attenuation = (float)info.GetValue("attenuations" + this.planeId.ToString(), typeof(float));
			enabled = (bool)info.GetValue("enabled" + this.planeId.ToString(), typeof(bool));
			empty = (bool)info.GetValue("empty" + this.planeId.ToString(), typeof(bool));
			dataTable = new LVCircularTable(360, 1);
			DataTable = (LVCircularTable)info.GetValue("dataTable" + this.planeId.ToString(), typeof(LVCircularTable));

		}

        public void InitPlane()
        {
			LVCircularTable table = new LVCircularTable(360, 1);
			for(int i = 0; i < table.GetLength(); i++)
				table[i] = -30;
			// Through DataTable, so the peak and beamwidth follow and the change is raised.
			maxValueAngle = 0;
			DataTable = table;
		}

		public event FileEventHandler VariableChanged;

		public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
		{
			info.AddValue("version" + this.planeId.ToString(), this.version);
			info.AddValue("colors" + this.planeId.ToString(), this.color, typeof(Color));
			info.AddValue("acquisitionTime" + this.planeId.ToString(), this.acquisitionTime);
			info.AddValue("attenuations" + this.planeId.ToString(), this.attenuation);
			info.AddValue("enabled" + this.planeId.ToString(), this.enabled);
			info.AddValue("empty" + this.planeId.ToString(), this.empty);
			info.AddValue("dataTable" + this.planeId.ToString(), this.dataTable, typeof(LVCircularTable));	
		}

		public Color Color
		{
			get { return color; }
			set 
			{
				if(color != value)
				{
					color = value;
					if(VariableChanged != null)
						VariableChanged(this, new FileEventArgs(fileId, LVFile.ParamId.Color, planeId));
				}
			}
		}
		public DateTime AcquisitionTime
		{
			get { return acquisitionTime; }
			set 
			{
				if(acquisitionTime != value)
				{
					acquisitionTime = value;
					if(VariableChanged != null)
						VariableChanged(this, new FileEventArgs(fileId, LVFile.ParamId.AcquisitionTime, planeId));
				}
			}
		}
		public float Attenuation
		{
			get { return attenuation; }
			set 
			{
				if(attenuation != value)
				{
					attenuation = value;
					if(VariableChanged != null)
						VariableChanged(this, new FileEventArgs(fileId, LVFile.ParamId.Attenuation, planeId));
				}
			}
		}
		public bool Enabled
		{
			get { return enabled; }
			set 
			{
				if(enabled != value)
				{
					enabled = value;
					if(VariableChanged != null)
						VariableChanged(this, new FileEventArgs(fileId, LVFile.ParamId.Enabled, planeId));
				}
			}
		}
    	public bool Empty
		{
			get { return empty; }
			set 
			{
				if(empty != value)
				{
					empty = value;
					if(VariableChanged != null)
						VariableChanged(this, new FileEventArgs(fileId, LVFile.ParamId.Empty, planeId));
				}
			}
		}
		public LVCircularTable DataTable
		{
			get { return dataTable; }
			set 
			{
				// The scan keeps the first index of the highest sample above -30; samples of -5 at
				// 40 and at 100 give maxValueAngle 40.
				if(dataTable != value)
				{
					dataTable = (LVCircularTable)value.Clone();
					maxValue = -30;
					for(int i = 0; i < 360; i++)
					{
						if(dataTable[i] > maxValue)
						{
							maxValue = dataTable[i];
							maxValueAngle = i;
						}
					}
					bandWidth = findBandWidth();
					if(VariableChanged != null)
						VariableChanged(this, new FileEventArgs(fileId, LVFile.ParamId.DataTable, planeId));
				}
			}
		}
		public float MaxValue
		{
			get { return maxValue; }
		}

		public int MaxValueAngle
		{
			get{return maxValueAngle;}
			set
			{
				// ShiftData goes through DataTable, which recomputes maxValueAngle, so the
				// requested angle is stored afterwards. Example: a peak at 40 set to 90 shifts
				// every sample by 50.
				ShiftData(value - maxValueAngle);
				maxValueAngle = value;
			}
		}

		public float BandWidth
		{
			get{return bandWidth;}
		}

		public int FileId 
		{ 
			set
			{ 
				fileId = value; 
			} 
		} 
		
		private void ShiftData(int angle)
		{
			LVCircularTable newTable = new LVCircularTable(360,1);
			for(int i = 0; i < 360; i++)
			{
				// Sample i takes old sample i - angle; with angle 50 the old value at 40 lands at
				// 90.
				newTable[i] = this.dataTable[i - angle];
			}
			DataTable = newTable;
		}

		private float findBandWidth()
		{
			float under3, over3;
			float minAngle = 0;
			float maxAngle = 0;

			// Walks up from the peak to the first sample at least 3 from it and interpolates
			// against the sample before. Example: peak 0 at 10, -2 at 14, -4 at 15 give over3 2,
			// under3 4 and minAngle 0.5 + 14 = 14.5.
			for(int i = maxValueAngle; i < maxValueAngle + 360; i++)
			{
				if(Math.Abs(DataTable[i % 360] - maxValue) >= 3)
				{
					over3 = Math.Abs(DataTable[(i + 359) % 360] - maxValue);
					under3 = Math.Abs(DataTable[i % 360] - maxValue);
                    if ((under3 - over3) != 0)
                    {
						minAngle = ((3 - over3) / (under3 - over3)) + ((i + 359) % 360);
                        break;
                    }
				}
			}

			// Same search walking down, interpolating toward the next sample up: -2 at 6 and -4 at
			// 5 give maxAngle 6 - 0.5 = 5.5.
			for(int i = maxValueAngle + 360; i > maxValueAngle; i--)
			{
				if(Math.Abs(DataTable[i % 360] - maxValue) >= 3)
				{
					over3 = Math.Abs(DataTable[(i + 1) % 360] - maxValue);
					under3 = Math.Abs(DataTable[i % 360] - maxValue);
                    if ((under3 - over3) != 0)
                    {
						maxAngle = ((i + 1) % 360) - ((3 - over3) / (under3 - over3));
                        break;
                    }
				}
			}

			// Wrapped into 0..360: 14.5 - 5.5 gives 9 degrees. If no sample is 3 from the peak,
			// both edges stay 0 and so does the result.
			return ((minAngle - maxAngle + 360) % 360);
		}
	}
}
