/*
 * Forwards acquisition and device commands to a 9507 controller that the acquisition factory
 * creates in the constructor. The controller is kept in the inherited mController field, and each
 * method casts it back to I9507Controller before calling the matching operation.
 */
using System.Timers;

using RaltaLia.AcqInterfaces;

using RaltaLia.Acq;
using RaltaLia.Localization;
using RaltaLia.Windows.Forms;

namespace RaltaLia.LVDamAnt
{
	/// <summary>
	/// Summary description for LV9507Functionality.
	/// </summary>
	public class LV9507Functionality : LVFunctionality
	{

	//======================================
	// CONSTRUCTOR
	//======================================

		/// <summary>
		/// Constructor
		/// </summary>
		public LV9507Functionality(IFactory acqFactory)
		{
			// The factory is asked for the I9507Controller interface type; an object of another
			// type makes this cast throw.
			mController = (I9507Controller)acqFactory.CreateInstance(typeof(I9507Controller), null);
		}
		
	//======================================
	// METHODS
	//======================================

        public override void Start()
		{
			((I9507Controller)mController).StartAcquisition();
		}
        public override void Stop()
		{
			((I9507Controller)mController).StopAcquisition();
		}
		public virtual void Disconnect()
		{
			((I9507Controller)mController).Disconnect();
		}
		public virtual void Connect()
		{
			((I9507Controller)mController).Connect();            
		}
        public void Reset9507()
        {
            ((I9507Controller)mController).Reset9507();
        }
        public bool MoveMotor(int aState)
        {
			// The controller's result for aState is returned unchanged.
			return ((I9507Controller)mController).MoveMotor(aState);
        }
	}
}
