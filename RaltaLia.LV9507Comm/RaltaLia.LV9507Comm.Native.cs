/*
 * Declares the entry points of the native lv9507 driver, along with the unmanaged-memory helpers
 * its wrapper classes use to hold native objects. A native object lives in a block from the
 * unmanaged heap, taken with NewNative or malloc. The Construct entry points take a pointer to
 * such storage. DestroyNative shows how an object is torn down: its Destruct entry point runs
 * first, and only then is the block released with delete. The wrappers keep each object as a
 * pointer to an empty struct and cast it to the type each entry point expects.
 */
using System;
using System.Runtime.InteropServices;

namespace RaltaLia.LV9507Comm
{
	/// <summary>
	/// Opaque objects of the native 9507 driver, used only through pointers.
	/// </summary>
	public struct AcqApp { }
	/// <summary>
	/// These structs have no fields, so they serve only as distinct pointer types that keep one
	/// native class's pointer apart from another's.
	/// </summary>
	public struct LVPort { }
	public struct LVParPort { }
	public struct LVParPortAnt { }
	public struct LVUSBPort { }
	public struct LVUSBPortAnt { }

	public partial class AcqWrapped
	{
		/// <summary>
		/// The runtime's native library search resolves this name, adding the platform's prefix and
		/// extension where needed.
		/// </summary>
		private const string Driver = "lv9507";

		/// <summary>
		/// Marshal.AllocHGlobal does not clear the block, so its bytes are undefined until
		/// something writes them.
		/// </summary>
		protected static unsafe void* NewNative(uint aSize)
		{
			return (void*)Marshal.AllocHGlobal((int)aSize);
		}

		/// <summary>
		/// aSize is ignored, because FreeHGlobal frees the whole block. The block must have come
		/// from NewNative or malloc.
		/// </summary>
		protected static unsafe void delete(void* aBlock, uint aSize)
		{
			Marshal.FreeHGlobal((IntPtr)aBlock);
		}

		/// <summary>
		/// This is the same allocation as NewNative, so its blocks are also released with delete.
		/// </summary>
		protected static unsafe void* malloc(uint aSize)
		{
			return NewNative(aSize);
		}

		/// <summary>
		/// A Construct entry point takes a pointer to storage for the object and returns a pointer
		/// of the same type. The matching Destruct takes that pointer back.
		/// </summary>
		[DllImport(Driver)] private static extern unsafe AcqApp* AcqAppConstruct(AcqApp* aApp);
		[DllImport(Driver)] private static extern unsafe void AcqAppDestruct(AcqApp* aApp);
		/// <summary>
		/// The marshaler passes pointer arguments as raw addresses. The memory behind them must
		/// therefore stay valid and unmoved for the whole call, for example by coming from a fixed
		/// statement or from stackalloc.
		/// </summary>
		[DllImport(Driver)] private static extern unsafe int LireAntenne(int aiPortIn, int aiPortOut, float* afSignal, int aiEchMax, int* aiScale, int* aiAngle);
		[DllImport(Driver)] private static extern unsafe int LireAntenneTestBench(int aiPortIn, int aiPortOut, float* afSignal, int aiEchMax, int* aiScale, int* aiAngle);
		[DllImport(Driver)] private static extern int CommandeMoteur(int aiPortIn, int aiPortOut, int aiStatus, int aiOffsetAnglePlot);
		[DllImport(Driver)] private static extern int CommandePause(int aiPortIn, int aiPortOut, int aiStatus);
		/// <summary>
		/// cFileName is passed as a raw byte pointer with no string marshaling, so the caller
		/// supplies the bytes of the name itself. The two ports are ushort here, while most other
		/// calls take int.
		/// </summary>
		[DllImport(Driver)] private static extern unsafe int startprog(ushort aiPortIn, ushort aiPortOut, sbyte* cFileName);
		[DllImport(Driver)] private static extern unsafe int transfertprog(ushort aiPortIn, ushort aiPortOut, sbyte* cFileName);
		[DllImport(Driver)] private static extern int SetAttenuation(int aiPortIn, int aiPortOut, int aiAtt);
		[DllImport(Driver)] private static extern int Beep_PC(int aiPortIn, int aiPortOut, int aiStatus);
		[DllImport(Driver)] private static extern void Reset_Interface(int aiPortIn, int aiPortOut);
		[DllImport(Driver)] private static extern int OpenDriver();
		[DllImport(Driver)] private static extern int portinit(int aiEmetteur, int aiPortIn, int aiPortOut);
		[DllImport(Driver)] private static extern int Speed_PC();
		[DllImport(Driver)] private static extern int SetPortType(int aiSetPortType);
	}

	public partial class LVPortWrapped
	{
		private const string Driver = "lv9507";

		internal static unsafe void* NewNative(uint aSize)
		{
			return (void*)Marshal.AllocHGlobal((int)aSize);
		}

		internal static unsafe void delete(void* aBlock, uint aSize)
		{
			Marshal.FreeHGlobal((IntPtr)aBlock);
		}

		internal static unsafe void* malloc(uint aSize)
		{
			return NewNative(aSize);
		}

		/// <summary>
		/// Tears the native port down at most once. The native destructor runs while the block is
		/// still allocated. Then the block is freed and m_Port is cleared, so a second call finds
		/// null and does nothing. The 80 passed to delete is ignored there.
		/// </summary>
		private unsafe void DestroyNative()
		{
			LVPort* port = this.m_Port;
			if (port != null)
			{
				CPortDestruct(port);
				delete(port, 80u);
				this.m_Port = null;
			}
		}

		/// <summary>
		/// Destruct takes the base LVPort pointer, while each Construct returns its own pointer
		/// type. The wrappers therefore keep one pointer and cast it for each call, and these casts
		/// are not checked.
		/// </summary>
		[DllImport(Driver)] internal static extern unsafe void CPortDestruct(LVPort* aPort);
		[DllImport(Driver)] internal static extern unsafe LVParPort* CPortConstruct(LVParPort* aPort);
		[DllImport(Driver)] internal static extern unsafe int CPortGetPortAdress(LVParPort* aPort, int aNumero);
		[DllImport(Driver)] internal static extern unsafe int CPortEmetFloat(LVParPort* aPort, float aValue);
		[DllImport(Driver)] internal static extern unsafe void CPortEmetDouble(LVParPort* aPort, double aValue);
		[DllImport(Driver)] internal static extern unsafe int CPortGetFloat(LVParPort* aPort, float* aValue);
		[DllImport(Driver)] internal static extern unsafe int CPortGetDouble(LVParPort* aPort, double* aValue);
		[DllImport(Driver)] internal static extern unsafe void CPortSetError(LVParPort* aPort, int aError);
		[DllImport(Driver)] internal static extern unsafe double CPortGetTimeOut(LVParPort* aPort);
		[DllImport(Driver)] internal static extern unsafe int CPortAccessPort(LVParPort* aPort);
		[DllImport(Driver)] internal static extern unsafe void CPortFreePort(LVParPort* aPort);
		[DllImport(Driver)] internal static extern unsafe void CPortResetPort(LVParPort* aPort);
		[DllImport(Driver)] internal static extern unsafe void CPortResetStatus(LVParPort* aPort);
		[DllImport(Driver)] internal static extern unsafe void CPortInstrIdentify(LVParPort* aPort, int aNo);
		[DllImport(Driver)] internal static extern unsafe int CPortDriverIsStarted(LVParPort* aPort);
		[DllImport(Driver)] internal static extern unsafe void CPortWritePortByte(LVParPort* aPort, ushort aAddress, byte aValue);
		[DllImport(Driver)] internal static extern unsafe LVParPortAnt* CPortAntConstruct(LVParPortAnt* aPort);
		/// <summary>
		/// aLogFileName, like the other sbyte* names, is handed over without marshaling.
		/// </summary>
		[DllImport(Driver)] internal static extern unsafe void CPortAntTestLPTPort(LVParPortAnt* aPort, int aAddress, sbyte* aLogFileName);
		[DllImport(Driver)] internal static extern unsafe LVUSBPort* CPortUSBConstruct(LVUSBPort* aPort);
		[DllImport(Driver)] internal static extern unsafe void CPortUSBClosingUSBCommunication(LVUSBPort* aPort);
		[DllImport(Driver)] internal static extern unsafe double CPortUSBGetTimeOut(LVUSBPort* aPort);
		[DllImport(Driver)] internal static extern unsafe LVUSBPortAnt* CPortUSBAntConstruct(LVUSBPortAnt* aPort);
		[DllImport(Driver)] internal static extern unsafe int CPortUSBAntEmetOctet(LVUSBPortAnt* aPort, int aOctet);
		[DllImport(Driver)] internal static extern unsafe int CPortUSBAntRecOctet(LVUSBPortAnt* aPort, ushort* aOctet);
	}

	public partial class LVUSBPortAntWrapped
	{
		/// <summary>
		/// The native result is an int, and any nonzero value counts as true.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public override unsafe bool EmetOctet(int aOctet)
		{
			// m_Port is cast without a check, so it must point to an object built by
			// CPortUSBAntConstruct.
			return CPortUSBAntEmetOctet((LVUSBPortAnt*)this.m_Port, aOctet) != 0;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override unsafe bool RecOctet(ushort* aOctet)
		{
			return CPortUSBAntRecOctet((LVUSBPortAnt*)this.m_Port, aOctet) != 0;
		}
	}
}
