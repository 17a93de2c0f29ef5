namespace CertForm
{
    partial class CertificateEnroll
    {
        private System.Windows.Forms.TextBox requestText;
        private System.Windows.Forms.Button createRequestButton;
        private System.Windows.Forms.GroupBox infoGroup;
        private System.Windows.Forms.RadioButton certType2;
        private System.Windows.Forms.RadioButton certType1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox referenceText;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox extendedKeyUsage;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox CSPList;
        private System.Windows.Forms.TextBox fileNameText;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.RadioButton keySpec2;
        private System.Windows.Forms.RadioButton keySpec1;
        private System.Windows.Forms.GroupBox keySpecGroup;
        private System.Windows.Forms.CheckBox useLocalstoreCheck;
        private System.Windows.Forms.CheckBox exportableCheck;
        private System.Windows.Forms.Button btnBack;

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
            this.requestText = new System.Windows.Forms.TextBox();
            this.createRequestButton = new System.Windows.Forms.Button();
            this.infoGroup = new System.Windows.Forms.GroupBox();
            this.useLocalstoreCheck = new System.Windows.Forms.CheckBox();
            this.exportableCheck = new System.Windows.Forms.CheckBox();
            this.keySpecGroup = new System.Windows.Forms.GroupBox();
            this.keySpec1 = new System.Windows.Forms.RadioButton();
            this.keySpec2 = new System.Windows.Forms.RadioButton();
            this.CSPList = new System.Windows.Forms.ComboBox();
            this.fileNameText = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.extendedKeyUsage = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.certType2 = new System.Windows.Forms.RadioButton();
            this.certType1 = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.referenceText = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnBack = new System.Windows.Forms.Button();
            this.infoGroup.SuspendLayout();
            this.keySpecGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // requestText
            // 
            this.requestText.Location = new System.Drawing.Point(2, 221);
            this.requestText.Multiline = true;
            this.requestText.Name = "requestText";
            this.requestText.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.requestText.Size = new System.Drawing.Size(650, 255);
            this.requestText.TabIndex = 12;
            // 
            // createRequestButton
            // 
            this.createRequestButton.Location = new System.Drawing.Point(522, 482);
            this.createRequestButton.Name = "createRequestButton";
            this.createRequestButton.Size = new System.Drawing.Size(103, 24);
            this.createRequestButton.TabIndex = 14;
            this.createRequestButton.Text = "Create Request";
            this.createRequestButton.Click += new System.EventHandler(this.createRequestButton_Click);
            // 
            // infoGroup
            // 
            this.infoGroup.Controls.Add(this.useLocalstoreCheck);
            this.infoGroup.Controls.Add(this.exportableCheck);
            this.infoGroup.Controls.Add(this.keySpecGroup);
            this.infoGroup.Controls.Add(this.CSPList);
            this.infoGroup.Controls.Add(this.fileNameText);
            this.infoGroup.Controls.Add(this.label7);
            this.infoGroup.Controls.Add(this.label5);
            this.infoGroup.Controls.Add(this.label4);
            this.infoGroup.Controls.Add(this.extendedKeyUsage);
            this.infoGroup.Controls.Add(this.label3);
            this.infoGroup.Controls.Add(this.certType2);
            this.infoGroup.Controls.Add(this.certType1);
            this.infoGroup.Controls.Add(this.label2);
            this.infoGroup.Controls.Add(this.referenceText);
            this.infoGroup.Controls.Add(this.label1);
            this.infoGroup.Location = new System.Drawing.Point(2, 4);
            this.infoGroup.Name = "infoGroup";
            this.infoGroup.Size = new System.Drawing.Size(650, 211);
            this.infoGroup.TabIndex = 16;
            this.infoGroup.TabStop = false;
            this.infoGroup.Text = "Identifying Information";
            // 
            // useLocalstoreCheck
            // 
            this.useLocalstoreCheck.AutoSize = true;
            this.useLocalstoreCheck.Checked = true;
            this.useLocalstoreCheck.CheckState = System.Windows.Forms.CheckState.Checked;
            this.useLocalstoreCheck.Location = new System.Drawing.Point(366, 147);
            this.useLocalstoreCheck.Name = "useLocalstoreCheck";
            this.useLocalstoreCheck.Size = new System.Drawing.Size(197, 17);
            this.useLocalstoreCheck.TabIndex = 17;
            this.useLocalstoreCheck.Text = "Use Local Computer certificate store";
            this.useLocalstoreCheck.UseVisualStyleBackColor = true;
            // 
            // exportableCheck
            // 
            this.exportableCheck.AutoSize = true;
            this.exportableCheck.Location = new System.Drawing.Point(366, 124);
            this.exportableCheck.Name = "exportableCheck";
            this.exportableCheck.Size = new System.Drawing.Size(141, 17);
            this.exportableCheck.TabIndex = 16;
            this.exportableCheck.Text = "Mark keys as exportable";
            this.exportableCheck.UseVisualStyleBackColor = true;
            // 
            // keySpecGroup
            // 
            this.keySpecGroup.Controls.Add(this.keySpec1);
            this.keySpecGroup.Controls.Add(this.keySpec2);
            this.keySpecGroup.Location = new System.Drawing.Point(366, 70);
            this.keySpecGroup.Name = "keySpecGroup";
            this.keySpecGroup.Size = new System.Drawing.Size(204, 45);
            this.keySpecGroup.TabIndex = 15;
            this.keySpecGroup.TabStop = false;
            this.keySpecGroup.Text = "Key Spec";
            // 
            // keySpec1
            // 
            this.keySpec1.AutoSize = true;
            this.keySpec1.Location = new System.Drawing.Point(16, 18);
            this.keySpec1.Name = "keySpec1";
            this.keySpec1.Size = new System.Drawing.Size(73, 17);
            this.keySpec1.TabIndex = 13;
            this.keySpec1.Text = "Exchange";
            this.keySpec1.UseVisualStyleBackColor = true;
            // 
            // keySpec2
            // 
            this.keySpec2.AutoSize = true;
            this.keySpec2.Checked = true;
            this.keySpec2.Location = new System.Drawing.Point(104, 18);
            this.keySpec2.Name = "keySpec2";
            this.keySpec2.Size = new System.Drawing.Size(70, 17);
            this.keySpec2.TabIndex = 14;
            this.keySpec2.TabStop = true;
            this.keySpec2.Text = "Signature";
            this.keySpec2.UseVisualStyleBackColor = true;
            // 
            // CSPList
            // 
            this.CSPList.Cursor = System.Windows.Forms.Cursors.Default;
            this.CSPList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CSPList.FormattingEnabled = true;
            this.CSPList.Location = new System.Drawing.Point(58, 138);
            this.CSPList.Name = "CSPList";
            this.CSPList.Size = new System.Drawing.Size(277, 21);
            this.CSPList.TabIndex = 12;
            // 
            // fileNameText
            // 
            this.fileNameText.Location = new System.Drawing.Point(109, 178);
            this.fileNameText.Name = "fileNameText";
            this.fileNameText.Size = new System.Drawing.Size(373, 20);
            this.fileNameText.TabIndex = 11;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(11, 185);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(92, 13);
            this.label7.TabIndex = 10;
            this.label7.Text = "Output File Name:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(11, 146);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(34, 13);
            this.label5.TabIndex = 8;
            this.label5.Text = "CSP: ";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(11, 124);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(195, 13);
            this.label4.TabIndex = 7;
            this.label4.Text = "Cryptographic Service Provider Options:";
            // 
            // extendedKeyUsage
            // 
            this.extendedKeyUsage.Cursor = System.Windows.Forms.Cursors.Default;
            this.extendedKeyUsage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.extendedKeyUsage.FormattingEnabled = true;
            this.extendedKeyUsage.Items.AddRange(new object[] {
            "Client Authentication",
            "Server Authentication"});
            this.extendedKeyUsage.Location = new System.Drawing.Point(130, 76);
            this.extendedKeyUsage.Name = "extendedKeyUsage";
            this.extendedKeyUsage.Size = new System.Drawing.Size(204, 21);
            this.extendedKeyUsage.TabIndex = 6;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(11, 79);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(113, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "Extended Key Usage: ";
            // 
            // certType2
            // 
            this.certType2.AutoSize = true;
            this.certType2.Location = new System.Drawing.Point(268, 46);
            this.certType2.Name = "certType2";
            this.certType2.Size = new System.Drawing.Size(171, 17);
            this.certType2.TabIndex = 4;
            this.certType2.Text = "SSL/TLS (Web/SMTP Server)";
            this.certType2.UseVisualStyleBackColor = true;
            this.certType2.CheckedChanged += new System.EventHandler(this.certType2_CheckedChanged);
            // 
            // certType1
            // 
            this.certType1.AutoSize = true;
            this.certType1.Checked = true;
            this.certType1.Location = new System.Drawing.Point(105, 43);
            this.certType1.Name = "certType1";
            this.certType1.Size = new System.Drawing.Size(157, 17);
            this.certType1.TabIndex = 3;
            this.certType1.TabStop = true;
            this.certType1.Text = "Client (OLIS, eReferral, etc.)";
            this.certType1.UseVisualStyleBackColor = true;
            this.certType1.CheckedChanged += new System.EventHandler(this.certType1_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(11, 48);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(87, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Certificate Type: ";
            // 
            // referenceText
            // 
            this.referenceText.Location = new System.Drawing.Point(91, 12);
            this.referenceText.Name = "referenceText";
            this.referenceText.Size = new System.Drawing.Size(391, 20);
            this.referenceText.TabIndex = 1;
            this.referenceText.Leave += new System.EventHandler(this.referenceText_Leave);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(11, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(73, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Reference #: ";
            // 
            // btnBack
            // 
            this.btnBack.Location = new System.Drawing.Point(25, 482);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(75, 23);
            this.btnBack.TabIndex = 18;
            this.btnBack.Text = "<< Back";
            this.btnBack.UseVisualStyleBackColor = true;
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // CertificateEnroll
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(651, 514);
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.infoGroup);
            this.Controls.Add(this.createRequestButton);
            this.Controls.Add(this.requestText);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "CertificateEnroll";
            this.Text = "eHealth Certificate Enroll Tool";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CertificateEnroll_FormClosed);
            this.Load += new System.EventHandler(this.CertificateEnroll_Load);
            this.infoGroup.ResumeLayout(false);
            this.infoGroup.PerformLayout();
            this.keySpecGroup.ResumeLayout(false);
            this.keySpecGroup.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
