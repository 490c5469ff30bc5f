namespace TSQL2PLSQL
{
    partial class FrmConfig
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
            this.txtDefaultRplName = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtRplDBName = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.ckbKeyNameUpperCase = new System.Windows.Forms.CheckBox();
            this.ckbSupportAlphaVarName = new System.Windows.Forms.CheckBox();
            this.ckbIncludeDropDDL = new System.Windows.Forms.CheckBox();
            this.ckbDropDDLRemark = new System.Windows.Forms.CheckBox();
            this.ckbUTF8Format = new System.Windows.Forms.CheckBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.ckbIncludePropertyDDL = new System.Windows.Forms.CheckBox();
            this.txtServerUrl = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lbWebUrl = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // txtDefaultRplName
            // 
            this.txtDefaultRplName.Location = new System.Drawing.Point(193, 44);
            this.txtDefaultRplName.MaxLength = 100;
            this.txtDefaultRplName.Name = "txtDefaultRplName";
            this.txtDefaultRplName.Size = new System.Drawing.Size(350, 22);
            this.txtDefaultRplName.TabIndex = 1;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(16, 48);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(176, 13);
            this.label5.TabIndex = 10;
            this.label5.Text = "对象无架构名自动补充架构名";
            // 
            // txtRplDBName
            // 
            this.txtRplDBName.Location = new System.Drawing.Point(193, 78);
            this.txtRplDBName.MaxLength = 300;
            this.txtRplDBName.Name = "txtRplDBName";
            this.txtRplDBName.Size = new System.Drawing.Size(350, 22);
            this.txtRplDBName.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(29, 83);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(163, 13);
            this.label4.TabIndex = 9;
            this.label4.Text = "数据库名要替换的架构名称";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(190, 108);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(282, 13);
            this.label1.TabIndex = 11;
            this.label1.Text = "参数格式：数据库名=架构名;数据库名=架构名;";
            // 
            // ckbKeyNameUpperCase
            // 
            this.ckbKeyNameUpperCase.AutoSize = true;
            this.ckbKeyNameUpperCase.Location = new System.Drawing.Point(32, 138);
            this.ckbKeyNameUpperCase.Name = "ckbKeyNameUpperCase";
            this.ckbKeyNameUpperCase.Size = new System.Drawing.Size(208, 17);
            this.ckbKeyNameUpperCase.TabIndex = 3;
            this.ckbKeyNameUpperCase.Text = "关键词和内置函数名称使用大写";
            this.ckbKeyNameUpperCase.UseVisualStyleBackColor = true;
            // 
            // ckbSupportAlphaVarName
            // 
            this.ckbSupportAlphaVarName.AutoSize = true;
            this.ckbSupportAlphaVarName.Location = new System.Drawing.Point(290, 138);
            this.ckbSupportAlphaVarName.Name = "ckbSupportAlphaVarName";
            this.ckbSupportAlphaVarName.Size = new System.Drawing.Size(163, 17);
            this.ckbSupportAlphaVarName.TabIndex = 4;
            this.ckbSupportAlphaVarName.Text = "不修改@开头的变量名称";
            this.ckbSupportAlphaVarName.UseVisualStyleBackColor = true;
            // 
            // ckbIncludeDropDDL
            // 
            this.ckbIncludeDropDDL.AutoSize = true;
            this.ckbIncludeDropDDL.Location = new System.Drawing.Point(32, 172);
            this.ckbIncludeDropDDL.Name = "ckbIncludeDropDDL";
            this.ckbIncludeDropDDL.Size = new System.Drawing.Size(208, 17);
            this.ckbIncludeDropDDL.TabIndex = 5;
            this.ckbIncludeDropDDL.Text = "数据表对象，添加删除对象语句";
            this.ckbIncludeDropDDL.UseVisualStyleBackColor = true;
            // 
            // ckbDropDDLRemark
            // 
            this.ckbDropDDLRemark.AutoSize = true;
            this.ckbDropDDLRemark.Location = new System.Drawing.Point(290, 172);
            this.ckbDropDDLRemark.Name = "ckbDropDDLRemark";
            this.ckbDropDDLRemark.Size = new System.Drawing.Size(221, 17);
            this.ckbDropDDLRemark.TabIndex = 6;
            this.ckbDropDDLRemark.Text = "注释删除表对象语句，以免误执行";
            this.ckbDropDDLRemark.UseVisualStyleBackColor = true;
            // 
            // ckbUTF8Format
            // 
            this.ckbUTF8Format.AutoSize = true;
            this.ckbUTF8Format.Location = new System.Drawing.Point(290, 206);
            this.ckbUTF8Format.Name = "ckbUTF8Format";
            this.ckbUTF8Format.Size = new System.Drawing.Size(230, 17);
            this.ckbUTF8Format.TabIndex = 8;
            this.ckbUTF8Format.Text = "转换后保存文件使用UTF-8文件格式";
            this.ckbUTF8Format.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(193, 282);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(95, 28);
            this.btnOk.TabIndex = 8;
            this.btnOk.Text = "确  认";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(358, 282);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(95, 28);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "取  消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // ckbIncludePropertyDDL
            // 
            this.ckbIncludePropertyDDL.AutoSize = true;
            this.ckbIncludePropertyDDL.Location = new System.Drawing.Point(32, 206);
            this.ckbIncludePropertyDDL.Name = "ckbIncludePropertyDDL";
            this.ckbIncludePropertyDDL.Size = new System.Drawing.Size(221, 17);
            this.ckbIncludePropertyDDL.TabIndex = 7;
            this.ckbIncludePropertyDDL.Text = "生成添加数据表对象字段注释语句";
            this.ckbIncludePropertyDDL.UseVisualStyleBackColor = true;
            // 
            // txtServerUrl
            // 
            this.txtServerUrl.Location = new System.Drawing.Point(193, 10);
            this.txtServerUrl.MaxLength = 300;
            this.txtServerUrl.Name = "txtServerUrl";
            this.txtServerUrl.Size = new System.Drawing.Size(350, 22);
            this.txtServerUrl.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(47, 15);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(145, 13);
            this.label2.TabIndex = 13;
            this.label2.Text = "脚本转换服务器Url地址";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(29, 245);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(163, 13);
            this.label3.TabIndex = 14;
            this.label3.Text = "线上转换或操说明请访问：";
            // 
            // lbWebUrl
            // 
            this.lbWebUrl.AutoSize = true;
            this.lbWebUrl.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbWebUrl.Font = new System.Drawing.Font("宋体", 9.75F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbWebUrl.ForeColor = System.Drawing.Color.Blue;
            this.lbWebUrl.Location = new System.Drawing.Point(190, 245);
            this.lbWebUrl.Name = "lbWebUrl";
            this.lbWebUrl.Size = new System.Drawing.Size(301, 13);
            this.lbWebUrl.TabIndex = 15;
            this.lbWebUrl.Text = "http://www.converter.example/erp/sqlconvert.aspx";
            this.lbWebUrl.Click += new System.EventHandler(this.lbWebUrl_Click);
            // 
            // FrmConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(559, 327);
            this.Controls.Add(this.lbWebUrl);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtServerUrl);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.ckbIncludePropertyDDL);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.ckbUTF8Format);
            this.Controls.Add(this.ckbDropDDLRemark);
            this.Controls.Add(this.ckbIncludeDropDDL);
            this.Controls.Add(this.ckbSupportAlphaVarName);
            this.Controls.Add(this.ckbKeyNameUpperCase);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtDefaultRplName);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.txtRplDBName);
            this.Controls.Add(this.label4);
            this.Font = new System.Drawing.Font("宋体", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmConfig";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "转换参数配置";
            this.Load += new System.EventHandler(this.FrmConfig_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox txtDefaultRplName;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtRplDBName;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox ckbKeyNameUpperCase;
        private System.Windows.Forms.CheckBox ckbSupportAlphaVarName;
        private System.Windows.Forms.CheckBox ckbIncludeDropDDL;
        private System.Windows.Forms.CheckBox ckbDropDDLRemark;
        private System.Windows.Forms.CheckBox ckbUTF8Format;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.CheckBox ckbIncludePropertyDDL;
        private System.Windows.Forms.TextBox txtServerUrl;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lbWebUrl;
    }
}
