using System;
using System.Linq;
using System.Windows.Forms;
using PriraTor.PluginUtils.Common;
using PriraTor.PluginUtils.Forms;

namespace PriraTor.Plugins.SharePoint
{
    /// <summary>
    /// Lists the content types available in a folder and returns the name of the one chosen.
    /// </summary>
    internal partial class SPChooseContentTypeDialog : BaseForm
    {
        internal SPChooseContentTypeDialog(Connection connection, string folder_url, string current_value)
            : base(connection.Settings, connection.Logger)
        {
            InitializeComponent();
            SettingsStore = SettingStores.SharePoint;

            Folder_Label.Text = folder_url;
            ContentTypes_Box.Items.AddRange(connection.SharePoint.GetContentTypes(folder_url).Select(c => c.Name).ToArray());

            // The current value is preselected when the folder still offers it.
            ContentTypes_Box.SelectedItem = current_value;
            UpdateOKButton();
        }

        /// <summary>
        /// The name of the chosen content type, or an empty string.
        /// </summary>
        internal string ContentType
        {
            get { return ContentTypes_Box.SelectedItem as string ?? ""; }
        }

        private void UpdateOKButton()
        {
            OK_Button.Enabled = ContentTypes_Box.SelectedItem != null;
        }

        private void ContentTypes_Box_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateOKButton();
        }

        private void ContentTypes_Box_DoubleClick(object sender, EventArgs e)
        {
            // shortcut to OK button
            if (ContentTypes_Box.SelectedItem != null)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }
    }
}
