// Stand-in for the Windows calls of RaltaLia.Win32 (kernel32 Toolhelp snapshot, CloseHandle;
// user32 FindWindow, SetForegroundWindow), which do not exist under Mono. The snapshot lists this
// machine's processes through System.Diagnostics.Process, each named as Windows names the
// executable, "X.exe"; a program run by the runtime as "mono X.exe", which Mono names after the
// runtime or the assembly, is named after the program file in its command line. The window calls look for a top-level
// window by title on the X display and raise it.
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace RaltaLia
{
	public class Win32
	{
		public const uint TH32CS_SNAPPROCESS = 0x00000002;

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct PROCESSENTRY32
		{
			public uint dwSize;
			public uint th32ProcessID;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
			public string szExeFile;
		}

		private class Snapshot
		{
			public ArrayList Entries = new ArrayList();
			public int Next;
		}

		private static Hashtable mSnapshots = new Hashtable();
		private static int mLastHandle;

		public static nint CreateToolhelp32Snapshot(uint dwFlags, uint th32ProcessID)
		{
			Snapshot snapshot = new Snapshot();
			foreach (Process process in Process.GetProcesses())
			{
				PROCESSENTRY32 entry = new PROCESSENTRY32();
				try
				{
					entry.th32ProcessID = (uint)process.Id;
					entry.szExeFile = GetExeFile(process);
				}
				catch (Exception e) when (e is InvalidOperationException || e is IOException || e is UnauthorizedAccessException)
				{
					// The process ended while it was listed, or is not ours to read.
					continue;
				}
				snapshot.Entries.Add(entry);
			}
			lock (mSnapshots)
			{
				mLastHandle++;
				mSnapshots[(nint)mLastHandle] = snapshot;
				return mLastHandle;
			}
		}

		private static string GetExeFile(Process aProcess)
		{
			string cmdline = "/proc/" + aProcess.Id + "/cmdline";
			if (File.Exists(cmdline))
			{
				string[] args = File.ReadAllText(cmdline).Split('\0');
				if (Path.GetFileName(args[0]).StartsWith("mono"))
				{
					foreach (string arg in args)
					{
						if (arg.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
							return Path.GetFileName(arg);
					}
				}
			}
			return aProcess.ProcessName + ".exe";
		}

		public static int Process32First(nint hSnapshot, ref PROCESSENTRY32 lppe)
		{
			((Snapshot)mSnapshots[hSnapshot]).Next = 0;
			return Process32Next(hSnapshot, ref lppe);
		}

		/// <summary>
		/// Copies the next entry into lppe; 0 when there is none left.
		/// </summary>
		public static int Process32Next(nint hSnapshot, ref PROCESSENTRY32 lppe)
		{
			Snapshot snapshot = (Snapshot)mSnapshots[hSnapshot];
			if (snapshot.Next >= snapshot.Entries.Count)
				return 0;
			PROCESSENTRY32 entry = (PROCESSENTRY32)snapshot.Entries[snapshot.Next++];
			lppe.th32ProcessID = entry.th32ProcessID;
			lppe.szExeFile = entry.szExeFile;
			return 1;
		}

		public static int CloseHandle(nint hObject)
		{
			lock (mSnapshots)
				mSnapshots.Remove(hObject);
			return 1;
		}

		#region X display
		[DllImport("libX11.so.6")]
		private static extern IntPtr XOpenDisplay(string display);
		[DllImport("libX11.so.6")]
		private static extern int XCloseDisplay(IntPtr display);
		[DllImport("libX11.so.6")]
		private static extern IntPtr XDefaultRootWindow(IntPtr display);
		[DllImport("libX11.so.6")]
		private static extern int XQueryTree(IntPtr display, IntPtr w, out IntPtr root, out IntPtr parent, out IntPtr children, out int count);
		[DllImport("libX11.so.6")]
		private static extern int XFetchName(IntPtr display, IntPtr w, out IntPtr name);
		[DllImport("libX11.so.6")]
		private static extern int XFree(IntPtr data);
		[DllImport("libX11.so.6")]
		private static extern int XRaiseWindow(IntPtr display, IntPtr w);
		[DllImport("libX11.so.6")]
		private static extern int XFlush(IntPtr display);
		[DllImport("libX11.so.6")]
		private static extern IntPtr XSetErrorHandler(XErrorHandler handler);
		[DllImport("libX11.so.6", EntryPoint = "XSetErrorHandler")]
		private static extern IntPtr XRestoreErrorHandler(IntPtr handler);

		private delegate int XErrorHandler(IntPtr display, IntPtr error);
		// Errors (a window gone meanwhile) are ignored instead of ending the process.
		private static XErrorHandler mIgnoreErrors = delegate { return 0; };

		private static IntPtr mPreviousHandler;

		private static IntPtr OpenDisplay()
		{
			if (Environment.GetEnvironmentVariable("DISPLAY") == null)
				return IntPtr.Zero;
			mPreviousHandler = XSetErrorHandler(mIgnoreErrors);
			return XOpenDisplay(null);
		}

		private static void CloseDisplay(IntPtr display)
		{
			if (Environment.GetEnvironmentVariable("DISPLAY") == null)
				return;
			if (display != IntPtr.Zero)
				XCloseDisplay(display);
			XRestoreErrorHandler(mPreviousHandler);
		}

		private static IntPtr Find(IntPtr display, IntPtr window, string title)
		{
			IntPtr name;
			if (XFetchName(display, window, out name) != 0 && name != IntPtr.Zero)
			{
				bool found = Marshal.PtrToStringAnsi(name) == title;
				XFree(name);
				if (found)
					return window;
			}
			IntPtr root, parent, children;
			int count;
			if (XQueryTree(display, window, out root, out parent, out children, out count) == 0)
				return IntPtr.Zero;
			IntPtr result = IntPtr.Zero;
			for (int i = 0; i < count && result == IntPtr.Zero; i++)
				result = Find(display, Marshal.ReadIntPtr(children, i * IntPtr.Size), title);
			if (children != IntPtr.Zero)
				XFree(children);
			return result;
		}
		#endregion

		/// <summary>
		/// The first window titled lpWindowName on the display; 0 when there is none.
		/// </summary>
		public static int FindWindow(string lpClassName, string lpWindowName)
		{
			IntPtr display = OpenDisplay();
			IntPtr window = display == IntPtr.Zero ? IntPtr.Zero : Find(display, XDefaultRootWindow(display), lpWindowName);
			CloseDisplay(display);
			return (int)window;
		}

		/// <summary>
		/// Raises the window hWnd above the others.
		/// </summary>
		public static bool SetForegroundWindow(uint hWnd)
		{
			if (hWnd == 0)
				return false;
			IntPtr display = OpenDisplay();
			if (display != IntPtr.Zero)
			{
				XRaiseWindow(display, (IntPtr)hWnd);
				XFlush(display);
			}
			CloseDisplay(display);
			return display != IntPtr.Zero;
		}
	}
}
