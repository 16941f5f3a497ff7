namespace PHTest.MenuItems
{
    partial class Settings
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Settings));
            this.groupBox = new System.Windows.Forms.GroupBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnDefaults = new System.Windows.Forms.Button();
            this.txtCallTimeout = new System.Windows.Forms.TextBox();
            this.txtCheckTimeout = new System.Windows.Forms.TextBox();
            this.lblWebServiceCallTimeout = new System.Windows.Forms.Label();
            this.lblUrlCheckTimeout = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtDescription = new System.Windows.Forms.RichTextBox();
            this.groupBox.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox
            // 
            this.groupBox.Controls.Add(this.btnClose);
            this.groupBox.Controls.Add(this.btnSave);
            this.groupBox.Controls.Add(this.btnDefaults);
            this.groupBox.Controls.Add(this.txtCallTimeout);
            this.groupBox.Controls.Add(this.txtCheckTimeout);
            this.groupBox.Controls.Add(this.lblWebServiceCallTimeout);
            this.groupBox.Controls.Add(this.lblUrlCheckTimeout);
            this.groupBox.Location = new System.Drawing.Point(7, 12);
            this.groupBox.Name = "groupBox";
            this.groupBox.Size = new System.Drawing.Size(271, 193);
            this.groupBox.TabIndex = 0;
            this.groupBox.TabStop = false;
            this.groupBox.Text = "Timeout Connection Settings";
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(6, 146);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(60, 23);
            this.btnClose.TabIndex = 6;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(181, 146);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 5;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnDefaults
            // 
            this.btnDefaults.Location = new System.Drawing.Point(70, 146);
            this.btnDefaults.Name = "btnDefaults";
            this.btnDefaults.Size = new System.Drawing.Size(106, 23);
            this.btnDefaults.TabIndex = 4;
            this.btnDefaults.Text = "Set To Defaults";
            this.btnDefaults.UseVisualStyleBackColor = true;
            this.btnDefaults.Click += new System.EventHandler(this.btnDefault_Click);
            // 
            // txtCallTimeout
            // 
            this.txtCallTimeout.Location = new System.Drawing.Point(181, 82);
            this.txtCallTimeout.Name = "txtCallTimeout";
            this.txtCallTimeout.Size = new System.Drawing.Size(75, 20);
            this.txtCallTimeout.TabIndex = 3;
            this.txtCallTimeout.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Numeric_TextBox_KeyDown);
            this.txtCallTimeout.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Numeric_TextBox_KeyPress);
            // 
            // txtCheckTimeout
            // 
            this.txtCheckTimeout.Location = new System.Drawing.Point(181, 40);
            this.txtCheckTimeout.Name = "txtCheckTimeout";
            this.txtCheckTimeout.Size = new System.Drawing.Size(75, 20);
            this.txtCheckTimeout.TabIndex = 2;
            this.txtCheckTimeout.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Numeric_TextBox_KeyDown);
            this.txtCheckTimeout.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Numeric_TextBox_KeyPress);
            // 
            // lblWebServiceCallTimeout
            // 
            this.lblWebServiceCallTimeout.AutoSize = true;
            this.lblWebServiceCallTimeout.Location = new System.Drawing.Point(9, 85);
            this.lblWebServiceCallTimeout.Name = "lblWebServiceCallTimeout";
            this.lblWebServiceCallTimeout.Size = new System.Drawing.Size(130, 13);
            this.lblWebServiceCallTimeout.TabIndex = 1;
            this.lblWebServiceCallTimeout.Text = "Web Service Call Timeout";
            // 
            // lblUrlCheckTimeout
            // 
            this.lblUrlCheckTimeout.AutoSize = true;
            this.lblUrlCheckTimeout.Location = new System.Drawing.Point(9, 43);
            this.lblUrlCheckTimeout.Name = "lblUrlCheckTimeout";
            this.lblUrlCheckTimeout.Size = new System.Drawing.Size(152, 13);
            this.lblUrlCheckTimeout.TabIndex = 0;
            this.lblUrlCheckTimeout.Text = "Url Check Connection Timeout";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtDescription);
            this.groupBox1.Location = new System.Drawing.Point(284, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(205, 193);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Description";
            // 
            // txtDescription
            // 
            this.txtDescription.Location = new System.Drawing.Point(7, 20);
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.ReadOnly = true;
            this.txtDescription.Size = new System.Drawing.Size(192, 167);
            this.txtDescription.TabIndex = 0;
            this.txtDescription.Text = "";
            // 
            // Settings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(501, 221);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "Settings";
            this.Text = "PHConnectionTest Settings";
            this.Shown += new System.EventHandler(this.Settings_Shown);
            this.groupBox.ResumeLayout(false);
            this.groupBox.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.GroupBox groupBox;
        private System.Windows.Forms.TextBox txtCallTimeout;
        private System.Windows.Forms.TextBox txtCheckTimeout;
        private System.Windows.Forms.Label lblWebServiceCallTimeout;
        private System.Windows.Forms.Label lblUrlCheckTimeout;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnDefaults;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RichTextBox txtDescription;
        private System.Windows.Forms.Button btnClose;
    }
}
