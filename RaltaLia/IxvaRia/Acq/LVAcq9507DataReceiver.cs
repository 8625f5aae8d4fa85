using System;
using System.Collections;
using System.Threading;
using RaltaLia.LV9507Comm;
using RaltaLia.Acq;
using System.Resources;
using System.Diagnostics;

namespace RaltaLia.IxvaRia.Acq
{
    /// <summary>
    /// Derived from whether the receiver's stop timer is still counting.
    /// </summary>
    public enum AntennaState
    {
        Stopped = 0,
        Moving = 1
    }

    /// <summary>
    /// Polls the device on its own thread and writes 8-byte records to registered buffers. Each
    /// record is a reference-corrected angle followed by a float value. The receiver also reports
    /// when the motor stops and when the connection fails.
    /// </summary>
    public class LVAcq9507DataReceiver
    {
        private bool acqOn;
        private ConnectEventHandler connectError;
        private EventHandler motorStop;
        private EventHandler motorStopping;
        private System.Threading.Thread threadProcess;
        private ManualResetEvent threadState;
        protected LVAcqDataVirtualBuffer virtualBuffer;
        private bool antennaMoving;

        private ConnectState connectionState;
        private int curAngle;
        private int refAngle;
        private int plottingStart;
        private int portIn;
        private int portOut;
        
        public LVAcq9507DataReceiver()
        {
            virtualBuffer = new LVAcqDataVirtualBuffer();
            // The thread is created once and can only be started once, so after Stop it cannot be
            // restarted.
            threadProcess = new Thread(Process);
            threadProcess.Name = "LVAcq9507DataReceiver";
            threadState = new ManualResetEvent(false);
        }

        public void AddBuffer(LVAcqDataBuffer acqBuffer)
        {
            virtualBuffer.AddBuffer(acqBuffer);
        }

        public void RemoveBuffer(LVAcqDataBuffer acqBuffer)
        {
            virtualBuffer.RemoveBuffer(acqBuffer);
        }

        public void Resume()
        {
            threadState.Set();
        }

        public void Start()
        {
            acqOn = true;
            if (threadProcess.ThreadState == System.Threading.ThreadState.Unstarted)
            {
                threadProcess.Start();
            }
            threadState.Set();
        }

        public void Stop()
        {
            acqOn = false;
            // Set releases a suspended loop so it can see acqOn false and exit, which avoids a
            // Join that would hang forever.
            if (threadProcess.ThreadState != System.Threading.ThreadState.Unstarted)
            {
                threadState.Set();
                threadProcess.Join();
            }
        }

        public void Suspend()
        {
            // The loop pauses at its next WaitOne, after finishing the current reading.
            threadState.Reset();
        }

        public void SetConnectDelegate(ConnectEventHandler handler)
        {
            connectError = handler;            
        }

        public void SetMotorStoppedDelegate(EventHandler handler)
        {
            motorStop = handler;
        }

        public void SetMotorStoppingDelegate(EventHandler handler)
        {
            motorStopping = handler;
        }

        /// <summary>
        /// The port addresses that the readings are sent to.
        /// </summary>
        public void SetPortAddresses(int aPortIn, int aPortOut)
        {
            portIn = aPortIn;
            portOut = aPortOut;
        }

        public AntennaState AntennaState
        {
            get
            {
                if (this.antennaMoving)
                {
                    return AntennaState.Moving;
                }
                return AntennaState.Stopped;
            }
        }

        public ConnectState ConnectionState
        {
            get { return this.connectionState; }
            set { this.connectionState = value; }
        }

        public int CurAngle
        {
            get { return this.curAngle; }
        }

        public int RefAngle
        {
            get { return this.refAngle; }
            set { this.refAngle = value; }
        }

        public int PlottingStart
        {
            get { return plottingStart; }
            set { plottingStart = value; }
        }

        private const byte Delay_Reset = 10;
        private const int Delay_MaxErrMessage = 5;
        public void Process()
        {
            //** Workaround **
            //During capture some error on HW or DLL was putting this process on deadlock.
            //Applying a more sophisticated handling of control variables, like timeout and retries
            //on errors may help avoiding such situations.            
            threadState.WaitOne();
            // The thread blocks at the top until Start or Resume signals it.
            ArrayList buffers;
            
            // Layout: bytes 0-3 hold the angle int and bytes 4-7 hold the signal float.
            byte[] byteBuffer = new byte[8];
            
            int AntennaTimer = -1;
            int countProcessError2 = 0;
            int scale = 0;
            int tempCurAngle = 0;
            float signal = 0;

            AcqWrapped acq9507 = AcqWrapped.CreateInstance();

            while (acqOn)
            {
                //Read current antenna position
                if (this.curAngle != 0x200)
                {
                    // 0x200 is treated as a marker rather than an angle, so it never becomes the
                    // previous angle.
                    tempCurAngle = this.curAngle;                    
                }

                //If the 9507 is busy, abort this reading
                if (acq9507.Is9507Busy())
                {
                    countProcessError2++;
                }
                //Acquire data    
                else if (acq9507.LireAntenneAcq(portIn, portOut, ref signal, 0x1388, ref scale, ref curAngle) == 1)
                {
                    //The acquisition was a success
                    //**workaround**  
                    //Reset error and try to acquire de data in the next loop run                    
                    countProcessError2 = 0;
                    // This skips the sleep and WaitOne at the bottom, so marker readings are
                    // polled again immediately.
                    if (curAngle == 0x200) { continue; }
                    // Converts to the reference frame in 0..359. Example: curAngle 5, refAngle 20
                    // gives (360 + 5 - 20) % 360 = 345.
                    BitConverter.GetBytes((360 + curAngle - this.refAngle) % 360).CopyTo(byteBuffer, 0);
                    BitConverter.GetBytes(signal).CopyTo(byteBuffer, 4);

                    //Let's send that to the clients to start plotting
                    buffers = virtualBuffer.FindBuffers((int)LVAcqDataType.SDAnt);                    
                    if (buffers != null)
                    {                        
                        for (int i = 0; i < buffers.Count; i++)
                        {                            
                            ((LVAcqDataBuffer)buffers[i]).Write(byteBuffer, 0, byteBuffer.Length);                              
                        }
                    }
                    //*** Workaround ***
                    //When the antenna is moving, let's count some acquisitions to get
                    //time enough so that the hw is done turning 360 degrees (i.e.
                    //self-calibration is finished). Then we clean up the data
                    //variables (we cannot set just plottingStart because it is used                    
                    //by the state machine where the modification would cause a
                    //disturbance
                    if (curAngle != tempCurAngle && !antennaMoving)
                    {
                        this.antennaMoving = true;
                        // Any change in angle while stopped starts the settle countdown.
                        AntennaTimer = Delay_Reset; 
                    }
                    if (this.antennaMoving)
                    {
                        if (curAngle == tempCurAngle)
                        {
                            // With about 100 ms sleeps, 10 unchanged readings means roughly one
                            // second of stillness before the motor counts as stopped.
                            AntennaTimer--;
                        }
                        else
                        {                            
                            AntennaTimer = Delay_Reset;
                        }
                    }                        
                    if (AntennaTimer == 0)
                    {
                        // The resting angle in the reference frame becomes the new plotting start.
                        this.plottingStart = (360 + curAngle - this.refAngle) % 360;
                        this.antennaMoving = false;
                        // -1 keeps the check above from firing again until movement restarts.
                        AntennaTimer = -1;
                        if (motorStopping != null)
                        {
                            // Both handlers run on the receiver thread, so UI handlers must
                            // marshal to their own thread.
                            motorStopping(this, new EventArgs());
                        }
                        if (this.motorStop != null)
                        {
                            this.motorStop(this, new EventArgs());
                        }
                    }
                     
                }
                else
                {
                    // Busy and failed reads both count here. A successful read resets the count,
                    // so only consecutive errors add up.
                    countProcessError2++;                   
                }
                // Six consecutive errors mark the connection Fail and suspend the loop. The count
                // is cleared, so after Resume six more errors are needed before Fail is reported
                // again.
                if (countProcessError2 > Delay_MaxErrMessage)
                {
                    //After a number of consecutive errors, disable acq until another connection is established
                    this.connectionState = ConnectState.Fail;                    
                    threadState.Reset();
                    if (connectError != null)
                    {
                        connectError(this, new ConnectEventArgs(ConnectState.Fail));
                    }
                    countProcessError2 = 0;

                }
                else {
                    //When there is no error, just continue the loop and check conditions again
                    System.Threading.Thread.Sleep(100);
                }
                threadState.WaitOne();
            }
        }
    }
}
