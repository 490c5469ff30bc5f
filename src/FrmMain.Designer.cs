namespace TSQL2PLSQL
{
    partial class FrmMain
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
            this.gbAccount = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtUserPassword = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cbToDBType = new System.Windows.Forms.ComboBox();
            this.btnConfig = new System.Windows.Forms.Button();
            this.gbFileConvert = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtScriptImportFloder = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtScriptImportFileExt = new System.Windows.Forms.TextBox();
            this.ckbScriptImportIncludeSubFloder = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtScriptExportFloder = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtScriptExportFileExt = new System.Windows.Forms.TextBox();
            this.btnConvert = new System.Windows.Forms.Button();
            this.gbDatabase = new System.Windows.Forms.GroupBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtDBServerAddress = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.txtDBServerPort = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.txtDBLoginUserName = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.txtDBLoginUserPassword = new System.Windows.Forms.TextBox();
            this.btnConnect = new System.Windows.Forms.Button();
            this.label12 = new System.Windows.Forms.Label();
            this.cbDatabase = new System.Windows.Forms.ComboBox();
            this.clbObjects = new System.Windows.Forms.CheckedListBox();
            this.btnExport = new System.Windows.Forms.Button();
            this.rtbLog = new System.Windows.Forms.RichTextBox();
            this.gbAccount.SuspendLayout();
            this.gbFileConvert.SuspendLayout();
            this.gbDatabase.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbAccount
            // 
            this.gbAccount.Controls.Add(this.label1);
            this.gbAccount.Controls.Add(this.txtUserName);
            this.gbAccount.Controls.Add(this.label2);
            this.gbAccount.Controls.Add(this.txtUserPassword);
            this.gbAccount.Controls.Add(this.label3);
            this.gbAccount.Controls.Add(this.cbToDBType);
            this.gbAccount.Controls.Add(this.btnConfig);
            this.gbAccount.Location = new System.Drawing.Point(12, 8);
            this.gbAccount.Name = "gbAccount";
            this.gbAccount.Size = new System.Drawing.Size(776, 60);
            this.gbAccount.TabIndex = 0;
            this.gbAccount.TabStop = false;
            this.gbAccount.Text = "转换账户";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 26);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(49, 13);
            this.label1.TabIndex = 10;
            this.label1.Text = "用户名";
            // 
            // txtUserName
            // 
            this.txtUserName.Location = new System.Drawing.Point(70, 22);
            this.txtUserName.MaxLength = 100;
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(150, 22);
            this.txtUserName.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(240, 26);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(35, 13);
            this.label2.TabIndex = 11;
            this.label2.Text = "密码";
            // 
            // txtUserPassword
            // 
            this.txtUserPassword.Location = new System.Drawing.Point(284, 22);
            this.txtUserPassword.MaxLength = 100;
            this.txtUserPassword.Name = "txtUserPassword";
            this.txtUserPassword.PasswordChar = '*';
            this.txtUserPassword.Size = new System.Drawing.Size(150, 22);
            this.txtUserPassword.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(452, 26);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(77, 13);
            this.label3.TabIndex = 12;
            this.label3.Text = "目标数据库";
            // 
            // cbToDBType
            // 
            this.cbToDBType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbToDBType.Items.AddRange(new object[] {
            "Oracle",
            "达梦",
            "金仓",
            "openGauss"});
            this.cbToDBType.Location = new System.Drawing.Point(530, 22);
            this.cbToDBType.Name = "cbToDBType";
            this.cbToDBType.Size = new System.Drawing.Size(120, 21);
            this.cbToDBType.TabIndex = 2;
            // 
            // btnConfig
            // 
            this.btnConfig.Location = new System.Drawing.Point(668, 19);
            this.btnConfig.Name = "btnConfig";
            this.btnConfig.Size = new System.Drawing.Size(95, 28);
            this.btnConfig.TabIndex = 3;
            this.btnConfig.Text = "参数配置";
            this.btnConfig.UseVisualStyleBackColor = true;
            this.btnConfig.Click += new System.EventHandler(this.btnConfig_Click);
            // 
            // gbFileConvert
            // 
            this.gbFileConvert.Controls.Add(this.label4);
            this.gbFileConvert.Controls.Add(this.txtScriptImportFloder);
            this.gbFileConvert.Controls.Add(this.label5);
            this.gbFileConvert.Controls.Add(this.txtScriptImportFileExt);
            this.gbFileConvert.Controls.Add(this.ckbScriptImportIncludeSubFloder);
            this.gbFileConvert.Controls.Add(this.label6);
            this.gbFileConvert.Controls.Add(this.txtScriptExportFloder);
            this.gbFileConvert.Controls.Add(this.label7);
            this.gbFileConvert.Controls.Add(this.txtScriptExportFileExt);
            this.gbFileConvert.Controls.Add(this.btnConvert);
            this.gbFileConvert.Location = new System.Drawing.Point(12, 74);
            this.gbFileConvert.Name = "gbFileConvert";
            this.gbFileConvert.Size = new System.Drawing.Size(776, 96);
            this.gbFileConvert.TabIndex = 1;
            this.gbFileConvert.TabStop = false;
            this.gbFileConvert.Text = "脚本文件批量转换";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(16, 26);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(63, 13);
            this.label4.TabIndex = 10;
            this.label4.Text = "导入目录";
            // 
            // txtScriptImportFloder
            // 
            this.txtScriptImportFloder.Location = new System.Drawing.Point(86, 22);
            this.txtScriptImportFloder.MaxLength = 300;
            this.txtScriptImportFloder.Name = "txtScriptImportFloder";
            this.txtScriptImportFloder.Size = new System.Drawing.Size(380, 22);
            this.txtScriptImportFloder.TabIndex = 0;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(480, 26);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(63, 13);
            this.label5.TabIndex = 11;
            this.label5.Text = "文件格式";
            // 
            // txtScriptImportFileExt
            // 
            this.txtScriptImportFileExt.Location = new System.Drawing.Point(550, 22);
            this.txtScriptImportFileExt.MaxLength = 20;
            this.txtScriptImportFileExt.Name = "txtScriptImportFileExt";
            this.txtScriptImportFileExt.Size = new System.Drawing.Size(80, 22);
            this.txtScriptImportFileExt.TabIndex = 1;
            // 
            // ckbScriptImportIncludeSubFloder
            // 
            this.ckbScriptImportIncludeSubFloder.AutoSize = true;
            this.ckbScriptImportIncludeSubFloder.Location = new System.Drawing.Point(650, 24);
            this.ckbScriptImportIncludeSubFloder.Name = "ckbScriptImportIncludeSubFloder";
            this.ckbScriptImportIncludeSubFloder.Size = new System.Drawing.Size(96, 17);
            this.ckbScriptImportIncludeSubFloder.TabIndex = 2;
            this.ckbScriptImportIncludeSubFloder.Text = "包括子目录";
            this.ckbScriptImportIncludeSubFloder.UseVisualStyleBackColor = true;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(16, 62);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(63, 13);
            this.label6.TabIndex = 12;
            this.label6.Text = "导出目录";
            // 
            // txtScriptExportFloder
            // 
            this.txtScriptExportFloder.Location = new System.Drawing.Point(86, 58);
            this.txtScriptExportFloder.MaxLength = 300;
            this.txtScriptExportFloder.Name = "txtScriptExportFloder";
            this.txtScriptExportFloder.Size = new System.Drawing.Size(380, 22);
            this.txtScriptExportFloder.TabIndex = 3;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(480, 62);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(63, 13);
            this.label7.TabIndex = 13;
            this.label7.Text = "文件格式";
            // 
            // txtScriptExportFileExt
            // 
            this.txtScriptExportFileExt.Location = new System.Drawing.Point(550, 58);
            this.txtScriptExportFileExt.MaxLength = 20;
            this.txtScriptExportFileExt.Name = "txtScriptExportFileExt";
            this.txtScriptExportFileExt.Size = new System.Drawing.Size(80, 22);
            this.txtScriptExportFileExt.TabIndex = 4;
            // 
            // btnConvert
            // 
            this.btnConvert.Location = new System.Drawing.Point(668, 55);
            this.btnConvert.Name = "btnConvert";
            this.btnConvert.Size = new System.Drawing.Size(95, 28);
            this.btnConvert.TabIndex = 5;
            this.btnConvert.Text = "开始转换";
            this.btnConvert.UseVisualStyleBackColor = true;
            this.btnConvert.Click += new System.EventHandler(this.btnConvert_Click);
            // 
            // gbDatabase
            // 
            this.gbDatabase.Controls.Add(this.label8);
            this.gbDatabase.Controls.Add(this.txtDBServerAddress);
            this.gbDatabase.Controls.Add(this.label9);
            this.gbDatabase.Controls.Add(this.txtDBServerPort);
            this.gbDatabase.Controls.Add(this.label10);
            this.gbDatabase.Controls.Add(this.txtDBLoginUserName);
            this.gbDatabase.Controls.Add(this.label11);
            this.gbDatabase.Controls.Add(this.txtDBLoginUserPassword);
            this.gbDatabase.Controls.Add(this.btnConnect);
            this.gbDatabase.Controls.Add(this.label12);
            this.gbDatabase.Controls.Add(this.cbDatabase);
            this.gbDatabase.Controls.Add(this.clbObjects);
            this.gbDatabase.Controls.Add(this.btnExport);
            this.gbDatabase.Location = new System.Drawing.Point(12, 176);
            this.gbDatabase.Name = "gbDatabase";
            this.gbDatabase.Size = new System.Drawing.Size(776, 230);
            this.gbDatabase.TabIndex = 2;
            this.gbDatabase.TabStop = false;
            this.gbDatabase.Text = "SQL Server数据库对象导出";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(16, 26);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(49, 13);
            this.label8.TabIndex = 10;
            this.label8.Text = "服务器";
            // 
            // txtDBServerAddress
            // 
            this.txtDBServerAddress.Location = new System.Drawing.Point(70, 22);
            this.txtDBServerAddress.MaxLength = 100;
            this.txtDBServerAddress.Name = "txtDBServerAddress";
            this.txtDBServerAddress.Size = new System.Drawing.Size(150, 22);
            this.txtDBServerAddress.TabIndex = 0;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(232, 26);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(35, 13);
            this.label9.TabIndex = 11;
            this.label9.Text = "端口";
            // 
            // txtDBServerPort
            // 
            this.txtDBServerPort.Location = new System.Drawing.Point(270, 22);
            this.txtDBServerPort.MaxLength = 5;
            this.txtDBServerPort.Name = "txtDBServerPort";
            this.txtDBServerPort.Size = new System.Drawing.Size(60, 22);
            this.txtDBServerPort.TabIndex = 1;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(342, 26);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(49, 13);
            this.label10.TabIndex = 12;
            this.label10.Text = "登录名";
            // 
            // txtDBLoginUserName
            // 
            this.txtDBLoginUserName.Location = new System.Drawing.Point(396, 22);
            this.txtDBLoginUserName.MaxLength = 100;
            this.txtDBLoginUserName.Name = "txtDBLoginUserName";
            this.txtDBLoginUserName.Size = new System.Drawing.Size(110, 22);
            this.txtDBLoginUserName.TabIndex = 2;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(518, 26);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(35, 13);
            this.label11.TabIndex = 13;
            this.label11.Text = "密码";
            // 
            // txtDBLoginUserPassword
            // 
            this.txtDBLoginUserPassword.Location = new System.Drawing.Point(556, 22);
            this.txtDBLoginUserPassword.MaxLength = 100;
            this.txtDBLoginUserPassword.Name = "txtDBLoginUserPassword";
            this.txtDBLoginUserPassword.PasswordChar = '*';
            this.txtDBLoginUserPassword.Size = new System.Drawing.Size(100, 22);
            this.txtDBLoginUserPassword.TabIndex = 3;
            // 
            // btnConnect
            // 
            this.btnConnect.Location = new System.Drawing.Point(668, 19);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(95, 28);
            this.btnConnect.TabIndex = 4;
            this.btnConnect.Text = "连接数据库";
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(16, 62);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(49, 13);
            this.label12.TabIndex = 14;
            this.label12.Text = "数据库";
            // 
            // cbDatabase
            // 
            this.cbDatabase.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDatabase.Location = new System.Drawing.Point(70, 58);
            this.cbDatabase.Name = "cbDatabase";
            this.cbDatabase.Size = new System.Drawing.Size(260, 21);
            this.cbDatabase.TabIndex = 5;
            this.cbDatabase.SelectedIndexChanged += new System.EventHandler(this.cbDatabase_SelectedIndexChanged);
            // 
            // clbObjects
            // 
            this.clbObjects.CheckOnClick = true;
            this.clbObjects.Location = new System.Drawing.Point(70, 90);
            this.clbObjects.Name = "clbObjects";
            this.clbObjects.Size = new System.Drawing.Size(586, 130);
            this.clbObjects.TabIndex = 6;
            // 
            // btnExport
            // 
            this.btnExport.Location = new System.Drawing.Point(668, 90);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(95, 28);
            this.btnExport.TabIndex = 7;
            this.btnExport.Text = "导出脚本";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // rtbLog
            // 
            this.rtbLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rtbLog.Location = new System.Drawing.Point(12, 414);
            this.rtbLog.Name = "rtbLog";
            this.rtbLog.ReadOnly = true;
            this.rtbLog.Size = new System.Drawing.Size(776, 190);
            this.rtbLog.TabIndex = 3;
            this.rtbLog.Text = "";
            // 
            // FrmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 616);
            this.Controls.Add(this.rtbLog);
            this.Controls.Add(this.gbDatabase);
            this.Controls.Add(this.gbFileConvert);
            this.Controls.Add(this.gbAccount);
            this.Font = new System.Drawing.Font("宋体", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Name = "FrmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "T-SQL脚本转换为PL/SQL";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmMain_FormClosing);
            this.Load += new System.EventHandler(this.FrmMain_Load);
            this.gbAccount.ResumeLayout(false);
            this.gbAccount.PerformLayout();
            this.gbFileConvert.ResumeLayout(false);
            this.gbFileConvert.PerformLayout();
            this.gbDatabase.ResumeLayout(false);
            this.gbDatabase.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox gbAccount;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtUserName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtUserPassword;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cbToDBType;
        private System.Windows.Forms.Button btnConfig;
        private System.Windows.Forms.GroupBox gbFileConvert;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtScriptImportFloder;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtScriptImportFileExt;
        private System.Windows.Forms.CheckBox ckbScriptImportIncludeSubFloder;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtScriptExportFloder;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtScriptExportFileExt;
        private System.Windows.Forms.Button btnConvert;
        private System.Windows.Forms.GroupBox gbDatabase;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtDBServerAddress;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txtDBServerPort;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox txtDBLoginUserName;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox txtDBLoginUserPassword;
        private System.Windows.Forms.Button btnConnect;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.ComboBox cbDatabase;
        private System.Windows.Forms.CheckedListBox clbObjects;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.RichTextBox rtbLog;
    }
}
