/*
 * Runs the antenna module. It loads and saves its own settings under "Antenne", builds the
 * acquisition factory and functionality, and creates the module form. Each setting change it
 * listens to is forwarded as a write on the acquisition IO. Initialize must call InitializeAcq
 * first, because the IO writes, the form and Connect all use the factory and functionality it
 * creates. Connecting runs a retry loop with popup messages and raises ConnectionChanged, and
 * Dispose disconnects before saving settings and releasing the functionality.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

using RaltaLia;
using RaltaLia.Acq;
using RaltaLia.Localization;
using RaltaLia.Windows.GuiComponents;

namespace RaltaLia.LVDamAnt
{
  /// <summary>
  /// LVDamAntModule class .
  /// </summary>
  public class LVDamAntModule : LVFileModule, IInitializable
  {
    #region Attributes

    public LVDamAntModuleFrm mModuleForm;

    #endregion

    #region Methods
    public LVDamAntModule()
        : base(5, "Antenne.MRU")
    {
      // New files get the "ant" extension by default.
      fileManager.NewFileDefaultExt = "ant";
      mSettings = new LVDamAntModuleSettings();
      mSettings.Load(new LVXmlSettingsPersistor("Antenne"));

      // All six subscriptions share one handler, which switches on the setting Id to pick the IO
      // item to write.
      Settings[(int) LVDamAntSettingID.Speed].SettingChanged += new EventHandler(OnSettingChanged);
      Settings[(int) LVDamAntSettingID.Searching].SettingChanged += new EventHandler(OnSettingChanged);

      Settings[(int)LVDamAntSettingID.ComPort].SettingChanged += new EventHandler(OnSettingChanged);
      Settings[(int)LVDamAntSettingID.PortAddress].SettingChanged += new EventHandler(OnSettingChanged);
      Settings[LVDamAntSettings.LVDamAnt_AttenValue].SettingChanged += new EventHandler(OnSettingChanged);
      Settings[23].SettingChanged += new EventHandler(OnSettingChanged);
    }

    public override void Dispose()
    {
      // Runs first, while the functionality still exists; through LVDamAntFunctionality.Disconnect
      // this also stops acquisition.
      Disconnect();
      mSettings.Save(new LVXmlSettingsPersistor("Antenne"));
      // Clears every registered translation provider, including the one LVCommPortFrm adds.
      LVLanguage.LanguagePropertyProviderHashtable.Clear();
      ((LVDamAntFunctionality) mFunctionality).Dispose();
      base.Dispose();
    }
    
    public override void StartInstrument(Type instrument)
    {
      // do nothing
    }
    #region Public methods

    /// <summary>
    /// Connect to LVDamAnt.
    /// </summary>
    public void Connect()
    {
      if (((LVDamAntFunctionality) mFunctionality).Connected == RaltaLia.Acq.ConnectState.CONNECTED)  // if already connected, do not re-connect
        return;

      DialogResult retryCancel;
      // Each pass shows a waiting popup around one connect attempt. On failure, a Retry/Cancel box
      // decides whether to loop again, and Cancel returns with mConnectionMode unchanged.
      do
      {
        LVMessagePopper.Show(LVLanguage.GetText("LKEY_246",System.Reflection.Assembly.GetExecutingAssembly()));
        ((LVDamAntFunctionality)mFunctionality).Connect();
        LVMessagePopper.Close();
        if (((LVDamAntFunctionality)mFunctionality).Connected == RaltaLia.Acq.ConnectState.CONNECTED)
        {
          LVMessagePopper.Show(LVLanguage.GetText("LKEY_256", System.Reflection.Assembly.GetExecutingAssembly()));
          // Keeps the success message on screen for half a second before closing it.
          Thread.Sleep(500);
          mConnectionMode = ModuleConnectionMode.CONNECTED;
          if (ConnectionChanged != null)
            ConnectionChanged(this, new ConnectEventArgs(RaltaLia.Acq.ConnectState.CONNECTED));
          LVMessagePopper.Close();
          return;
        }
        else
	      {
          retryCancel = MessageBox.Show(LVLanguage.GetText("LKEY_245", System.Reflection.Assembly.GetExecutingAssembly()), LVLanguage.GetText("LKEY_251", System.Reflection.Assembly.GetExecutingAssembly()), MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation);
        }
      } while (retryCancel == DialogResult.Retry);
    }

    public event ConnectEventHandler  ConnectionChanged;

    /// <summary>
    /// Disconnect from LVDamAnt.
    /// </summary>
    public void Disconnect()
    {
      if (((LVDamAntFunctionality)mFunctionality).Connected == RaltaLia.Acq.ConnectState.DISCONNECTED)  // if already disconnected, do not re-disconnect
        return;

      ((LVDamAntFunctionality)mFunctionality).Disconnect();
      // The mode is updated before listeners are told, so handlers see the new state.
      mConnectionMode = ModuleConnectionMode.DISCONNECTED;
      if (ConnectionChanged != null)
        ConnectionChanged(this, new ConnectEventArgs(RaltaLia.Acq.ConnectState.DISCONNECTED));
    }

    public event EventHandler AntennaMotorStopped;

    public event EventHandler AntennaMotorStopping;

    public event EventHandler AntennaMotorStarted;
    
    /// <summary>
    /// Start moving the motor.
    /// </summary>
    public bool Start()
    {
      // MoveMotor(1) starts the motor; AntennaMotorStarted is raised only when the call reports
      // success.
      bool res = ((LVDamAntFunctionality)mFunctionality).MoveMotor(1);
      if (res)
            {
      if (AntennaMotorStarted != null)
         AntennaMotorStarted(this, new EventArgs());
      }
      return res;
    }

    /// <summary>
    /// Stop moving the motor.
    /// </summary>
    public bool Stop()
    {
      // No event is raised here; stopping and stopped notices travel through the delegates written
      // to the IO in Initialize.
      return ((LVDamAntFunctionality)mFunctionality).MoveMotor(0);
    }
    /// <summary>
    /// Prepare to plotting
    /// </summary>
    public event EventHandler PrePlottingFinished;
    /// <summary>
    /// Only raises PrePlottingFinished for its listeners.
    /// </summary>
    public void ActivatePlotting()
    {
      if (PrePlottingFinished != null)
        PrePlottingFinished(this, new EventArgs());
    }
    #endregion

    /// <summary>
    /// Initialize the functionality and the daq.
    /// </summary>
    protected override void InitializeAcq()
    {
      // The static port is set on the factory type before an instance is constructed.
      RaltaLia.LVDamAnt.Acq.LV9507AcqFactory.Port = 9030;
      mAcqFactory = new RaltaLia.LVDamAnt.Acq.LV9507AcqFactory();
      mFunctionality = new LVDamAntFunctionality(mAcqFactory);
      ((LVDamAntFunctionality)mFunctionality).Initialize();
    }
    public  override int  Initialize()
    {
      InitializeAcq();

      mModuleForm = new LVDamAntModuleFrm();
      mControls.Add(mModuleForm);

      RaltaLia.Acq.IIo io = (RaltaLia.Acq.IIo) mAcqFactory.GetInstanceOf(typeof(RaltaLia.Acq.IIo));
      // A parallel port needs its saved address in addition to the type; USB needs only the type.
      if ((LVComPort) Settings[(int)LVDamAntSettingID.ComPort].Value ==  LVComPort.USB)
        io.Write(RaltaLia.LVDamAnt.Acq.Data.LVDamAntIO.PortType, RaltaLia.LVDamAnt.Acq.Data.PortType.Usb);
      else
      {
        io.Write(RaltaLia.LVDamAnt.Acq.Data.LVDamAntIO.PortType, RaltaLia.LVDamAnt.Acq.Data.PortType.Parallel);
        io.Write(RaltaLia.LVDamAnt.Acq.Data.LVDamAntIO.LptPortAddress, (int) Settings[(int)LVDamAntSettingID.PortAddress].Value);
      }
      // Each event's delegate value at this moment is written, so handlers attached later are not
      // part of what the IO receives.
      io.Write(RaltaLia.LVDamAnt.Acq.Data.LVDamAntIO.ConnectDelegate, ConnectionChanged);
      io.Write(RaltaLia.LVDamAnt.Acq.Data.LVDamAntIO.MotorStoppingDelegate, AntennaMotorStopping);
      io.Write(RaltaLia.LVDamAnt.Acq.Data.LVDamAntIO.MotorStoppedDelegate, AntennaMotorStopped);
      // Connects here only if the module is already flagged CONNECTED; otherwise connecting waits
      // for a later Connect call.
      if (mConnectionMode == ModuleConnectionMode.CONNECTED)
        Connect();

      // The base initialization runs last, after the form is added to mControls.
      return base.Initialize();
    }

    protected override void InitRemotingRelationship(System.Type[] types, string knownInstrumentName, string channelUri)
    {
    }
  protected override void OnInstrumentLoaded(RaltaLia.Instruments.LVInstrumentEventArgs e)
  {
    //nothing
  }

  protected override void OnInstrumentClosing(RaltaLia.Instruments.LVInstrumentEventArgs e)
  {
    //nothing
  }

    #endregion

    #region Event handlers

    private void OnSettingChanged (object sender, EventArgs e)
    {
      RaltaLia.Acq.IIo io = (RaltaLia.Acq.IIo) mAcqFactory.GetInstanceOf(typeof(RaltaLia.Acq.IIo));

      // Ids not listed below are ignored.
      switch (((LVSetting) sender).Id)
      {

        case ((int) LVDamAntSettingID.Speed):
          io.Write(RaltaLia.LVDamAnt.Acq.Data.LVDamAntIO.AntennaMotorSpeed, (int) ((LVSetting) sender).Value);
          break;

        case ((int) LVDamAntSettingID.Searching):
          io.Write(RaltaLia.LVDamAnt.Acq.Data.LVDamAntIO.AntennaMotorMotion, (int) ((LVSetting) sender).Value);
          break;

        // A parallel port gets its saved address with its type, as in Initialize.
        case ((int)LVDamAntSettingID.ComPort):
          if ((LVComPort) ((LVSetting) sender).Value == LVComPort.USB)
          {
						io.Write(RaltaLia.LVDamAnt.Acq.Data.LVDamAntIO.PortType, RaltaLia.LVDamAnt.Acq.Data.PortType.Usb);
          }
          else
          {
						io.Write(RaltaLia.LVDamAnt.Acq.Data.LVDamAntIO.PortType, RaltaLia.LVDamAnt.Acq.Data.PortType.Parallel);
						io.Write(RaltaLia.LVDamAnt.Acq.Data.LVDamAntIO.LptPortAddress, (int) Settings[(int)LVDamAntSettingID.PortAddress].Value);
          }
          break;

        case ((int)LVDamAntSettingID.PortAddress):
          // The address is written whatever the current port type is.
          io.Write(RaltaLia.LVDamAnt.Acq.Data.LVDamAntIO.LptPortAddress, (int) ((LVSetting) sender).Value);
          break;

        case (LVDamAntSettings.LVDamAnt_AttenValue):
          // The attenuation value is passed through as an int.
          io.Write(RaltaLia.LVDamAnt.Acq.Data.LVDamAntIO.Attenuation, (int) ((LVSetting) sender).Value);
          break;

        // The plot start angle set on the 2D view: the motor turns there before its full turn.
        case 23:
          io.Write(RaltaLia.LVDamAnt.Acq.Data.LVDamAntIO.PlottingStart, (int) ((LVSetting) sender).Value);
          break;
     }
    }

    #endregion
  }
} // end of RaltaLia.LVDamAnt
