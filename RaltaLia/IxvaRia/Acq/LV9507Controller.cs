/*
 * Controls the 9507 through an AcqWrapped instance over a USB or parallel port, and passes antenna
 * readings to a LVAcq9507DataReceiver whose background loop writes them into the registered
 * buffers. Settings such as port type, port addresses and attenuation are stored through Write and
 * applied when Connect runs, which picks the USB or parallel start-up sequence. Each device
 * command is preceded by an Is9507Busy check and gives up rather than waits when the device is
 * busy; only an attenuation write while connected waits. The connection state lives in the
 * receiver, and both this class and the receiver's loop update it.
 */
using System;
using RaltaLia.LVDamAnt.Acq.Data;
using RaltaLia.Acq;
using RaltaLia.AcqInterfaces;
using RaltaLia.LV9507Comm;

namespace RaltaLia.IxvaRia.Acq
{
    public class LV9507Controller : I9507Controller
    {
        /// <summary>
        /// Shared by every command here; the receiver's loop creates its own instance through
        /// CreateInstance.
        /// </summary>
        private AcqWrapped acq;
        /// <summary>
        /// Holds the connection state, the angles and the plotting start that the motor, connect
        /// and IO code read and write.
        /// </summary>
        private LVAcq9507DataReceiver dataReceiver;
        /// <summary>
        /// Sent at the end of each connect sequence, so a value written while disconnected still
        /// takes effect; defaults to 0.
        /// </summary>
        private int attenuation;
        /// <summary>
        /// Once set through LptPortAddress, the input address is the output address plus one, as
        /// with these defaults.
        /// </summary>
        private int lptAddressIn = 0x379;
        private int lptAddressOut = 0x378;
        /// <summary>
        /// Read only by Connect, so a change takes effect at the next connection.
        /// </summary>
        private int portType = (int)PortType.Usb;

		public LV9507Controller()
		{
			// The receiver's thread is created but not started until StartAcquisition.
			dataReceiver = new LVAcq9507DataReceiver();
            acq = AcqWrapped.CreateInstance();
		}       

        #region I9507Controller Members

        public void AddBuffer(LVAcqDataBuffer buffer)
        {
            dataReceiver.AddBuffer(buffer);
        }

        public bool MoveMotor(int status)
        {
            // Adds 360 before the modulo to keep the offset from the current angle non-negative;
            // e.g. PlottingStart 90, CurAngle 30 and RefAngle 10 give (360 + 90 - 30 + 10) % 360 =
            // 70.
            int direction = (360 + (dataReceiver.PlottingStart - dataReceiver.CurAngle + dataReceiver.RefAngle)) % 360;

            if (acq.Is9507Busy())
            {
                return false;
            }

            // A return of 0 from the wrapper means the command failed; status is passed through
            // unchanged.
            if (acq.CommandeMoteurAcq(lptAddressIn, lptAddressOut, status, direction) == 0)
            {
                return false;
            }

            return true;
        }

        public void RemoveBuffer(LVAcqDataBuffer buffer)
        {   
            dataReceiver.RemoveBuffer(buffer);
        }

        public void Reset9507()
        {
            // A busy device makes the reset a silent no-op, and the connection state stays as it
            // was.
            if (acq.Is9507Busy()) { return;}

            acq.ResetInterfaceAcq(lptAddressIn, lptAddressOut);
            // With the state cleared, the next Connect runs the full start-up sequence instead of
            // returning early.
            dataReceiver.ConnectionState = ConnectState.NotConnected;
        }

        public bool StartProg(string fileName)
        {
            if (acq.Is9507Busy()) { return false; }

            // Busy and failed both give false, so callers cannot tell the two apart.
            if (acq.StartProgAcq(lptAddressIn, lptAddressOut, fileName) == 0) { return false; }

            return true;
        }

        public bool TransferProg(string fileName)
        {
            if (acq.Is9507Busy()) { return false; }
            if (acq.TransfertProgAcq(lptAddressIn, lptAddressOut, fileName) == 0) { return false; }

            return true;
        }

        #endregion
        #region IController Members

		public void StartAcquisition()
		{
			// Starts the receiver thread on the first call; later calls only release its wait.
			dataReceiver.Start();
		}

		public void StopAcquisition()
		{
			// Blocks the loop only at its next wait, so a reading in progress still finishes and
			// is written.
			dataReceiver.Suspend();
		}

		public void KillAcquisition()
		{
			// Ends the loop and blocks until the receiver thread exits.
			dataReceiver.Stop();
		}

		/// <summary>
		/// Does nothing if already connected. A busy device ends the attempt silently, and the
		/// ConnectState returned by the helpers is discarded, so callers must read
		/// LVDamAntIO.Connected to learn the result.
		/// </summary>
		public void Connect()
		{
            if (dataReceiver.ConnectionState == ConnectState.Connected) { return; }            

            // The reference angle returns to zero on every new connection, so a value set earlier
            // through LVDamAntIO.RefAngle must be written again after connecting.
            dataReceiver.RefAngle = 0;
            // The readings go to the port addresses, as every other command does.
            dataReceiver.SetPortAddresses(lptAddressIn, lptAddressOut);
            // Sent before the busy check, so the port type is applied even when the connect then
            // gives up.
            acq.SetPortTypeAcq(portType);

            if (acq.Is9507Busy()) { return; }
            acq.SpeedPCAcq();

            if (portType == (int)PortType.Usb)
            {
                // The result is discarded; success shows only as the receiver state Connected.
                ConnectUsb();
                return;
            }

            ConnectParallel();
			return;
		}

		public void Disconnect()
		{
			// After a Fail the interface reset is skipped, but the state becomes NotConnected in
			// every case.
			if (!(dataReceiver.ConnectionState == ConnectState.Fail) && (!acq.Is9507Busy()))
			{
                acq.ResetInterfaceAcq(lptAddressIn, lptAddressOut);				
			}

            dataReceiver.ConnectionState = ConnectState.NotConnected;
		}

		protected ConnectState ConnectUsb()
		{
            // USB needs no port addresses, so zero is passed wherever the wrapper asks for one.
            int noAddress = 0;

            if (acq.Is9507Busy()) { return ConnectState.NotConnected; }
            if (acq.PortInitAcq(1, noAddress, noAddress) == 0) { return ConnectState.NotConnected; }

            if (acq.Is9507Busy()) { return ConnectState.NotConnected; }
            // Unlike the parallel path, interfa.exe is started without being transferred first.
            if (acq.StartProgAcq(noAddress, noAddress, "interfa.exe") == 0) { return ConnectState.NotConnected; }

            if (acq.Is9507Busy()) { return ConnectState.NotConnected; }
            if (acq.PortInitAcq(1, noAddress, noAddress) == 0) { return ConnectState.NotConnected; }

            if (!acq.Is9507Busy())
            {
                // A busy device silently skips the attenuation, and the connection is still marked
                // Connected.
                acq.SetAttenuationAcq(noAddress, noAddress, this.attenuation);
            }

            dataReceiver.ConnectionState = ConnectState.Connected;
            return dataReceiver.ConnectionState;
		}

		protected ConnectState ConnectParallel()
		{
            if (acq.Is9507Busy()) { return ConnectState.NotConnected; }
            // Any busy or failed step returns NotConnected and leaves the receiver state
            // untouched.
            if (acq.PortInitAcq(0, this.lptAddressIn, this.lptAddressOut) == 0) { return ConnectState.NotConnected; }

            if (acq.Is9507Busy()) { return ConnectState.NotConnected; }
            if (acq.TransfertProgAcq(this.lptAddressIn, this.lptAddressOut, "reset.com") == 0) { return ConnectState.NotConnected; }

            if (acq.Is9507Busy()) { return ConnectState.NotConnected; }
            if (acq.TransfertProgAcq(this.lptAddressIn, lptAddressOut, "interfa.exe") == 0) { return ConnectState.NotConnected; }

            if (acq.Is9507Busy()) { return ConnectState.NotConnected; }
            if (acq.StartProgAcq(this.lptAddressIn, lptAddressOut, "interfa.exe") == 0) { return ConnectState.NotConnected; }

            if (acq.Is9507Busy()) { return ConnectState.NotConnected; }
            if (acq.PortInitAcq(1, this.lptAddressIn, this.lptAddressOut) == 0) { return ConnectState.NotConnected; }

            if (!acq.Is9507Busy())
            {
                acq.SetAttenuationAcq(this.lptAddressIn, this.lptAddressOut, this.attenuation);
            }

            dataReceiver.ConnectionState = ConnectState.Connected;
            return dataReceiver.ConnectionState;
		}
        #endregion
        #region IAcqIO Members

        public void Write(object param, object data)
        {
            // The param must be a LVDamAntIO value and data must box the matching type, or the
            // casts throw; unknown keys are ignored.
            LVDamAntIO port = (LVDamAntIO)param;
            switch (port)
            {
                case LVDamAntIO.Attenuation:                    
                    attenuation = (int)data;

                    if (dataReceiver.ConnectionState == ConnectState.Connected)
                    {
                        while (acq.Is9507Busy()) { };

                        acq.SetAttenuationAcq(this.lptAddressIn, this.lptAddressOut, this.attenuation);
                    }
                    break;
                
                case LVDamAntIO.LptPortAddress:
                    // E.g. writing 0x378 gives output 0x378 and input 0x379; the receiver sees new
                    // addresses only at the next Connect.
                    lptAddressOut = (int)data;
                    lptAddressIn = lptAddressOut + 1;
                    break;
                
                case LVDamAntIO.PlottingStart:
                    // The receiver's loop also sets this when the antenna stops, so a written
                    // value can be replaced.
                    dataReceiver.PlottingStart = (int)data;
                    break;
                
                case LVDamAntIO.PortType:
                    portType = (int)data;
                    break;
                
                case LVDamAntIO.ConnectDelegate:
                    dataReceiver.SetConnectDelegate((ConnectEventHandler)data);
                    break;
                
                case LVDamAntIO.MotorStoppedDelegate:
                    dataReceiver.SetMotorStoppedDelegate((EventHandler)data);                    
                    break;
                
                case LVDamAntIO.MotorStoppingDelegate:
                    dataReceiver.SetMotorStoppingDelegate((EventHandler)data);
                    break;
                
                case LVDamAntIO.RefAngle:
                    // Affects the angles written to the buffers and the MoveMotor direction from
                    // the next reading on.
                    dataReceiver.RefAngle = (int)(data);
                    break;

                default:
                    break;
            }
        }

        public object Read(object data)
        {
            LVDamAntIO port = (LVDamAntIO)data;
            
            switch (port)
            {                
                case LVDamAntIO.PortType:
                    return portType;

                case LVDamAntIO.Connected:
                    // Returns a ConnectState value, not a bool.
                    return dataReceiver.ConnectionState;

                case LVDamAntIO.AntennaState:
                    return dataReceiver.AntennaState;

                case LVDamAntIO.CurAngle:
                    return dataReceiver.CurAngle;

                case LVDamAntIO.RefAngle:
                    return dataReceiver.RefAngle;                
                
                default:
                    break;
            }
            
            // Any other key, including the ones that can only be written, gives null.
            return null;
        }

        #endregion
        #region IHardwareParameterInfoProvider Members

        public void SetParameterInfoProvider(IHardwareParameterInfoProvider infoProvider)
        {
        }

        #endregion	
       
    }
}
