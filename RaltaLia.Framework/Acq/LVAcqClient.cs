using System;
using System.Threading;
using RaltaLia.AcqInterfaces;

namespace RaltaLia.Acq
{
	public delegate IAcqDataProvider InitializeAcq();
	public delegate void UpdateData(LVAcqData[] aData);

	/// <summary>
	/// Source of the data objects of one data type that a controller writes.
	/// </summary>
	public interface IAcqDataProvider
	{
		/// <summary>
		/// Time between two reads, in units of 100 ms.
		/// </summary>
		int Period { get; }
		LVAcqData[] GetData();
		void StopDataReception();
	}

	/// <summary>
	/// Provider that registers a buffer of its data type with the factory's buffer controller and
	/// turns the buffer's records into data objects.
	/// </summary>
	public class LVBasicAcqDataProvider : IAcqDataProvider
	{
		private IFactory mFactory;
		private Type mDataType;
		private int mPeriod = 1;
		private LVAcqDataBuffer mBuffer;

		public LVBasicAcqDataProvider(IFactory aFactory)
		{
			mFactory = aFactory;
		}

		public int Period
		{
			get { return mPeriod; }
		}

		/// <summary>
		/// Starts receiving records of aDataType (an LVAcqData class), read every aPeriod x 100 ms.
		/// </summary>
		public void InitDataReception(Type aDataType, int aPeriod)
		{
			LVAcqData data = (LVAcqData)Activator.CreateInstance(aDataType);
			mDataType = aDataType;
			mPeriod = aPeriod;
			mBuffer = new LVAcqDataBuffer(data.Type, data.Size);
			((IBufferController)mFactory.GetInstanceOf(typeof(IBufferController))).AddBuffer(mBuffer);
		}

		public LVAcqData[] GetData()
		{
			byte[][] records = mBuffer.Read();
			LVAcqData[] data = new LVAcqData[records.Length];
			for (int i = 0; i < records.Length; i++)
			{
				data[i] = (LVAcqData)Activator.CreateInstance(mDataType);
				data[i].Assign(records[i]);
			}
			return data;
		}

		public void StopDataReception()
		{
			((IBufferController)mFactory.GetInstanceOf(typeof(IBufferController))).RemoveBuffer(mBuffer);
		}
	}

	/// <summary>
	/// A thread of the given name that reads the provider got from InitializeAcq and, while
	/// resumed, hands each batch to UpdateData. The thread starts suspended.
	/// </summary>
	public class LVAcqClient
	{
		private InitializeAcq mInitializeAcq;
		private UpdateData mUpdateData;
		private Thread mThread;
		private volatile bool mResumed;
		private volatile bool mStopped;

		public LVAcqClient(string aName, InitializeAcq aInitializeAcq, UpdateData aUpdateData)
		{
			mInitializeAcq = aInitializeAcq;
			mUpdateData = aUpdateData;
			mThread = new Thread(Run);
			mThread.Name = aName;
			mThread.IsBackground = true;
			mThread.Start();
		}

		public void ResumeThread()
		{
			mResumed = true;
		}

		public void SuspendThread()
		{
			mResumed = false;
		}

		/// <summary>
		/// The thread ends after its current read; it is not waited for, since UpdateData may be
		/// waiting for the caller's thread.
		/// </summary>
		public void StopThread()
		{
			mStopped = true;
		}

		/// <summary>
		/// Data that comes while suspended is read and dropped, so a resumed client gets only new
		/// data.
		/// </summary>
		private void Run()
		{
			IAcqDataProvider provider = mInitializeAcq();
			while (!mStopped)
			{
				if (provider != null)
				{
					LVAcqData[] data = provider.GetData();
					if (mResumed && data.Length > 0)
						mUpdateData(data);
				}
				Thread.Sleep(100 * (provider != null ? provider.Period : 1));
			}
			if (provider != null)
				provider.StopDataReception();
		}
	}
}
