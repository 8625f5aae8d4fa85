/*
 * Wraps an 8-byte SDAnt acquisition sample: an Int32 angle in bytes 0-3 and a float signal in
 * bytes 4-7, starting as angle 0 and signal -30.
 */
using System;
using RaltaLia.Acq;
using RaltaLia.LVDamAnt;

namespace RaltaLia.LVDamAnt.Acq.Data
{
	[Serializable]
    public class LVDamAntAcqData : LVAcqData
    {
        const int NB_BYTES = 8;
        public LVDamAntAcqData()
            : base(LVAcqDataType.SDAnt, NB_BYTES)
        {
            byte[] initialData = new byte[NB_BYTES];
            BitConverter.GetBytes(0.0f).CopyTo(initialData, 0);
			BitConverter.GetBytes(-30.0f).CopyTo(initialData, 4);
            this.Assign(initialData);
        }

        public int Angle
        {
            get { return BitConverter.ToInt32(mData, 0);}
        }

        public float Signal
        {
            get { return BitConverter.ToSingle(mData, 4);}
        }

		public override object Clone()
		{
			LVDamAntAcqData C = new LVDamAntAcqData();
			// Copies the bytes over a fresh instance's initial data.
			mData.CopyTo(C.mData, 0);	
			return C;
		}
	}
}
