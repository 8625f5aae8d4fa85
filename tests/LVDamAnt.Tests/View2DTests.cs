using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;
using RaltaLia;
using RaltaLia.LVDamAnt;
using RaltaLia.LVDamAnt.Acq.Data;
using RaltaLia.Windows.Forms;
using RaltaLia.Windows.GuiComponents._3D;
using Xunit;
using static LVDamAnt.Tests.Private;

namespace LVDamAnt.Tests
{
	/// <summary>
	/// The application started as Main starts it, its main window running its own message loop on
	/// a thread of its own; settings and recent files go to a folder of the test.
	/// </summary>
	public class MainWindowFixture : IDisposable
	{
		private Thread mUiThread;
		public LVDamAntModuleFrm Window;
		public string Folder = Path.Combine(Path.GetTempPath(), "g2d-tests-" + Guid.NewGuid().ToString("N"));

		public MainWindowFixture()
		{
			Directory.CreateDirectory(Folder);
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Folder);
			ManualResetEvent ready = new ManualResetEvent(false);
			mUiThread = new Thread(delegate ()
			{
				RaltaLia.LVDamAnt.LVDamAnt app = new RaltaLia.LVDamAnt.LVDamAnt();
				Window = (LVDamAntModuleFrm)app.StartApp();
				Window.Size = new Size(1100, 800);
				Window.Shown += delegate { ready.Set(); };
				Application.Run(Window);
			});
			mUiThread.SetApartmentState(ApartmentState.STA);
			mUiThread.Start();
			ready.WaitOne();
		}

		public LVDamAntModule Module
		{
			get { return (LVDamAntModule)RaltaLia.LVDamAnt.LVDamAnt.GetApp().CurrentModule; }
		}

		public void Run(Action aAction)
		{
			Window.Invoke(aAction);
		}

		/// <summary>
		/// Closing the window ends the application; the factory, one per process, is released.
		/// </summary>
		public void Dispose()
		{
			RaltaLia.LVDamAnt.Acq.LV9507AcqFactory factory = (RaltaLia.LVDamAnt.Acq.LV9507AcqFactory)Module.AcqFactory;
			Window.Invoke(new Action(Window.Close));
			mUiThread.Join(10000);
			factory.Dispose();
			Directory.Delete(Folder, true);
		}
	}

	/// <summary>
	/// The 2D and cartesian views as the main window creates them, with files opened through it.
	/// </summary>
	[Collection("Acquisition")]
	public class View2DTests : IClassFixture<MainWindowFixture>, IDisposable
	{
		private MainWindowFixture mFixture;

		public View2DTests(MainWindowFixture aFixture)
		{
			mFixture = aFixture;
		}

		/// <summary>
		/// Closes the files of the test and hides the cursors and the plot start marker.
		/// </summary>
		public void Dispose()
		{
			mFixture.Run(delegate
			{
				LVFileManager manager = mFixture.Module.FileManager;
				foreach (LVFile file in manager.Files)
					manager.Close(file.Id);
				mFixture.Module.Settings[LVSettingsId.EnableCursors].Value = false;
				mFixture.Window.m2DGraphic.PlottingStartMode = false;
				mFixture.Module.Settings[2].Value = LVPolarZeroPosition.Top;
			});
		}

		private static void Mouse(Control aControl, string aWhat, MouseButtons aButton, Point aAt)
		{
			aControl.GetType().GetMethod("OnMouse" + aWhat, BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(aControl, new object[] { new MouseEventArgs(aButton, 1, aAt.X, aAt.Y, 0) });
		}

		/// <summary>
		/// A beam of 0 dB at aPeak falling 0.2 dB a degree on both sides down to -30 dB.
		/// </summary>
		private static LVCircularTable Beam(int aPeak)
		{
			LVCircularTable table = new LVCircularTable(360, 1);
			for (int i = 0; i < 360; i++)
			{
				int d = Math.Abs(i - aPeak) % 360;
				table[i] = Math.Max(-30f, -0.2f * Math.Min(d, 360 - d));
			}
			return table;
		}

		/// <summary>
		/// Saves a 2-plane file with measured planes of peaks aPeaks and colours aColors, the
		/// first aEnabled of them shown, and opens it through the main window.
		/// </summary>
		private LVDamAntFile Open(int aEnabled, int[] aPeaks, Color[] aColors)
		{
			LVDamAntFile file = new LVDamAntFile(2);
			for (int p = 0; p < 2; p++)
			{
				file.Planes[p].DataTable = Beam(aPeaks[p]);
				file.Planes[p].Color = aColors[p];
				file.Planes[p].Empty = false;
				file.Planes[p].Enabled = p < aEnabled;
			}
			string fileName = Path.Combine(mFixture.Folder, Guid.NewGuid().ToString("N") + ".ant");
			using (FileStream stream = File.Create(fileName))
				new BinaryFormatter().Serialize(stream, file);
			mFixture.Window.OpenFileWithoutDialog(mFixture.Module.FileManager, fileName);
			return (LVDamAntFile)mFixture.Module.FileManager.CurrentFile;
		}

		private LVGraphicPolarAxis Axis
		{
			get { return Field<LVGraphicPolarAxis>(mFixture.Window.m2DGraphic, "mPolarAxis"); }
		}

		private LVGraphicPanel Panel2D
		{
			get { return Field<LVGraphicPanel>(mFixture.Window.m2DGraphic, "mGraphicPanel"); }
		}

		[Fact]
		public void EnabledPlanesBecomeCurvesOfThePlaneColoursAndADisabledPlaneLosesItsCurve()
		{
			mFixture.Run(delegate
			{
				LVDamAntFile file = Open(2, new[] { 0, 90 }, new[] { Color.Red, Color.Blue });
				// The hidden cartesian graph catches up when its tab is shown.
				TabControl tabs = Field<Control>(mFixture.Window, "mDockPanel").Controls.OfType<TabControl>().Single();
				tabs.SelectedIndex = 1;
				ArrayList polar = Field<ArrayList>(mFixture.Window.m2DGraphic, "mCurves");
				ArrayList cart = Field<ArrayList>(mFixture.Window.mCartGraphic, "mCurves");

				Assert.Equal(new[] { Color.Red, Color.Blue }, polar.Cast<LVGraphicPolarCurve>().Skip(1).Select(c => c.ItemColor));
				Assert.Equal(new[] { Color.Red, Color.Blue }, cart.Cast<LVGraphicCurve>().Skip(1).Select(c => c.ItemColor));
				Assert.Equal(-18f, ((PointF)((LVGraphicPolarCurve)polar[2]).Data[0]).Y, 3);

				file.Planes[0].Enabled = false;
				polar = Field<ArrayList>(mFixture.Window.m2DGraphic, "mCurves");
				Assert.Equal(new[] { Color.Blue }, polar.Cast<LVGraphicPolarCurve>().Skip(1).Select(c => c.ItemColor));
				Assert.Equal(2, Field<ArrayList>(mFixture.Window.mCartGraphic, "mCurves").Count);
				tabs.SelectedIndex = 0;
			});
		}

		/// <summary>
		/// Angle 90 at -15 dB lies halfway out, a quarter turn counter-clockwise from where the
		/// zero position puts angle 0.
		/// </summary>
		[Theory]
		[InlineData(LVPolarZeroPosition.Top, -1, 0)]
		[InlineData(LVPolarZeroPosition.Bottom, 1, 0)]
		[InlineData(LVPolarZeroPosition.Left, 0, 1)]
		[InlineData(LVPolarZeroPosition.Right, 0, -1)]
		public void ThePolarAxisPlacesAnAngleAndLevelAtTheirPixelAndBack(LVPolarZeroPosition aZero, int aDx, int aDy)
		{
			mFixture.Run(delegate
			{
				mFixture.Module.Settings[2].Value = aZero;
				Size size = Panel2D.Size;
				float cx = 1 + (size.Width - 2) / 2f, cy = 1 + (size.Height - 2) / 2f;
				float radius = Math.Min(size.Width - 2, size.Height - 2) / 2f - 37;

				Point pixel = Axis.GetImgDataFromAxisData(90, -15);
				Assert.InRange(pixel.X, cx + aDx * radius / 2 - 1, cx + aDx * radius / 2 + 1);
				Assert.InRange(pixel.Y, cy + aDy * radius / 2 - 1, cy + aDy * radius / 2 + 1);
				PointF back = Axis.GetAxisDataFromImgData(pixel.X, pixel.Y);
				Assert.InRange(back.X, 89.5f, 90.5f);
				Assert.InRange(back.Y, -15.2f, -14.8f);
			});
		}

		[Fact]
		public void APlaneColourOfAFileThatIsNotCurrentReachesItsCurve()
		{
			mFixture.Run(delegate
			{
				LVDamAntFile file = Open(1, new[] { 0, 90 }, new[] { Color.Red, Color.Blue });
				Open(1, new[] { 180, 90 }, new[] { Color.Red, Color.Blue });
				file.Planes[0].Color = Color.Green;
				ArrayList polar = Field<ArrayList>(mFixture.Window.m2DGraphic, "mCurves");
				Assert.Equal(Color.Green, polar.Cast<LVGraphicPolarCurve>().Single(c => c.MajorId == file.Id).ItemColor);
			});
		}

		/// <summary>
		/// As with DockPanelSuite, a document hidden from the View menu loses its tab, which comes
		/// back in its place when the view is shown again.
		/// </summary>
		[Fact]
		public void AViewHiddenFromTheViewMenuLosesItsTabUntilShownAgain()
		{
			mFixture.Run(delegate
			{
				TabControl tabs = Field<Control>(mFixture.Window, "mDockPanel").Controls.OfType<TabControl>().Single();
				ToolStripMenuItem item = Field<ToolStripMenuItem>(mFixture.Window, "mCartItem");
				TabPage page = tabs.TabPages[1];
				item.PerformClick();
				Assert.DoesNotContain(page, tabs.TabPages.Cast<TabPage>());
				item.PerformClick();
				Assert.Same(page, tabs.TabPages[1]);
			});
		}

		[Fact]
		public void DraggingACurveAndReleasingStoresTheShiftedDataIntoThePlane()
		{
			mFixture.Run(delegate
			{
				LVDamAntFile file = Open(1, new[] { 0, 90 }, new[] { Color.Red, Color.Blue });
				LVCircularTable before = (LVCircularTable)file.Planes[0].DataTable.Clone();
				LVGraphicPanel panel = Panel2D;

				Mouse(panel, "Down", MouseButtons.Left, Axis.GetImgDataFromAxisData(10.5f, -2.1f));
				Assert.Equal(0, mFixture.Window.m2DGraphic.SelectedMinorId);
				Mouse(panel, "Move", MouseButtons.Left, Axis.GetImgDataFromAxisData(40.5f, -2.1f));
				Assert.Equal(before[0], file.Planes[0].DataTable[0]);
				Mouse(panel, "Up", MouseButtons.Left, Axis.GetImgDataFromAxisData(40.5f, -2.1f));

				for (int i = 0; i < 360; i++)
					Assert.Equal(before[i - 30], file.Planes[0].DataTable[i]);
				Assert.Equal(30, file.Planes[0].MaxValueAngle);
			});
		}

		/// <summary>
		/// The selected curve is the H plane of a second file whose E plane is not shown.
		/// </summary>
		[Fact]
		public void CursorsAt3dBLandWhereThePatternFirstFalls3dBBelowItsPeak()
		{
			mFixture.Run(delegate
			{
				Open(2, new[] { 100, 300 }, new[] { Color.Red, Color.Blue });
				LVDamAntFile file = Open(0, new[] { 100, 200 }, new[] { Color.Red, Color.Blue });
				file.Planes[1].Enabled = true;
				mFixture.Module.FileManager.CurrentID = 0;
				Mouse(Panel2D, "Down", MouseButtons.Left, Axis.GetImgDataFromAxisData(200, 0));
				Mouse(Panel2D, "Up", MouseButtons.Left, Axis.GetImgDataFromAxisData(200, 0));
				Assert.Equal(1, mFixture.Window.m2DGraphic.SelectedMinorId);
				Assert.Same(file, mFixture.Module.FileManager.CurrentFile);

				ToolStripMenuItem item = Field<ToolStripMenuItem>(mFixture.Window, "mCursorsAt3dBItem");
				Assert.True(item.Enabled);
				item.PerformClick();

				// 0.2 dB a degree: -3.2 dB, under -3, at 16 degrees on each side.
				Assert.Equal(216f, (float)mFixture.Module.Settings[LVSettingsId.CursorValue1].Value);
				Assert.Equal(184f, (float)mFixture.Module.Settings[LVSettingsId.CursorValue2].Value);
				Assert.Equal("32", Field<Label>(mFixture.Window.m2DGraphic, "cursDiffLabel").Text);
			});
		}

		[Fact]
		public void TheMSLDialogMovesThePeakOfTheSelectedPlaneToTheAngleTyped()
		{
			mFixture.Run(delegate
			{
				LVDamAntFile file = Open(1, new[] { 20, 90 }, new[] { Color.Red, Color.Blue });
				Mouse(Panel2D, "Down", MouseButtons.Left, Axis.GetImgDataFromAxisData(20, 0));
				Mouse(Panel2D, "Up", MouseButtons.Left, Axis.GetImgDataFromAxisData(20, 0));

				Assert.Equal("20", SetMSLPosition("45"));
				Assert.Equal(45, file.Planes[0].MaxValueAngle);
				Assert.Equal(0f, file.Planes[0].DataTable[45]);
				Assert.Equal(0f, ((PointF)Field<ArrayList>(mFixture.Window.m2DGraphic, "mCurves").Cast<LVGraphicPolarCurve>().Last().Data[45]).Y);

				// OK on a minus sign alone leaves the peak where it was.
				SetMSLPosition("-");
				Assert.Equal(45, file.Planes[0].MaxValueAngle);
			});
		}

		/// <summary>
		/// Types aText into the MSL dialog that the Tools item opens and presses OK, which must not
		/// throw; gives the angle that the dialog showed the peak at.
		/// </summary>
		private string SetMSLPosition(string aText)
		{
			string from = null;
			Exception error = null;
			mFixture.Window.BeginInvoke(new Action(delegate
			{
				MSLPositionForm dialog = Application.OpenForms.OfType<MSLPositionForm>().Single();
				from = Field<Label>(dialog, "FromLabel").Text;
				Field<TextBox>(dialog, "ToText").Text = aText;
				try
				{
					Field<Button>(dialog, "OkButton").PerformClick();
				}
				catch (Exception e)
				{
					error = e;
					dialog.Hide();
				}
			}));
			Field<ToolStripMenuItem>(mFixture.Window, "mMSLPositionItem").PerformClick();
			Assert.Null(error);
			return from;
		}

		/// <summary>
		/// Printed at 926 x 825 with borders of 10 (west, east), 5 (north) and 60 (south): -180 to
		/// 180 degrees span the 906 pixels between the west and east borders, 0 dB is the top row.
		/// </summary>
		[Fact]
		public void TheCartesianGraphSpansMinus180To180Degrees()
		{
			mFixture.Run(delegate
			{
				Open(1, new[] { 0, 90 }, new[] { Color.Red, Color.Blue });
				Bitmap page = new Bitmap(926, 825);
				using (Graphics g = Graphics.FromImage(page))
				{
					g.Clear(Color.White);
					mFixture.Window.mCartGraphic.Print(g);
				}

				int left = int.MaxValue, right = -1, top = int.MaxValue, peak = -1;
				for (int x = 0; x < page.Width; x++)
					for (int y = 0; y < page.Height; y++)
						if (page.GetPixel(x, y).ToArgb() == Color.Red.ToArgb())
						{
							left = Math.Min(left, x);
							right = Math.Max(right, x);
							if (y < top) { top = y; peak = x; }
						}
				Assert.Equal(10, left);
				Assert.InRange(right, 912, 914);
				Assert.InRange(peak, 462, 463);
				Assert.Equal(5, top);
			});
		}

		/// <summary>
		/// What the page draws after the cartesian graph goes below the graph as printed, whatever
		/// the size of the graph on the screen.
		/// </summary>
		[Fact]
		public void ThePrintedCartesianGraphLeavesThePageBelowIt()
		{
			mFixture.Run(delegate
			{
				using (Bitmap page = new Bitmap(926, 1000))
				using (Graphics g = Graphics.FromImage(page))
				{
					mFixture.Window.mCartGraphic.Print(g);
					Assert.Equal(825f, g.Transform.OffsetY);
				}
			});
		}

		[Fact]
		public void InPlotStartModeAClickPlacesTheStartMarkerAndTheReleaseStoresItsAngle()
		{
			mFixture.Run(delegate
			{
				Open(1, new[] { 0, 90 }, new[] { Color.Red, Color.Blue });
				Field<ToolStripMenuItem>(mFixture.Window, "mPlotStartItem").PerformClick();
				Mouse(Panel2D, "Down", MouseButtons.Left, Axis.GetImgDataFromAxisData(300.5f, -20));
				LVGraphicPolarTriangleCursor marker = Field<LVGraphicPolarTriangleCursor>(mFixture.Window.m2DGraphic, "cursorPlotStart");
				Assert.True(marker.DoDraw);
				Assert.Equal(-1, mFixture.Window.m2DGraphic.SelectedMinorId);
				Mouse(Panel2D, "Up", MouseButtons.Left, Axis.GetImgDataFromAxisData(300.5f, -20));

				Assert.Equal(300, (int)mFixture.Module.Settings[23].Value);
				Assert.False(mFixture.Window.m2DGraphic.PlottingStartMode);
			});
		}

		/// <summary>
		/// A started motor turns the antenna of the stand-in bench 10 degrees a reading: both views
		/// draw the samples as they come, the cartesian graph folding angles past 180 below 0.
		/// </summary>
		[Fact]
		public void TheSamplesOfATurnAreDrawnInBothViewsAsTheyCome()
		{
			LVGraphicCurve cartCurve = Field<LVGraphicCurve>(mFixture.Window.mCartGraphic, "mAcqCurve");
			ArrayList cart = Field<ArrayList>(cartCurve, "mData");
			mFixture.Run(delegate
			{
				mFixture.Module.Settings[(int)LVDamAntSettingID.ComPort].Value = LVComPort.USB;
				mFixture.Module.Connect();
				Assert.True(mFixture.Module.Start());
			});
			ArrayList polar;
			try
			{
				Func<bool> pastHalfTurn = delegate { lock (cart) return cart.Cast<PointF>().Any(p => p.X < 0); };
				for (int i = 0; i < 80 && (mFixture.Window.m2DGraphic.AcqCurve.Data.Count < 20 || !pastHalfTurn()); i++)
					Thread.Sleep(100);
				lock (cart) cart = new ArrayList(cart);
				polar = mFixture.Window.m2DGraphic.AcqCurve.Data;
				lock (polar) polar = new ArrayList(polar);
			}
			finally
			{
				mFixture.Run(delegate { mFixture.Module.Disconnect(); });
			}

			Assert.InRange(polar.Count, 20, 360);
			Assert.InRange(cart.Count, 2, 1000);
			Assert.Equal(10f, ((PointF)polar[1]).X - ((PointF)polar[0]).X);
			Assert.All(cart.Cast<PointF>(), p => Assert.InRange(p.X, -180f, 180f));
			Assert.Contains(cart.Cast<PointF>(), p => p.X < 0);
		}

		/// <summary>
		/// Connects to the stand-in bench and starts the motor on the window's thread.
		/// </summary>
		private void StartTurn()
		{
			mFixture.Run(delegate
			{
				mFixture.Module.Settings[(int)LVDamAntSettingID.ComPort].Value = LVComPort.USB;
				mFixture.Module.Connect();
				Assert.True(mFixture.Module.Start());
			});
		}

		/// <summary>
		/// The acquired curves are the window's: a flush, a click or a paint uses them on its
		/// thread, so the samples that come meanwhile wait for it.
		/// </summary>
		[Fact]
		public void NoSampleChangesTheAcquiredCurvesWhileTheWindowIsBusy()
		{
			ArrayList cart = Field<ArrayList>(Field<LVGraphicCurve>(mFixture.Window.mCartGraphic, "mAcqCurve"), "mData");
			StartTurn();
			try
			{
				for (int i = 0; i < 80 && mFixture.Window.m2DGraphic.AcqCurve.Data.Count == 0; i++)
					Thread.Sleep(100);
				mFixture.Run(delegate
				{
					int polar = mFixture.Window.m2DGraphic.AcqCurve.Data.Count, cartesian = cart.Count;
					Thread.Sleep(1000);
					Assert.Equal(polar, mFixture.Window.m2DGraphic.AcqCurve.Data.Count);
					Assert.Equal(cartesian, cart.Count);
				});
			}
			finally
			{
				mFixture.Run(delegate { mFixture.Module.Disconnect(); });
			}
		}

		/// <summary>
		/// The acquired turn, picked after the motor stopped, is no plane of the current file.
		/// </summary>
		[Fact]
		public void ChangingTheColourOrTheMSLOfTheAcquiredCurveLeavesThePlanes()
		{
			LVDamAntFile file = null;
			mFixture.Run(delegate { file = Open(1, new[] { 0, 90 }, new[] { Color.Red, Color.Blue }); });
			StartTurn();
			try
			{
				for (int i = 0; i < 200 && !mFixture.Window.m2DGraphic.AcqCurve.CanBeShifted; i++)
					Thread.Sleep(100);
				mFixture.Run(delegate
				{
					PointF back = mFixture.Window.m2DGraphic.AcqCurve.Data.Cast<PointF>().OrderBy(p => Math.Abs(p.X - 180)).First();
					Mouse(Panel2D, "Down", MouseButtons.Left, Axis.GetImgDataFromAxisData(back.X, back.Y));
					Mouse(Panel2D, "Up", MouseButtons.Left, Axis.GetImgDataFromAxisData(back.X, back.Y));
					mFixture.Window.BeginInvoke(new Action(delegate
					{
						Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Modal);
						if (dialog == null)
							return;
						Field<Panel>(Field<ColorDialog>(dialog, "owner"), "selectedColorPanel").BackColor = Color.Lime;
						dialog.DialogResult = DialogResult.OK;
					}));
					Field<ToolStripMenuItem>(mFixture.Window, "mCurveColorItem").PerformClick();
					Assert.Equal(Color.Red, file.Planes[0].Color);

					mFixture.Window.BeginInvoke(new Action(delegate
					{
						MSLPositionForm dialog = Application.OpenForms.OfType<MSLPositionForm>().SingleOrDefault();
						if (dialog == null)
							return;
						Field<TextBox>(dialog, "ToText").Text = "45";
						Field<Button>(dialog, "OkButton").PerformClick();
					}));
					Field<ToolStripMenuItem>(mFixture.Window, "mMSLPositionItem").PerformClick();
					Assert.Equal(0, file.Planes[0].MaxValueAngle);
				});
			}
			finally
			{
				mFixture.Run(delegate { mFixture.Module.Disconnect(); });
			}
		}

		/// <summary>
		/// A view disposed no longer hears the module, its settings, its files or the language.
		/// </summary>
		[Theory]
		[InlineData(typeof(LV2DGraphic))]
		[InlineData(typeof(LVCartGraphic))]
		[InlineData(typeof(LV3DGraphic))]
		[InlineData(typeof(LVEHGraphic))]
		public void ADisposedViewLeavesTheEventsItFollowed(Type aView)
		{
			mFixture.Run(delegate
			{
				LVDamAntModule module = mFixture.Module;
				ArrayList sources = new ArrayList(module.Settings.All);
				sources.Add(module);
				sources.Add(module.FileManager);
				Func<object, int> handlers = delegate (object aTarget)
				{
					int n = 0;
					foreach (object source in sources)
						for (Type type = source.GetType(); type != null; type = type.BaseType)
							foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
								if (field.GetValue(source) is Delegate list)
									n += list.GetInvocationList().Count(d => d.Target == aTarget);
					return n;
				};

				Form view = (Form)Activator.CreateInstance(aView);
				Assert.NotEqual(0, handlers(view));
				view.Dispose();
				Assert.Equal(0, handlers(view));
				Assert.False(RaltaLia.Localization.LVLanguage.LanguagePropertyProviderHashtable.ContainsKey(view));
			});
		}
	}
}
