/*
 * Shows a measurement file's summary: type, description, author and comments in editable controls,
 * and per-plane acquisition times and attenuations in read-only boxes. Assigning File stores the
 * file, sets row visibility, captions and group-box heights from the plane count, and then copies
 * the values into the controls. SaveData copies only the four general fields back into the same
 * file object. Language changes come through OnTranslate, which ends by calling the layout step
 * again so the captions for rows 1 and 2 follow the plane count. Choosing an antenna type
 * overwrites the description with a translated four-line template.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using RaltaLia.Windows.Forms;
using RaltaLia.Localization;
using RaltaLia.LVDamAnt.Acq.Data;
using System.Reflection;
using RaltaLia.IxvaRia.Acq;

namespace RaltaLia.LVDamAnt {
	/// <summary>
	/// Editor for a measurement file's summary. It shows either two planes or eight, and any plane
	/// count other than 2 is laid out and read as eight. It subscribes to the static
	/// LVLanguage.Translate event, so Dispose must run to release it.
	/// </summary>
	public class FileSumInfoPanel : UserControl {

		/// <summary>
		/// The file being shown and edited. It is null until File is set, and SaveData, DisplayData
		/// and AjustDisplayToPlanes each return without doing anything while it is null.
		/// </summary>
		protected LVDamAntFile file = null;

		/// <summary>
		/// Holds the only editable controls: type, description, author and comments. These are the
		/// only values SaveData writes back.
		/// </summary>
		private LVGroupBox generalGroupBox;
		/// <summary>
		/// Its height is switched between 82 and 224 by AjustDisplayToPlanes, and its width follows
		/// anchoring.
		/// </summary>
		private LVGroupBox dateTimeGroupBox;
		/// <summary>
		/// Sized to the same height as the date-time box so both bottoms line up. Both boxes start
		/// at y 256.
		/// </summary>
		private LVGroupBox attenuationGroupBox;
		private LVLabel typeLabel;
		/// <summary>
		/// Lists the AntennaType values in declaration order. Changing its selection raises
		/// ComboBoxChanged, which rewrites the description box.
		/// </summary>
		private LVEnumComboBoxes typeEnumComboBox;
		private LVLabel descriptionLabel;
		private LVTextBox descriptionTextBox;
		private LVLabel authorLabel;
		private LVTextBox authorTextBox;
		private LVLabel commentsLabel;
		private LVTextBox commentsTextBox;
		/// <summary>
		/// Rows numbered 1 to 8 in both plane groups map to Planes[0] to Planes[7]. The label, box
		/// and dB unit of row n share the same digit in their names.
		/// </summary>
		private LVLabel dateTime1Label;
		private LVTextBox dateTime1TextBox;
		private LVLabel dateTime2Label;
		private LVLabel dateTime4Label;
		private LVLabel dateTime3Label;
		private LVLabel dateTime8Label;
		private LVLabel dateTime7Label;
		private LVLabel dateTime6Label;
		private LVLabel dateTime5Label;
		private LVLabel attenuation8Label;
		private LVLabel attenuation7Label;
		private LVLabel attenuation6Label;
		private LVLabel attenuation5Label;
		private LVLabel attenuation4Label;
		private LVLabel attenuation3Label;
		private LVLabel attenuation2Label;
		private LVLabel attenuation1Label;
		private LVTextBox dateTime2TextBox;
		private LVTextBox dateTime4TextBox;
		private LVTextBox dateTime3TextBox;
		private LVTextBox dateTime8TextBox;
		private LVTextBox dateTime7TextBox;
		private LVTextBox dateTime6TextBox;
		private LVTextBox dateTime5TextBox;
		private LVTextBox attenuation8TextBox;
		private LVTextBox attenuation7TextBox;
		private LVTextBox attenuation6TextBox;
		private LVTextBox attenuation5TextBox;
		private LVTextBox attenuation4TextBox;
		private LVTextBox attenuation3TextBox;
		private LVTextBox attenuation2TextBox;
		private LVTextBox attenuation1TextBox;
		/// <summary>
		/// dB1Label and dB2Label are never hidden. Only the unit labels for rows 3 to 8 follow the
		/// plane count.
		/// </summary>
		private LVLabel dB1Label;
		private LVLabel dB2Label;
		private LVLabel dB4Label;
		private LVLabel dB3Label;
		private LVLabel dB8Label;
		private LVLabel dB7Label;
		private LVLabel dB6Label;
		private LVLabel dB5Label;
		/// <summary>
		/// Created with the components container in InitializeComponent, so it is released when
		/// components is disposed.
		/// </summary>
		private LVLanguagePropertyProvider languageProvider;
		/// <summary>
		/// Created in InitializeComponent and disposed in Dispose only when disposing is true.
		/// </summary>
		private IContainer components;



		public FileSumInfoPanel() {
			// Every control field is null until this returns, so the event hookup, the EnumType
			// assignment and the caption pass below all depend on running after it.
			InitializeComponent();
			// Translate is a static event, so it keeps this panel reachable until Dispose removes
			// the handler.
			LVLanguage.Translate +=new EventHandler(OnTranslate);
			// This must come after InitializeComponent, because the designer code sets EnumType to
			// null.
			typeEnumComboBox.EnumType = typeof(AntennaType);
			// This fills every caption once at startup. No file is set yet, so the
			// AjustDisplayToPlanes call at its end does nothing here.
			OnTranslate(this,new EventArgs());
		}

		/// <summary>
		/// This property is write-only. Layout must be adjusted before the data is shown, so the
		/// visible rows match the plane count. Assigning null leaves the previous file's values on
		/// screen, because both calls return early.
		/// </summary>
		public LVDamAntFile File {
			set {
				// No code in this class assigns the field anywhere else, so this setter is the
				// only way to switch the panel to another file. SaveData later writes into the
				// object stored here.
				file = value;
				AjustDisplayToPlanes();
				// For example, if an eight-plane file is followed by a two-plane file, rows 3 to 8
				// keep the earlier values but stay hidden by the layout step just before this
				// call.
				DisplayData();
			}
		}


		/// <summary>
		/// This writes back only the general fields. Plane times and attenuations are read-only
		/// boxes and are never saved. Each setter runs only when the value differs, so an unchanged
		/// field is never reassigned. Nothing happens while no file is set.
		/// </summary>
		public void SaveData() {
			if (file != null) {
				// For example, if only the author was edited, the Description and Comments setters
				// are skipped and only Author is assigned. String == compares contents, so
				// retyping identical text also counts as unchanged.
				if (file.Description != this.descriptionTextBox.Text) {
					file.Description = this.descriptionTextBox.Text;
				}
				if (file.Author != this.authorTextBox.Text) {
					file.Author = this.authorTextBox.Text;
				}
				if (file.Comments != this.commentsTextBox.Text) {
					file.Comments = this.commentsTextBox.Text;
				}
				// The combo box holds one list (ComboBoxNumber is 1), so slot 0 is the only
				// selection to read.
				if (file.Type != (AntennaType)typeEnumComboBox.GetSelectedObject(0)) {
					file.Type = (AntennaType)typeEnumComboBox.GetSelectedObject(0);
				}
			}
		}


		/// <summary>
		/// Removing the handler with a new EventHandler works because delegates with the same
		/// target and method compare equal. The handler added in the constructor is therefore found
		/// and removed.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			// The handler is removed even when disposing is false, so a finalizer-driven dispose
			// also detaches it from the static event.
			LVLanguage.Translate -=new EventHandler(OnTranslate);
			// The base class disposes the child controls after this class has detached from the
			// static event.
			base.Dispose(disposing);
		}



		/// <summary>
		/// This copies the file into the controls. The plane branches index Planes directly, so
		/// Planes must hold at least 2 entries in the two-plane case and at least 8 otherwise. A
		/// shorter array throws IndexOutOfRangeException.
		/// </summary>
		protected void DisplayData() {
			if (file != null) {
				// A null Description, Author or Comments shows as an empty box, because a WinForms
				// Text setter treats null as an empty string.
				this.descriptionTextBox.Text = file.Description;
				this.authorTextBox.Text = file.Author;
				this.commentsTextBox.Text = file.Comments;
				this.typeEnumComboBox.SetSelectedObject(0,file.Type);
				// Only a count of exactly 2 takes this branch. Counts such as 0, 1, 4 or 16 all go
				// to the eight-plane branch and need eight entries.
				if (file.NumberOfPlanes == 2) {
					// Zero ticks is the default DateTime, which means the plane has no recorded
					// time. It is shown as an empty box rather than as the minimum date.
					if (file.Planes[0].AcquisitionTime.Ticks != 0) {
						// ToString uses the current culture's date and time format, so the text
						// depends on the machine's regional settings.
						this.dateTime1TextBox.Text = file.Planes[0].AcquisitionTime.ToString();
					}
					else {
						// The box is cleared explicitly. Without this, a time from the previously
						// shown file would remain whenever the new plane has no recorded time.
						this.dateTime1TextBox.Text = "";
					}
					if (file.Planes[1].AcquisitionTime.Ticks != 0) {
						this.dateTime2TextBox.Text = file.Planes[1].AcquisitionTime.ToString();
					}
					else {
						this.dateTime2TextBox.Text = "";
					}

					// Attenuation is written for every shown plane, with no check for an unset
					// value as there is for the time.
					this.attenuation1TextBox.Text = file.Planes[0].Attenuation.ToString();
					this.attenuation2TextBox.Text = file.Planes[1].Attenuation.ToString();
				}
				else {
					// Rows 1 and 2 repeat the two-plane branch exactly. The remaining rows
					// continue the same pattern up to Planes[7].
					if (file.Planes[0].AcquisitionTime.Ticks != 0) {
						this.dateTime1TextBox.Text = file.Planes[0].AcquisitionTime.ToString();
					}
					else {
						this.dateTime1TextBox.Text = "";
					}
					if (file.Planes[1].AcquisitionTime.Ticks != 0) {
						this.dateTime2TextBox.Text = file.Planes[1].AcquisitionTime.ToString();
					}
					else {
						this.dateTime2TextBox.Text = "";
					}
					if (file.Planes[2].AcquisitionTime.Ticks != 0) {
						this.dateTime3TextBox.Text = file.Planes[2].AcquisitionTime.ToString();
					}
					else {
						this.dateTime3TextBox.Text = "";
					}
					if (file.Planes[3].AcquisitionTime.Ticks != 0) {
						this.dateTime4TextBox.Text = file.Planes[3].AcquisitionTime.ToString();
					}
					else {
						this.dateTime4TextBox.Text = "";
					}
					if (file.Planes[4].AcquisitionTime.Ticks != 0) {
						this.dateTime5TextBox.Text = file.Planes[4].AcquisitionTime.ToString();
					}
					else {
						this.dateTime5TextBox.Text = "";
					}
					if (file.Planes[5].AcquisitionTime.Ticks != 0) {
						this.dateTime6TextBox.Text = file.Planes[5].AcquisitionTime.ToString();
					}
					else {
						this.dateTime6TextBox.Text = "";
					}
					if (file.Planes[6].AcquisitionTime.Ticks != 0) {
						this.dateTime7TextBox.Text = file.Planes[6].AcquisitionTime.ToString();
					}
					else {
						this.dateTime7TextBox.Text = "";
					}
					if (file.Planes[7].AcquisitionTime.Ticks != 0) {
						this.dateTime8TextBox.Text = file.Planes[7].AcquisitionTime.ToString();
					}
					else {
						this.dateTime8TextBox.Text = "";
					}

					// The attenuations are written only after all eight times. With a four-entry
					// Planes array, for example, boxes 1 to 4 get new times, Planes[4] then
					// throws, and every attenuation box still shows the previous file.
					this.attenuation1TextBox.Text = file.Planes[0].Attenuation.ToString();
					this.attenuation2TextBox.Text = file.Planes[1].Attenuation.ToString();
					this.attenuation3TextBox.Text = file.Planes[2].Attenuation.ToString();
					this.attenuation4TextBox.Text = file.Planes[3].Attenuation.ToString();
					this.attenuation5TextBox.Text = file.Planes[4].Attenuation.ToString();
					this.attenuation6TextBox.Text = file.Planes[5].Attenuation.ToString();
					this.attenuation7TextBox.Text = file.Planes[6].Attenuation.ToString();
					this.attenuation8TextBox.Text = file.Planes[7].Attenuation.ToString();
				}
			}
		}


		/// <summary>
		/// This shows rows 1 and 2 only, or rows 1 to 8, and resizes both group boxes to fit. It
		/// must run again after a language change, because the captions for rows 1 and 2 depend on
		/// the plane count.
		/// </summary>
		protected void AjustDisplayToPlanes() {
			if (file != null) {
				// This tests the same condition as DisplayData, so the rows made visible here are
				// the rows that method fills.
				if (file.NumberOfPlanes == 2) {
					// In two-plane mode, rows 1 and 2 take the keys 112 and 113 instead of 103 and
					// 104. OnTranslate does not set these captions, so only this method keeps them
					// right.
					this.dateTime1Label.Text = LVLanguage.GetText("LKEY_112",Assembly.GetExecutingAssembly());
					// Both columns use the same key for a given row, so the time label and the
					// attenuation label in row 1 always read alike.
					this.dateTime2Label.Text = LVLanguage.GetText("LKEY_113",Assembly.GetExecutingAssembly());
					this.attenuation1Label.Text = LVLanguage.GetText("LKEY_112",Assembly.GetExecutingAssembly());
					this.attenuation2Label.Text = LVLanguage.GetText("LKEY_113",Assembly.GetExecutingAssembly());
					// Hidden rows keep their last text. They are only refilled when an eight-plane
					// file makes them visible again.
					this.dateTime3Label.Visible = false;
					this.dateTime4Label.Visible = false;
					this.dateTime5Label.Visible = false;
					this.dateTime6Label.Visible = false;
					this.dateTime7Label.Visible = false;
					this.dateTime8Label.Visible = false;
					this.attenuation3Label.Visible = false;
					this.attenuation4Label.Visible = false;
					this.attenuation5Label.Visible = false;
					this.attenuation6Label.Visible = false;
					this.attenuation7Label.Visible = false;
					this.attenuation8Label.Visible = false;

					this.dateTime3TextBox.Visible = false;
					this.dateTime4TextBox.Visible = false;
					this.dateTime5TextBox.Visible = false;
					this.dateTime6TextBox.Visible = false;
					this.dateTime7TextBox.Visible = false;
					this.dateTime8TextBox.Visible = false;
					this.attenuation3TextBox.Visible = false;
					this.attenuation4TextBox.Visible = false;
					this.attenuation5TextBox.Visible = false;
					this.attenuation6TextBox.Visible = false;
					this.attenuation7TextBox.Visible = false;
					this.attenuation8TextBox.Visible = false;

					// Only the unit labels are hidden here, because dB1Label and dB2Label belong
					// to rows that stay visible.
					this.dB3Label.Visible = false;
					this.dB4Label.Visible = false;
					this.dB5Label.Visible = false;
					this.dB6Label.Visible = false;
					this.dB7Label.Visible = false;
					this.dB8Label.Visible = false;

					// A height of 82 covers the rows at y 24 and 48 (each 20 high, so the lower
					// one ends at 68) plus the border. If rows move in the designer, this value
					// must move with them.
					this.dateTimeGroupBox.Size = new Size(this.dateTimeGroupBox.Size.Width,82);
					// Only the height changes. The current width is read back, so a width already
					// changed by anchoring is kept.
					this.attenuationGroupBox.Size = new Size(this.attenuationGroupBox.Size.Width,82);
				}
				else {
					// The eight-plane captions for rows 1 and 2. Rows 3 to 8 get their captions
					// from OnTranslate.
					this.dateTime1Label.Text = LVLanguage.GetText("LKEY_103",Assembly.GetExecutingAssembly());
					this.dateTime2Label.Text = LVLanguage.GetText("LKEY_104",Assembly.GetExecutingAssembly());
					this.attenuation1Label.Text = LVLanguage.GetText("LKEY_103",Assembly.GetExecutingAssembly());
					this.attenuation2Label.Text = LVLanguage.GetText("LKEY_104",Assembly.GetExecutingAssembly());
					// Visibility is set back explicitly, since a panel reused after a two-plane
					// file would otherwise keep rows 3 to 8 hidden.
					this.dateTime3Label.Visible = true;
					this.dateTime4Label.Visible = true;
					this.dateTime5Label.Visible = true;
					this.dateTime6Label.Visible = true;
					this.dateTime7Label.Visible = true;
					this.dateTime8Label.Visible = true;
					this.attenuation3Label.Visible = true;
					this.attenuation4Label.Visible = true;
					this.attenuation5Label.Visible = true;
					this.attenuation6Label.Visible = true;
					this.attenuation7Label.Visible = true;
					this.attenuation8Label.Visible = true;

					this.dateTime3TextBox.Visible = true;
					this.dateTime4TextBox.Visible = true;
					this.dateTime5TextBox.Visible = true;
					this.dateTime6TextBox.Visible = true;
					this.dateTime7TextBox.Visible = true;
					this.dateTime8TextBox.Visible = true;
					this.attenuation3TextBox.Visible = true;
					this.attenuation4TextBox.Visible = true;
					this.attenuation5TextBox.Visible = true;
					this.attenuation6TextBox.Visible = true;
					this.attenuation7TextBox.Visible = true;
					this.attenuation8TextBox.Visible = true;

					this.dB3Label.Visible = true;
					this.dB4Label.Visible = true;
					this.dB5Label.Visible = true;
					this.dB6Label.Visible = true;
					this.dB7Label.Visible = true;
					this.dB8Label.Visible = true;

					// 224 is the designer height, which fits the last row at y 192.
					this.dateTimeGroupBox.Size = new Size(this.dateTimeGroupBox.Size.Width,224);
					// Returns both boxes to their designer height. A designer change to either
					// height must be matched here.
					this.attenuationGroupBox.Size = new Size(this.attenuationGroupBox.Size.Width,224);

				}
			}
		}


		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.generalGroupBox = new RaltaLia.Windows.Forms.LVGroupBox();
			this.commentsTextBox = new RaltaLia.Windows.Forms.LVTextBox();
			this.commentsLabel = new RaltaLia.Windows.Forms.LVLabel();
			this.authorTextBox = new RaltaLia.Windows.Forms.LVTextBox();
			this.authorLabel = new RaltaLia.Windows.Forms.LVLabel();
			this.descriptionTextBox = new RaltaLia.Windows.Forms.LVTextBox();
			this.descriptionLabel = new RaltaLia.Windows.Forms.LVLabel();
			this.typeEnumComboBox = new RaltaLia.Windows.Forms.LVEnumComboBoxes();
			this.typeLabel = new RaltaLia.Windows.Forms.LVLabel();
			this.dateTimeGroupBox = new RaltaLia.Windows.Forms.LVGroupBox();
			this.dateTime8TextBox = new RaltaLia.Windows.Forms.LVTextBox();
			this.dateTime8Label = new RaltaLia.Windows.Forms.LVLabel();
			this.dateTime7TextBox = new RaltaLia.Windows.Forms.LVTextBox();
			this.dateTime7Label = new RaltaLia.Windows.Forms.LVLabel();
			this.dateTime6TextBox = new RaltaLia.Windows.Forms.LVTextBox();
			this.dateTime6Label = new RaltaLia.Windows.Forms.LVLabel();
			this.dateTime5TextBox = new RaltaLia.Windows.Forms.LVTextBox();
			this.dateTime5Label = new RaltaLia.Windows.Forms.LVLabel();
			this.dateTime4TextBox = new RaltaLia.Windows.Forms.LVTextBox();
			this.dateTime4Label = new RaltaLia.Windows.Forms.LVLabel();
			this.dateTime3TextBox = new RaltaLia.Windows.Forms.LVTextBox();
			this.dateTime3Label = new RaltaLia.Windows.Forms.LVLabel();
			this.dateTime2TextBox = new RaltaLia.Windows.Forms.LVTextBox();
			this.dateTime2Label = new RaltaLia.Windows.Forms.LVLabel();
			this.dateTime1TextBox = new RaltaLia.Windows.Forms.LVTextBox();
			this.dateTime1Label = new RaltaLia.Windows.Forms.LVLabel();
			this.attenuationGroupBox = new RaltaLia.Windows.Forms.LVGroupBox();
			this.dB6Label = new RaltaLia.Windows.Forms.LVLabel();
			this.dB5Label = new RaltaLia.Windows.Forms.LVLabel();
			this.dB8Label = new RaltaLia.Windows.Forms.LVLabel();
			this.dB7Label = new RaltaLia.Windows.Forms.LVLabel();
			this.dB4Label = new RaltaLia.Windows.Forms.LVLabel();
			this.dB3Label = new RaltaLia.Windows.Forms.LVLabel();
			this.dB2Label = new RaltaLia.Windows.Forms.LVLabel();
			this.dB1Label = new RaltaLia.Windows.Forms.LVLabel();
			this.attenuation8TextBox = new RaltaLia.Windows.Forms.LVTextBox();
			this.attenuation8Label = new RaltaLia.Windows.Forms.LVLabel();
			this.attenuation7TextBox = new RaltaLia.Windows.Forms.LVTextBox();
			this.attenuation7Label = new RaltaLia.Windows.Forms.LVLabel();
			this.attenuation6TextBox = new RaltaLia.Windows.Forms.LVTextBox();
			this.attenuation6Label = new RaltaLia.Windows.Forms.LVLabel();
			this.attenuation5TextBox = new RaltaLia.Windows.Forms.LVTextBox();
			this.attenuation5Label = new RaltaLia.Windows.Forms.LVLabel();
			this.attenuation4TextBox = new RaltaLia.Windows.Forms.LVTextBox();
			this.attenuation4Label = new RaltaLia.Windows.Forms.LVLabel();
			this.attenuation3TextBox = new RaltaLia.Windows.Forms.LVTextBox();
			this.attenuation3Label = new RaltaLia.Windows.Forms.LVLabel();
			this.attenuation2TextBox = new RaltaLia.Windows.Forms.LVTextBox();
			this.attenuation2Label = new RaltaLia.Windows.Forms.LVLabel();
			this.attenuation1TextBox = new RaltaLia.Windows.Forms.LVTextBox();
			this.attenuation1Label = new RaltaLia.Windows.Forms.LVLabel();
			this.languageProvider = new RaltaLia.Windows.Forms.LVLanguagePropertyProvider(this.components);
			this.generalGroupBox.SuspendLayout();
			this.dateTimeGroupBox.SuspendLayout();
			this.attenuationGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// generalGroupBox
			// 
			this.generalGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.generalGroupBox.Controls.Add(this.commentsTextBox);
			this.generalGroupBox.Controls.Add(this.commentsLabel);
			this.generalGroupBox.Controls.Add(this.authorTextBox);
			this.generalGroupBox.Controls.Add(this.authorLabel);
			this.generalGroupBox.Controls.Add(this.descriptionTextBox);
			this.generalGroupBox.Controls.Add(this.descriptionLabel);
			this.generalGroupBox.Controls.Add(this.typeEnumComboBox);
			this.generalGroupBox.Controls.Add(this.typeLabel);
			this.generalGroupBox.Location = new System.Drawing.Point(8, 8);
			this.generalGroupBox.Name = "generalGroupBox";
			this.generalGroupBox.Size = new System.Drawing.Size(360, 232);
			this.generalGroupBox.TabIndex = 0;
			this.generalGroupBox.TabStop = false;
			this.generalGroupBox.Text = "General";
			// 
			// commentsTextBox
			// 
			this.commentsTextBox.AcceptsReturn = true;
			this.commentsTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.commentsTextBox.Location = new System.Drawing.Point(112, 160);
			this.commentsTextBox.Multiline = true;
			this.commentsTextBox.Name = "commentsTextBox";
			this.commentsTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.commentsTextBox.Size = new System.Drawing.Size(240, 56);
			this.commentsTextBox.TabIndex = 7;
			// 
			// commentsLabel
			// 
			this.commentsLabel.Location = new System.Drawing.Point(16, 160);
			this.commentsLabel.Name = "commentsLabel";
			this.commentsLabel.Size = new System.Drawing.Size(80, 23);
			this.commentsLabel.TabIndex = 6;
			this.commentsLabel.Text = "Comments";
			// 
			// authorTextBox
			// 
			this.authorTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.authorTextBox.Location = new System.Drawing.Point(112, 128);
			this.authorTextBox.Name = "authorTextBox";
			this.authorTextBox.Size = new System.Drawing.Size(240, 20);
			this.authorTextBox.TabIndex = 5;
			// 
			// authorLabel
			// 
			this.authorLabel.Location = new System.Drawing.Point(16, 128);
			this.authorLabel.Name = "authorLabel";
			this.authorLabel.Size = new System.Drawing.Size(80, 23);
			this.authorLabel.TabIndex = 4;
			this.authorLabel.Text = "Author";
			// 
			// descriptionTextBox
			// 
			this.descriptionTextBox.AcceptsReturn = true;
			this.descriptionTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.descriptionTextBox.Location = new System.Drawing.Point(112, 56);
			this.descriptionTextBox.Multiline = true;
			this.descriptionTextBox.Name = "descriptionTextBox";
			this.descriptionTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.descriptionTextBox.Size = new System.Drawing.Size(240, 64);
			this.descriptionTextBox.TabIndex = 3;
			this.descriptionTextBox.Tag = "";
			// 
			// descriptionLabel
			// 
			this.descriptionLabel.Location = new System.Drawing.Point(16, 56);
			this.descriptionLabel.Name = "descriptionLabel";
			this.descriptionLabel.Size = new System.Drawing.Size(80, 23);
			this.descriptionLabel.TabIndex = 2;
			this.descriptionLabel.Text = "Description";
			// 
			// typeEnumComboBox
			// 
			this.typeEnumComboBox.AutoExcludeSelection = true;
			this.typeEnumComboBox.ComboBoxNumber = 1;
			this.typeEnumComboBox.EnumType = null;
			this.typeEnumComboBox.Location = new System.Drawing.Point(112, 24);
			this.typeEnumComboBox.Name = "typeEnumComboBox";
			this.typeEnumComboBox.Size = new System.Drawing.Size(240, 24);
			this.typeEnumComboBox.Sort = false;
			this.typeEnumComboBox.TabIndex = 1;
			this.typeEnumComboBox.ComboBoxChanged += new EventHandler(OnComboBoxChanged);
			// 
			// typeLabel
			// 
			this.typeLabel.Location = new System.Drawing.Point(16, 24);
			this.typeLabel.Name = "typeLabel";
			this.typeLabel.Size = new System.Drawing.Size(80, 23);
			this.typeLabel.TabIndex = 0;
			this.typeLabel.Text = "Type";
			// 
			// dateTimeGroupBox
			// 
			this.dateTimeGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.dateTimeGroupBox.Controls.Add(this.dateTime8TextBox);
			this.dateTimeGroupBox.Controls.Add(this.dateTime8Label);
			this.dateTimeGroupBox.Controls.Add(this.dateTime7TextBox);
			this.dateTimeGroupBox.Controls.Add(this.dateTime7Label);
			this.dateTimeGroupBox.Controls.Add(this.dateTime6TextBox);
			this.dateTimeGroupBox.Controls.Add(this.dateTime6Label);
			this.dateTimeGroupBox.Controls.Add(this.dateTime5TextBox);
			this.dateTimeGroupBox.Controls.Add(this.dateTime5Label);
			this.dateTimeGroupBox.Controls.Add(this.dateTime4TextBox);
			this.dateTimeGroupBox.Controls.Add(this.dateTime4Label);
			this.dateTimeGroupBox.Controls.Add(this.dateTime3TextBox);
			this.dateTimeGroupBox.Controls.Add(this.dateTime3Label);
			this.dateTimeGroupBox.Controls.Add(this.dateTime2TextBox);
			this.dateTimeGroupBox.Controls.Add(this.dateTime2Label);
			this.dateTimeGroupBox.Controls.Add(this.dateTime1TextBox);
			this.dateTimeGroupBox.Controls.Add(this.dateTime1Label);
			this.dateTimeGroupBox.Location = new System.Drawing.Point(8, 256);
			this.dateTimeGroupBox.Name = "dateTimeGroupBox";
			this.dateTimeGroupBox.Size = new System.Drawing.Size(200, 224);
			this.dateTimeGroupBox.TabIndex = 1;
			this.dateTimeGroupBox.TabStop = false;
			this.dateTimeGroupBox.Text = "Acquisition Date and Time";
			// 
			// dateTime8TextBox
			// 
			this.dateTime8TextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.dateTime8TextBox.Location = new System.Drawing.Point(40, 192);
			this.dateTime8TextBox.Name = "dateTime8TextBox";
			this.dateTime8TextBox.ReadOnly = true;
			this.dateTime8TextBox.Size = new System.Drawing.Size(144, 20);
			this.dateTime8TextBox.TabIndex = 15;
			// 
			// dateTime8Label
			// 
			this.dateTime8Label.Location = new System.Drawing.Point(16, 192);
			this.dateTime8Label.Name = "dateTime8Label";
			this.dateTime8Label.Size = new System.Drawing.Size(24, 23);
			this.dateTime8Label.TabIndex = 14;
			this.dateTime8Label.Text = "8";
			// 
			// dateTime7TextBox
			// 
			this.dateTime7TextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.dateTime7TextBox.Location = new System.Drawing.Point(40, 168);
			this.dateTime7TextBox.Name = "dateTime7TextBox";
			this.dateTime7TextBox.ReadOnly = true;
			this.dateTime7TextBox.Size = new System.Drawing.Size(144, 20);
			this.dateTime7TextBox.TabIndex = 13;
			// 
			// dateTime7Label
			// 
			this.dateTime7Label.Location = new System.Drawing.Point(16, 168);
			this.dateTime7Label.Name = "dateTime7Label";
			this.dateTime7Label.Size = new System.Drawing.Size(24, 23);
			this.dateTime7Label.TabIndex = 12;
			this.dateTime7Label.Text = "7";
			// 
			// dateTime6TextBox
			// 
			this.dateTime6TextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.dateTime6TextBox.Location = new System.Drawing.Point(40, 144);
			this.dateTime6TextBox.Name = "dateTime6TextBox";
			this.dateTime6TextBox.ReadOnly = true;
			this.dateTime6TextBox.Size = new System.Drawing.Size(144, 20);
			this.dateTime6TextBox.TabIndex = 11;
			// 
			// dateTime6Label
			// 
			this.dateTime6Label.Location = new System.Drawing.Point(16, 144);
			this.dateTime6Label.Name = "dateTime6Label";
			this.dateTime6Label.Size = new System.Drawing.Size(24, 23);
			this.dateTime6Label.TabIndex = 10;
			this.dateTime6Label.Text = "6";
			// 
			// dateTime5TextBox
			// 
			this.dateTime5TextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.dateTime5TextBox.Location = new System.Drawing.Point(40, 120);
			this.dateTime5TextBox.Name = "dateTime5TextBox";
			this.dateTime5TextBox.ReadOnly = true;
			this.dateTime5TextBox.Size = new System.Drawing.Size(144, 20);
			this.dateTime5TextBox.TabIndex = 9;
			// 
			// dateTime5Label
			// 
			this.dateTime5Label.Location = new System.Drawing.Point(16, 120);
			this.dateTime5Label.Name = "dateTime5Label";
			this.dateTime5Label.Size = new System.Drawing.Size(24, 23);
			this.dateTime5Label.TabIndex = 8;
			this.dateTime5Label.Text = "5";
			// 
			// dateTime4TextBox
			// 
			this.dateTime4TextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.dateTime4TextBox.Location = new System.Drawing.Point(40, 96);
			this.dateTime4TextBox.Name = "dateTime4TextBox";
			this.dateTime4TextBox.ReadOnly = true;
			this.dateTime4TextBox.Size = new System.Drawing.Size(144, 20);
			this.dateTime4TextBox.TabIndex = 7;
			// 
			// dateTime4Label
			// 
			this.dateTime4Label.Location = new System.Drawing.Point(16, 96);
			this.dateTime4Label.Name = "dateTime4Label";
			this.dateTime4Label.Size = new System.Drawing.Size(24, 23);
			this.dateTime4Label.TabIndex = 6;
			this.dateTime4Label.Text = "4";
			// 
			// dateTime3TextBox
			// 
			this.dateTime3TextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.dateTime3TextBox.Location = new System.Drawing.Point(40, 72);
			this.dateTime3TextBox.Name = "dateTime3TextBox";
			this.dateTime3TextBox.ReadOnly = true;
			this.dateTime3TextBox.Size = new System.Drawing.Size(144, 20);
			this.dateTime3TextBox.TabIndex = 5;
			// 
			// dateTime3Label
			// 
			this.dateTime3Label.Location = new System.Drawing.Point(16, 72);
			this.dateTime3Label.Name = "dateTime3Label";
			this.dateTime3Label.Size = new System.Drawing.Size(24, 23);
			this.dateTime3Label.TabIndex = 4;
			this.dateTime3Label.Text = "3";
			// 
			// dateTime2TextBox
			// 
			this.dateTime2TextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.dateTime2TextBox.Location = new System.Drawing.Point(40, 48);
			this.dateTime2TextBox.Name = "dateTime2TextBox";
			this.dateTime2TextBox.ReadOnly = true;
			this.dateTime2TextBox.Size = new System.Drawing.Size(144, 20);
			this.dateTime2TextBox.TabIndex = 3;
			// 
			// dateTime2Label
			// 
			this.dateTime2Label.Location = new System.Drawing.Point(16, 48);
			this.dateTime2Label.Name = "dateTime2Label";
			this.dateTime2Label.Size = new System.Drawing.Size(24, 23);
			this.dateTime2Label.TabIndex = 2;
			this.dateTime2Label.Text = "2";
			// 
			// dateTime1TextBox
			// 
			this.dateTime1TextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.dateTime1TextBox.Location = new System.Drawing.Point(40, 24);
			this.dateTime1TextBox.Name = "dateTime1TextBox";
			this.dateTime1TextBox.ReadOnly = true;
			this.dateTime1TextBox.Size = new System.Drawing.Size(144, 20);
			this.dateTime1TextBox.TabIndex = 1;
			// 
			// dateTime1Label
			// 
			this.dateTime1Label.Location = new System.Drawing.Point(16, 24);
			this.dateTime1Label.Name = "dateTime1Label";
			this.dateTime1Label.Size = new System.Drawing.Size(24, 23);
			this.dateTime1Label.TabIndex = 0;
			this.dateTime1Label.Text = "1";
			// 
			// attenuationGroupBox
			// 
			this.attenuationGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.attenuationGroupBox.Controls.Add(this.dB6Label);
			this.attenuationGroupBox.Controls.Add(this.dB5Label);
			this.attenuationGroupBox.Controls.Add(this.dB8Label);
			this.attenuationGroupBox.Controls.Add(this.dB7Label);
			this.attenuationGroupBox.Controls.Add(this.dB4Label);
			this.attenuationGroupBox.Controls.Add(this.dB3Label);
			this.attenuationGroupBox.Controls.Add(this.dB2Label);
			this.attenuationGroupBox.Controls.Add(this.dB1Label);
			this.attenuationGroupBox.Controls.Add(this.attenuation8TextBox);
			this.attenuationGroupBox.Controls.Add(this.attenuation8Label);
			this.attenuationGroupBox.Controls.Add(this.attenuation7TextBox);
			this.attenuationGroupBox.Controls.Add(this.attenuation7Label);
			this.attenuationGroupBox.Controls.Add(this.attenuation6TextBox);
			this.attenuationGroupBox.Controls.Add(this.attenuation6Label);
			this.attenuationGroupBox.Controls.Add(this.attenuation5TextBox);
			this.attenuationGroupBox.Controls.Add(this.attenuation5Label);
			this.attenuationGroupBox.Controls.Add(this.attenuation4TextBox);
			this.attenuationGroupBox.Controls.Add(this.attenuation4Label);
			this.attenuationGroupBox.Controls.Add(this.attenuation3TextBox);
			this.attenuationGroupBox.Controls.Add(this.attenuation3Label);
			this.attenuationGroupBox.Controls.Add(this.attenuation2TextBox);
			this.attenuationGroupBox.Controls.Add(this.attenuation2Label);
			this.attenuationGroupBox.Controls.Add(this.attenuation1TextBox);
			this.attenuationGroupBox.Controls.Add(this.attenuation1Label);
			this.attenuationGroupBox.Location = new System.Drawing.Point(216, 256);
			this.attenuationGroupBox.Name = "attenuationGroupBox";
			this.attenuationGroupBox.Size = new System.Drawing.Size(152, 224);
			this.attenuationGroupBox.TabIndex = 2;
			this.attenuationGroupBox.TabStop = false;
			this.attenuationGroupBox.Text = "Attenuation";
			// 
			// dB6Label
			// 
			this.dB6Label.Location = new System.Drawing.Point(104, 144);
			this.dB6Label.Name = "dB6Label";
			this.dB6Label.Size = new System.Drawing.Size(32, 23);
			this.dB6Label.TabIndex = 17;
			this.dB6Label.Text = "dB";
			// 
			// dB5Label
			// 
			this.dB5Label.Location = new System.Drawing.Point(104, 120);
			this.dB5Label.Name = "dB5Label";
			this.dB5Label.Size = new System.Drawing.Size(32, 23);
			this.dB5Label.TabIndex = 14;
			this.dB5Label.Text = "dB";
			// 
			// dB8Label
			// 
			this.dB8Label.Location = new System.Drawing.Point(104, 192);
			this.dB8Label.Name = "dB8Label";
			this.dB8Label.Size = new System.Drawing.Size(32, 23);
			this.dB8Label.TabIndex = 23;
			this.dB8Label.Text = "dB";
			// 
			// dB7Label
			// 
			this.dB7Label.Location = new System.Drawing.Point(104, 168);
			this.dB7Label.Name = "dB7Label";
			this.dB7Label.Size = new System.Drawing.Size(32, 23);
			this.dB7Label.TabIndex = 20;
			this.dB7Label.Text = "dB";
			// 
			// dB4Label
			// 
			this.dB4Label.Location = new System.Drawing.Point(104, 96);
			this.dB4Label.Name = "dB4Label";
			this.dB4Label.Size = new System.Drawing.Size(32, 23);
			this.dB4Label.TabIndex = 11;
			this.dB4Label.Text = "dB";
			// 
			// dB3Label
			// 
			this.dB3Label.Location = new System.Drawing.Point(104, 72);
			this.dB3Label.Name = "dB3Label";
			this.dB3Label.Size = new System.Drawing.Size(32, 23);
			this.dB3Label.TabIndex = 8;
			this.dB3Label.Text = "dB";
			// 
			// dB2Label
			// 
			this.dB2Label.Location = new System.Drawing.Point(104, 48);
			this.dB2Label.Name = "dB2Label";
			this.dB2Label.Size = new System.Drawing.Size(32, 23);
			this.dB2Label.TabIndex = 5;
			this.dB2Label.Text = "dB";
			// 
			// dB1Label
			// 
			this.dB1Label.Location = new System.Drawing.Point(104, 24);
			this.dB1Label.Name = "dB1Label";
			this.dB1Label.Size = new System.Drawing.Size(32, 23);
			this.dB1Label.TabIndex = 2;
			this.dB1Label.Text = "dB";
			// 
			// attenuation8TextBox
			// 
			this.attenuation8TextBox.Location = new System.Drawing.Point(40, 192);
			this.attenuation8TextBox.Name = "attenuation8TextBox";
			this.attenuation8TextBox.ReadOnly = true;
			this.attenuation8TextBox.Size = new System.Drawing.Size(56, 20);
			this.attenuation8TextBox.TabIndex = 22;
			// 
			// attenuation8Label
			// 
			this.attenuation8Label.Location = new System.Drawing.Point(16, 192);
			this.attenuation8Label.Name = "attenuation8Label";
			this.attenuation8Label.Size = new System.Drawing.Size(24, 23);
			this.attenuation8Label.TabIndex = 21;
			this.attenuation8Label.Text = "8";
			// 
			// attenuation7TextBox
			// 
			this.attenuation7TextBox.Location = new System.Drawing.Point(40, 168);
			this.attenuation7TextBox.Name = "attenuation7TextBox";
			this.attenuation7TextBox.ReadOnly = true;
			this.attenuation7TextBox.Size = new System.Drawing.Size(56, 20);
			this.attenuation7TextBox.TabIndex = 19;
			// 
			// attenuation7Label
			// 
			this.attenuation7Label.Location = new System.Drawing.Point(16, 168);
			this.attenuation7Label.Name = "attenuation7Label";
			this.attenuation7Label.Size = new System.Drawing.Size(24, 23);
			this.attenuation7Label.TabIndex = 18;
			this.attenuation7Label.Text = "7";
			// 
			// attenuation6TextBox
			// 
			this.attenuation6TextBox.Location = new System.Drawing.Point(40, 144);
			this.attenuation6TextBox.Name = "attenuation6TextBox";
			this.attenuation6TextBox.ReadOnly = true;
			this.attenuation6TextBox.Size = new System.Drawing.Size(56, 20);
			this.attenuation6TextBox.TabIndex = 16;
			// 
			// attenuation6Label
			// 
			this.attenuation6Label.Location = new System.Drawing.Point(16, 144);
			this.attenuation6Label.Name = "attenuation6Label";
			this.attenuation6Label.Size = new System.Drawing.Size(24, 23);
			this.attenuation6Label.TabIndex = 15;
			this.attenuation6Label.Text = "6";
			// 
			// attenuation5TextBox
			// 
			this.attenuation5TextBox.Location = new System.Drawing.Point(40, 120);
			this.attenuation5TextBox.Name = "attenuation5TextBox";
			this.attenuation5TextBox.ReadOnly = true;
			this.attenuation5TextBox.Size = new System.Drawing.Size(56, 20);
			this.attenuation5TextBox.TabIndex = 13;
			// 
			// attenuation5Label
			// 
			this.attenuation5Label.Location = new System.Drawing.Point(16, 120);
			this.attenuation5Label.Name = "attenuation5Label";
			this.attenuation5Label.Size = new System.Drawing.Size(24, 23);
			this.attenuation5Label.TabIndex = 12;
			this.attenuation5Label.Text = "5";
			// 
			// attenuation4TextBox
			// 
			this.attenuation4TextBox.Location = new System.Drawing.Point(40, 96);
			this.attenuation4TextBox.Name = "attenuation4TextBox";
			this.attenuation4TextBox.ReadOnly = true;
			this.attenuation4TextBox.Size = new System.Drawing.Size(56, 20);
			this.attenuation4TextBox.TabIndex = 10;
			// 
			// attenuation4Label
			// 
			this.attenuation4Label.Location = new System.Drawing.Point(16, 96);
			this.attenuation4Label.Name = "attenuation4Label";
			this.attenuation4Label.Size = new System.Drawing.Size(24, 23);
			this.attenuation4Label.TabIndex = 9;
			this.attenuation4Label.Text = "4";
			// 
			// attenuation3TextBox
			// 
			this.attenuation3TextBox.Location = new System.Drawing.Point(40, 72);
			this.attenuation3TextBox.Name = "attenuation3TextBox";
			this.attenuation3TextBox.ReadOnly = true;
			this.attenuation3TextBox.Size = new System.Drawing.Size(56, 20);
			this.attenuation3TextBox.TabIndex = 7;
			// 
			// attenuation3Label
			// 
			this.attenuation3Label.Location = new System.Drawing.Point(16, 72);
			this.attenuation3Label.Name = "attenuation3Label";
			this.attenuation3Label.Size = new System.Drawing.Size(24, 23);
			this.attenuation3Label.TabIndex = 6;
			this.attenuation3Label.Text = "3";
			// 
			// attenuation2TextBox
			// 
			this.attenuation2TextBox.Location = new System.Drawing.Point(40, 48);
			this.attenuation2TextBox.Name = "attenuation2TextBox";
			this.attenuation2TextBox.ReadOnly = true;
			this.attenuation2TextBox.Size = new System.Drawing.Size(56, 20);
			this.attenuation2TextBox.TabIndex = 4;
			// 
			// attenuation2Label
			// 
			this.attenuation2Label.Location = new System.Drawing.Point(16, 48);
			this.attenuation2Label.Name = "attenuation2Label";
			this.attenuation2Label.Size = new System.Drawing.Size(24, 23);
			this.attenuation2Label.TabIndex = 3;
			this.attenuation2Label.Text = "2";
			// 
			// attenuation1TextBox
			// 
			this.attenuation1TextBox.Location = new System.Drawing.Point(40, 24);
			this.attenuation1TextBox.Name = "attenuation1TextBox";
			this.attenuation1TextBox.ReadOnly = true;
			this.attenuation1TextBox.Size = new System.Drawing.Size(56, 20);
			this.attenuation1TextBox.TabIndex = 1;
			// 
			// attenuation1Label
			// 
			this.attenuation1Label.Location = new System.Drawing.Point(16, 24);
			this.attenuation1Label.Name = "attenuation1Label";
			this.attenuation1Label.Size = new System.Drawing.Size(24, 23);
			this.attenuation1Label.TabIndex = 0;
			this.attenuation1Label.Text = "1";
			// 
			// FileSumInfoPanel
			// 
			this.Controls.Add(this.attenuationGroupBox);
			this.Controls.Add(this.dateTimeGroupBox);
			this.Controls.Add(this.generalGroupBox);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((System.Byte)(0)));
			this.Name = "FileSumInfoPanel";
			this.Size = new System.Drawing.Size(376, 488);
			this.generalGroupBox.ResumeLayout(false);
			this.generalGroupBox.PerformLayout();
			this.dateTimeGroupBox.ResumeLayout(false);
			this.dateTimeGroupBox.PerformLayout();
			this.attenuationGroupBox.ResumeLayout(false);
			this.attenuationGroupBox.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion


		/// <summary>
		/// This reapplies every translated caption. The captions for rows 3 to 8 are set even while
		/// those rows are hidden, so they are already current when an eight-plane file is shown.
		/// </summary>
		private void OnTranslate(object sender, EventArgs e) {
			// Row n takes key 102 + n in both columns. For example, row 5 gets LKEY_107. This
			// continues the 103 and 104 that AjustDisplayToPlanes uses for rows 1 and 2 in
			// eight-plane mode.
			this.attenuation3Label.Text = LVLanguage.GetText("LKEY_105",Assembly.GetExecutingAssembly());
			this.attenuation4Label.Text = LVLanguage.GetText("LKEY_106",Assembly.GetExecutingAssembly());
			this.attenuation5Label.Text = LVLanguage.GetText("LKEY_107",Assembly.GetExecutingAssembly());
			this.attenuation6Label.Text = LVLanguage.GetText("LKEY_108",Assembly.GetExecutingAssembly());
			this.attenuation7Label.Text = LVLanguage.GetText("LKEY_109",Assembly.GetExecutingAssembly());
			this.attenuation8Label.Text = LVLanguage.GetText("LKEY_110",Assembly.GetExecutingAssembly());
			this.dateTime3Label.Text = LVLanguage.GetText("LKEY_105",Assembly.GetExecutingAssembly());
			this.dateTime4Label.Text = LVLanguage.GetText("LKEY_106",Assembly.GetExecutingAssembly());
			this.dateTime5Label.Text = LVLanguage.GetText("LKEY_107",Assembly.GetExecutingAssembly());
			this.dateTime6Label.Text = LVLanguage.GetText("LKEY_108",Assembly.GetExecutingAssembly());
			this.dateTime7Label.Text = LVLanguage.GetText("LKEY_109",Assembly.GetExecutingAssembly());
			this.dateTime8Label.Text = LVLanguage.GetText("LKEY_110",Assembly.GetExecutingAssembly());
			// All eight unit labels share one key.
			this.dB1Label.Text = LVLanguage.GetText("LKEY_66",Assembly.GetExecutingAssembly());
			this.dB2Label.Text = LVLanguage.GetText("LKEY_66",Assembly.GetExecutingAssembly());
			this.dB3Label.Text = LVLanguage.GetText("LKEY_66",Assembly.GetExecutingAssembly());
			this.dB4Label.Text = LVLanguage.GetText("LKEY_66",Assembly.GetExecutingAssembly());
			this.dB5Label.Text = LVLanguage.GetText("LKEY_66",Assembly.GetExecutingAssembly());
			this.dB6Label.Text = LVLanguage.GetText("LKEY_66",Assembly.GetExecutingAssembly());
			this.dB7Label.Text = LVLanguage.GetText("LKEY_66",Assembly.GetExecutingAssembly());
			this.dB8Label.Text = LVLanguage.GetText("LKEY_66",Assembly.GetExecutingAssembly());
			// The general captions use consecutive keys: 96 for the general group, 97 to 100 for
			// type, description, author and comments, then 101 and 102 for the two plane groups.
			this.typeLabel.Text = LVLanguage.GetText("LKEY_97",Assembly.GetExecutingAssembly());
			this.descriptionLabel.Text = LVLanguage.GetText("LKEY_98",Assembly.GetExecutingAssembly());
			this.authorLabel.Text = LVLanguage.GetText("LKEY_99",Assembly.GetExecutingAssembly());
			this.commentsLabel.Text = LVLanguage.GetText("LKEY_100",Assembly.GetExecutingAssembly());
			// Group box captions are set here as well. The designer's English text is only visible
			// until the constructor makes its first call to this method.
			this.generalGroupBox.Text = LVLanguage.GetText("LKEY_96",Assembly.GetExecutingAssembly());
			this.attenuationGroupBox.Text = LVLanguage.GetText("LKEY_102",Assembly.GetExecutingAssembly());
			this.dateTimeGroupBox.Text = LVLanguage.GetText("LKEY_101",Assembly.GetExecutingAssembly());
			// This must come last. It overwrites the captions for rows 1 and 2 to suit the current
			// plane count, and does nothing while no file is set.
			AjustDisplayToPlanes();
		}

		/// <summary>
		/// This replaces the description with a four-line template for the chosen antenna type. Any
		/// text the user typed there is discarded.
		/// </summary>
		private void OnComboBoxChanged(object sender, EventArgs e) {
			// One slot per template line. The handler casts e to LVEnumCBChangedEventArgs, so
			// raising it with any other EventArgs throws InvalidCastException before the switch is
			// reached.
			string[] legend = new string[4];
			// The box is cleared first, so the old text does not remain if the later assignment
			// fails.
			this.descriptionTextBox.Text = "";
			
			// The index is the position in the combo box, and Sort is false in the designer. The
			// cases therefore follow the declaration order of AntennaType. Reordering that enum,
			// or turning sorting on, shifts which template each type gets.
			switch(((LVEnumCBChangedEventArgs)e).SelectedItemIndex) {

				// Line 1 names the type. Lines 2 to 4 reuse keys shared across types, for example
				// keys 143, 144 and 145 for cases 0, 1, 7 and 8.
				case 0:
					// Index 0 gives the lines for keys 142, 143, 144 and 145, in that order.
					legend[0] = LVLanguage.GetText("LKEY_142",Assembly.GetExecutingAssembly());
					legend[1] = LVLanguage.GetText("LKEY_143",Assembly.GetExecutingAssembly());
					legend[2] = LVLanguage.GetText("LKEY_144",Assembly.GetExecutingAssembly());
					legend[3] = LVLanguage.GetText("LKEY_145",Assembly.GetExecutingAssembly());
					break;

				case 1:
					// This differs from case 0 only in the first line, key 146 instead of 142.
					legend[0] = LVLanguage.GetText("LKEY_146",Assembly.GetExecutingAssembly());
					legend[1] = LVLanguage.GetText("LKEY_143",Assembly.GetExecutingAssembly());
					legend[2] = LVLanguage.GetText("LKEY_144",Assembly.GetExecutingAssembly());
					legend[3] = LVLanguage.GetText("LKEY_145",Assembly.GetExecutingAssembly());
					break;

				// Types 2 and 3 share keys 152 and 153 for the last two lines.
				case 2:
					legend[0] = LVLanguage.GetText("LKEY_150",Assembly.GetExecutingAssembly());
					legend[1] = LVLanguage.GetText("LKEY_143",Assembly.GetExecutingAssembly());
					legend[2] = LVLanguage.GetText("LKEY_152",Assembly.GetExecutingAssembly());
					legend[3] = LVLanguage.GetText("LKEY_153",Assembly.GetExecutingAssembly());
					break;

				case 3:
					// This differs from case 2 only in the first line, key 154 instead of 150.
					legend[0] = LVLanguage.GetText("LKEY_154",Assembly.GetExecutingAssembly());
					legend[1] = LVLanguage.GetText("LKEY_143",Assembly.GetExecutingAssembly());
					legend[2] = LVLanguage.GetText("LKEY_152",Assembly.GetExecutingAssembly());
					legend[3] = LVLanguage.GetText("LKEY_153",Assembly.GetExecutingAssembly());
					break;
				// Cases 4, 5 and 6 produce the same template. Splitting any one of them means
				// editing only its own case.
				case 4:
					legend[0] = LVLanguage.GetText("LKEY_158",Assembly.GetExecutingAssembly());
					legend[1] = LVLanguage.GetText("LKEY_143",Assembly.GetExecutingAssembly());
					legend[2] = LVLanguage.GetText("LKEY_144",Assembly.GetExecutingAssembly());
					legend[3] = LVLanguage.GetText("LKEY_153",Assembly.GetExecutingAssembly());
					break;
				case 5:
					legend[0] = LVLanguage.GetText("LKEY_158",Assembly.GetExecutingAssembly());
					legend[1] = LVLanguage.GetText("LKEY_143",Assembly.GetExecutingAssembly());
					legend[2] = LVLanguage.GetText("LKEY_144",Assembly.GetExecutingAssembly());
					legend[3] = LVLanguage.GetText("LKEY_153",Assembly.GetExecutingAssembly());
					break;
				case 6:
					legend[0] = LVLanguage.GetText("LKEY_158",Assembly.GetExecutingAssembly());
					legend[1] = LVLanguage.GetText("LKEY_143",Assembly.GetExecutingAssembly());
					legend[2] = LVLanguage.GetText("LKEY_144",Assembly.GetExecutingAssembly());
					legend[3] = LVLanguage.GetText("LKEY_153",Assembly.GetExecutingAssembly());
					break;

				case 7:
					legend[0] = LVLanguage.GetText("LKEY_170",Assembly.GetExecutingAssembly());
					legend[1] = LVLanguage.GetText("LKEY_143",Assembly.GetExecutingAssembly());
					legend[2] = LVLanguage.GetText("LKEY_144",Assembly.GetExecutingAssembly());
					legend[3] = LVLanguage.GetText("LKEY_145",Assembly.GetExecutingAssembly());
					break;
				case 8:
					// Like case 7, but the first line uses key 174.
					legend[0] = LVLanguage.GetText("LKEY_174",Assembly.GetExecutingAssembly());
					legend[1] = LVLanguage.GetText("LKEY_143",Assembly.GetExecutingAssembly());
					legend[2] = LVLanguage.GetText("LKEY_144",Assembly.GetExecutingAssembly());
					legend[3] = LVLanguage.GetText("LKEY_145",Assembly.GetExecutingAssembly());
					break;

				// From here on, line 2 uses key 179 instead of 143.
				case 9:
					// Apart from the first line, key 178, this is the same template that cases 10
					// to 19 produce.
					legend[0] = LVLanguage.GetText("LKEY_178",Assembly.GetExecutingAssembly());
					legend[1] = LVLanguage.GetText("LKEY_179",Assembly.GetExecutingAssembly());
					legend[2] = LVLanguage.GetText("LKEY_144",Assembly.GetExecutingAssembly());
					legend[3] = LVLanguage.GetText("LKEY_153",Assembly.GetExecutingAssembly());
					break;
				// Cases 10 to 19 all produce the same template.
				case 10:
					legend[0] = LVLanguage.GetText("LKEY_182",Assembly.GetExecutingAssembly());
					legend[1] = LVLanguage.GetText("LKEY_179",Assembly.GetExecutingAssembly());
					legend[2] = LVLanguage.GetText("LKEY_144",Assembly.GetExecutingAssembly());
					legend[3] = LVLanguage.GetText("LKEY_153",Assembly.GetExecutingAssembly());
					break;
				case 11:
					legend[0] = LVLanguage.GetText("LKEY_182",Assembly.GetExecutingAssembly());
					legend[1] = LVLanguage.GetText("LKEY_179",Assembly.GetExecutingAssembly());
					legend[2] = LVLanguage.GetText("LKEY_144",Assembly.GetExecutingAssembly());
					legend[3] = LVLanguage.GetText("LKEY_153",Assembly.GetExecutingAssembly());
					break;
				// For example, index 12 yields the lines for keys 182, 179, 144 and 153, in that
				// order, exactly as indices 10 and 19 do.
				case 12:
					legend[0] = LVLanguage.GetText("LKEY_182",Assembly.GetExecutingAssembly());
					legend[1] = LVLanguage.GetText("LKEY_179",Assembly.GetExecutingAssembly());
					legend[2] = LVLanguage.GetText("LKEY_144",Assembly.GetExecutingAssembly());
					legend[3] = LVLanguage.GetText("LKEY_153",Assembly.GetExecutingAssembly());
					break;
				case 13:
					legend[0] = LVLanguage.GetText("LKEY_182",Assembly.GetExecutingAssembly());
					legend[1] = LVLanguage.GetText("LKEY_179",Assembly.GetExecutingAssembly());
					legend[2] = LVLanguage.GetText("LKEY_144",Assembly.GetExecutingAssembly());
					legend[3] = LVLanguage.GetText("LKEY_153",Assembly.GetExecutingAssembly());
					break;
				case 14:
					legend[0] = LVLanguage.GetText("LKEY_182",Assembly.GetExecutingAssembly());
					legend[1] = LVLanguage.GetText("LKEY_179",Assembly.GetExecutingAssembly());
					legend[2] = LVLanguage.GetText("LKEY_144",Assembly.GetExecutingAssembly());
					legend[3] = LVLanguage.GetText("LKEY_153",Assembly.GetExecutingAssembly());
					break;
				case 15:
					legend[0] = LVLanguage.GetText("LKEY_182",Assembly.GetExecutingAssembly());
					legend[1] = LVLanguage.GetText("LKEY_179",Assembly.GetExecutingAssembly());
					legend[2] = LVLanguage.GetText("LKEY_144",Assembly.GetExecutingAssembly());
					legend[3] = LVLanguage.GetText("LKEY_153",Assembly.GetExecutingAssembly());
					break;
				case 16:
					legend[0] = LVLanguage.GetText("LKEY_182",Assembly.GetExecutingAssembly());
					legend[1] = LVLanguage.GetText("LKEY_179",Assembly.GetExecutingAssembly());
					legend[2] = LVLanguage.GetText("LKEY_144",Assembly.GetExecutingAssembly());
					legend[3] = LVLanguage.GetText("LKEY_153",Assembly.GetExecutingAssembly());
					break;
				case 17:
					legend[0] = LVLanguage.GetText("LKEY_182",Assembly.GetExecutingAssembly());
					legend[1] = LVLanguage.GetText("LKEY_179",Assembly.GetExecutingAssembly());
					legend[2] = LVLanguage.GetText("LKEY_144",Assembly.GetExecutingAssembly());
					legend[3] = LVLanguage.GetText("LKEY_153",Assembly.GetExecutingAssembly());
					break;
				case 18:
					legend[0] = LVLanguage.GetText("LKEY_182",Assembly.GetExecutingAssembly());
					legend[1] = LVLanguage.GetText("LKEY_179",Assembly.GetExecutingAssembly());
					legend[2] = LVLanguage.GetText("LKEY_144",Assembly.GetExecutingAssembly());
					legend[3] = LVLanguage.GetText("LKEY_153",Assembly.GetExecutingAssembly());
					break;
				case 19:
					legend[0] = LVLanguage.GetText("LKEY_182",Assembly.GetExecutingAssembly());
					legend[1] = LVLanguage.GetText("LKEY_179",Assembly.GetExecutingAssembly());
					legend[2] = LVLanguage.GetText("LKEY_144",Assembly.GetExecutingAssembly());
					legend[3] = LVLanguage.GetText("LKEY_153",Assembly.GetExecutingAssembly());
					break;
				// Any other index leaves all four entries null.
				default:
					// An index of 20 or more, which any AntennaType member declared after the
					// twentieth would produce, arrives here. The description box then ends up with
					// no template text.
					break;
			}
			// Setting Lines joins the array with line breaks. descriptionTextBox is multiline, so
			// each entry shows on its own row.
			this.descriptionTextBox.Lines = legend;
		}

	}
}
