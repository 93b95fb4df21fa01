/*
 * A dialog for finding folders below a SharePoint location whose names contain the search text,
 * and for picking one of them. The constructor fills the controls from a SearchCriteria. The
 * Settings property reads them back. Search_Button_Click hands those settings to FindFolders,
 * which walks the tree breadth first through the connection, and lists each hit with its raw URL
 * in the item's Tag. ChosenUrl returns that Tag, and the OK button is enabled only while a result
 * is selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Windows.Forms;
using global::SharePoint.Interfaces;
using PriraTor.PluginUtils.Common;
using PriraTor.PluginUtils.Forms;

namespace PriraTor.Plugins.SharePoint
{
    /// <summary>
    /// Searches the folders below a location for those whose field matches the search text and
    /// returns the address of the one chosen.
    /// </summary>
    internal partial class SPSearchForm : BaseForm
    {
        /// <summary>
        /// Its only member has value 0, so a default SearchCriteria selects it.
        /// </summary>
        public enum SearchField_Enum
        {
            Name
        }

        /// <summary>
        /// Its only member has value 0, so a default SearchCriteria selects it.
        /// </summary>
        public enum SearchComparison_Enum
        {
            Contains
        }

        /// <summary>
        /// What to search for and where. A default value searches the whole site.
        /// </summary>
        public struct SearchCriteria
        {
            public string SearchUrl;
            public SearchField_Enum Field;
            public SearchComparison_Enum Comparison;
            public int RowLimit;
            public string SearchText;
        }

        /// <summary>
        /// Used when the criteria carry no positive row limit; the up-down control allows 1 to
        /// 5000.
        /// </summary>
        internal const int DEFAULT_ROW_LIMIT = 200;

        private Connection _connection;

        /// <param name="allow_location_change">Whether the user may edit where the search starts.</param>
        internal SPSearchForm(Connection connection, bool allow_location_change, SearchCriteria criteria)
            : base(connection.Settings, connection.Logger)
        {
            InitializeComponent();
            SettingsStore = SettingStores.Repository;

            _connection = connection;

            // The items must be added before SelectedItem is set below, because a ComboBox only
            // takes a SelectedItem that is already among its Items; the boxed enum values compare
            // equal to the criteria's values.
            Field_ComboBox.Items.AddRange(Enum.GetValues(typeof(SearchField_Enum)).Cast<object>().ToArray());
            Comparison_ComboBox.Items.AddRange(Enum.GetValues(typeof(SearchComparison_Enum)).Cast<object>().ToArray());

            // An empty or null SearchUrl falls back to the connection's SharePoint URL, so a
            // default SearchCriteria searches from there.
            Location_TextBox.Text = string.IsNullOrEmpty(criteria.SearchUrl) ? connection.SharePointURL : criteria.SearchUrl;
            Location_TextBox.Enabled = allow_location_change;
            Field_ComboBox.SelectedItem = criteria.Field;
            Comparison_ComboBox.SelectedItem = criteria.Comparison;
            // A RowLimit of 0 or less becomes 200. A value above 5000 is outside the control's
            // Maximum, and NumericUpDown throws on it.
            RowLimit_UpDown.Value = criteria.RowLimit > 0 ? criteria.RowLimit : DEFAULT_ROW_LIMIT;
            SearchText_TextBox.Text = criteria.SearchText ?? "";
            // Nothing is selected yet, so this disables OK.
            UpdateOKButton();
        }

        /// <summary>
        /// The address of the chosen folder.
        /// </summary>
        internal string ChosenUrl
        {
            // Returns the undecoded URL kept in Tag rather than the decoded text shown in the
            // column. Returns "" when nothing is selected.
            get { return Results_ListView.SelectedItems.Count > 0 ? (string)Results_ListView.SelectedItems[0].Tag : ""; }
        }

        /// <summary>
        /// The criteria as they stand in the form.
        /// </summary>
        internal SearchCriteria Settings
        {
            get
            {
                SearchCriteria criteria;
                criteria.SearchUrl = Location_TextBox.Text;
                // The unboxing cast needs an item to be selected. A null SelectedItem would throw
                // here.
                criteria.Field = (SearchField_Enum)Field_ComboBox.SelectedItem;
                criteria.Comparison = (SearchComparison_Enum)Comparison_ComboBox.SelectedItem;
                criteria.RowLimit = (int)RowLimit_UpDown.Value;
                criteria.SearchText = SearchText_TextBox.Text;
                return criteria;
            }
        }

        /// <summary>
        /// Walks the folders below the location, nearest first, and keeps those that match until
        /// the row limit is reached.
        /// </summary>
        private List<SPNode> FindFolders(SearchCriteria criteria)
        {
            List<SPNode> found = new List<SPNode>();
            Queue<string> pending = new Queue<string>();
            pending.Enqueue(criteria.SearchUrl);

            // The limit is checked here and again inside the loop, because one GetSubNodes call
            // can return more matches than are still wanted. For example, with RowLimit 2 and a
            // first level holding three matching folders, only the first two are kept, and the
            // loop then ends.
            while (pending.Count > 0 && found.Count < criteria.RowLimit)
            {
                foreach (SPNode node in _connection.SharePoint.GetSubNodes(pending.Dequeue(), true, false))
                {
                    // An empty SearchText matches every folder, because IndexOf of "" returns 0.
                    if (node.Type == SPNodeType.NODE_FOLDER && node.Name.IndexOf(criteria.SearchText, StringComparison.CurrentCultureIgnoreCase) != -1
                        && found.Count < criteria.RowLimit)
                    {
                        found.Add(node);
                    }
                    // Every node is queued whether it matched or not, so the walk also descends
                    // into nodes that are not folders.
                    pending.Enqueue(node.URL);
                }
            }
            return found;
        }

        private void UpdateOKButton()
        {
            OK_Button.Enabled = Results_ListView.SelectedItems.Count > 0;
        }

        private void Search_Button_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            // The list is cleared before searching, so a failed search leaves it empty rather than
            // showing stale results.
            Results_ListView.Items.Clear();
            try
            {
                foreach (SPNode node in FindFolders(Settings))
                {
                    ListViewItem item = new ListViewItem(new[] { node.Name, HttpUtility.UrlDecode(node.URL) });
                    item.Tag = node.URL;
                    Results_ListView.Items.Add(item);
                }
                Status_Label.Text = string.Format("{0} folder(s) found", Results_ListView.Items.Count);
            }
            catch (Exception ex)
            {
                _pluginLogger.LogWarnNormal("SPSearchForm: " + ex.Message);
                Status_Label.Text = "Search failed: " + ex.Message;
            }
            Cursor = Cursors.Default;
            // Clearing the list dropped any selection, so OK must be re-evaluated.
            UpdateOKButton();
        }

        private void Results_ListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateOKButton();
        }

        private void Results_ListView_DoubleClick(object sender, EventArgs e)
        {
            // shortcut to OK button
            if (Results_ListView.SelectedItems.Count > 0)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }
    }
}
