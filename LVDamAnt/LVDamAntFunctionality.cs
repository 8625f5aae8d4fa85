/*
 * Adapts the 9507 acquisition functionality for the antenna. Acquisition is started after a
 * successful connect and stopped before disconnecting. The connection state is read from the
 * controller's IO, and motor and port defaults are written there.
 */
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Windows.Forms;

using RaltaLia;
using RaltaLia.Acq;
using RaltaLia.AcqInterfaces;
using RaltaLia.LVDamAnt.Acq.Data;



namespace RaltaLia.LVDamAnt
{
  public class LVDamAntFunctionality : LV9507Functionality
  {
    public LVDamAntFunctionality(IFactory acqFactory) : base(acqFactory)
    {
    }

    public void Dispose()
    {
      ((I9507Controller) mController).KillAcquisition();
    }

    public override void Disconnect()
    {
      // Acquisition is stopped before the base disconnect runs.
      Stop();
      base.Disconnect();
    }
    public override void Connect()
    {
      base.Connect();
      // Starts acquisition only if the base connect reached CONNECTED.
      if (Connected == RaltaLia.Acq.ConnectState.CONNECTED)
        Start();
    }

    public RaltaLia.Acq.ConnectState Connected
    {
      get
      {
        return ((RaltaLia.Acq.ConnectState) ((IIo) mController).Read(LVDamAntIO.Connected));
      }
    }

    /// <summary>
    /// Zeroes motion and speed and defaults the port type to USB; LVDamAntModule.Initialize then
    /// overwrites the port type from the saved settings.
    /// </summary>
    public void Initialize()
    {
      ((IIo) mController).Write(LVDamAntIO.AntennaMotorMotion, 0);
      ((IIo) mController).Write(LVDamAntIO.AntennaMotorSpeed, 0);
      ((IIo) mController).Write(LVDamAntIO.PortType, RaltaLia.LVDamAnt.Acq.Data.PortType.Usb);
    }
  }  
}// end of RaltaLia.LVDamAnt
