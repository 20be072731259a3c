namespace MYF2014
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.ValueOfInvoice = new System.Windows.Forms.TextBox();
            this.FromDate = new System.Windows.Forms.DateTimePicker();
            this.ToDate = new System.Windows.Forms.DateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.CalculateBtn = new System.Windows.Forms.Button();
            this.TaxDocList = new System.Windows.Forms.ListView();
            this.TaxDoc = new System.Windows.Forms.ColumnHeader();
            this.VatNumber = new System.Windows.Forms.ColumnHeader();
            this.NumberOfDocs = new System.Windows.Forms.ColumnHeader();
            this.TotalValues = new System.Windows.Forms.ColumnHeader();
            this.Vat = new System.Windows.Forms.ColumnHeader();
            this.ExportToExcelBtn = new System.Windows.Forms.Button();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.DetailedInvoicesBtn = new System.Windows.Forms.CheckBox();
            this.user = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.password = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.UploadBtn = new System.Windows.Forms.Button();
            this.FileFolder = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.ChooseFolder = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 85);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(101, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Ποσά μεγαλύτερα ";
            // 
            // ValueOfInvoice
            // 
            this.ValueOfInvoice.Location = new System.Drawing.Point(126, 81);
            this.ValueOfInvoice.Name = "ValueOfInvoice";
            this.ValueOfInvoice.Size = new System.Drawing.Size(80, 20);
            this.ValueOfInvoice.TabIndex = 1;
            // 
            // FromDate
            // 
            this.FromDate.Location = new System.Drawing.Point(126, 12);
            this.FromDate.Name = "FromDate";
            this.FromDate.Size = new System.Drawing.Size(200, 20);
            this.FromDate.TabIndex = 2;
            // 
            // ToDate
            // 
            this.ToDate.Location = new System.Drawing.Point(126, 35);
            this.ToDate.Name = "ToDate";
            this.ToDate.Size = new System.Drawing.Size(200, 20);
            this.ToDate.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(51, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(62, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Από ημ/νία";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(48, 39);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "Έως ημ/νία";
            // 
            // CalculateBtn
            // 
            this.CalculateBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.CalculateBtn.Location = new System.Drawing.Point(495, 15);
            this.CalculateBtn.Name = "CalculateBtn";
            this.CalculateBtn.Size = new System.Drawing.Size(99, 23);
            this.CalculateBtn.TabIndex = 6;
            this.CalculateBtn.Text = "Υπολογισμός";
            this.CalculateBtn.UseVisualStyleBackColor = true;
            this.CalculateBtn.Visible = false;
            this.CalculateBtn.Click += new System.EventHandler(this.Calculate_Click);
            // 
            // TaxDocList
            // 
            this.TaxDocList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TaxDocList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.TaxDoc,
            this.VatNumber,
            this.NumberOfDocs,
            this.TotalValues,
            this.Vat});
            this.TaxDocList.FullRowSelect = true;
            this.TaxDocList.Location = new System.Drawing.Point(12, 135);
            this.TaxDocList.Name = "TaxDocList";
            this.TaxDocList.Size = new System.Drawing.Size(582, 189);
            this.TaxDocList.TabIndex = 7;
            this.TaxDocList.UseCompatibleStateImageBehavior = false;
            this.TaxDocList.View = System.Windows.Forms.View.Details;
            // 
            // TaxDoc
            // 
            this.TaxDoc.Text = "Παραστατικό";
            this.TaxDoc.Width = 124;
            // 
            // VatNumber
            // 
            this.VatNumber.Text = "ΑΦΜ";
            // 
            // NumberOfDocs
            // 
            this.NumberOfDocs.Text = "Πλήθος στοιχείων";
            // 
            // TotalValues
            // 
            this.TotalValues.Text = "Αξία Συναλλαγής";
            // 
            // Vat
            // 
            this.Vat.Text = "Φ.Π.Α.";
            // 
            // ExportToExcelBtn
            // 
            this.ExportToExcelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ExportToExcelBtn.Location = new System.Drawing.Point(495, 44);
            this.ExportToExcelBtn.Name = "ExportToExcelBtn";
            this.ExportToExcelBtn.Size = new System.Drawing.Size(99, 23);
            this.ExportToExcelBtn.TabIndex = 8;
            this.ExportToExcelBtn.Text = "Export to Excel";
            this.ExportToExcelBtn.UseVisualStyleBackColor = true;
            this.ExportToExcelBtn.Visible = false;
            this.ExportToExcelBtn.Click += new System.EventHandler(this.ExportToExcelBtn_Click);
            // 
            // DetailedInvoicesBtn
            // 
            this.DetailedInvoicesBtn.AutoSize = true;
            this.DetailedInvoicesBtn.Checked = true;
            this.DetailedInvoicesBtn.CheckState = System.Windows.Forms.CheckState.Checked;
            this.DetailedInvoicesBtn.Location = new System.Drawing.Point(246, 83);
            this.DetailedInvoicesBtn.Name = "DetailedInvoicesBtn";
            this.DetailedInvoicesBtn.Size = new System.Drawing.Size(185, 17);
            this.DetailedInvoicesBtn.TabIndex = 9;
            this.DetailedInvoicesBtn.Text = "Αναλυτικά Τιμολόγια Πωλήσεων";
            this.DetailedInvoicesBtn.UseVisualStyleBackColor = true;
            // 
            // user
            // 
            this.user.Location = new System.Drawing.Point(126, 104);
            this.user.Name = "user";
            this.user.Size = new System.Drawing.Size(200, 20);
            this.user.TabIndex = 11;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(84, 108);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(29, 13);
            this.label4.TabIndex = 10;
            this.label4.Text = "User";
            // 
            // password
            // 
            this.password.Location = new System.Drawing.Point(394, 104);
            this.password.Name = "password";
            this.password.Size = new System.Drawing.Size(200, 20);
            this.password.TabIndex = 13;
            this.password.UseSystemPasswordChar = true;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(335, 108);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(53, 13);
            this.label5.TabIndex = 12;
            this.label5.Text = "Password";
            // 
            // UploadBtn
            // 
            this.UploadBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.UploadBtn.Location = new System.Drawing.Point(495, 73);
            this.UploadBtn.Name = "UploadBtn";
            this.UploadBtn.Size = new System.Drawing.Size(99, 23);
            this.UploadBtn.TabIndex = 14;
            this.UploadBtn.Text = "Upload";
            this.UploadBtn.UseVisualStyleBackColor = true;
            this.UploadBtn.Click += new System.EventHandler(this.UploadBtn_Click);
            // 
            // FileFolder
            // 
            this.FileFolder.Location = new System.Drawing.Point(126, 58);
            this.FileFolder.Name = "FileFolder";
            this.FileFolder.Size = new System.Drawing.Size(200, 20);
            this.FileFolder.TabIndex = 16;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(29, 62);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(84, 13);
            this.label6.TabIndex = 15;
            this.label6.Text = "Αποθήκευση σε";
            // 
            // ChooseFolder
            // 
            this.ChooseFolder.Location = new System.Drawing.Point(332, 56);
            this.ChooseFolder.Name = "ChooseFolder";
            this.ChooseFolder.Size = new System.Drawing.Size(21, 23);
            this.ChooseFolder.TabIndex = 17;
            this.ChooseFolder.Text = "...";
            this.ChooseFolder.UseVisualStyleBackColor = true;
            this.ChooseFolder.Click += new System.EventHandler(this.ChooseFolder_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(606, 336);
            this.Controls.Add(this.ChooseFolder);
            this.Controls.Add(this.FileFolder);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.UploadBtn);
            this.Controls.Add(this.password);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.user);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.DetailedInvoicesBtn);
            this.Controls.Add(this.ExportToExcelBtn);
            this.Controls.Add(this.TaxDocList);
            this.Controls.Add(this.CalculateBtn);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.ToDate);
            this.Controls.Add(this.FromDate);
            this.Controls.Add(this.ValueOfInvoice);
            this.Controls.Add(this.label1);
            this.Name = "MainForm";
            this.Text = "Κατάσταση Τιμολογίων";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox ValueOfInvoice;
        private System.Windows.Forms.DateTimePicker FromDate;
        private System.Windows.Forms.DateTimePicker ToDate;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button CalculateBtn;
        private System.Windows.Forms.ListView TaxDocList;
        private System.Windows.Forms.ColumnHeader TaxDoc;
        private System.Windows.Forms.ColumnHeader VatNumber;
        private System.Windows.Forms.ColumnHeader NumberOfDocs;
        private System.Windows.Forms.ColumnHeader TotalValues;
        private System.Windows.Forms.ColumnHeader Vat;
        private System.Windows.Forms.Button ExportToExcelBtn;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.CheckBox DetailedInvoicesBtn;
        private System.Windows.Forms.TextBox user;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox password;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button UploadBtn;
        private System.Windows.Forms.TextBox FileFolder;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button ChooseFolder;
    }
}
