using RaltaLia.AcqInterfaces;

namespace RaltaLia.Acq
{
	/// <summary>
	/// What a module does with its acquisition unit.
	/// </summary>
	public abstract class LVFunctionality
	{
		protected IController mController;

		public virtual void Start()
		{
			mController.StartAcquisition();
		}

		public virtual void Stop()
		{
			mController.StopAcquisition();
		}
	}
}
