using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml;
using System.IO;
using System.Text.RegularExpressions;

using torveTec.wdUtils;
using torveTec.wdCtrl;

namespace torveTec.Filtering
{
	/// <summary>
	/// Form that requests user enter some details and generates a registration request file
	/// </summary>
	public class RegistrationForm : System.Windows.Forms.Form
	{
		#region Constants
		/// <summary>
		/// Registration email
		/// </summary>
		const string REGISTER_EMAIL = "register@vendor.example";
		const string REGISTER_MSG = "Please email it as an attachment to ";
		const string REGISTER_TITLE = "PIO Registration Request";
		#endregion
		#region Declarations
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// User details group box
		/// </summary>
		private torveTec.wdCtrl.wdGroupBox groupBoxLicence;
		/// <summary>
		/// Edit box for user's email address
		/// </summary>
		private TextBox tbEmail;
		/// <summary>
		/// Edit box for user's name
		/// </summary>
		private TextBox tbName;
		/// <summary>
		/// Label for email address edit box
		/// </summary>
		private Label label2;
		/// <summary>
		/// Label for name edit box
		/// </summary>
		private Label label1;
		/// <summary>
		/// A horzontal line
		/// </summary>
		private torveTec.wdCtrl.wdHorzLine wdHorzLine1;
		/// <summary>
		/// Button to generate registration file
		/// </summary>
		private Button btnGenerate;
		/// <summary>
		/// Button to view registration file
		/// </summary>
		private Button btnView;
		/// <summary>
		/// Button to close form
		/// </summary>
		private Button btnCancel;
		/// <summary>
		/// Group box used when displaying email message after licence file generated
		/// </summary>
		private torveTec.wdCtrl.wdGroupBox wdGroupBoxMsg;
		/// <summary>
		/// Link to email client for user to send registration file
		/// </summary>
		private LinkLabel lblLink;
		/// <summary>
		/// Label for path to registration file
		/// </summary>
		private Label lblMsg;
		/// <summary>
		/// Error provider for validating user input
		/// </summary>
		private System.Windows.Forms.ErrorProvider errorProvider1;
		/// <summary>
		/// Group box containg text box used to view contents of request file after generation
		/// </summary>
		private torveTec.wdCtrl.wdGroupBox wdGroupBoxView;
		/// <summary>
		/// Text box for viewing request file contents
		/// </summary>
		private TextBoxDummy textBoxDummy1;
		/// <summary>
		/// Label displayed ahead of file path
		/// </summary>
		private Label label3;
		/// <summary>
		/// Reference to the main form, which holds the licence
		/// </summary>
		private MainForm licence;
		/// <summary>
		/// Flag indicating user name entry status
		/// </summary>
		private bool nameInvalid = true;
		/// <summary>
		/// Flag indicating email entry status
		/// </summary>
		private bool emailInvalid = true;
		/// <summary>
		/// Path to request file
		/// </summary>
		private string filePath;
		/// <summary>
		/// The form height to display when the message needs to be displayed
		/// </summary>
		private int MessageHeight = 290;
		/// <summary>
		/// The form height when the request contents are being displayed
		/// </summary>
		private int ViewHeight = 430;
		/// <summary>
		/// Registered user's name
		/// </summary>
		private string wru;
		/// <summary>
		/// Name entered by user
		/// </summary>
		private string name;
		/// <summary>
		/// Email address entered by user
		/// </summary>
		private string email;
		/// <summary>
		/// Registry product ID
		/// </summary>
		private string pid;
		#endregion
		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion
		#region Form controls
		void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.groupBoxLicence = new torveTec.wdCtrl.wdGroupBox();
			this.tbEmail = new System.Windows.Forms.TextBox();
			this.tbName = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.wdHorzLine1 = new torveTec.wdCtrl.wdHorzLine();
			this.btnGenerate = new System.Windows.Forms.Button();
			this.btnView = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.wdGroupBoxMsg = new torveTec.wdCtrl.wdGroupBox();
			this.label3 = new System.Windows.Forms.Label();
			this.lblLink = new System.Windows.Forms.LinkLabel();
			this.lblMsg = new System.Windows.Forms.Label();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			this.wdGroupBoxView = new torveTec.wdCtrl.wdGroupBox();
			this.textBoxDummy1 = new torveTec.wdCtrl.TextBoxDummy();
			this.groupBoxLicence.SuspendLayout();
			this.wdGroupBoxMsg.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
			this.wdGroupBoxView.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBoxLicence
			// 
			this.groupBoxLicence.BackGroundImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.groupBoxLicence.BorderColor = System.Drawing.SystemColors.ActiveBorder;
			this.groupBoxLicence.Caption = "Licence Details";
			this.groupBoxLicence.Controls.Add(this.tbEmail);
			this.groupBoxLicence.Controls.Add(this.tbName);
			this.groupBoxLicence.Controls.Add(this.label2);
			this.groupBoxLicence.Controls.Add(this.label1);
			this.groupBoxLicence.CornerType = ((torveTec.wdUtils.CornerType) ((((torveTec.wdUtils.CornerType.TopLeft | torveTec.wdUtils.CornerType.TopRight) 
            | torveTec.wdUtils.CornerType.BottomLeft) 
            | torveTec.wdUtils.CornerType.BottomRight)));
			this.groupBoxLicence.GradientAngle = 0F;
			this.groupBoxLicence.GradientColor1 = System.Drawing.Color.Empty;
			this.groupBoxLicence.GradientColor2 = System.Drawing.Color.Empty;
			this.groupBoxLicence.GradientFill = false;
			this.groupBoxLicence.Location = new System.Drawing.Point(16, 11);
			this.groupBoxLicence.Name = "wdGroupBox1";
			this.groupBoxLicence.Size = new System.Drawing.Size(344, 86);
			this.groupBoxLicence.TabIndex = 0;
			this.groupBoxLicence.TextAlignment = System.Windows.Forms.HorizontalAlignment.Left;
			this.groupBoxLicence.TextOnLine = false;
			// 
			// tbEmail
			// 
			this.tbEmail.Location = new System.Drawing.Point(154, 52);
			this.tbEmail.Name = "tbEmail";
			this.tbEmail.Size = new System.Drawing.Size(154, 20);
			this.tbEmail.TabIndex = 3;
			// 
			// tbName
			// 
			this.tbName.Location = new System.Drawing.Point(154, 22);
			this.tbName.Name = "tbName";
			this.tbName.Size = new System.Drawing.Size(154, 20);
			this.tbName.TabIndex = 2;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(37, 48);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(103, 27);
			this.label2.TabIndex = 1;
			this.label2.Text = "&Email used when purchasing Licence";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(37, 26);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(35, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "&Name";
			// 
			// wdHorzLine1
			// 
			this.wdHorzLine1.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.wdHorzLine1.BackColor = System.Drawing.Color.Transparent;
			this.wdHorzLine1.FitWidth = false;
			this.wdHorzLine1.Location = new System.Drawing.Point(0, 365);
			this.wdHorzLine1.Name = "wdHorzLine1";
			this.wdHorzLine1.Size = new System.Drawing.Size(382, 2);
			this.wdHorzLine1.Style = System.Windows.Forms.Border3DStyle.Etched;
			this.wdHorzLine1.TabIndex = 1;
			this.wdHorzLine1.TabStop = false;
			// 
			// btnGenerate
			// 
			this.btnGenerate.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnGenerate.Enabled = false;
			this.btnGenerate.Location = new System.Drawing.Point(16, 371);
			this.btnGenerate.Name = "btnGenerate";
			this.btnGenerate.Size = new System.Drawing.Size(104, 23);
			this.btnGenerate.TabIndex = 2;
			this.btnGenerate.Text = "&Generate Request";
			this.btnGenerate.UseVisualStyleBackColor = true;
			// 
			// btnView
			// 
			this.btnView.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnView.Enabled = false;
			this.btnView.Location = new System.Drawing.Point(152, 371);
			this.btnView.Name = "btnView";
			this.btnView.Size = new System.Drawing.Size(104, 23);
			this.btnView.TabIndex = 3;
			this.btnView.Text = "&View Request";
			this.btnView.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(285, 371);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// wdGroupBoxMsg
			// 
			this.wdGroupBoxMsg.BackGroundImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.wdGroupBoxMsg.BorderColor = System.Drawing.SystemColors.ActiveBorder;
			this.wdGroupBoxMsg.Caption = null;
			this.wdGroupBoxMsg.Controls.Add(this.label3);
			this.wdGroupBoxMsg.Controls.Add(this.lblLink);
			this.wdGroupBoxMsg.Controls.Add(this.lblMsg);
			this.wdGroupBoxMsg.CornerType = ((torveTec.wdUtils.CornerType) ((((torveTec.wdUtils.CornerType.TopLeft | torveTec.wdUtils.CornerType.TopRight) 
            | torveTec.wdUtils.CornerType.BottomLeft) 
            | torveTec.wdUtils.CornerType.BottomRight)));
			this.wdGroupBoxMsg.GradientAngle = 0F;
			this.wdGroupBoxMsg.GradientColor1 = System.Drawing.Color.Empty;
			this.wdGroupBoxMsg.GradientColor2 = System.Drawing.Color.Empty;
			this.wdGroupBoxMsg.GradientFill = false;
			this.wdGroupBoxMsg.Location = new System.Drawing.Point(16, 107);
			this.wdGroupBoxMsg.Name = "wdGroupBoxMsg";
			this.wdGroupBoxMsg.Size = new System.Drawing.Size(344, 108);
			this.wdGroupBoxMsg.TabIndex = 5;
			this.wdGroupBoxMsg.TextAlignment = System.Windows.Forms.HorizontalAlignment.Left;
			this.wdGroupBoxMsg.TextOnLine = false;
			this.wdGroupBoxMsg.Visible = false;
			// 
			// lblLink
			// 
			this.lblLink.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lblLink.Location = new System.Drawing.Point(49, 70);
			this.lblLink.Name = "lblLink";
			this.lblLink.Size = new System.Drawing.Size(247, 31);
			this.lblLink.TabIndex = 1;
			this.lblLink.TabStop = true;
			this.lblLink.Text = "linkLabel1";
			this.lblLink.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblMsg
			// 
			this.lblMsg.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lblMsg.AutoEllipsis = true;
			this.lblMsg.Location = new System.Drawing.Point(14, 27);
			this.lblMsg.Name = "lblMsg";
			this.lblMsg.Size = new System.Drawing.Size(317, 40);
			this.lblMsg.TabIndex = 0;
			this.lblMsg.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl = this;
			// 
			// wdGroupBoxView
			// 
			this.wdGroupBoxView.BackGroundImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.wdGroupBoxView.BorderColor = System.Drawing.SystemColors.ActiveBorder;
			this.wdGroupBoxView.Caption = "Request Contents";
			this.wdGroupBoxView.Controls.Add(this.textBoxDummy1);
			this.wdGroupBoxView.CornerType = ((torveTec.wdUtils.CornerType) ((((torveTec.wdUtils.CornerType.TopLeft | torveTec.wdUtils.CornerType.TopRight) 
            | torveTec.wdUtils.CornerType.BottomLeft) 
            | torveTec.wdUtils.CornerType.BottomRight)));
			this.wdGroupBoxView.GradientAngle = 0F;
			this.wdGroupBoxView.GradientColor1 = System.Drawing.Color.Empty;
			this.wdGroupBoxView.GradientColor2 = System.Drawing.Color.Empty;
			this.wdGroupBoxView.GradientFill = false;
			this.wdGroupBoxView.Location = new System.Drawing.Point(16, 227);
			this.wdGroupBoxView.Name = "wdGroupBoxView";
			this.wdGroupBoxView.Padding = new System.Windows.Forms.Padding(3);
			this.wdGroupBoxView.Size = new System.Drawing.Size(344, 132);
			this.wdGroupBoxView.TabIndex = 6;
			this.wdGroupBoxView.TextAlignment = System.Windows.Forms.HorizontalAlignment.Left;
			this.wdGroupBoxView.TextOnLine = false;
			this.wdGroupBoxView.Visible = false;
			// 
			// textBoxDummy1
			// 
			this.textBoxDummy1.BackColor = System.Drawing.SystemColors.Window;
			this.textBoxDummy1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBoxDummy1.Location = new System.Drawing.Point(6, 16);
			this.textBoxDummy1.Name = "textBoxDummy1";
			this.textBoxDummy1.Size = new System.Drawing.Size(332, 109);
			this.textBoxDummy1.TabIndex = 0;
			this.textBoxDummy1.Text = "textBoxDummy1";
			this.textBoxDummy1.TextAlign = System.Drawing.StringAlignment.Near;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(68, 7);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(208, 13);
			this.label3.TabIndex = 2;
			this.label3.Text = "The licence request file has been saved to";
			// 
			// RegistrationForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(378, 398);
			this.Controls.Add(this.wdGroupBoxView);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnView);
			this.Controls.Add(this.btnGenerate);
			this.Controls.Add(this.wdHorzLine1);
			this.Controls.Add(this.wdGroupBoxMsg);
			this.Controls.Add(this.groupBoxLicence);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RegistrationForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Registration Request";
			this.groupBoxLicence.ResumeLayout(false);
			this.groupBoxLicence.PerformLayout();
			this.wdGroupBoxMsg.ResumeLayout(false);
			this.wdGroupBoxMsg.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			this.wdGroupBoxView.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		#region public Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="lic">Main form holding the licence</param>
		public RegistrationForm(MainForm lic)
		{
			InitializeComponent();

			licence = lic;
			// At first only the details group shows. OnGenrate grows the form to MessageHeight
			// (290) and OnView grows it to ViewHeight (430). The bottom-anchored buttons and line
			// move down with the form.
			this.Height = 180;

			wru = licence.Licence.GetUserDetail("RegisteredOwner");
			pid = licence.Licence.GetUserDetail("ProductID");

			tbName.Validated += new EventHandler(OnValidateName);
			tbEmail.Validated += new EventHandler(OnValidateEmail);
			btnGenerate.Click += new EventHandler(OnGenrate);
			btnView.Click += new EventHandler(OnView);

			// setup link label
			lblLink.Text = REGISTER_MSG + REGISTER_EMAIL;
			// The link covers only the address. It starts at REGISTER_MSG.Length, which is 36,
			// just after the trailing space, and spans the length of the address.
			lblLink.Links.Add(REGISTER_MSG.Length, REGISTER_EMAIL.Length);
			// Click fires for a press anywhere on the label, not only on the linked span.
			lblLink.Click += new EventHandler(OnSendmail);		
		}

		#endregion
		#region Validaton Handlers
		/// <summary>
		/// Called when email is validated
		/// </summary>
		void OnValidateEmail(object o, EventArgs e)
		{
			// The flag is reset first so that any failing check leaves it set.
			emailInvalid = true;

			if (IsValidEmail(tbEmail.Text))
			{
				errorProvider1.SetError(tbEmail, "");
				emailInvalid = false;
			}
			else
			{
				errorProvider1.SetError(tbEmail, "Please enter a valid email address");
			}
			// Validated fires when focus leaves the box, so the Generate button only updates at
			// that point.
			Validated();
		}

		/// <summary>
		/// Called when name is validated
		/// </summary>
		void OnValidateName(object o, EventArgs e)
		{
			nameInvalid = true;

			if (tbName.Text.Length == 0)
			{
				errorProvider1.SetError(tbName, "Please enter your name");
			}
			else
			{
				nameInvalid = false;
				errorProvider1.SetError(tbName, "");
			}
			Validated();
		}

		#endregion
		#region Private Button Handlers
		
		/// <summary>
		/// Called when user clicks generate request
		/// </summary>
		void OnGenrate(object o, EventArgs e)
		{
			name = tbName.Text;
			email = tbEmail.Text;

			// GenerateRequest sets filePath, which ReadRequest and the mail link both use, so it
			// must run first.
			GenerateRequest();

			// show fields
			wdGroupBoxMsg.Visible = true;
			this.Height = MessageHeight;

			// load in file
			ReadRequest();

			btnGenerate.Enabled = false;
			btnView.Enabled = true;
			btnCancel.Text = "Close";
		}

		/// <summary>
		/// Called when user clicks view request
		/// </summary>
		void OnView(object o, EventArgs e)
		{
			string mode = "";

			// dislay request
			if (btnView.Text.Contains("View"))
			{
				this.Height = ViewHeight;
				wdGroupBoxView.Visible = true;
				mode = "Hide";
			}
			else
			{
				this.Height = MessageHeight;
				wdGroupBoxView.Visible = false;
				mode = "View";
			}

			// The button text names what the next click will do. OnView looks for "View" in it to
			// decide which state to switch to.
			btnView.Text = string.Format("{0} Request", mode);
		}

		/// <summary>
		/// Called when user clicks send mail link
		/// </summary>
		void OnSendmail(object o, EventArgs e)
		{
			torveTec.wdUtils.wdMail.Send(REGISTER_EMAIL, REGISTER_TITLE, "", filePath);
		}

		#endregion
		#region Private Functions
		/// <summary>
		/// Check whether email entered is valid
		/// </summary>
		bool IsValidEmail(string strIn)
		{
			return Regex.IsMatch(strIn, @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
		}

		/// <summary>
		/// Validate and enable generatebutton
		/// </summary>
		void Validated()
		{
			// Both flags start true, so Generate stays disabled until each box has been left once
			// holding valid text.
			btnGenerate.Enabled = !nameInvalid && !emailInvalid;
		}

		/// <summary>
		/// Creates the registration XML file
		/// </summary>
		private void GenerateRequest()
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml("<PIO_Licence/>");
			XmlNode rootNode = xmlDoc.DocumentElement;
			XmlElement elem;

			// name
			elem = xmlDoc.CreateElement("name");
			// InnerText escapes markup characters, so a name containing & or < still gives
			// well-formed XML.
			elem.InnerText = name;
			rootNode.AppendChild(elem);

			// email
			elem = xmlDoc.CreateElement("email");
			elem.InnerText = email;
			rootNode.AppendChild(elem);

			// date
			elem = xmlDoc.CreateElement("requestDate");
			// The "s" format gives yyyy-MM-ddTHH:mm:ss in local time, with no offset.
			elem.InnerText = DateTime.Now.ToString("s"); // must be in sortable format
			rootNode.AppendChild(elem);

			// version
			elem = xmlDoc.CreateElement("version");
			elem.InnerText = Application.ProductVersion;
			rootNode.AppendChild(elem);

			// wru
			elem = xmlDoc.CreateElement("wru");
			elem.InnerText = wru;
			rootNode.AppendChild(elem);

			// wid
			elem = xmlDoc.CreateElement("wid");
			elem.InnerText = licence.Licence.EncodeId(pid);
			rootNode.AppendChild(elem);
			
			// save file
			filePath = string.Format(@"{0}\{1}.PIO.Request", Environment.GetFolderPath(Environment.SpecialFolder.Personal), email);
			xmlDoc.Save(filePath);

			// show file
			lblMsg.Text = string.Format("{0}",filePath);
		}

		/// <summary>
		/// Reads the contents of the registration file
		/// </summary>
		private void ReadRequest()
		{
			StreamReader sr = null;
			try
			{
				sr = new StreamReader(filePath);
				textBoxDummy1.Text = sr.ReadToEnd();
			}
			finally 
			{   
				sr.Close();            
			}
		}

		#endregion
	} // class
} // namespace
