using System;
using System.Collections;

namespace RaltaLia.Acq
{
	/// <summary>
	/// Records of one data type, written by a receiver and read by one data provider.
	/// </summary>
	public class LVAcqDataBuffer
	{
		private LVAcqDataType mDataType;
		private int mRecordSize;
		private Queue mRecords = new Queue();

		public LVAcqDataBuffer(LVAcqDataType aDataType, int aRecordSize)
		{
			mDataType = aDataType;
			mRecordSize = aRecordSize;
		}

		public LVAcqDataType DataType
		{
			get { return mDataType; }
		}

		/// <summary>
		/// Appends the bytes as records of the buffer's record size.
		/// </summary>
		public void Write(byte[] aData, int aOffset, int aCount)
		{
			lock (mRecords)
			{
				for (int i = aOffset; i + mRecordSize <= aOffset + aCount; i += mRecordSize)
				{
					byte[] record = new byte[mRecordSize];
					Array.Copy(aData, i, record, 0, mRecordSize);
					mRecords.Enqueue(record);
				}
			}
		}

		/// <summary>
		/// Takes out every record written since the last read, oldest first.
		/// </summary>
		public byte[][] Read()
		{
			lock (mRecords)
			{
				byte[][] records = new byte[mRecords.Count][];
				mRecords.CopyTo(records, 0);
				mRecords.Clear();
				return records;
			}
		}
	}

	/// <summary>
	/// The buffers a receiver writes to, found by their data type.
	/// </summary>
	public class LVAcqDataVirtualBuffer
	{
		private ArrayList mBuffers = new ArrayList();

		public void AddBuffer(LVAcqDataBuffer aBuffer)
		{
			lock (mBuffers)
			{
				mBuffers.Add(aBuffer);
			}
		}

		public void RemoveBuffer(LVAcqDataBuffer aBuffer)
		{
			lock (mBuffers)
			{
				mBuffers.Remove(aBuffer);
			}
		}

		/// <summary>
		/// The buffers of the data type (an LVAcqDataType value).
		/// </summary>
		public ArrayList FindBuffers(int aDataType)
		{
			ArrayList found = new ArrayList();
			lock (mBuffers)
			{
				foreach (LVAcqDataBuffer buffer in mBuffers)
				{
					if ((int)buffer.DataType == aDataType)
						found.Add(buffer);
				}
			}
			return found;
		}
	}
}
