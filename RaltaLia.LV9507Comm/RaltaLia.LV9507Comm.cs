/*
 * Wraps native acquisition and port objects so managed callers can drive them. AcqWrapped holds
 * one native AcqApp, normally reached through a static singleton, and forwards each device command
 * to a native function. A shared event is cleared before most of those calls and set again after,
 * so Is9507Busy can tell whether a command is still running. In the port wrapper hierarchy, each
 * constructor builds its own native object, releases the one its base constructor stored, and
 * stores its own in m_Port, so the most derived object is the one every cast addresses. Dispose
 * runs from the most derived level down to LVPortWrapped.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading;

namespace RaltaLia.LV9507Comm
{
    public partial class AcqWrapped : IDisposable
    {
        // Fields
        protected unsafe AcqApp* m_AcqApp;
        /// <summary>
        /// Set once by CreateInstance and never cleared here, so later CreateInstance calls return
        /// the same object, even after it has been disposed.
        /// </summary>
        private static bool bInstanceCreated = false;
        private static AcqWrapped instance = null;
        /// <summary>
        /// Static and shared by every AcqWrapped. It is signaled while no wrapped command is
        /// running and reset for the length of each native call. Each constructor replaces it with
        /// a new event in the signaled state.
        /// </summary>
        private static ManualResetEvent readyForCmd = null;

        // Methods
        public unsafe AcqWrapped()
        {
            // constructed becomes true only once AcqAppConstruct returns. If it throws, the finally
            // frees the raw block so it is not held by a half-built object.
            AcqApp* appPtr = (AcqApp*) NewNative(1u);
            bool constructed = false;
            AcqApp* app;
            try
            {
                if (appPtr != null)
                {
                    // Constructs the native object in place in the block from NewNative. If
                    // NewNative returned null, no construction runs and m_AcqApp ends up null.
                    app = AcqAppConstruct(appPtr);
                }
                else
                {
                    app = null;
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete(appPtr, 1u);
                }
            }
            this.m_AcqApp = app;
            // Starts signaled, so Is9507Busy reports not busy until the first command resets it.
            readyForCmd = new ManualResetEvent(true);
        }

        /// <summary>
        /// Destructs the native object, frees its one-unit block and clears the pointer. The null
        /// check makes a second call do nothing, so Dispose can be repeated.
        /// </summary>
        private unsafe void DestroyNative()
        {
            AcqApp* app = this.m_AcqApp;
            if (app != null)
            {
                AcqAppDestruct(app);
                delete(app, 1u);
                this.m_AcqApp = null;
            }
        }

        /// <summary>
        /// Builds the instance on the first call only. Each later call returns that first object,
        /// so constructor arguments and the event are fixed by the first caller.
        /// </summary>
        public static AcqWrapped CreateInstance()
        {
            if (!bInstanceCreated)
            {
                bInstanceCreated = true;
                instance = new AcqWrapped();
                return instance;
            }
            return instance;
        }

        /// <summary>
        /// Native memory is released only when disposing is true. With false, this method frees
        /// nothing.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.DestroyNative();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Copies the string into a malloc'd block of Length + 1 bytes and adds a zero terminator.
        /// Each char is cast to sbyte, keeping only its low 8 bits. For example, "ab" becomes 0x61
        /// 0x62 0x00, and 'é' (U+00E9) becomes 0xE9. A null string throws at ToCharArray. The
        /// caller owns the returned block and must release it.
        /// </summary>
        protected unsafe sbyte* GcString2NogcChar(string iString)
        {
            int i;
            char[] chArray = iString.ToCharArray();
            sbyte* buffer = (sbyte*) malloc((uint) (iString.Length + 1));
            for (i = 0; i < iString.Length; i++)
            {
                buffer[i] = (sbyte) chArray[i];
            }
            buffer[iString.Length] = 0;
            return buffer;
        }

        /// <summary>
        /// Passes three 4-byte native cells to LireAntenne as out slots. After the call it copies
        /// them into the ref parameters, frees them, and returns the native status unchanged. The
        /// ref arguments' incoming values are never sent to native code.
        /// </summary>
        public unsafe int LireAntenneAcq(int aiPortIn, int aiPortOut, ref float afSignalmV, int aiEchMax, ref int aiScale, ref int aiAngle)
        {
            int num;
            int* anglePtr;
            float* signalPtr = (float*) NewNative(4u);
            int* scalePtr = (int*) NewNative(4u);
            anglePtr = (int*) NewNative(4u);
            // Marks the device busy only around the native call itself. Allocating and copying the
            // cells stays outside that window.
            readyForCmd.Reset();
            num = LireAntenne(aiPortIn, aiPortOut, signalPtr, aiEchMax, scalePtr, anglePtr);
            readyForCmd.Set();
            // Read after Set, so a thread polling Is9507Busy may see not busy while these copies
            // are still being made.
            afSignalmV = signalPtr[0];
            aiScale = scalePtr[0];
            aiAngle = anglePtr[0];
            delete(signalPtr, 4u);
            delete(scalePtr, 4u);
            delete(anglePtr, 4u);
            return num;
        }

        /// <summary>
        /// Has the same cell handling and busy window as LireAntenneAcq, but calls the test-bench
        /// reading instead.
        /// </summary>
        public unsafe int LireAntenneTestBenchAcq(int aiPortIn, int aiPortOut, ref float afSignalmV, int aiEchMax, ref int aiScale, ref int aiAngle)
        {
            int num;
            int* anglePtr;
            float* signalPtr = (float*) NewNative(4u);
            int* scalePtr = (int*) NewNative(4u);
            anglePtr = (int*) NewNative(4u);
            readyForCmd.Reset();
            num = LireAntenneTestBench(aiPortIn, aiPortOut, signalPtr, aiEchMax, scalePtr, anglePtr);
            readyForCmd.Set();
            afSignalmV = signalPtr[0];
            aiScale = scalePtr[0];
            aiAngle = anglePtr[0];
            delete(signalPtr, 4u);
            delete(scalePtr, 4u);
            delete(anglePtr, 4u);
            return num;
        }

        /// <summary>
        /// Like the other command wrappers, returns the native result unchanged and keeps the event
        /// reset only while CommandeMoteur runs.
        /// </summary>
        public int CommandeMoteurAcq(int aiPortIn, int aiPortOut, int aiStatus, int aiOffsetAnglePlot)
        {
            readyForCmd.Reset();
            int num = CommandeMoteur(aiPortIn, aiPortOut, aiStatus, aiOffsetAnglePlot);
            readyForCmd.Set();
            return num;
        }

        public int CommandePauseAcq(int aiPortIn, int aiPortOut, int aiStatus)
        {
            readyForCmd.Reset();
            int num = CommandePause(aiPortIn, aiPortOut, aiStatus);
            readyForCmd.Set();
            return num;
        }

        /// <summary>
        /// Converts the file name to an 8-bit zero-terminated copy, runs startprog within the busy
        /// window, then releases the copy.
        /// </summary>
        public unsafe int StartProgAcq(int aiPortIn, int aiPortOut, string cFileName)
        {
            sbyte* buffer = this.GcString2NogcChar(cFileName);
            readyForCmd.Reset();
            // Port numbers are narrowed to ushort. 888 passes through unchanged, while 65536 wraps
            // to 0.
            int num = startprog((ushort) aiPortIn, (ushort) aiPortOut, buffer);
            readyForCmd.Set();
            delete(buffer, 1u);
            return num;
        }

        /// <summary>
        /// Follows the same conversion, busy window and release order as StartProgAcq, using
        /// transfertprog.
        /// </summary>
        public unsafe int TransfertProgAcq(int aiPortIn, int aiPortOut, string cFileName)
        {
            sbyte* buffer = this.GcString2NogcChar(cFileName);
            readyForCmd.Reset();
            int num = transfertprog((ushort) aiPortIn, (ushort) aiPortOut, buffer);
            readyForCmd.Set();
            delete(buffer, 1u);
            return num;
        }

        public int SetAttenuationAcq(int aiPortIn, int aiPortOut, int aiAtt)
        {
            readyForCmd.Reset();
            int num = SetAttenuation(aiPortIn, aiPortOut, aiAtt);
            readyForCmd.Set();
            return num;
        }

        public int BeepPCAcq(int aiPortIn, int aiPortOut, int aiStatus)
        {
            readyForCmd.Reset();
            int num = Beep_PC(aiPortIn, aiPortOut, aiStatus);
            readyForCmd.Set();
            return num;
        }

        /// <summary>
        /// Has no result to return, but still marks the device busy while the interface reset runs.
        /// </summary>
        public void ResetInterfaceAcq(int aiPortIn, int aiPortOut)
        {
            readyForCmd.Reset();
            Reset_Interface(aiPortIn, aiPortOut);
            readyForCmd.Set();
        }

        /// <summary>
        /// Does not touch readyForCmd, so Is9507Busy cannot see this call while it runs.
        /// </summary>
        public int OpenDriverAcq()
        {
            return OpenDriver();
        }

        /// <summary>
        /// Initializes the ports inside the busy window, unlike OpenDriverAcq and SetPortTypeAcq.
        /// </summary>
        public int PortInitAcq(int aiEmetteur, int aiPortIn, int aiPortOut)
        {
            readyForCmd.Reset();
            int num = portinit(aiEmetteur, aiPortIn, aiPortOut);
            readyForCmd.Set();
            return num;
        }

        public int SpeedPCAcq()
        {
            readyForCmd.Reset();
            int num = Speed_PC();
            readyForCmd.Set();
            return num;
        }

        /// <summary>
        /// Like OpenDriverAcq, runs outside the busy window.
        /// </summary>
        public int SetPortTypeAcq(int aiSetPortType)
        {
            return SetPortType(aiSetPortType);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Is9507Busy()
        {
            bool flag;
            // Waits up to 200 ms for the event. If it is signaled in that time, the device is
            // reported free. If a command holds it reset longer, the result is true. A caller can
            // therefore block for up to 200 ms here.
            if (readyForCmd.WaitOne(200, false))
            {
                flag = false;
            }
            else
            {
                flag = true;
            }
            return flag;
        }
    }

    public partial class LVPortWrapped : IDisposable
    {
        // Fields
        protected unsafe LVPort* m_Port;

        // Methods
        public unsafe LVPortWrapped()
        {
            // Allocates an 80-byte native block and constructs a parallel-port object in it. The
            // result is stored as the generic LVPort*, and derived constructors later replace it.
            LVParPort* portPtr = (LVParPort*) NewNative(80u);
            bool constructed = false;
            LVParPort* port;
            try
            {
                if (portPtr != null)
                {
                    port = CPortConstruct(portPtr);
                }
                else
                {
                    port = null;
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    // Frees the raw block only if CPortConstruct threw, so a block that was never
                    // constructed is not left behind.
                    delete(portPtr, 80u);
                }
            }
            this.m_Port = (LVPort*) port;
        }

        /// <summary>
        /// With disposing false, nothing is released at this level.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.DestroyNative();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public partial class LVParPortWrapped : LVPortWrapped
    {
        // Methods
        public unsafe LVParPortWrapped()
        {
            // completed tracks the whole construction. If anything below throws,
            // base.Dispose(true) runs before the exception leaves.
            bool completed = false;
            try
            {
                // This runs after LVPortWrapped's constructor has already built and stored its own
                // 80-byte object.
                LVParPort* portPtr = (LVParPort*) NewNative(80u);
                bool constructed = false;
                LVParPort* port;
                try
                {
                    if (portPtr != null)
                    {
                        port = CPortConstruct(portPtr);
                    }
                    else
                    {
                        port = null;
                    }
                    constructed = true;
                }
                finally
                {
                    if (!constructed)
                    {
                        delete(portPtr, 80u);
                    }
                }
                // Releases the object the base constructor stored and replaces it, so all CPort
                // calls on this instance go to this object.
                base.Dispose(true);
                this.m_Port = (LVPort*) port;
                completed = true;
            }
            finally
            {
                if (!completed)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Empty at this level. The object this class stores is released by
        /// LVPortWrapped.DestroyNative through base.Dispose.
        /// </summary>
        private void DestroyNative()
        {
        }

        public unsafe int GetPortAdr(int aNumero)
        {
            // Each CPort wrapper below casts m_Port back to LVParPort*. That cast holds because
            // this constructor, or a derived one, stored an object built by a CPort constructor.
            return CPortGetPortAdress((LVParPort*) this.m_Port, aNumero);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool EmetFloat(float aValue)
        {
            bool flag;
            // Maps the native int result to bool: zero is false and any other value is true.
            // GetFloat, GetDouble, AccessPort and IsDriverStarted follow the same rule.
            if (CPortEmetFloat((LVParPort*) this.m_Port, aValue) == 0)
            {
                flag = false;
            }
            else
            {
                flag = true;
            }
            return flag;
        }

        public unsafe void EmetDouble(double aValue)
        {
            CPortEmetDouble((LVParPort*) this.m_Port, aValue);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool GetFloat(float* aValue)
        {
            bool flag;
            if (CPortGetFloat((LVParPort*) this.m_Port, aValue) == 0)
            {
                flag = false;
            }
            else
            {
                flag = true;
            }
            return flag;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool GetDouble(double* aValue)
        {
            bool flag;
            if (CPortGetDouble((LVParPort*) this.m_Port, aValue) == 0)
            {
                flag = false;
            }
            else
            {
                flag = true;
            }
            return flag;
        }

        public unsafe void SetError(int aError)
        {
            CPortSetError((LVParPort*) this.m_Port, aError);
        }

        public unsafe double GetTimeOut()
        {
            return CPortGetTimeOut((LVParPort*) this.m_Port);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool AccessPort()
        {
            bool flag;
            if (CPortAccessPort((LVParPort*) this.m_Port) == 0)
            {
                flag = false;
            }
            else
            {
                flag = true;
            }
            return flag;
        }

        public unsafe void FreePort()
        {
            CPortFreePort((LVParPort*) this.m_Port);
        }

        public unsafe void ResetPort()
        {
            CPortResetPort((LVParPort*) this.m_Port);
        }

        public unsafe void ResetFlag()
        {
            CPortResetStatus((LVParPort*) this.m_Port);
        }

        public unsafe void InstrIdentify(int aNo)
        {
            CPortInstrIdentify((LVParPort*) this.m_Port, aNo);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsDriverStarted()
        {
            bool flag;
            if (CPortDriverIsStarted((LVParPort*) this.m_Port) == 0)
            {
                flag = false;
            }
            else
            {
                flag = true;
            }
            return flag;
        }

        public unsafe int GetEntryPointIndex()
        {
            // Reads 4 bytes straight from offset 68 of the native object, without a native call.
            // Offsets 68 to 71 lie inside the 80-byte block that every parallel-port constructor
            // allocates.
            return *((int*) (((byte*) this.m_Port) + 68));
        }

        public unsafe void WritePortBYTE(ushort aPort, byte aWrite)
        {
            CPortWritePortByte((LVParPort*) this.m_Port, aPort, aWrite);
        }

        /// <summary>
        /// Reports only the driver state. For example, a nonzero CPortDriverIsStarted gives
        /// "LVParPortWrapped : \n\tDriver Started : True\n\t".
        /// </summary>
        public override unsafe string ToString()
        {
            byte num;
            if (CPortDriverIsStarted((LVParPort*) this.m_Port) == 0)
            {
                num = 0;
            }
            else
            {
                num = 1;
            }
            // Concatenating a bool writes "True" or "False".
            bool flag = num != 0;
            return ("LVParPortWrapped : \n\tDriver Started : " + flag + "\n\t");
        }

        /// <summary>
        /// Works the same way as AcqWrapped's converter: it narrows each char to 8 bits and adds a
        /// zero byte, and the caller frees the result.
        /// </summary>
        protected unsafe sbyte* GcString2NogcChar(string iString)
        {
            int i;
            char[] chArray = iString.ToCharArray();
            sbyte* buffer = (sbyte*) malloc((uint) (iString.Length + 1));
            for (i = 0; i < iString.Length; i++)
            {
                buffer[i] = (sbyte) chArray[i];
            }
            buffer[iString.Length] = 0;
            return buffer;
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // The finally makes the base release run even if this level's DestroyNative
                // throws.
                try
                {
                    this.DestroyNative();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                // Passes the false case down so each level can decide what to do without
                // disposing.
                base.Dispose(false);
            }
        }
    }

    public partial class LVParPortAntWrapped : LVParPortWrapped
    {
        // Methods
        public unsafe LVParPortAntWrapped()
        {
            // With LVPortWrapped and LVParPortWrapped above it, this is the third native object
            // built during construction. The first two are released, and only this antenna object
            // stays in m_Port.
            bool completed = false;
            try
            {
                LVParPortAnt* antPtr = (LVParPortAnt*) NewNative(80u);
                bool constructed = false;
                LVParPortAnt* port;
                try
                {
                    if (antPtr != null)
                    {
                        // Builds the antenna variant in the same 80-byte size, so base-class
                        // members that read m_Port, such as the offset-68 read, stay inside the
                        // block.
                        port = CPortAntConstruct(antPtr);
                    }
                    else
                    {
                        port = null;
                    }
                    constructed = true;
                }
                finally
                {
                    if (!constructed)
                    {
                        delete(antPtr, 80u);
                    }
                }
                // Releases the object the LVParPortWrapped constructor stored, through its Dispose
                // chain, before this constructor stores its own.
                base.Dispose(true);
                this.m_Port = (LVPort*) port;
                completed = true;
            }
            finally
            {
                if (!completed)
                {
                    // If the antenna construction failed, this releases whatever object is still
                    // stored, so the partly built wrapper holds none.
                    base.Dispose(true);
                }
            }
        }

        public unsafe void TestLPTPort(int aPort, string aLogFileName)
        {
            // The log file name is passed as a narrowed, zero-terminated copy made by
            // GcString2NogcChar, released after the call.
            sbyte* buffer = this.GcString2NogcChar(aLogFileName);
            // The cast to LVParPortAnt* relies on the constructor having stored an object built by
            // CPortAntConstruct.
            CPortAntTestLPTPort((LVParPortAnt*) this.m_Port, aPort, buffer);
            delete(buffer, 1u);
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                base.Dispose(true);
            }
            else
            {
                base.Dispose(false);
            }
        }
    }

    public abstract partial class LVUSBPortWrapped : LVPortWrapped
    {
        // Methods
        public unsafe LVUSBPortWrapped()
        {
            // LVPortWrapped's constructor has already stored an 80-byte parallel-port object by
            // this point, and it is released below.
            bool completed = false;
            try
            {
                // USB objects use a 96-byte block, unlike the 80 bytes of the parallel-port types.
                LVUSBPort* portPtr = (LVUSBPort*) NewNative(96u);
                bool constructed = false;
                LVUSBPort* port;
                try
                {
                    if (portPtr != null)
                    {
                        port = CPortUSBConstruct(portPtr);
                    }
                    else
                    {
                        port = null;
                    }
                    constructed = true;
                }
                finally
                {
                    if (!constructed)
                    {
                        delete(portPtr, 96u);
                    }
                }
                // Releases the object the base constructor stored and replaces it. The casts in
                // ClosingUSBCommunication and GetTimeOut rely on this being a USB object.
                base.Dispose(true);
                this.m_Port = (LVPort*) port;
                completed = true;
            }
            finally
            {
                if (!completed)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Empty at this level. The stored object is released through LVPortWrapped.DestroyNative.
        /// </summary>
        private void DestroyNative()
        {
        }

        /// <summary>
        /// Sending and receiving single bytes is left to concrete subclasses. RecOctet writes the
        /// received value through the caller's pointer.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public abstract bool EmetOctet(int aOctet);
        [return: MarshalAs(UnmanagedType.U1)]
        public abstract unsafe bool RecOctet(ushort* aOctet);
        /// <summary>
        /// Casts to LVUSBPort*, which holds because the constructor stored an object built by
        /// CPortUSBConstruct, or by a subclass constructor.
        /// </summary>
        public unsafe void ClosingUSBCommunication()
        {
            CPortUSBClosingUSBCommunication((LVUSBPort*) this.m_Port);
        }

        /// <summary>
        /// Reads the USB object's timeout from native code, independent of the parallel-port
        /// GetTimeOut.
        /// </summary>
        public unsafe double GetTimeOut()
        {
            return CPortUSBGetTimeOut((LVUSBPort*) this.m_Port);
        }

        /// <summary>
        /// Narrows each char to 8 bits into a malloc'd, zero-terminated copy, in the same way as
        /// the other converters.
        /// </summary>
        protected unsafe sbyte* GcString2NogcChar(string iString)
        {
            int i;
            char[] chArray = iString.ToCharArray();
            sbyte* buffer = (sbyte*) malloc((uint) (iString.Length + 1));
            for (i = 0; i < iString.Length; i++)
            {
                buffer[i] = (sbyte) chArray[i];
            }
            buffer[iString.Length] = 0;
            return buffer;
        }

        /// <summary>
        /// Runs this level's DestroyNative, then always reaches LVPortWrapped through the finally,
        /// even if the first step throws.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    this.DestroyNative();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }

    public partial class LVUSBPortAntWrapped : LVUSBPortWrapped
    {
        // Methods
        public unsafe LVUSBPortAntWrapped()
        {
            bool completed = false;
            try
            {
                // Allocates 96 bytes, matching the USB base, so members of LVUSBPortWrapped
                // addressing m_Port stay inside the block.
                LVUSBPortAnt* antPtr = (LVUSBPortAnt*) NewNative(96u);
                bool constructed = false;
                LVUSBPortAnt* port;
                try
                {
                    if (antPtr != null)
                    {
                        port = CPortUSBAntConstruct(antPtr);
                    }
                    else
                    {
                        port = null;
                    }
                    constructed = true;
                }
                finally
                {
                    if (!constructed)
                    {
                        delete(antPtr, 96u);
                    }
                }
                // Releases the base's USB object and stores the antenna USB object, which the casts
                // to LVUSBPort* in the base class then address.
                base.Dispose(true);
                this.m_Port = (LVPort*) port;
                completed = true;
            }
            finally
            {
                if (!completed)
                {
                    // Releases whatever object is stored if the antenna USB construction did not
                    // finish.
                    base.Dispose(true);
                }
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                base.Dispose(true);
            }
            else
            {
                base.Dispose(false);
            }
        }
    }
}
