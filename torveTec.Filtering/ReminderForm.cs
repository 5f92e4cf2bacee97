/*
 * Dialog whose constructor takes the licence object and the remaining-days count from the given
 * MainForm; the two button handlers then set ReminderShown on that licence.
 */
using System;
using torveTec.wdCtrl;
using System.Windows.Forms;

namespace torveTec.Filtering {
   /// <summary>
   /// Evaluation reminder showing the days remaining. Either button closes it with DialogResult.OK
   /// and marks the reminder as shown.
   /// </summary>
   class ReminderForm : Form {
      #region compiler generated code

      protected override void Dispose(bool disposing) {
         if(disposing && components != null) {
            components.Dispose();
         }
         base.Dispose(disposing);
      }
      private void InitializeComponent() {
         this.wdHorzLine1 = new torveTec.wdCtrl.wdHorzLine();
         this.btnOK = new System.Windows.Forms.Button();
         this.lblRemaining = new System.Windows.Forms.Label();
         this.btnReg = new System.Windows.Forms.Button();
         this.pictureBox1 = new System.Windows.Forms.PictureBox();
         this.pictureBox2 = new System.Windows.Forms.PictureBox();
         ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
         this.SuspendLayout();
         // 
         // wdHorzLine1
         // 
         this.wdHorzLine1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
         this.wdHorzLine1.BackColor = System.Drawing.Color.Transparent;
         this.wdHorzLine1.FitWidth = false;
         this.wdHorzLine1.Location = new System.Drawing.Point(-3, 102);
         this.wdHorzLine1.Name = "wdHorzLine1";
         this.wdHorzLine1.Size = new System.Drawing.Size(316, 2);
         this.wdHorzLine1.Style = System.Windows.Forms.Border3DStyle.Etched;
         this.wdHorzLine1.TabIndex = 0;
         this.wdHorzLine1.TabStop = false;
         // 
         // btnOK
         // 
         this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
         this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
         this.btnOK.Location = new System.Drawing.Point(25, 111);
         this.btnOK.Name = "btnOK";
         this.btnOK.Size = new System.Drawing.Size(123, 23);
         this.btnOK.TabIndex = 1;
         this.btnOK.TabStop = false;
         this.btnOK.Text = "OK";
         this.btnOK.UseVisualStyleBackColor = true;
         // 
         // lblRemaining
         // 
         this.lblRemaining.BackColor = System.Drawing.Color.Transparent;
         this.lblRemaining.Location = new System.Drawing.Point(53, 78);
         this.lblRemaining.Name = "lblRemaining";
         this.lblRemaining.Size = new System.Drawing.Size(206, 19);
         this.lblRemaining.TabIndex = 3;
         this.lblRemaining.Text = "label1";
         this.lblRemaining.TextAlign = System.Drawing.ContentAlignment.TopCenter;
         // 
         // btnReg
         // 
         this.btnReg.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
         this.btnReg.DialogResult = System.Windows.Forms.DialogResult.OK;
         this.btnReg.Location = new System.Drawing.Point(164, 111);
         this.btnReg.Name = "btnReg";
         this.btnReg.Size = new System.Drawing.Size(123, 23);
         this.btnReg.TabIndex = 2;
         this.btnReg.Text = "Registration Request";
         this.btnReg.UseVisualStyleBackColor = true;
         // 
         // pictureBox1
         // 
         this.pictureBox1.BackgroundImage = global::torveTec.Filtering.Properties.ImageResources.EvalSplash;
         this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
         this.pictureBox1.Location = new System.Drawing.Point(12, 12);
         this.pictureBox1.Name = "pictureBox1";
         this.pictureBox1.Size = new System.Drawing.Size(216, 56);
         this.pictureBox1.TabIndex = 4;
         this.pictureBox1.TabStop = false;
         // 
         // pictureBox2
         // 
         this.pictureBox2.BackgroundImage = global::torveTec.Filtering.Properties.ImageResources.Logo;
         this.pictureBox2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
         this.pictureBox2.Location = new System.Drawing.Point(240, 10);
         this.pictureBox2.Name = "pictureBox2";
         this.pictureBox2.Size = new System.Drawing.Size(60, 60);
         this.pictureBox2.TabIndex = 5;
         this.pictureBox2.TabStop = false;
         // 
         // ReminderForm
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.ClientSize = new System.Drawing.Size(312, 142);
         this.ControlBox = false;
         this.Controls.Add(this.pictureBox2);
         this.Controls.Add(this.pictureBox1);
         this.Controls.Add(this.lblRemaining);
         this.Controls.Add(this.btnReg);
         this.Controls.Add(this.btnOK);
         this.Controls.Add(this.wdHorzLine1);
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = "ReminderForm";
         this.ShowInTaskbar = false;
         this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
         this.Text = "Evaluation Copy";
         ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
         this.ResumeLayout(false);

      }
      #endregion
      #region private vars
      private System.ComponentModel.IContainer components;
      private torveTec.wdCtrl.wdHorzLine wdHorzLine1;
      private System.Windows.Forms.Button btnOK;
      private System.Windows.Forms.Label lblRemaining;
      private System.Windows.Forms.Button btnReg;
      private System.Windows.Forms.PictureBox pictureBox1;
      private System.Windows.Forms.PictureBox pictureBox2;
      MainForm mainForm;
      /// <summary>
      /// Holds the value MainForm.Licence returned at construction, and both handlers write
      /// ReminderShown to it.
      /// </summary>
      LicenceChecker licence;
      #endregion
      #region constructors

      /// <summary>
      /// mainForm must not be null, because its Licence and PIOSettings are read at once.
      /// </summary>
      public ReminderForm(MainForm mainForm) {
         InitializeComponent();
         this.mainForm = mainForm;
         licence = mainForm.Licence;
         // The handlers are attached only after InitializeComponent has created the buttons, since
         // the fields are still null before that.
         btnOK.Click += new EventHandler(btnOK_Click);
         btnReg.Click += new EventHandler(btnReg_Click);
         // Read once at construction, so the count does not change while the dialog stays open.
         lblRemaining.Text = String.Format("{0} days remaining", mainForm.PIOSettings.DaysLeft);
      }

      #endregion
      #region event handlers
      void btnReg_Click(object sender, EventArgs e) {
         // The registration screen opens before the dialog closes. The reminder counts as shown on
         // either path.
         mainForm.ShowRegistration();
         licence.ReminderShown = true;
      }
      void btnOK_Click(object sender, EventArgs e) {
         // ReminderShown is the only state this handler changes; closing comes from btnOK's
         // DialogResult.
         licence.ReminderShown = true;
      }
      #endregion
   }
}
