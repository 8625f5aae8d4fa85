using System;

namespace RaltaLia.Acq
{
	/// <summary>
	/// State of the link to an acquisition unit; the other names are aliases of the three states.
	/// </summary>
	public enum ConnectState
	{
		NotConnected = 0,
		Connected = 1,
		Fail = 2,
		Disconnected = NotConnected,
		DISCONNECTED = NotConnected,
		CONNECTED = Connected,
		connected = Connected
	}

	[Serializable]
	public class ConnectEventArgs : EventArgs
	{
		private ConnectState mState;

		public ConnectEventArgs(ConnectState aState)
		{
			mState = aState;
		}

		public ConnectState State
		{
			get { return mState; }
		}
	}

	public delegate void ConnectEventHandler(object sender, ConnectEventArgs e);
}
