/*
 * Starts the application in-process through StartApp. Each test points XDG_CONFIG_HOME at a new
 * temporary folder, so settings and recent files saved by one App are read back by the next App in
 * the same test. Tests reach the module through App.GetApp().CurrentModule, click menus by item
 * name with Click, and open files with OpenFileWithoutDialog. Stop disposes the app, then the
 * form, then the acquisition factory it took from the module first. Two tests instead copy the
 * build output and run it under mono as separate processes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Windows.Forms;
using RaltaLia;
using RaltaLia.LVDamAnt;
using RaltaLia.LVDamAnt.Acq;
using RaltaLia.LVDamAnt.Acq.Data;
using RaltaLia.LVDamAnt.Windows.GuiComponents;
using RaltaLia.Localization;
using RaltaLia.Windows.Forms;
using RaltaLia.Windows.GuiComponents._3D;
using Xunit;
using App = RaltaLia.LVDamAnt.LVDamAnt;

namespace LVDamAnt.Tests
{
	/// <summary>
	/// The application started as Main starts it, with its settings in a folder of its own. The
	/// module's acquisition factory shares the process with the acquisition tests.
	/// </summary>
	[Collection("Acquisition")]
	public class AppTests : IDisposable
	{
		/// <summary>
		/// The GUID in "N" format, without hyphens, gives every test instance a folder of its own.
		/// </summary>
		private string mFolder = Path.Combine(Path.GetTempPath(), "lvdamant-app-" + Guid.NewGuid().ToString("N"));

		public AppTests()
		{
			Directory.CreateDirectory(mFolder);
			// This is set for the whole process. The settings then live below this folder, as
			// LVDamAnt/LVDamAnt.xml, the path the failing-start test writes.
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", mFolder);
		}

		public void Dispose()
		{
			// Recursive, so the settings files and the copied binaries go too.
			Directory.Delete(mFolder, true);
		}

		private static LVDamAntModuleFrm Start(App aApp)
		{
			return (LVDamAntModuleFrm)aApp.StartApp();
		}

		private static void Stop(App aApp, Form aForm)
		{
			// The factory is fetched while the app is still alive and is disposed last.
			LV9507AcqFactory factory = (LV9507AcqFactory)aApp.CurrentModule.AcqFactory;
			aApp.Dispose();
			aForm.Dispose();
			factory.Dispose();
		}

		private static LVDamAntModule Module
		{
			get { return (LVDamAntModule)App.GetApp().CurrentModule; }
		}

		private static LVCircularTable Peak(int aAngle, float aLevel)
		{
			LVCircularTable table = new LVCircularTable(360, 1);
			for (int i = 0; i < 360; i++)
				table[i] = -20;
			table[aAngle] = aLevel;
			return table;
		}

		private static List<LVAntFileDisplay> Displays(LVDamAntModuleFrm aForm)
		{
			// Only direct children of the file display form of type LVAntFileDisplay are counted.
			return aForm.mFileDisplayForm.Controls.OfType<LVAntFileDisplay>().ToList();
		}

		private static void Click(Form aForm, params string[] aPath)
		{
			ToolStripItemCollection items = aForm.MainMenuStrip.Items;
			ToolStripMenuItem item = null;
			foreach (string name in aPath)
			{
				// Each name is looked up among the previous item's drop-down items, so the path
				// runs from menu to submenu to item. A missing name ends the test with an
				// exception.
				item = (ToolStripMenuItem)items[name];
				items = item.DropDownItems;
			}
			item.PerformClick();
		}

		[Fact]
		public void StartAppInitialisesTheModuleAndTheFileArgumentOpensIntoTheFileManager()
		{
			string fileName = Path.Combine(mFolder, "dipole.ant");
			LVDamAntFile saved = new LVDamAntFile(2);
			// Only plane 1 holds data: -20 everywhere except 4 at 90°.
			saved.Planes[1].Empty = false;
			saved.Planes[1].DataTable = Peak(90, 4);
			using (FileStream stream = File.Create(fileName))
				new BinaryFormatter().Serialize(stream, saved);

			App app = new App();
			Form main = app.StartApp();
			LVDamAntModuleFrm form = Assert.IsType<LVDamAntModuleFrm>(main);
			form.OpenFileWithoutDialog(((LVFileModule)App.GetApp().CurrentModule).FileManager, fileName);

			Assert.Equal("LVDAM-ANT", main.Text);
			Assert.Same(main, Module.ModuleForm);
			Assert.Same(main, app.ApplicationContext.MainForm);
			Assert.NotNull(Module.AcqFactory);
			LVAntFileDisplay display = Assert.Single(Displays(form));
			Assert.Same(Module.FileManager.CurrentFile, display.File);
			Assert.Equal(fileName, display.File.FileName);
			Assert.Equal(4, display.File.Planes[1].MaxValue);
			// In a display the second index is the plane number plus one, so [0][2] belongs to
			// plane 1, the only plane with data.
			Assert.True(display[0][2].Enabled);
			// Opening the file adds its path to the recent files, and it is the only entry there.
			Assert.Equal(new[] { fileName }, Module.RecentFiles);
			Stop(app, form);
		}

		[Fact]
		public void ChangedSettingsAreSavedAndLoadedBackByANewApp()
		{
			App app = new App();
			// Application setting 0 is the language, as the options test also shows.
			app.Settings[0].Value = "de";
			LVDamAntModuleFrm form = Start(app);
			Module.Settings[23].Value = 120;
			Module.Settings[11].Value = Color.FromArgb(10, 20, 30);
			Module.Settings[(int)LVDamAntSettingID.ComPort].Value = LVComPort.LPT2;
			// An empty string must come back as empty.
			Module.Settings[28].Value = "";
			Stop(app, form);

			app = new App();
			Assert.Equal("de", app.Settings[0].Value);
			form = Start(app);
			Assert.Equal(120, Module.Settings[23].Value);
			Assert.Equal(Color.FromArgb(10, 20, 30).ToArgb(), ((Color)Module.Settings[11].Value).ToArgb());
			Assert.Equal(LVComPort.LPT2, Module.Settings[(int)LVDamAntSettingID.ComPort].Value);
			Assert.Equal("", Module.Settings[28].Value);
			// CursorValue2 is never written, so the 315 read back is its value left unchanged.
			Assert.Equal(315f, Module.Settings[LVSettingsId.CursorValue2].Value);
			Stop(app, form);
		}

		[Fact]
		public void ChangesOfANewFileReachItsDisplayInTheFileManager()
		{
			App app = new App();
			LVDamAntModuleFrm form = Start(app);
			Click(form, "mFileMenu", "mNewMenu", "mNew2PlanesItem");
			LVDamAntFile file = (LVDamAntFile)Module.FileManager.CurrentFile;
			LVAntFileDisplay display = Assert.Single(Displays(form));
			Assert.Same(file, display.File);
			// The first new file is named New1.
			Assert.Equal("New1", file.Name);
			// The entry for plane 0 is disabled while that plane is empty.
			Assert.False(display[0][1].Enabled);

			// These changes come after the display exists. The asserts show the display follows
			// them with no further call: enabled state, maximum value, peak angle, check box and
			// colour.
			file.Planes[0].Empty = false;
			file.Planes[0].DataTable = Peak(30, 5);
			file.Planes[0].Enabled = true;
			file.Planes[0].Color = Color.Red;

			Assert.True(display[0][1].Enabled);
			Assert.Equal("5", display[1][1].Text);
			Assert.Equal("30", display[2][1].Text);
			Assert.True(((LVCheckBoxItem)display[0][1]).Checked);
			Assert.Equal(Color.Red, ((LVColorItem)display[4][1]).ItemColor);
			Stop(app, form);
		}

		[Fact]
		public void SavedFilesCloseAndOpenAgainThroughTheFileManager()
		{
			App app = new App();
			LVDamAntModuleFrm form = Start(app);
			LVFileManager manager = Module.FileManager;
			List<string> events = new List<string>();
			manager.NewFileOpened += delegate (object s, FileEventArgs e) { events.Add("opened " + e.FileId); };
			manager.AnyFileDeleted += delegate (object s, FileEventArgs e) { events.Add("deleted " + e.FileId); };
			// Each CurrentFileChanged entry logs CurrentID as it is when the event is raised.
			manager.CurrentFileChanged += delegate (object s, FileEventArgs e) { events.Add("current " + manager.CurrentID); };
			Click(form, "mFileMenu", "mNewMenu", "mNew2PlanesItem");
			Click(form, "mFileMenu", "mNewMenu", "mNew8PatternsItem");
			LVDamAntFile file = (LVDamAntFile)manager[0];
			file.Planes[1].Empty = false;
			file.Planes[1].DataTable = Peak(200, 2);
			string fileName = Path.Combine(mFolder, "pattern.ant");

			manager.Save(0, fileName);
			// Making file 0 current is what makes the close menu item close file 0.
			manager.CurrentID = 0;
			Click(form, "mFileMenu", "mCloseItem");
			// Closing file 0 leaves the eight-pattern file current, still with id 1, so the
			// remaining ids are not renumbered.
			Assert.Equal(1, manager.CurrentID);
			Assert.Equal(8, ((LVDamAntFile)manager.CurrentFile).NumberOfPlanes);
			Assert.Single(Displays(form));
			form.OpenFileWithoutDialog(manager, fileName);

			// The order is: the two new files, each opened then made current; file 0 made current;
			// file 0 closed; file 1 current; the saved file reopened as id 0 and made current.
			Assert.Equal(new[] { "opened 0", "current 0", "opened 1", "current 1", "current 0", "deleted 0", "current 1", "opened 0", "current 0" }, events);
			LVDamAntFile opened = (LVDamAntFile)manager.CurrentFile;
			Assert.Equal(2, manager.Files.Length);
			Assert.Equal(fileName, opened.FileName);
			Assert.Equal(2, opened.Planes[1].MaxValue);
			Assert.Equal(200, opened.Planes[1].MaxValueAngle);
			Assert.Same(opened, form.mFileDisplayForm.AntFileSelected.File);
			// Name and Extension split the last part of the path.
			Assert.Equal("pattern.ant", opened.Name + "." + opened.Extension);
			Stop(app, form);
		}

		private static void WriteOldString(Stream aStream, string aText)
		{
			// The length is one byte followed by a zero high byte. That is the same layout as the
			// two-byte length in the file tests, for texts under 256 characters.
			aStream.WriteByte((byte)aText.Length);
			aStream.WriteByte(0);
			byte[] bytes = Encoding.ASCII.GetBytes(aText);
			aStream.Write(bytes, 0, bytes.Length);
		}

		[Fact]
		public void AFileOfTheOldFormatOpensReadOnly()
		{
			string fileName = Path.Combine(mFolder, "old.ant");
			using (FileStream stream = File.Create(fileName))
			{
				foreach (string text in new[] { "RaltaLia LVDAM-ANT File 1.0", "Dipole", "a dipole", "me", "" })
					WriteOldString(stream, text);
				for (int plane = 0; plane < 8; plane++)
				{
					// Records 0 and 1 are flagged as filled. Record 1 has attenuation "5" and a 3
					// at 45° against -25 everywhere else, which puts its peak at 45°.
					stream.Write(new byte[] { (byte)(plane < 2 ? 0 : 1), 0 }, 0, 2);
					WriteOldString(stream, "");
					WriteOldString(stream, plane == 1 ? "5" : "");
					for (int i = 0; i < 360; i++)
						stream.Write(BitConverter.GetBytes(i == 45 && plane == 1 ? 3f : -25f), 0, 4);
					stream.Write(new byte[22], 0, 22);
				}
			}
			App app = new App();
			LVDamAntModuleFrm form = Start(app);

			form.OpenFileWithoutDialog(Module.FileManager, fileName);

			LVDamAntFile file = (LVDamAntFile)Module.FileManager.CurrentFile;
			Assert.True(file.ReadOnly);
			Assert.Equal(2, file.NumberOfPlanes);
			// The type name "Dipole" becomes AntennaType.Dipole.
			Assert.Equal(AntennaType.Dipole, file.Type);
			Assert.Equal(5, file.Planes[1].Attenuation);
			Assert.Equal(45, file.Planes[1].MaxValueAngle);
			Assert.Same(file, Assert.Single(Displays(form)).File);
			Stop(app, form);
		}

		[Fact]
		public void ALanguageChangeTakesTheWindowTextsFromTheTranslationTable()
		{
			App app = new App();
			LVLanguage.InitializeResourceManager();
			LVDamAntModuleFrm form = Start(app);
			// The texts are overwritten first, so the asserts prove the language change wrote them
			// again.
			form.MainMenuStrip.Items["mFileMenu"].Text = "?";
			form.mFileDisplayForm.Text = "?";

			// Writing the language setting alone retranslates the open windows.
			app.Settings[0].Value = "en";

			Assert.Equal("&File", form.MainMenuStrip.Items["mFileMenu"].Text);
			Assert.Equal("File Manager", form.mFileDisplayForm.Text);
			Stop(app, form);
		}

		[Fact]
		public void TheRecentFilesKeepTheirSizeWithTheLatestFirst()
		{
			App app = new App();
			LVDamAntModuleFrm form = Start(app);
			for (int i = 1; i <= 6; i++)
				Module.AddRecentFile("f" + i + ".ant");
			Module.AddRecentFile("f3.ant");
			Stop(app, form);

			// The new App reads the list back from the settings in the test folder.
			app = new App();
			form = Start(app);
			Assert.Equal(new[] { "f3.ant", "f6.ant", "f5.ant", "f4.ant", "f2.ant" }, Module.RecentFiles);
			Stop(app, form);
		}

		/// <summary>
		/// The program run under a name of its own, so that copies started elsewhere on this
		/// machine do not count, with its settings in the test's folder.
		/// </summary>
		private ProcessStartInfo CopyOfTheProgram()
		{
			string bin = Path.GetDirectoryName(typeof(App).Assembly.Location);
			string folder = Directory.CreateDirectory(Path.Combine(mFolder, "bin")).FullName;
			// The whole build folder is copied so that the copied program finds its assemblies
			// next to it.
			foreach (string file in Directory.GetFiles(bin))
				File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
			string exe = Path.Combine(folder, "LVDamAnt" + Guid.NewGuid().ToString("N") + ".exe");
			File.Copy(Path.Combine(bin, "LVDamAnt.exe"), exe);
			ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + exe + "\"");
			// EnvironmentVariables only takes effect with UseShellExecute false. The quotes keep a
			// path with spaces as one argument.
			info.UseShellExecute = false;
			info.WorkingDirectory = Path.GetDirectoryName(exe);
			info.EnvironmentVariables["XDG_CONFIG_HOME"] = mFolder;
			// MONO_IOMAP=all makes Mono forgive case and path-separator differences in file names.
			info.EnvironmentVariables["MONO_IOMAP"] = "all";
			return info;
		}

		[Fact]
		public void ASecondCopyEndsWhileTheFirstRuns()
		{
			ProcessStartInfo info = CopyOfTheProgram();
			Process first = Process.Start(info);
			Process second = null;
			try
			{
				// The first copy makes its check within its first seconds (the test's own windows
				// carry the same title, so the first copy's window can't tell).
				System.Threading.Thread.Sleep(6000);
				Assert.False(first.HasExited);
				// The second copy is started only while the first is still running.
				second = Process.Start(info);
				// A copy that goes on runs until it is closed.
				Assert.True(second.WaitForExit(20000));
				// The second copy ends by itself with code 0, and the first copy keeps running.
				Assert.Equal(0, second.ExitCode);
				Assert.False(first.HasExited);
			}
			finally
			{
				// second stays null when the test fails before starting it. Any copy still running
				// is killed.
				foreach (Process copy in new[] { first, second })
				{
					if (copy != null && !copy.HasExited)
						copy.Kill();
				}
			}
		}

		[Fact]
		public void AStartThatFailsSaysWhyBeforeItEnds()
		{
			// The application's settings cut short, as a full disk leaves them.
			Directory.CreateDirectory(Path.Combine(mFolder, "LVDamAnt"));
			// The XML breaks off in the middle of an attribute.
			File.WriteAllText(Path.Combine(mFolder, "LVDamAnt", "LVDamAnt.xml"), "<Settings><Setting Id=\"0\" Val");
			Process program = Process.Start(CopyOfTheProgram());
			try
			{
				// The message waits on the screen, under the program's name, to be answered.
				Stopwatch watch = Stopwatch.StartNew();
				// Polls every 200 ms for up to 30 s for a window titled "LVDamAnt", stopping early
				// when the program ends. FindWindow gives 0 while no window matches.
				while (RaltaLia.Win32.FindWindow(null, "LVDamAnt") == 0 && !program.HasExited && watch.Elapsed.TotalSeconds < 30)
					System.Threading.Thread.Sleep(200);
				Assert.NotEqual(0, RaltaLia.Win32.FindWindow(null, "LVDamAnt"));
			}
			finally
			{
				// The message box would otherwise keep the process alive.
				if (!program.HasExited)
					program.Kill();
			}
		}
	}
}
