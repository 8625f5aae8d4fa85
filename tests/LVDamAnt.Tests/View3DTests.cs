/*
 * Tests the program's 3D and E/H views by driving a real running instance through the shared
 * RunningProgram fixture. The fixture starts and shows the main window, records four settings and
 * restores them on Dispose before closing the window and disposing the acquisition factory. Each
 * test opens generated two- or eight-plane files the way the program opens a file argument. It
 * then reads private fields of the views and surfaces by reflection through Field and compares
 * vertex positions, counts, indices, colours and the directivity label with values computed from
 * the same patterns. Because one fixture serves the whole class, a setting changed by one test
 * stays changed for later tests.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using RaltaLia;
using RaltaLia.DalreZo;
using RaltaLia.Localization;
using RaltaLia.LVDamAnt;
using RaltaLia.LVDamAnt.Acq;
using RaltaLia.LVDamAnt.Acq.Data;
using RaltaLia.Windows.GuiComponents._3D;
using SharpDX;
using Xunit;
using App = RaltaLia.LVDamAnt.LVDamAnt;
using static LVDamAnt.Tests.Private;

namespace LVDamAnt.Tests
{
	/// <summary>
	/// The program started as Main starts it, its main window shown: the 3D and E/H views it
	/// creates.
	/// </summary>
	public class RunningProgram : IDisposable
	{
		public App Application = new App();
		public LVDamAntModuleFrm Window;
		/// <summary>
		/// Setting id to its value at start-up, so Dispose can put back whatever the tests changed.
		/// </summary>
		private Dictionary<int, object> mSettings = new Dictionary<int, object>();

		public RunningProgram()
		{
			LVLanguage.InitializeResourceManager();
			Window = (LVDamAntModuleFrm)Application.StartApp();
			Window.Show();
			// The tests here change settings 0, 1 and 19 and the E-plane colour; only these four
			// ids are restored.
			foreach (int id in new int[] { 0, 1, 16, 19 })
				mSettings[id] = Module.Settings[id].Value;
		}

		public LVDamAntModule Module
		{
			get { return (LVDamAntModule)Application.CurrentModule; }
		}

		/// <summary>
		/// Opens a file whose planes hold the given patterns, as the program opens a file argument.
		/// </summary>
		public LVDamAntFile Open(int aPlanes, Func<int, int, float> aPattern)
		{
			LVDamAntFile file = new LVDamAntFile(aPlanes);
			for (int p = 0; p < aPlanes; p++)
			{
				// One entry per degree, so aPattern(p, i) is the value of plane p at angle i.
				LVCircularTable table = new LVCircularTable(360, 1);
				for (int i = 0; i < 360; i++)
					table[i] = aPattern(p, i);
				file.Planes[p].DataTable = table;
			}
			// The Guid in "N" format (32 hex digits) keeps file names from colliding between runs.
			string fileName = Path.Combine(Path.GetTempPath(), "g3d" + Guid.NewGuid().ToString("N") + ".ant");
			using (FileStream stream = File.Create(fileName))
				new BinaryFormatter().Serialize(stream, file);
			Window.OpenFileWithoutDialog(Module.FileManager, fileName);
			// The assertions read the module's current file, not the disk, so the temporary file
			// can go at once.
			File.Delete(fileName);
			// Processes pending window messages before the caller inspects the views.
			System.Windows.Forms.Application.DoEvents();
			return (LVDamAntFile)Module.FileManager.CurrentFile;
		}

		public void Select(Form aView)
		{
			// The view sits two parents below its TabPage; selecting that page brings the view to
			// the front.
			TabPage page = (TabPage)aView.Parent.Parent;
			((TabControl)page.Parent).SelectedTab = page;
			System.Windows.Forms.Application.DoEvents();
		}

		public void Dispose()
		{
			foreach (KeyValuePair<int, object> setting in mSettings)
				Module.Settings[setting.Key].Value = setting.Value;
			LV9507AcqFactory factory = (LV9507AcqFactory)Module.AcqFactory;
			Window.Close();
			// The factory's objects outlive the module; the acquisition tests need them gone.
			factory.Dispose();
		}
	}

	[Collection("Acquisition")]
	public class View3DTests : IClassFixture<RunningProgram>
	{
		private RunningProgram mProgram;

		public View3DTests(RunningProgram aProgram)
		{
			mProgram = aProgram;
		}

		private static List<SharpDX3DVertex> Vertices(object aObject)
		{
			// Both surface kinds keep their vertices in a private field of this name.
			return Field<List<SharpDX3DVertex>>(aObject, "vertexList");
		}

		private SharpDX3DPolarClosedSurface Surface
		{
			get { return Field<SharpDX3DPolarClosedSurface>(mProgram.Window.m3DGraphic, "mSurface"); }
		}

		private static float Pattern(int aPlane, int aAngle)
		{
			// Plane 0 runs from -18 to -2 over one cosine period; plane 1 runs from -10 to -2 over
			// two sine periods, since aAngle*PI/90 doubles the angle. At 45 degrees plane 1 is
			// -6+4*sin(PI/2) = -2.
			return aPlane == 0 ? -10 + 8 * (float)Math.Cos(aAngle * Math.PI / 180) : -6 + 4 * (float)Math.Sin(aAngle * Math.PI / 90);
		}

		[Fact]
		public void TwoPlaneFileGivesTheNormalisedPatternSurfaceAndItsDirectivity()
		{
			mProgram.Select(mProgram.Window.m3DGraphic);
			mProgram.Module.Settings[1].Value = LV3dDisplayRes.Low;
			LVDamAntFile file = mProgram.Open(2, Pattern);

			// Adding 30 gives all-positive tables (12 to 28 and 20 to 28); the test expects the
			// view to build its surface from the same shift.
			LVCircularTable e = new LVCircularTable(360, 1), h = new LVCircularTable(360, 1);
			for (int i = 0; i < 360; i++)
			{
				e[i] = 30 + Pattern(0, i);
				h[i] = 30 + Pattern(1, i);
			}
			LVSphericTable pattern = LVDamAntUtil.From2PlansTo3D(e, h);
			// Starting at 0 is sound because every shifted value is positive.
			float max = 0;
			for (int x = 0; x < 360; x++)
				for (int y = 0; y < 360; y++)
					max = Math.Max(max, pattern[x, y]);

			List<SharpDX3DVertex> vertices = Vertices(Surface);
			// Low resolution samples every 10 degrees, giving a 36 by 36 grid.
			Assert.Equal(36 * 36, vertices.Count);
			for (int i = 0; i < 36; i++)
				for (int j = 0; j < 36; j++)
				{
					double theta = i * 10 * Math.PI / 180, phi = j * 10 * Math.PI / 180;
					// Dividing by the largest value puts the outermost vertex at radius 1. For
					// example, i=0, j=9 gives theta 0 and phi 90 degrees, so the vertex is (0, 0,
					// r).
					float r = pattern[i * 10, j * 10] / max;
					Vector3 expected = new Vector3((float)(r * Math.Cos(theta) * Math.Cos(phi)), (float)(r * Math.Sin(theta)), (float)(r * Math.Cos(theta) * Math.Sin(phi)));
					Assert.True(Vector3.Distance(expected, vertices[i * 36 + j].Position) < 1e-4f, "vertex " + i + "," + j);
				}

			Label directivity = Field<Label>(mProgram.Window.m3DGraphic, "NWDataLabel");
			Assert.True(directivity.Visible);
			// Directivity is computed from the file's raw, unshifted tables and shown with one
			// decimal.
			Assert.Equal(LVDamAntUtil.CalculateDirectivity(file.Planes[0].DataTable, file.Planes[1].DataTable).ToString("F1"), directivity.Text);
		}

		[Fact]
		public void PageUpAndPageDownZoomBetweenTheViewsLimits()
		{
			LV3DGraphic view = mProgram.Window.m3DGraphic;
			// OnKeyUp is protected, so it is invoked by reflection to deliver keys without focus.
			System.Reflection.MethodInfo keyUp = typeof(Control).GetMethod("OnKeyUp", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
			// Twenty steps are enough to reach the lower limit, where zoom then stays.
			for (int i = 0; i < 20; i++)
				keyUp.Invoke(view, new object[] { new KeyEventArgs(Keys.PageUp) });
			Assert.Equal(view.MinZoom, Field<float>(view, "mZTranslate"));
			keyUp.Invoke(view, new object[] { new KeyEventArgs(Keys.PageDown) });
			// One PageDown moves 0.5 away from the limit.
			Assert.Equal(view.MinZoom + 0.5f, Field<float>(view, "mZTranslate"));
		}

		[Fact]
		public void FileOfEightPatternsHidesTheDirectivityAndFlattensTheSurface()
		{
			mProgram.Select(mProgram.Window.m3DGraphic);
			// Opening a two-plane file first leaves a built surface, so the flattening after the
			// eight-plane file can be observed.
			mProgram.Open(2, Pattern);
			mProgram.Open(8, Pattern);

			Assert.False(Field<Label>(mProgram.Window.m3DGraphic, "NWDataLabel").Visible);
			Assert.All(Vertices(Surface), v => Assert.Equal(Vector3.Zero, v.Position));
		}

		[Fact]
		public void DisplaySettingsSetTheSurfaceResolutionAndItsLinesOrTriangles()
		{
			mProgram.Open(2, Pattern);
			LVSettings settings = mProgram.Module.Settings;

			settings[1].Value = LV3dDisplayRes.High;
			// High and Medium give 120 and 72 samples per axis, that is steps of 3 and 5 degrees.
			Assert.Equal(120 * 120, Vertices(Surface).Count);
			settings[1].Value = LV3dDisplayRes.Med;
			Assert.Equal(72 * 72, Vertices(Surface).Count);

			settings[0].Value = LV3dDisplayMode.Lines;
			// Lines mode uses 4 indices per grid point (two segments); Surfaces mode uses 6 (two
			// triangles).
			Assert.Equal(4 * 72 * 72, Field<List<int>>(Surface, "indexList").Count);
			settings[0].Value = LV3dDisplayMode.Surfaces;
			Assert.Equal(6 * 72 * 72, Field<List<int>>(Surface, "indexList").Count);
		}

		[Fact]
		public void EHViewPlaneSurfacesFollowTheEAndHTablesInTheirPlanes()
		{
			mProgram.Select(mProgram.Window.mEHGraphic);
			mProgram.Open(2, Pattern);

			List<SharpDX3DVertex> planeE = Vertices(Field<SharpDX3DPolarPlanSurface>(mProgram.Window.mEHGraphic, "mSurfaceXY"));
			List<SharpDX3DVertex> planeH = Vertices(Field<SharpDX3DPolarPlanSurface>(mProgram.Window.mEHGraphic, "mSurfaceXZ"));
			// Entry i+1 holds degree i; the first entry is not checked.
			Assert.Equal(361, planeE.Count);
			for (int i = 0; i < 360; i++)
			{
				double a = i * Math.PI / 180;
				// The E/H view scales each shifted value by 30, so at 0 degrees re is 28/30.
				float re = (30 + Pattern(0, i)) / 30, rh = (30 + Pattern(1, i)) / 30;
				// The E plane lies in XY and the H plane in XZ.
				Assert.True(Vector3.Distance(new Vector3((float)(re * Math.Cos(a)), (float)(re * Math.Sin(a)), 0), planeE[i + 1].Position) < 1e-4f);
				Assert.True(Vector3.Distance(new Vector3((float)(rh * Math.Cos(a)), 0, (float)(rh * Math.Sin(a))), planeH[i + 1].Position) < 1e-4f);
			}
		}

		[Fact]
		public void ColourSettingsRecolourTheSurfaces()
		{
			mProgram.Open(2, Pattern);
			LVSettings settings = mProgram.Module.Settings;

			// Setting 19 colours the 3D surface, and the E-plane colour setting colours the XY
			// plane surface.
			settings[19].Value = System.Drawing.Color.FromArgb(255, 10, 20, 30);
			settings[LVSetting.ID_PLANE_COLOR_E].Value = System.Drawing.Color.FromArgb(255, 40, 50, 60);

			Assert.Equal(new SharpDX.Color(10, 20, 30, 255).ToColor4(), Vertices(Surface)[0].Color);
			Assert.Equal(new SharpDX.Color(40, 50, 60, 255).ToColor4(), Vertices(Field<SharpDX3DPolarPlanSurface>(mProgram.Window.mEHGraphic, "mSurfaceXY"))[5].Color);
		}

		/// <summary>
		/// A trace colour chosen while a 3D view has no surface yet (its renderer made none) is no
		/// error; the surface takes setting 19 when it is made.
		/// </summary>
		[Fact]
		public void ATraceColourSetBeforeTheSurfaceExistsIsNoError()
		{
			LV3DGraphic view = new LV3DGraphic();
			try
			{
				// There is no assertion: the test passes if this assignment throws nothing while
				// the extra view exists.
				mProgram.Module.Settings[19].Value = System.Drawing.Color.FromArgb(255, 70, 80, 90);
			}
			finally
			{
				view.Dispose();
			}
		}
	}
}
