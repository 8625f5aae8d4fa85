using RaltaLia.Acq;

namespace RaltaLia.AcqInterfaces
{
	/// <summary>
	/// An acquisition unit: its connection and the run of its acquisition.
	/// </summary>
	public interface IController
	{
		void Connect();
		void Disconnect();
		void StartAcquisition();
		void StopAcquisition();
		void KillAcquisition();
	}

	/// <summary>
	/// A unit that writes its records into the buffers registered with it.
	/// </summary>
	public interface IBufferController
	{
		void AddBuffer(LVAcqDataBuffer buffer);
		void RemoveBuffer(LVAcqDataBuffer buffer);
	}

	/// <summary>
	/// The 9507 interface: a controller with buffers and ios that also drives the motor.
	/// </summary>
	public interface I9507Controller : IController, IBufferController, IIo
	{
		bool MoveMotor(int status);
		void Reset9507();
	}

	/// <summary>
	/// Source of hardware parameter descriptions for a controller.
	/// </summary>
	public interface IHardwareParameterInfoProvider
	{
	}
}
