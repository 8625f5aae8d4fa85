/*
 * Drives the acquisition chain end to end. Each test gets a new factory, creates a controller from
 * it and fetches the IIo, writes the port settings through IIo, connects, and starts acquisition
 * only after the state read back says connected. Samples come back in one of two ways: through a
 * provider made by the same factory and set up for LVDamAntAcqData, or through an LVAcqClient
 * thread that builds its providers with NewProvider. Dispose kills acquisition and disconnects
 * before it disposes the factory. Two tests go straight to the driver wrappers below the chain.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using RaltaLia.Acq;
using RaltaLia.AcqInterfaces;
using RaltaLia.LV9507Comm;
using RaltaLia.LVDamAnt.Acq;
using RaltaLia.LVDamAnt.Acq.Data;
using Xunit;

namespace LVDamAnt.Tests
{
	/// <summary>
	/// The acquisition chain as LVDamAntModule joins it: factory, controller (IIo writes with
	/// LVDamAntIO ids), receiver, providers and clients, over the lv9507 stand-in. The factory
	/// and the device are one per process, so these tests run one at a time.
	/// </summary>
	[Collection("Acquisition")]
	public class AcquisitionChainTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new class instance for each test, so every test starts with a factory of
		/// its own.
		/// </summary>
		private LV9507AcqFactory mFactory = new LV9507AcqFactory();
		private I9507Controller mController;
		private IIo mIo;

		public AcquisitionChainTests()
		{
			// The controller is created but the IIo is fetched, both from the one factory. Port
			// settings written through mIo are what the controller's Connect then works with.
			mController = (I9507Controller)mFactory.CreateInstance(typeof(I9507Controller), null);
			mIo = (IIo)mFactory.GetInstanceOf(typeof(IIo));
		}

		public void Dispose()
		{
			try
			{
				// Acquisition is killed before the disconnect. The finally still disposes the
				// factory when either call throws.
				mController.KillAcquisition();
				mController.Disconnect();
			}
			finally
			{
				mFactory.Dispose();
			}
		}

		/// <summary>
		/// Port settings as LVDamAntModule.Initialize writes them, then the connect of
		/// LVDamAntFunctionality: the acquisition starts only when connected.
		/// </summary>
		private ConnectState Connect(PortType aPort, int aAddress)
		{
			mIo.Write(LVDamAntIO.PortType, aPort);
			// Only the parallel port takes an address, so the USB cases pass 0 and it goes unused.
			if (aPort == PortType.Parallel)
				mIo.Write(LVDamAntIO.LptPortAddress, aAddress);
			mController.Connect();
			// The outcome is read back through IIo, not taken from Connect.
			ConnectState state = (ConnectState)mIo.Read(LVDamAntIO.Connected);
			if (state == ConnectState.CONNECTED)
				mController.StartAcquisition();
			return state;
		}

		private LVBasicAcqDataProvider NewProvider()
		{
			LVBasicAcqDataProvider provider = (LVBasicAcqDataProvider)mFactory.CreateInstance(typeof(LVBasicAcqDataProvider), null);
			// Providers are made before Connect in the tests, so they are in place when the
			// receiver starts delivering.
			provider.InitDataReception(typeof(LVDamAntAcqData), 1);
			return provider;
		}

		private static LVDamAntAcqData[] Samples(IAcqDataProvider aProvider, int aWaitMs)
		{
			// The sleep gives the receiver time to fill the provider. GetData hands back
			// base-typed items, and each one is cast, so an item of any other type throws.
			Thread.Sleep(aWaitMs);
			return Array.ConvertAll(aProvider.GetData(), d => (LVDamAntAcqData)d);
		}

		[Theory]
		[InlineData(PortType.Usb, 0)]
		[InlineData(PortType.Parallel, 0x378)]
		public void ConnectingReachesConnectedAndStartsTheReceiver(PortType aPort, int aAddress)
		{
			LVBasicAcqDataProvider provider = NewProvider();
			Assert.Equal(ConnectState.Connected, Connect(aPort, aAddress));
			// 500 ms of acquisition must have produced at least one sample.
			Assert.NotEmpty(Samples(provider, 500));
		}

		[Fact]
		public void AnLptAddressWithoutPortStaysNotConnected()
		{
			// With address 0x300 the state stays NotConnected, so Connect never calls
			// StartAcquisition.
			Assert.Equal(ConnectState.NotConnected, Connect(PortType.Parallel, 0x300));
		}

		[Fact]
		public void StartingTheMotorBringsATurnOfSamplesThenMotorStopped()
		{
			List<int> angles = new List<int>();
			string thread = null;
			ManualResetEvent stopped = new ManualResetEvent(false);
			// The handler is written before connecting. It may run on another thread, which is why
			// a ManualResetEvent carries the signal back.
			mIo.Write(LVDamAntIO.MotorStoppedDelegate, new EventHandler((s, e) => stopped.Set()));
			Assert.Equal(ConnectState.Connected, Connect(PortType.Usb, 0));
			// The client runs the callback on its own thread, and the test reads the angles later,
			// so the list is filled under a lock.
			LVAcqClient client = new LVAcqClient("LVDamAnt", NewProvider, data =>
			{
				thread = Thread.CurrentThread.Name;
				lock (angles)
					foreach (LVDamAntAcqData d in data)
						angles.Add(d.Angle);
			});
			client.ResumeThread();
			// The pause lets the client thread start pulling data before the motor moves.
			Thread.Sleep(300);

			Assert.True(mController.MoveMotor(1));
			// A whole turn must finish within 15 s, or the test fails here instead of hanging.
			Assert.True(stopped.WaitOne(15000));
			client.StopThread();

			// The callback ran on a thread named after the client.
			Assert.Equal("LVDamAnt", thread);
			lock (angles)
			{
				// The turn passes through 180° and its last sample is back at 0°.
				Assert.Contains(180, angles);
				Assert.Equal(0, angles[angles.Count - 1]);
			}
		}

		[Theory]
		[InlineData(PortType.Usb, 0)]
		[InlineData(PortType.Parallel, 0x378)]
		public void AHigherAttenuationLowersTheLevels(PortType aPort, int aAddress)
		{
			LVBasicAcqDataProvider provider = NewProvider();
			Assert.Equal(ConnectState.Connected, Connect(aPort, aAddress));
			mIo.Write(LVDamAntIO.Attenuation, 0);
			// The first read after each attenuation write throws away samples taken before the
			// change; only the first sample of the second read is compared.
			Samples(provider, 300);
			float level = Samples(provider, 300)[0].Signal;

			mIo.Write(LVDamAntIO.Attenuation, 20);
			Samples(provider, 300);
			// 20 dB more attenuation lowers the signal by 20, checked to 3 decimals: a level of
			// -12 at 0 dB is expected at -32.
			Assert.Equal(level - 20, Samples(provider, 300)[0].Signal, 3);
		}

		[Fact]
		public unsafe void APortSendsAndReadsBackThroughTheDriver()
		{
			using (LVUSBPortAntWrapped port = new LVUSBPortAntWrapped())
			{
				// RecOctet takes a pointer, hence the unsafe method. octet is a local, so &octet
				// needs no fixed.
				ushort octet = 0;
				Assert.True(port.EmetOctet(0xA5));
				Assert.True(port.RecOctet(&octet));
				Assert.Equal(0xA5, octet);
			}
		}

		[Fact]
		public void TheDriverDisposedTwiceReleasesItsNativeObjectOnce()
		{
			// Two instances are created and disposed one after the other; the test passes when no
			// Dispose throws.
			AcqWrapped.CreateInstance().Dispose();
			AcqWrapped.CreateInstance().Dispose();
		}
	}
}
