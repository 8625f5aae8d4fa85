using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using RaltaLia;
using RaltaLia.Acq;
using RaltaLia.LVDamAnt;
using RaltaLia.LVDamAnt.Acq;
using RaltaLia.LVDamAnt.Acq.Data;
using RaltaLia.LVDamAnt.Windows.GuiComponents;
using RaltaLia.Windows.Forms;
using Xunit;
using App = RaltaLia.LVDamAnt.LVDamAnt;
using static LVDamAnt.Tests.Private;

namespace LVDamAnt.Tests
{
	/// <summary>
	/// Measuring from the main window on the lv9507 stand-in: port, connection, attenuator, motor
	/// and storing a turn; and its print dialogs. The window is shown and its messages pumped by
	/// the test's thread.
	/// </summary>
	[Collection("Acquisition")]
	public class MeasuringTests
	{
		private LVDamAntModuleFrm mForm;

		/// <summary>
		/// Starts the program with its settings in a folder of the test, shows the window, runs
		/// aTest and ends the program, all on one thread, which owns the window.
		/// </summary>
		private void Run(Action aTest, string aSavedSettings = null)
		{
			// A thread of its own: the quit message that the previous program left in its thread's
			// queue would end this one's first dialog at once.
			Exception failure = null;
			System.Threading.Thread thread = new System.Threading.Thread(delegate()
			{
				try
				{
					RunOnThisThread(aTest, aSavedSettings);
				}
				catch (Exception e)
				{
					failure = e;
				}
			});
			thread.SetApartmentState(System.Threading.ApartmentState.STA);
			thread.Start();
			thread.Join();
			if (failure != null)
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(failure).Throw();
		}

		/// <summary>
		/// aSavedSettings, if given, are the module's settings that an earlier run saved, as
		/// Setting elements.
		/// </summary>
		private void RunOnThisThread(Action aTest, string aSavedSettings)
		{
			string folder = Path.Combine(Path.GetTempPath(), "lvdamant-meas-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(folder, "LVDamAnt"));
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
			if (aSavedSettings != null)
				File.WriteAllText(Path.Combine(folder, "LVDamAnt", "Antenne.xml"), "<Settings>" + aSavedSettings + "</Settings>");
			mForm = (LVDamAntModuleFrm)new App().StartApp();
			LV9507AcqFactory factory = (LV9507AcqFactory)Module.AcqFactory;
			try
			{
				mForm.Show();
				Module.Settings[(int)LVDamAntSettingID.ComPort].Value = LVComPort.USB;
				aTest();
			}
			finally
			{
				// Closing the window ends the program; the acquisition clients end after their
				// current read, before the factory goes.
				mForm.Close();
				System.Threading.Thread.Sleep(300);
				factory.Dispose();
				Directory.Delete(folder, true);
			}
		}

		private static LVDamAntModule Module
		{
			get { return (LVDamAntModule)App.GetApp().CurrentModule; }
		}

		private static ConnectState Connected
		{
			get { return (ConnectState)((IIo)Module.AcqFactory.GetInstanceOf(typeof(IIo))).Read(LVDamAntIO.Connected); }
		}

		/// <summary>
		/// Pumps the window's messages until aDone holds or aSeconds have passed.
		/// </summary>
		private static bool Wait(Func<bool> aDone, double aSeconds)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (!aDone())
			{
				if (watch.Elapsed.TotalSeconds > aSeconds)
					return false;
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
			return true;
		}

		private void Menu(string aName)
		{
			ToolStripMenuItem menu = Field<ToolStripMenuItem>(mForm, aName);
			menu.PerformClick();
		}

		/// <summary>
		/// Opens the port dialog from the menu and, once it shows, answers it as aAnswer does.
		/// </summary>
		private void AnswerPortDialog(Action<LVCommPortFrm> aAnswer)
		{
			Timer answer = new Timer();
			answer.Interval = 100;
			answer.Tick += delegate
			{
				LVCommPortFrm dialog = Field<LVCommPortFrm>(mForm, "mCommPortForm");
				if (dialog == null || !dialog.Visible)
					return;
				answer.Stop();
				aAnswer(dialog);
			};
			answer.Start();
			Menu("mCommPortItem");
			answer.Dispose();
		}

		[Fact]
		public void AConnectAStartedTurnAndAStoreLeaveTheTurnInTheChosenPlane()
		{
			Run(delegate
			{
				Menu("mNew2PlanesItem");
				LVDamAntFile file = (LVDamAntFile)Module.FileManager.CurrentFile;
				Module.Settings[LVDamAntSettings.LVDamAnt_AttenValue].Value = 10;
				Module.Connect();
				Assert.Equal(ConnectState.Connected, Connected);

				DateTime start = DateTime.Now;
				Assert.True(Module.Start());
				Assert.True(Wait(() => !Field<bool>(mForm, "mMotorTurning"), 20));
				Assert.True(mForm.m2DGraphic.AcqCurveData());
				mForm.StoreAcquisition((int)AntPlanes.H);

				AntFilePlane plane = file.Planes[(int)AntPlanes.H];
				Assert.True(plane.Enabled);
				Assert.False(plane.Empty);
				Assert.Equal(10, plane.Attenuation);
				Assert.InRange(plane.AcquisitionTime, start, DateTime.Now);
				for (int a = 0; a < 360; a += 10)
				{
					double c = Math.Cos(a * Math.PI / 180);
					Assert.Equal(10 * Math.Log10(0.01 + 0.99 * c * c) - 10, plane.DataTable[a], 3);
				}
				Assert.True(file.Planes[(int)AntPlanes.E].Empty);
				Assert.True(mForm.mFileDisplayForm.AntFileSelected[0][2].Enabled);

				mForm.FlushAcqData();
				Assert.False(mForm.m2DGraphic.AcqCurveData());
			});
		}

		[Fact]
		public void TheAttenuatorArrowsClampAt0And49AndTheSettingReachesTheBench()
		{
			Run(delegate
			{
				LVAcquisitionDataFrm panel = mForm.mAcquisitionDataForm;
				Module.Connect();
				Assert.True(Wait(() => Field<Button>(panel, "leftArrowButton").Enabled, 2));
				Module.Settings[LVDamAntSettings.LVDamAnt_AttenValue].Value = 2;
				Action<string, int> click = (aButton, aTimes) =>
				{
					for (int i = 0; i < aTimes; i++)
						Field<Button>(panel, aButton).PerformClick();
				};

				click("leftArrowButton", 3);
				Assert.Equal(0, Module.Settings[LVDamAntSettings.LVDamAnt_AttenValue].Value);
				click("right2ArrowButton", 5);
				click("rightArrowButton", 1);
				Assert.Equal(49, Module.Settings[LVDamAntSettings.LVDamAnt_AttenValue].Value);
				Assert.Equal("49", Field<Label>(panel, "attenValueLabel").Text);

				Label level = Field<Label>(panel, "levelLabel");
				Assert.True(Wait(() => level.Text != "" && float.Parse(level.Text) <= -49, 3));
				Assert.InRange(float.Parse(level.Text), -69f, -49f);

				click("left2ArrowButton", 4);
				Assert.Equal(9, Module.Settings[LVDamAntSettings.LVDamAnt_AttenValue].Value);
				click("left2ArrowButton", 1);
				Assert.Equal(0, Module.Settings[LVDamAntSettings.LVDamAnt_AttenValue].Value);
			});
		}

		[Fact]
		public void AFailedConnectOnAnAddressWithoutPortLeavesEverythingDisconnected()
		{
			Run(delegate
			{
				// The user's choice, made once the dialog shows.
				string advanced = null;
				AnswerPortDialog(delegate(LVCommPortFrm dialog)
				{
					// The compact dialog offers to show the address, as its constructor set.
					advanced = Field<LVButton>(dialog, "mAdvancedButton").Text;
					Field<LVEnumComboBoxes>(dialog, "mComPortComboBox").SetSelectedObject(0, LVComPort.LPT1);
					Field<LVNumericTextBox>(dialog, "mPortAddressBox").Text = "300";
					Field<LVButton>(dialog, "mOkButton").PerformClick();
				});
				Assert.True(mForm.Enabled);
				Assert.Equal("Advanced >>", advanced);
				Assert.Equal(LVComPort.LPT1, Module.Settings[(int)LVDamAntSettingID.ComPort].Value);
				Assert.Equal(0x300, Module.Settings[(int)LVDamAntSettingID.PortAddress].Value);

				int changes = 0;
				Module.ConnectionChanged += delegate { changes++; };
				int questions = 0;
				Timer cancel = new Timer();
				cancel.Interval = 100;
				cancel.Tick += delegate
				{
					foreach (Form form in Application.OpenForms)
					{
						if (form.Modal)
						{
							questions++;
							form.DialogResult = DialogResult.Cancel;
							break;
						}
					}
				};
				cancel.Start();
				Module.Connect();
				cancel.Dispose();

				Assert.Equal(1, questions);
				Assert.Equal(0, changes);
				Assert.Equal(ConnectState.NotConnected, Connected);
				Assert.False(Field<bool>(mForm, "mConnected"));
				Assert.False(Field<Button>(mForm.mAcquisitionDataForm, "rightArrowButton").Enabled);
				Assert.False(Module.Start());
			});
		}

		[Fact]
		public void AParallelPortChosenAfterAStartOnUsbGetsTheSavedAddress()
		{
			Run(delegate
			{
				Module.Settings[(int)LVDamAntSettingID.ComPort].Value = LVComPort.LPT2;
				Assert.Equal(0x278, Field<int>(Module.AcqFactory.GetInstanceOf(typeof(IIo)), "lptAddressOut"));
			}, "<Setting Id=\"39\" Value=\"632\" />");
		}

		[Fact]
		public void ThePortDialogsCancelThrowsTheEditAwayAndLeavesTheWindowEnabled()
		{
			Run(delegate
			{
				AnswerPortDialog(delegate(LVCommPortFrm dialog)
				{
					Field<LVEnumComboBoxes>(dialog, "mComPortComboBox").SetSelectedObject(0, LVComPort.LPT1);
					Field<LVButton>(dialog, "mCancelButton").PerformClick();
				});
				Assert.True(mForm.Enabled);
				Assert.Equal(LVComPort.USB, Module.Settings[(int)LVDamAntSettingID.ComPort].Value);
			});
		}

		[Fact]
		public void ATurnAfterAResetOfThePositionIsOneTurnEndingWhereItBegan()
		{
			Run(delegate
			{
				IIo io = (IIo)Module.AcqFactory.GetInstanceOf(typeof(IIo));
				Module.Connect();
				// A turn from the plot start at 90 degrees leaves the antenna there.
				Module.Settings[23].Value = 90;
				Assert.True(Module.Start());
				Assert.True(Wait(() => !Field<bool>(mForm, "mMotorTurning"), 20));
				int begin = (int)io.Read(LVDamAntIO.CurAngle);
				Assert.Equal(90, begin);

				mForm.ResetAntennaPosition();
				int turned = 0, last = begin;
				Assert.True(Module.Start());
				Assert.True(Wait(delegate
				{
					int angle = (int)io.Read(LVDamAntIO.CurAngle);
					turned += (angle - last + 360) % 360;
					last = angle;
					return !Field<bool>(mForm, "mMotorTurning");
				}, 20));
				Assert.Equal(360, turned);
				Assert.Equal(begin, last);
			});
		}

		/// <summary>
		/// Each of Print Preview and Print, whatever came before, gives its pages: the preview's
		/// reach no printer, the print's reach the PDF printer (.ci/run sets it up) as a job.
		/// </summary>
		[Fact]
		public void PrintAndPrintPreviewEachGiveTheirPagesWhateverCameBefore()
		{
			Run(delegate
			{
				Menu("mNew2PlanesItem");
				int pages = 0;
				mForm.mPrintDocument.PrintPage += delegate { pages++; };
				// The number of the last job that reached CUPS.
				Func<int> lastJob = delegate
				{
					ProcessStartInfo info = new ProcessStartInfo("lpstat", "-W all -o");
					info.UseShellExecute = false;
					info.RedirectStandardOutput = true;
					using (Process lpstat = Process.Start(info))
						return Regex.Matches(lpstat.StandardOutput.ReadToEnd(), @"-(\d+) ").Cast<Match>()
							.Select(m => int.Parse(m.Groups[1].Value)).DefaultIfEmpty(0).Max();
				};
				// The preview is looked at and closed; the print dialog's OK is clicked.
				int ticks = 0;
				Timer answer = new Timer();
				answer.Interval = 300;
				answer.Tick += delegate
				{
					Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Modal);
					if (dialog is PrintPreviewDialog)
					{
						if (pages > 0 || ++ticks > 10)
							dialog.Close();
					}
					else if (dialog != null)
						dialog.AcceptButton.PerformClick();
				};
				answer.Start();
				foreach (string item in new[] { "mPrintItem", "mPrintPreviewItem", "mPrintItem" })
				{
					int before = lastJob();
					pages = 0;
					Menu(item);
					Assert.True(pages > 0);
					Assert.Equal(item == "mPrintItem", lastJob() > before);
				}
				answer.Dispose();
			});
		}
	}
}
