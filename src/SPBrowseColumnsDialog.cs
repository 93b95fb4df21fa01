/*
 * Lets the user choose a column by browsing SharePoint folders. The constructor starts the
 * navigator on a folder, and each AfterNavigate event reloads the content-type list for the folder
 * now shown. Selecting a content type fires SelectedIndexChanged, which reloads the column list.
 * The saved content type ID and column ID are applied again on every reload, so they are
 * reselected wherever the current folder still offers them. The caller reads the result from the
 * Selected… properties once the dialog has closed.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using global::SharePoint.Interfaces;
using PriraTor.PluginUtils.Common;
using PriraTor.PluginUtils.Forms;

namespace PriraTor.Plugins.SharePoint
{
    /// <summary>
    /// Chooses a column: the user navigates to a folder, picks one of its content types or none,
    /// and picks a column of that content type, or of all of them when none is picked.
    /// </summary>
    internal partial class SPBrowseColumnsDialog : BaseForm
    {
        /// <summary>
        /// This entry is a plain string, so the "as SPContentType" cast in SelectedContentType
        /// gives null for it, and LoadColumns reads null as "use every content type".
        /// </summary>
        private const string NO_CONTENT_TYPE = "(None)";

        private Connection _connection;
        private string _folderRootUrl;
        /// <summary>
        /// Kept for the whole life of the dialog and matched on each reload, so going to another
        /// folder and back reselects this column if it is listed there.
        /// </summary>
        private Guid _initialColumnId;
        /// <summary>
        /// Compared by ID against the content types of each folder loaded; when it is absent,
        /// "(None)" is selected.
        /// </summary>
        private string _initialContentTypeId;

        internal SPBrowseColumnsDialog(Connection connection, string folder_root_url, string folder_url, Guid column_id, string column_name,
            string content_type_id, string content_type_name)
            : base(connection.Settings, connection.Logger)
        {
            InitializeComponent();
            SettingsStore = SettingStores.SharePoint;

            _connection = connection;
            _folderRootUrl = folder_root_url;
            _initialColumnId = column_id;
            _initialContentTypeId = content_type_id;

            // The navigator has to be initialised with the connection's SharePoint access before
            // NavigateTo is called; the AfterNavigate that NavigateTo raises then fills the
            // content-type list.
            SPNavigator.Initialise(_connection.SharePoint, _pluginLogger, false);
            // The dialog reopens on the folder of the saved column, or at the root.
            SPNavigator.NavigateTo(string.IsNullOrEmpty(folder_url) ? folder_root_url : folder_url);
        }

        internal string FolderRootURL { get { return _folderRootUrl; } }

        /// <summary>
        /// Read live from the navigator, so it gives the folder shown when the property is read,
        /// not the folder the dialog opened on.
        /// </summary>
        internal string SelectedFolder { get { return SPNavigator.CurrentFolderUrl; } }

        private SPColumnBase SelectedColumn { get { return Columns_Box.SelectedItem as SPColumnBase; } }

        private SPContentType SelectedContentType { get { return ContentType_ComboBox.SelectedItem as SPContentType; } }

        /// <summary>
        /// Guid.Empty when no column is selected; OK is disabled in that state.
        /// </summary>
        internal Guid SelectedColumnID { get { return SelectedColumn != null ? SelectedColumn.ID : Guid.Empty; } }

        internal string SelectedColumnName { get { return SelectedColumn != null ? SelectedColumn.Name : ""; } }

        internal string SelectedContentTypeID { get { return SelectedContentType != null ? SelectedContentType.ID : ""; } }

        internal string SelectedContentTypeName { get { return SelectedContentType != null ? SelectedContentType.Name : ""; } }

        /// <summary>
        /// Lists the content types of the folder now shown, keeping the saved one selected.
        /// </summary>
        private void LoadContentTypes()
        {
            ContentType_ComboBox.Items.Clear();
            ContentType_ComboBox.Items.Add(NO_CONTENT_TYPE);
            try
            {
                // Only the folder currently shown is queried. If the query fails, the warning is
                // logged and the list keeps just "(None)".
                SPContentType[] content_types = _connection.SharePoint.GetContentTypes(SPNavigator.CurrentFolderUrl).ToArray();
                ContentType_ComboBox.Items.AddRange(content_types);
                // The object cast lets the string and the content type meet in one ?? expression.
                // The assignment fires SelectedIndexChanged, and that event fills the column list.
                ContentType_ComboBox.SelectedItem = content_types.FirstOrDefault(c => c.ID == _initialContentTypeId) ?? (object)NO_CONTENT_TYPE;
            }
            catch (Exception ex)
            {
                _pluginLogger.LogWarnNormal("SPBrowseColumnsDialog: " + ex.Message);
                ContentType_ComboBox.SelectedItem = NO_CONTENT_TYPE;
            }
        }

        /// <summary>
        /// Lists the visible columns of the chosen content type, or of every content type.
        /// </summary>
        private void LoadColumns()
        {
            Columns_Box.Items.Clear();
            // With "(None)" or nothing selected, every SPContentType in the combo box is used;
            // OfType skips the "(None)" string.
            SPContentType[] content_types = SelectedContentType != null ? new[] { SelectedContentType }
                : ContentType_ComboBox.Items.OfType<SPContentType>().ToArray();
            // Hidden columns are dropped, and GroupBy on ID keeps only the first column of each
            // ID. For example, types A {Title, X} and B {Title, Y} list Title, X, Y.
            Columns_Box.Items.AddRange(content_types.SelectMany(c => c.Columns).Where(c => !c.IsHidden)
                .GroupBy(c => c.ID).Select(g => g.First()).ToArray());
            // FirstOrDefault gives null when the saved column is not listed, which leaves nothing
            // selected.
            Columns_Box.SelectedItem = Columns_Box.Items.OfType<SPColumnBase>().FirstOrDefault(c => c.ID == _initialColumnId);
            UpdateOKButton();
        }

        private void UpdateOKButton()
        {
            OK_Button.Enabled = SelectedColumn != null;
        }

        private void SPNavigator_AfterNavigate()
        {
            LoadContentTypes();
        }

        private void ContentType_ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            LoadColumns();
        }

        private void ContentType_ComboBox_Format(object sender, ListControlConvertEventArgs e)
        {
            // Content types are shown by Name, and the "(None)" string as itself.
            e.Value = (e.ListItem as SPContentType)?.Name ?? e.ListItem;
        }

        private void Columns_Box_Format(object sender, ListControlConvertEventArgs e)
        {
            // The direct cast holds because LoadColumns puts only SPColumnBase items into this
            // list; each is shown as "DisplayName (SharePointType)".
            SPColumnBase column = (SPColumnBase)e.ListItem;
            e.Value = $"{column.DisplayName} ({column.SharePointType})";
        }

        private void Columns_Box_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateOKButton();
        }
    }
}
