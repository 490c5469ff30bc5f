/*
 * A dialog that loads the conversion settings from ConfigHelper.Config into its controls when it
 * opens. It writes the edited values back only when OK is clicked, and Cancel closes it without
 * changes. ConfigHelper.Config must already be set, and nothing here saves to the settings file.
 */
using System;
using System.Windows.Forms;

namespace TSQL2PLSQL
{
    public partial class FrmConfig : Form
    {
        public FrmConfig()
        {
            InitializeComponent();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Each assignment goes straight into the stored ConvertPara because it is a field of
            // Config, so no copy has to be written back. The mapping text replaces the whole
            // existing mapping.
            ConfigHelper.Config.ConvertPara.SchemaName = txtDefaultRplName.Text;
            ConfigHelper.Config.ConvertPara.ParserDBNameToSchemaNamePara(txtRplDBName.Text);
            ConfigHelper.Config.ConvertPara.KeyNameUpperCase = ckbKeyNameUpperCase.Checked;
            ConfigHelper.Config.ServerUrl = txtServerUrl.Text;
            ConfigHelper.Config.ConvertPara.SupportAlphaVarName = ckbSupportAlphaVarName.Checked;
            ConfigHelper.Config.ConvertPara.IncludeDropDDL = ckbIncludeDropDDL.Checked;
            ConfigHelper.Config.ConvertPara.DropDDLRemark = ckbDropDDLRemark.Checked;
            ConfigHelper.Config.ConvertPara.IncludePropertyDDL = ckbIncludePropertyDDL.Checked;
            ConfigHelper.Config.ConvertPara.UTF8Format = ckbUTF8Format.Checked;
            this.Close();
        }

        private void FrmConfig_Load(object sender, EventArgs e)
        {
            txtDefaultRplName.Text = ConfigHelper.Config.ConvertPara.SchemaName;
            // Shown in the same "db=schema;" text form that btnOk_Click parses, so closing the
            // dialog with OK and no edits keeps the mapping as it was.
            txtRplDBName.Text = ConfigHelper.Config.ConvertPara.GetDBNameToSchemaNamePara();
            ckbKeyNameUpperCase.Checked = ConfigHelper.Config.ConvertPara.KeyNameUpperCase;
            txtServerUrl.Text = ConfigHelper.Config.ServerUrl;
            ckbSupportAlphaVarName.Checked = ConfigHelper.Config.ConvertPara.SupportAlphaVarName;
            ckbIncludeDropDDL.Checked = ConfigHelper.Config.ConvertPara.IncludeDropDDL;
            ckbDropDDLRemark.Checked = ConfigHelper.Config.ConvertPara.DropDDLRemark;
            ckbIncludePropertyDDL.Checked = ConfigHelper.Config.ConvertPara.IncludePropertyDDL;
            ckbUTF8Format.Checked = ConfigHelper.Config.ConvertPara.UTF8Format;
        }

        private void lbWebUrl_Click(object sender, EventArgs e)
        {
            // UseShellExecute lets the system open the label's text with its default handler.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(lbWebUrl.Text) { UseShellExecute = true });
        }
    }
}
