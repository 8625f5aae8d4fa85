using System;
using System.Diagnostics;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Windows.Forms;
using RaltaLia.SoftwareUpdaterClient;

using RaltaLia;
using RaltaLia.Localization;
using RaltaLia.Windows.GuiComponents;


namespace RaltaLia.LVDamAnt
{
	/// <summary>
	/// LVDamAnt application class 
	/// </summary>
	public partial class LVDamAnt : LVModularApp
	{
		/// <summary>
		/// Settings are loaded before the module is registered so the module can read them as it is
		/// created.
		/// </summary>
		public LVDamAnt() : base()
		{
			mSettings = new LVDamAntSettings();
			mSettings.Load(new LVXmlSettingsPersistor());

			mModules.Add(LVModule.GetModuleInfo(typeof(LVDamAntModule)));
		}

		public static LVDamAnt GetApp()
		{
			return (LVDamAnt) LVApp.GetApp(typeof(LVDamAnt));
		}

		/// <summary>
		/// Settings are saved before the base cleanup runs, then the message loop is told to exit.
		/// </summary>
		public override void Dispose()
		{
			// Save settings in the app...
			mSettings.Save(new LVXmlSettingsPersistor());

			// Clear everything
			base.Dispose();

			// Wait
			System.GC.WaitForPendingFinalizers();

			// Kill process
			System.Windows.Forms.Application.Exit();
		}

		/// <summary>
		/// Windows Forms and the COM components it uses need a single-threaded apartment on the
		/// main thread.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
            Application.EnableVisualStyles();
            Application.DoEvents();
			#region Security

			//////////////////////
			// Security part
			//		Allow the application to run only if the it's not already running
			//////////////////////

			// Get the executable's name
			String	applicationName = "";
			// Only one instance may run; running processes are matched by the executable file
			// name.
			Process	currentProcess = Process.GetCurrentProcess();
			ArrayList	applicationsRunning = new ArrayList();
			nint			snapShotHandle = IntPtr.Zero;
      Win32.PROCESSENTRY32	pEntry;
      pEntry = new RaltaLia.Win32.PROCESSENTRY32();
      // The Toolhelp API rejects the structure unless dwSize holds its size.
      pEntry.dwSize = (uint) Marshal.SizeOf(typeof(Win32.PROCESSENTRY32));

			try
			{
				// Fetch the name form the executing assembly
				applicationName = Assembly.GetExecutingAssembly().CodeBase;
				// CodeBase is a URI, so the text after the last slash is the executable file name,
				// as in "LVDamAnt.exe".
				applicationName = applicationName.Substring(applicationName.LastIndexOf("/")+1);

				// Take a snapshot of the system processes
				snapShotHandle = Win32.CreateToolhelp32Snapshot(Win32.TH32CS_SNAPPROCESS, 0);
				Win32.Process32First(snapShotHandle, ref pEntry);

				// Check if the first entry is our application
				if (pEntry.szExeFile == applicationName)
				{
					applicationsRunning.Add(pEntry.th32ProcessID);
				}

				// Loop all the entries still available until there is a match
				while (Win32.Process32Next(snapShotHandle, ref pEntry) != 0)
				{
					// Check if the entry is our application
					if (pEntry.szExeFile == applicationName)
					{
						applicationsRunning.Add(pEntry.th32ProcessID);
					}
				}

				// Release the handle
				Win32.CloseHandle(snapShotHandle);
				
				// Check the number of instances that is running
				if (applicationsRunning.Count > 1)
				{
					// Check if the application found is the one that is currently issueing the request
					for (int i = 0; i < applicationsRunning.Count; i++)
					{
						// More than one match means another copy is running; its window is brought
						// to the front and this copy exits.
						if ((Int64) ((uint) applicationsRunning[i]) != currentProcess.Id)
						{
							Win32.SetForegroundWindow((uint) Win32.FindWindow(null, "LVDAM-ANT"));
							break;
						}
					}

					// Kill the application since it's already running
					return;
				}
			#endregion

				// Initialize the application
				LVDamAnt app = new LVDamAnt();


				// Show the splash-screen
				LVDamAntSplasher.Show();

				// Set a minimum time for the splash-screen
				LVDamAntSplasher.SetMinimumTime(3000);

				// Close the splash-screen
				LVDamAntSplasher.Close();


				// Check for new updates before any UI is available
				FileVersionInfo fi = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
				// Checks for updates using the product name and version taken from the
				// executable's version resource.
				LVSoftwareUpdater.CheckForUpdate(false, fi.ProductName, fi.ProductVersion);


				// Note : we have to load the RME language pack BEFORE
				//  creating our "main form", since this is the form that is going to require
				//  the language pack. We have to IMMEDIATELY load the language pack.

				// Initialize the resource manager singleton instance
				LVLanguage.InitializeResourceManager();

				// Start the module
				Form main = app.StartApp();
				// StartApp may return no form, in which case the message loop is never started.
				if (main != null)
				{
					// If an argument was passed to thr application
					if (main is LVDamAntModuleFrm && args.Length != 0)
					{
						string pathpart = "";
						// Arguments are joined with spaces until an existing file is found, so an
						// unquoted path split at spaces still opens. For example "C:\My" and
						// "data.ant" are rejoined as "C:\My data.ant".
						for (int i = 0; i < args.Length; i++)
						{
							// Try to open it (we might have encountered a space in the path)
							if (File.Exists(args[i]))
							{
								((LVDamAntModuleFrm) main).OpenFileWithoutDialog(((LVFileModule) LVDamAnt.GetApp().CurrentModule).FileManager, args[i]);
							}
							else
							{
								// An argument that is neither a file nor part of one stays in
								// pathpart and is added to every later try.
								pathpart += args[i];

								// Second check if we didnt encounter a space in the path
								if (File.Exists(pathpart))
								{
									((LVDamAntModuleFrm) main).OpenFileWithoutDialog(((LVFileModule) LVDamAnt.GetApp().CurrentModule).FileManager, pathpart);
									pathpart = "";
								}
								else
								{
									// Brut...
									pathpart += " ";
								}
							}
						}
					}

					// KEEP ALWAYS LAST!
					// Show form, blocking
					Application.Run(app.ApplicationContext);
				}
			}
			catch (Exception e)
			{
				// An error at the start, even in the check for another running copy, or one that
				// leaves the message loop, is told before the program ends
				MessageBox.Show(e.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
}
