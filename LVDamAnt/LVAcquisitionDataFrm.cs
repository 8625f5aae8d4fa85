using System;
using System.Collections;
using System.Resources;
using System.Drawing;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using RaltaLia.Localization;
using RaltaLia.Windows.Forms;
using RaltaLia.Acq;
using RaltaLia.LVDamAnt.Acq.Data;

namespace RaltaLia.LVDamAnt
{

	/// <summary>
	/// Summary description for LVAcquisitionDataFrm.
	/// </summary>
	public class LVAcquisitionDataFrm : WeifenLuo.WinFormsUI.Docking.DockContent, ITranslatableContainer
	{
		protected LVLanguagePropertyProvider languageProvider;
		private System.Windows.Forms.Panel westPanel;
		private System.Windows.Forms.Panel eastPanel;
		private System.Windows.Forms.Panel signalPanel;
		private System.Windows.Forms.Panel posPanel;
		private System.Windows.Forms.Button left2ArrowButton;
		private System.Windows.Forms.Button leftArrowButton;
		private RaltaLia.Windows.Forms.LVLabel attenValueLabel;
		private RaltaLia.Windows.Forms.LVButton rightArrowButton;
		private System.Timers.Timer displayTimer;
		private System.Windows.Forms.Button right2ArrowButton;
		private RaltaLia.Windows.Forms.LVGroupBox signalGroupBox;
		private RaltaLia.Windows.Forms.LVGroupBox antennaGroupBox;
		private RaltaLia.Windows.Forms.LVButton resetDisplayButton;
		private RaltaLia.Windows.Forms.LVLabel levelUnitsLabel;
		private RaltaLia.Windows.Forms.LVLabel levelLabel;
		private RaltaLia.Windows.Forms.LVLabel positionUnitsLabel;
		private RaltaLia.Windows.Forms.LVLabel positionLabel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		//internal members that will be added to the acquisition data thread data structure
		private int angle;
		private float signal;
		private float ratioLevelLabel;
		private float ratioPosLabel;
		private float ratioSignalPanel;
		private float ratioPosPanel;
		private float fontRatio;
		
		//Acquisition Client definition
		private ArrayList mAcqClients = new ArrayList();
		private int minHeight;
		private int minWidth;

		/// <summary>
		/// Constructor
		/// </summary>
		public LVAcquisitionDataFrm()
		{
			LVDamAntModule aCurrentModule = (LVDamAntModule) LVDamAnt.GetApp().CurrentModule;

			// Required designer support
			InitializeComponent();

			// Registers this form for language management
			LVLanguage.LanguagePropertyProviderHashtable.Add(this, this.languageProvider);

			//create the acquisition client
			this.mAcqClients.Add(new LVAcqClient("LVDamAnt", new InitializeAcq(this.InitializeAcq), new UpdateData(this.UpdateData)));
			((LVAcqClient) this.mAcqClients[0]).ResumeThread();

			// register for settings change
			aCurrentModule.Settings[LVDamAntSettings.LVDamAnt_AttenValue].SettingChanged
				+= new EventHandler(this.OnSettingChanged);

			//register for connection change event
			aCurrentModule.ConnectionChanged
				+= new RaltaLia.Acq.ConnectEventHandler(this.OnConnectionChanged);
			
			//register for motor changes event
			aCurrentModule.AntennaMotorStarted += new EventHandler(this.OnAntennaMotorStarted);
			aCurrentModule.AntennaMotorStopped += new EventHandler(this.OnAntennaMotorStopped);

			//register to resizing of the form
			this.Layout += new LayoutEventHandler(this.OnEastWestPanelsLayout);

			//get the aspect ratio of the Labels and Panels
			ratioSignalPanel = (float) this.signalPanel.Bottom / this.westPanel.Height;
			ratioPosPanel = (float) this.posPanel.Bottom / this.eastPanel.Height;
			
			ratioLevelLabel = (float) this.levelLabel.Width / this.signalPanel.Width;
			ratioPosLabel = (float) this.positionLabel.Width / this.posPanel.Width;

			//get the text font height
			SizeF textSize;
			using (Graphics g = Graphics.FromHwnd(this.Handle))
				textSize = g.MeasureString("W", this.positionLabel.Font);
			//get the ratio with the Label width
			fontRatio = (textSize.Height -5) / this.positionLabel.Width;

			this.minWidth = this.Width;
			this.minHeight = this.Height;

			// Resetting the attenuator setting here fires OnSettingChanged, so attenValueLabel
			// starts in step with the module value. The buttons start disabled because no
			// connection exists yet.
			aCurrentModule.Settings[LVDamAntSettings.LVDamAnt_AttenValue].Value = 0;
			EnableButtons(false);
		}

		/// <summary>
		/// Returns the language resource manager.
		/// </summary>
		/// <returns>The language resource manager.</returns>
		public ResourceManager GetRessMgr() 
		{
			return LVLanguage.GetTranslateResManager(System.Reflection.Assembly.GetExecutingAssembly());
		}

		/// <summary>
		/// Called when the user selects a new language.
		/// </summary>
		/// <param name="paramSender">The sender.</param>
		/// <param name="paramEvent">The event parameters.</param>
		public override void OnTranslate(object paramSender, EventArgs paramEvent) 
		{
			base.OnTranslate(paramSender, paramEvent);

			this.Text = LVLanguage.GetText("LKEY_63", System.Reflection.Assembly.GetExecutingAssembly());
			this.signalGroupBox.Text = LVLanguage.GetText("LKEY_64", System.Reflection.Assembly.GetExecutingAssembly());
			this.antennaGroupBox.Text = LVLanguage.GetText("LKEY_65", System.Reflection.Assembly.GetExecutingAssembly());
			this.levelUnitsLabel.Text = LVLanguage.GetText("LKEY_66", System.Reflection.Assembly.GetExecutingAssembly());
			this.positionUnitsLabel.Text = LVLanguage.GetText("LKEY_67", System.Reflection.Assembly.GetExecutingAssembly());
			this.resetDisplayButton.Text = LVLanguage.GetText("LKEY_68", System.Reflection.Assembly.GetExecutingAssembly());
		}

		/// <summary>
		/// InitializeAcq
		/// </summary>
		/// <returns></returns>
		protected IAcqDataProvider InitializeAcq()
		{
			// this acquires the input data
			LVBasicAcqDataProvider aAcqDataProvider;
			aAcqDataProvider = (LVBasicAcqDataProvider)((LVDamAntModule)LVDamAnt.GetApp().CurrentModule).AcqFactory.CreateInstance(typeof(LVBasicAcqDataProvider), null);
			// One sample period is requested here; the inline note gives it as 100 ms.
			aAcqDataProvider.InitDataReception(typeof(LVDamAntAcqData), 1);//1 => 100ms
			return aAcqDataProvider;
		}

		/// <summary>
		/// UpdateData
		/// </summary>
		/// <param name="aData"></param>
		protected void UpdateData(LVAcqData[] aData)
		{
			// Check that value is valid
			if ((null == aData) || (0 == aData.Length)) return;

			String aAcqTheardName = System.Threading.Thread.CurrentThread.Name;
			// UpdateData acts only on the acquisition thread named "LVDamAnt", the name given to
			// the client created in the constructor.
			if(aAcqTheardName == "LVDamAnt")
			{
				//read the specifics values
				angle = ((LVDamAntAcqData) aData[0]).Angle;
				signal = ((LVDamAntAcqData) aData[0]).Signal;

				// While the timer runs, it throttles refreshes to every 500 ms. When the timer is
				// stopped (motor running or not connected), every incoming sample is pushed to the
				// display straight away.
				if(!this.displayTimer.Enabled)
					this.UpdateDisplay();
			}
		}

		/// <summary>
		/// Updates the display
		/// </summary>
		protected void UpdateDisplay()
		{
			SetLevelThreadSafe(signal.ToString("0.0"));
			SetPositionThreadSafe(angle.ToString("0"));
		}

		/// <summary>
		/// Method used safely display the input level the level textbox in the form.
		/// It takes care of Invoke if necessary.
		/// </summary>
		/// <param name="text">The value to display.</param>
		public void SetLevelThreadSafe(string text)
		{
			try
			{
				if (this.levelLabel.InvokeRequired)
				{
					SetTextCallback d = new SetTextCallback(SetLevelThreadSafe);
					// BeginInvoke posts the update without blocking the acquisition thread. Any
					// exception, for example a handle that has not been created yet or has been
					// destroyed during shutdown, is swallowed so the acquisition loop keeps
					// running.
					this.levelLabel.BeginInvoke(d, new Object[] { text });
				}
				else
				{
					this.levelLabel.Text = text;    
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Method used safely display the position in the form.
		/// It takes care of Invoke if necessary.
		/// </summary>
		/// <param name="text">The value to display.</param>
		public void SetPositionThreadSafe(string text)
		{
			try
			{
				if (this.positionLabel.InvokeRequired)
				{
					SetTextCallback d = new SetTextCallback(SetPositionThreadSafe);
					this.positionLabel.BeginInvoke(d, new Object[] { text });
				}
				else
				{
					this.positionLabel.Text = text;    
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}

				// The acquisition threads are stopped only on an explicit dispose. Closing the
				// form just hides it (see OnClosing), so the threads keep feeding data while the
				// panel is hidden.
				foreach (LVAcqClient aAcqClient in this.mAcqClients)
				{
					aAcqClient.StopThread();
				}
			}
			base.Dispose( disposing );
		}

		protected override void OnDockStateChanged(System.EventArgs e)
		{
			base.OnDockStateChanged (e);

			// In Float state, Parent is expected to be a DockPane with a FloatWindow. The minimum
			// size keeps the floating window from shrinking below the designer size recorded in
			// the constructor.
			if(this.DockState == DockState.Float)
				((DockPane) this.Parent).FloatWindow.MinimumSize = new Size(this.minWidth, this.minHeight);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.signalGroupBox = new RaltaLia.Windows.Forms.LVGroupBox();
			this.signalPanel = new System.Windows.Forms.Panel();
			this.levelUnitsLabel = new RaltaLia.Windows.Forms.LVLabel();
			this.levelLabel = new RaltaLia.Windows.Forms.LVLabel();
			this.left2ArrowButton = new System.Windows.Forms.Button();
			this.right2ArrowButton = new System.Windows.Forms.Button();
			this.rightArrowButton = new RaltaLia.Windows.Forms.LVButton();
			this.attenValueLabel = new RaltaLia.Windows.Forms.LVLabel();
			this.leftArrowButton = new System.Windows.Forms.Button();
			this.antennaGroupBox = new RaltaLia.Windows.Forms.LVGroupBox();
			this.resetDisplayButton = new RaltaLia.Windows.Forms.LVButton();
			this.posPanel = new System.Windows.Forms.Panel();
			this.positionLabel = new RaltaLia.Windows.Forms.LVLabel();
			this.positionUnitsLabel = new RaltaLia.Windows.Forms.LVLabel();
			this.languageProvider = new RaltaLia.Windows.Forms.LVLanguagePropertyProvider(this.components);
			this.westPanel = new System.Windows.Forms.Panel();
			this.eastPanel = new System.Windows.Forms.Panel();
			this.displayTimer = new System.Timers.Timer();
			this.signalGroupBox.SuspendLayout();
			this.signalPanel.SuspendLayout();
			this.antennaGroupBox.SuspendLayout();
			this.posPanel.SuspendLayout();
			this.westPanel.SuspendLayout();
			this.eastPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.displayTimer)).BeginInit();
			this.SuspendLayout();
			// 
			// mHelpProvider
			// 
			mHelpProvider.HelpNamespace = LVForm.GetProgramFilesX86Dir() + "\\Zallevia Didactic\\Helps\\LVDamAnt0.chm";
			// 
			// signalGroupBox
			// 
			this.signalGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.signalGroupBox.Controls.Add(this.signalPanel);
			this.signalGroupBox.Controls.Add(this.left2ArrowButton);
			this.signalGroupBox.Controls.Add(this.right2ArrowButton);
			this.signalGroupBox.Controls.Add(this.rightArrowButton);
			this.signalGroupBox.Controls.Add(this.attenValueLabel);
			this.signalGroupBox.Controls.Add(this.leftArrowButton);
			this.signalGroupBox.Location = new System.Drawing.Point(8, 7);
			this.signalGroupBox.Name = "signalGroupBox";
			this.signalGroupBox.Size = new System.Drawing.Size(160, 111);
			this.signalGroupBox.TabIndex = 1;
			this.signalGroupBox.TabStop = false;
			this.signalGroupBox.Text = "Signal Level";
			this.languageProvider.SetTranslationID(this.signalGroupBox, "LKEY_64");
			// 
			// signalPanel
			// 
			this.signalPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.signalPanel.BackColor = System.Drawing.Color.Black;
			this.signalPanel.Controls.Add(this.levelUnitsLabel);
			this.signalPanel.Controls.Add(this.levelLabel);
			this.signalPanel.Location = new System.Drawing.Point(24, 22);
			this.signalPanel.Name = "signalPanel";
			this.signalPanel.Size = new System.Drawing.Size(104, 44);
			this.signalPanel.TabIndex = 2;
			// 
			// levelUnitsLabel
			// 
			this.levelUnitsLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
			this.levelUnitsLabel.BackColor = System.Drawing.Color.Black;
			this.levelUnitsLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Millimeter, ((System.Byte)(0)));
			this.levelUnitsLabel.ForeColor = System.Drawing.Color.White;
			this.levelUnitsLabel.Location = new System.Drawing.Point(64, 0);
			this.levelUnitsLabel.Name = "levelUnitsLabel";
			this.levelUnitsLabel.Size = new System.Drawing.Size(48, 44);
			this.levelUnitsLabel.TabIndex = 4;
			this.levelUnitsLabel.Text = "dB";
			this.levelUnitsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.languageProvider.SetTranslationID(this.levelUnitsLabel, "LKEY_66");
			// 
			// levelLabel
			// 
			this.levelLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this.levelLabel.BackColor = System.Drawing.Color.Black;
			this.levelLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.levelLabel.ForeColor = System.Drawing.Color.White;
			this.levelLabel.Location = new System.Drawing.Point(0, 0);
			this.levelLabel.Name = "levelLabel";
			this.levelLabel.Size = new System.Drawing.Size(64, 44);
			this.levelLabel.TabIndex = 3;
			this.levelLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// left2ArrowButton
			// 
			this.left2ArrowButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.left2ArrowButton.Location = new System.Drawing.Point(8, 74);
			this.left2ArrowButton.Name = "left2ArrowButton";
			this.left2ArrowButton.Size = new System.Drawing.Size(32, 21);
			this.left2ArrowButton.TabIndex = 5;
			this.left2ArrowButton.Text = "<<";
			this.left2ArrowButton.Click += new System.EventHandler(this.OnLeftDoubleArrow);
			// 
			// right2ArrowButton
			// 
			this.right2ArrowButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.right2ArrowButton.Location = new System.Drawing.Point(120, 74);
			this.right2ArrowButton.Name = "right2ArrowButton";
			this.right2ArrowButton.Size = new System.Drawing.Size(32, 21);
			this.right2ArrowButton.TabIndex = 9;
			this.right2ArrowButton.Text = ">>";
			this.right2ArrowButton.Click += new System.EventHandler(this.OnDoubleRightArrow);
			// 
			// rightArrowButton
			// 
			this.rightArrowButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.rightArrowButton.Location = new System.Drawing.Point(96, 74);
			this.rightArrowButton.Name = "rightArrowButton";
			this.rightArrowButton.Size = new System.Drawing.Size(24, 21);
			this.rightArrowButton.TabIndex = 8;
			this.rightArrowButton.Text = ">";
			this.rightArrowButton.Click += new System.EventHandler(this.OnRightArrow);
			// 
			// attenValueLabel
			// 
			this.attenValueLabel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.attenValueLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.attenValueLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.attenValueLabel.Location = new System.Drawing.Point(64, 74);
			this.attenValueLabel.Name = "attenValueLabel";
			this.attenValueLabel.Size = new System.Drawing.Size(32, 21);
			this.attenValueLabel.TabIndex = 7;
			this.attenValueLabel.Text = "0";
			this.attenValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// leftArrowButton
			// 
			this.leftArrowButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.leftArrowButton.Location = new System.Drawing.Point(40, 74);
			this.leftArrowButton.Name = "leftArrowButton";
			this.leftArrowButton.Size = new System.Drawing.Size(24, 21);
			this.leftArrowButton.TabIndex = 6;
			this.leftArrowButton.Text = "<";
			this.leftArrowButton.Click += new System.EventHandler(this.OnLeftArrow);
			// 
			// antennaGroupBox
			// 
			this.antennaGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.antennaGroupBox.Controls.Add(this.resetDisplayButton);
			this.antennaGroupBox.Controls.Add(this.posPanel);
			this.antennaGroupBox.Location = new System.Drawing.Point(12, 7);
			this.antennaGroupBox.Name = "antennaGroupBox";
			this.antennaGroupBox.Size = new System.Drawing.Size(152, 111);
			this.antennaGroupBox.TabIndex = 11;
			this.antennaGroupBox.TabStop = false;
			this.antennaGroupBox.Text = "Antenna Position";
			this.languageProvider.SetTranslationID(this.antennaGroupBox, "LKEY_65");
			// 
			// resetDisplayButton
			// 
			this.resetDisplayButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.resetDisplayButton.Location = new System.Drawing.Point(16, 74);
			this.resetDisplayButton.Name = "resetDisplayButton";
			this.resetDisplayButton.Size = new System.Drawing.Size(120, 22);
			this.resetDisplayButton.TabIndex = 15;
			this.resetDisplayButton.Text = "Reset Display";
			this.languageProvider.SetTranslationID(this.resetDisplayButton, "LKEY_68");
			this.resetDisplayButton.Click += new System.EventHandler(this.OnResetDisplay);
			// 
			// posPanel
			// 
			this.posPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.posPanel.BackColor = System.Drawing.Color.Black;
			this.posPanel.Controls.Add(this.positionLabel);
			this.posPanel.Controls.Add(this.positionUnitsLabel);
			this.posPanel.Location = new System.Drawing.Point(24, 22);
			this.posPanel.Name = "posPanel";
			this.posPanel.Size = new System.Drawing.Size(104, 44);
			this.posPanel.TabIndex = 12;
			// 
			// positionLabel
			// 
			this.positionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this.positionLabel.BackColor = System.Drawing.Color.Black;
			this.positionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.positionLabel.ForeColor = System.Drawing.Color.White;
			this.positionLabel.Location = new System.Drawing.Point(0, 0);
			this.positionLabel.Name = "positionLabel";
			this.positionLabel.Size = new System.Drawing.Size(72, 44);
			this.positionLabel.TabIndex = 13;
			this.positionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// positionUnitsLabel
			// 
			this.positionUnitsLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
			this.positionUnitsLabel.BackColor = System.Drawing.Color.Black;
			this.positionUnitsLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Millimeter, ((System.Byte)(0)));
			this.positionUnitsLabel.ForeColor = System.Drawing.Color.White;
			this.positionUnitsLabel.Location = new System.Drawing.Point(72, 0);
			this.positionUnitsLabel.Name = "positionUnitsLabel";
			this.positionUnitsLabel.Size = new System.Drawing.Size(32, 44);
			this.positionUnitsLabel.TabIndex = 14;
			this.positionUnitsLabel.Text = "°";
			this.positionUnitsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.languageProvider.SetTranslationID(this.positionUnitsLabel, "LKEY_67");
			// 
			// westPanel
			// 
			this.westPanel.Controls.Add(this.signalGroupBox);
			this.westPanel.Location = new System.Drawing.Point(0, 0);
			this.westPanel.Name = "westPanel";
			this.westPanel.Size = new System.Drawing.Size(172, 126);
			this.westPanel.TabIndex = 0;
			// 
			// eastPanel
			// 
			this.eastPanel.Controls.Add(this.antennaGroupBox);
			this.eastPanel.Location = new System.Drawing.Point(172, 0);
			this.eastPanel.Name = "eastPanel";
			this.eastPanel.Size = new System.Drawing.Size(172, 126);
			this.eastPanel.TabIndex = 10;
			// 
			// displayTimer
			// 
			this.displayTimer.Interval = 500;
			this.displayTimer.SynchronizingObject = this;
			this.displayTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.displayTimer_Elapsed);
			// 
			// LVAcquisitionDataFrm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(338, 144);
			this.Controls.Add(this.westPanel);
			this.Controls.Add(this.eastPanel);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ForeColor = System.Drawing.SystemColors.ControlText;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.HelpFileName = "LVDamAnt0.chm";
			this.HelpKeyword = "html/lvda8gby.htm";
			mHelpProvider.SetHelpKeyword(this, "html/lvda8gby.htm");
			this.HelpNamespace = LVForm.GetProgramFilesX86Dir() + "\\Zallevia Didactic\\Helps\\LVDamAnt0.chm";
			mHelpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
			this.HelpNavigator = System.Windows.Forms.HelpNavigator.Topic;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LVAcquisitionDataFrm";
			mHelpProvider.SetShowHelp(this, true);
			this.TabText = "Acquisition Data";
			this.Text = "Acquisition Data";
			this.languageProvider.SetTranslationID(this, "LKEY_63");
			this.Closing += new System.ComponentModel.CancelEventHandler(this.OnClosing);
			this.signalGroupBox.ResumeLayout(false);
			this.signalPanel.ResumeLayout(false);
			this.antennaGroupBox.ResumeLayout(false);
			this.posPanel.ResumeLayout(false);
			this.westPanel.ResumeLayout(false);
			this.eastPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.displayTimer)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void EnableButtons(bool aState)
		{
			SetLeftEnableThreadSafe(aState);
			SetLeft2EnableThreadSafe(aState);
			SetRightEnableThreadSafe(aState);
			SetRight2EnableThreadSafe(aState);
			SetResetEnableThreadSafe(aState);
		}

		/// <summary>
		/// Method used safely enable/disable the left arrow button in the form.
		/// It takes care of Invoke if necessary.
		/// </summary>
		/// <param name="enable">if true the button is enabled</param>
		public void SetLeftEnableThreadSafe(bool enable) 
		{
			try
			{
				// The check uses the form's InvokeRequired rather than the button's. The re-entry
				// through BeginInvoke then runs on the form's UI thread, where the else branch
				// applies.
				if (this.InvokeRequired)
				{
					SetEnableCallback d = new SetEnableCallback(SetLeftEnableThreadSafe);
					this.BeginInvoke(d, new Object[] { enable });
				}
				else
				{
					this.leftArrowButton.Enabled = enable;    
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Method used safely enable/disable the left double arrow button in the form.
		/// It takes care of Invoke if necessary.
		/// </summary>
		/// <param name="enable">if true the button is enabled</param>
		public void SetLeft2EnableThreadSafe(bool enable) 
		{
			try
			{
				if (this.InvokeRequired)
				{
					SetEnableCallback d = new SetEnableCallback(SetLeft2EnableThreadSafe);
					this.BeginInvoke(d, new Object[] { enable });
				}
				else
				{
					this.left2ArrowButton.Enabled = enable;    
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Method used safely enable/disable the right arrow button in the form.
		/// It takes care of Invoke if necessary.
		/// </summary>
		/// <param name="enable">if true the button is enabled</param>
		public void SetRightEnableThreadSafe(bool enable) 
		{
			try
			{
				if (this.InvokeRequired)
				{
					SetEnableCallback d = new SetEnableCallback(SetRightEnableThreadSafe);
					this.BeginInvoke(d, new Object[] { enable });
				}
				else
				{
					this.rightArrowButton.Enabled = enable;    
				}
			}
			catch
			{
			}
		}
		
		/// <summary>
		/// Method used safely enable/disable the right double arrow button in the form.
		/// It takes care of Invoke if necessary.
		/// </summary>
		/// <param name="enable">if true the button is enabled</param>
		public void SetRight2EnableThreadSafe(bool enable) 
		{
			try
			{
				if (this.InvokeRequired)
				{
					SetEnableCallback d = new SetEnableCallback(SetRight2EnableThreadSafe);
					this.BeginInvoke(d, new Object[] { enable });
				}
				else
				{
					this.right2ArrowButton.Enabled = enable;    
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Method used safely enable/disable the reset display button in the form.
		/// It takes care of Invoke if necessary.
		/// </summary>
		/// <param name="enable">if true the button is enabled</param>
		public void SetResetEnableThreadSafe(bool enable) 
		{
			try
			{
				if (this.InvokeRequired)
				{
					SetEnableCallback d = new SetEnableCallback(SetResetEnableThreadSafe);
					this.BeginInvoke(d, new Object[] { enable });
				}
				else
				{
					this.resetDisplayButton.Enabled = enable;    
				}
			}
			catch
			{
			}
		}


		//Method called when the user clicks on the Reset Display button.
		private void OnResetDisplay(object sender, System.EventArgs e)
		{
      // Resetting the position goes through the module form; this panel keeps no position state of
      // its own.
      LVDamAntModuleFrm aModuleForm = (LVDamAntModuleFrm) ((LVDamAntModule) LVDamAnt.GetApp().CurrentModule).ModuleForm;
      aModuleForm.ResetAntennaPosition();
		}

		/// <summary>
		/// Event handler called when the user clicks on the ">>" button.
		/// The attenuator level is increased by 10 dB up to 49 dB.
		/// </summary>
		/// <param name="sender">The sender object</param>
		/// <param name="e">Event arguments</param>
		private void OnDoubleRightArrow(object sender, System.EventArgs e)
		{
			LVDamAntModule aCurrentModule = (LVDamAntModule) LVDamAnt.GetApp().CurrentModule;
			// The current level is read back from the label that OnSettingChanged keeps in sync
			// with the setting, so the label must always hold an integer.
			int aValue = int.Parse(attenValueLabel.Text);
			
			// From 40 or above, a +10 step would pass the 49 dB limit, so the value is clamped to
			// 49. For example, 38 becomes 48 and 45 becomes 49.
			if(aValue < 40)
				aCurrentModule.Settings[LVDamAntSettings.LVDamAnt_AttenValue].Value = aValue + 10;
			else
				aCurrentModule.Settings[LVDamAntSettings.LVDamAnt_AttenValue].Value = 49;
		}

		
		/// <summary>
		/// Event handler called when the user clicks on the ">" button.
		/// The attenuator level is increased by 1 dB up to 49 dB.
		/// </summary>
		/// <param name="sender">The sender object</param>
		/// <param name="e">Event arguments</param>
		private void OnRightArrow(object sender, System.EventArgs e)
		{
			LVDamAntModule aCurrentModule = (LVDamAntModule) LVDamAnt.GetApp().CurrentModule;
			int aValue = int.Parse(attenValueLabel.Text);
			
			// At the 49 dB upper limit nothing is written.
			if(aValue == 49)
				return;

			aCurrentModule.Settings[LVDamAntSettings.LVDamAnt_AttenValue].Value = aValue + 1;
		}
		
		/// <summary>
		/// Event handler called when the user clicks on the "<" button.
		/// The attenuator level is decreased by 1 dB down to 0 dB.
		/// </summary>
		/// <param name="sender">The sender object</param>
		/// <param name="e">Event arguments</param>
		private void OnLeftArrow(object sender, System.EventArgs e)
		{
			LVDamAntModule aCurrentModule = (LVDamAntModule) LVDamAnt.GetApp().CurrentModule;
			int aValue = int.Parse(attenValueLabel.Text);
			
			// At 0 dB nothing is written.
			if(aValue == 0)
				return;

			aCurrentModule.Settings[LVDamAntSettings.LVDamAnt_AttenValue].Value = aValue - 1;
		}
		
		/// <summary>
		/// Event handler called when the user clicks on the "<<" button.
		/// The attenuator level is decreased by 10 dB down to 0 dB.
		/// </summary>
		/// <param name="sender">The sender object</param>
		/// <param name="e">Event arguments</param>
		private void OnLeftDoubleArrow(object sender, System.EventArgs e)
		{
			LVDamAntModule aCurrentModule = (LVDamAntModule) LVDamAnt.GetApp().CurrentModule;
			int aValue = int.Parse(attenValueLabel.Text);
			
			// At 10 dB or below, a -10 step would go under 0, so the value is clamped to 0. For
			// example, 15 becomes 5 and 10 becomes 0.
			if(aValue > 10)
				aCurrentModule.Settings[LVDamAntSettings.LVDamAnt_AttenValue].Value = aValue - 10;
			else
				aCurrentModule.Settings[LVDamAntSettings.LVDamAnt_AttenValue].Value = 0;
		}

		#region Event handlers

		/// <summary>
		/// OnClosing
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Cancelling the close and hiding instead keeps this instance, its acquisition client
			// and its event subscriptions alive, so the panel can be shown again.
			e.Cancel = true;
			this.Hide();
		}

		/// <summary>
		/// Called when the setting changes
		/// </summary>
		/// <param name="sender">The sender</param>
		/// <param name="e">Event arguments.</param>
		private void OnSettingChanged(object sender, System.EventArgs e)
		{
			LVSetting aSetting = (LVSetting) sender;

			switch(aSetting.Id)
			{
				case LVDamAntSettings.LVDamAnt_AttenValue:
					// This label is also the source the arrow handlers parse, so it must always
					// mirror the setting value.
					attenValueLabel.Text = aSetting.Value.ToString();
					break;
			}
		}
		
		/// <summary>
		/// Called when the connection changes
		/// Update the display
		/// </summary>
		/// <param name="sender">The sender</param>
		/// <param name="e">Event arguments.</param>
		private void OnConnectionChanged(object sender, RaltaLia.Acq.ConnectEventArgs args)
		{
			//enable the buttons
			EnableButtons(args.State == ConnectState.connected);
			
			//clear the label
			this.levelLabel.Text = "";
			this.positionLabel.Text = "";

			if(args.State == ConnectState.connected)
			{
				// The display refreshes right away instead of waiting the first 500 ms timer
				// interval.
				this.displayTimer.Start();
				this.UpdateDisplay();
			}
			else
				this.displayTimer.Stop();
		}

		/// <summary>
		/// Invoked when the antenna motor has started
		/// </summary>
		/// <param name="sender">The sender</param>
		/// <param name="e">Event arguments.</param>
		private void OnAntennaMotorStarted(object sender, System.EventArgs e)
		{
			//disable the buttons
			EnableButtons(false);
			
			//stop the timer
			this.displayTimer.Stop();
		}

		/// <summary>
		/// Invoked when the antenna motor has stopped
		/// </summary>
		/// <param name="sender">The sender</param>
		/// <param name="e">Event arguments.</param>
		private void OnAntennaMotorStopped(object sender, System.EventArgs e)
		{
			// The buttons and the display come back only while the unit is still connected.
			IIo io = (IIo) ((LVDamAntModule) LVDamAnt.GetApp().CurrentModule).AcqFactory.GetInstanceOf(typeof(IIo));
			if ((ConnectState) io.Read(LVDamAntIO.Connected) != ConnectState.Connected)
				return;

			//enable the buttons
			EnableButtons(true);

			this.displayTimer.Start();
		}

		/// <summary>
		/// OnEastWestPanelsLayout
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnEastWestPanelsLayout(object sender, LayoutEventArgs e)
		{
			float ratio = 0;
	
			// When the panel is minimised or collapsed while docked, the client area can be zero.
			// Going on would give zero-height panels and a zero font size.
			if (this.ClientSize.Height == 0) return; // canceling the layout if the client size is zero
			if (this.ClientSize.Width == 0) return; // canceling the layout if the client size is zero

			this.SuspendLayout();
			// Ceiling for the west half and Floor for the east half make the two widths add up to
			// the whole client width. With an odd width of 339, the halves are 170 and 169, so no
			// pixel column is lost or overlaps.
			westPanel.Size = new System.Drawing.Size((int)Math.Ceiling(this.ClientSize.Width*0.5), this.ClientSize.Height);
			eastPanel.Location = new Point(westPanel.Width, 0);
			eastPanel.Size = new System.Drawing.Size((int)Math.Floor(this.ClientSize.Width*0.5), this.ClientSize.Height);

			//adapt the Signal panel
			signalPanel.Height = (int) (westPanel.Height * ratioSignalPanel) - signalPanel.Top;

			//adapt the Position panel
			posPanel.Height = (int) (eastPanel.Height * ratioPosPanel) - posPanel.Top;

			//adapt the signalPanel and posPanel width
			levelLabel.Width = (int) Math.Ceiling(signalPanel.Width * ratioLevelLabel);
			levelUnitsLabel.Left = levelLabel.Right;
			levelUnitsLabel.Width = signalPanel.Width - levelLabel.Right;

			positionLabel.Width = (int) Math.Ceiling(posPanel.Width * ratioPosLabel);
			positionUnitsLabel.Left = positionLabel.Right;
			positionUnitsLabel.Width = posPanel.Width - positionLabel.Right;

			//get the adequat font height
			ratio = fontRatio * positionLabel.Width;
			if(ratio > positionLabel.Height)
				ratio = positionLabel.Height;
			if(ratio != 0)
			{
				// A new Font is built for each label pair and the units label gets a clone, so
				// each label owns its Font object.
				levelLabel.Font = new Font("Microsoft Sans Serif", ratio, FontStyle.Regular, GraphicsUnit.Pixel);
				levelUnitsLabel.Font = (Font) levelLabel.Font.Clone();

				positionLabel.Font = new Font("Microsoft Sans Serif", ratio, FontStyle.Regular, GraphicsUnit.Pixel);
				positionUnitsLabel.Font = (Font) positionLabel.Font.Clone();
			}		

			this.ResumeLayout();
		}
		
		/// <summary>
		/// Refreshes the displayed values when the timer elapses.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void displayTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			this.UpdateDisplay();
		}

		#endregion

		private delegate void SetEnableCallback(bool enable);
		private delegate void SetTextCallback(string text);
	}
}
