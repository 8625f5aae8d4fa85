using System;

namespace RaltaLia.Acq
{
	/// <summary>
	/// Data type codes of the acquisition records; the receivers file their buffers under them.
	/// </summary>
	public enum LVAcqDataType
	{
		SDAnt = 0x78
	}

	/// <summary>
	/// One acquisition record: a data type and a fixed number of raw bytes that the derived class
	/// reads.
	/// </summary>
	[Serializable]
	public abstract class LVAcqData : ICloneable
	{
		protected LVAcqDataType mType;
		protected byte[] mData;

		protected LVAcqData(LVAcqDataType aType, int aNbBytes)
		{
			mType = aType;
			mData = new byte[aNbBytes];
		}

		public LVAcqDataType Type
		{
			get { return mType; }
		}

		public int Size
		{
			get { return mData.Length; }
		}

		/// <summary>
		/// Copies a record's bytes into this object.
		/// </summary>
		public void Assign(byte[] aData)
		{
			Array.Copy(aData, mData, mData.Length);
		}

		public abstract object Clone();
	}
}
