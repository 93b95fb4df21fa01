/*
 * Shows a modal dialog for browsing a SharePoint site through an embedded navigator control and
 * picking either a document or a folder, as chosen by the mode given to the constructor. The
 * static Pop methods build the dialog, point the navigator at a starting URL, show it, and return
 * the chosen URL decoded, or an empty string. Selection events from the navigator drive
 * UpdateOKButton, so the OK button's text and state follow the selected node type and the mode.
 * Navigation events show and clear a loading status. In folder mode, Search opens a search form,
 * moves the navigator to the hit's parent folder and selects the hit by name.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Web;
using PriraTor.PluginUtils.Common;
using PriraTor.PluginUtils.Logging;
using global::SharePoint.Interfaces;
using PriraTor.PluginUtils.Forms;

namespace PriraTor.Plugins.SharePoint
{
    internal class SPChooseFileDialog : BaseForm
    {
        // The dialog can be used to select only a File or a Folder
        public enum FileOrFolder
        {
            FILE,
            FOLDER
        }

        private Connection   _connection;
        /// <summary>
        /// Set only by OK_Button_Click, so it stays null when the dialog closes any other way.
        /// </summary>
        private String       _chosenUrl;
        /// <summary>
        /// Fixed at construction; UpdateOKButton reads it to decide whether OK may be enabled.
        /// </summary>
        private FileOrFolder _dialogMode;

        private const String TITLE_FILE_MODE      = "Choose a document";
        private const String TITLE_FOLDER_MODE    = "Choose a folder";
        private const String OK_BUTTON_FILE_TEXT    = "Choose Document";
        private const String OK_BUTTON_FOLDER_TEXT  = "Choose Folder";
        private const String LOADING_TEXT         = "Loading...";

        private IContainer components;
        private ToolTip tooltip;
        private GroupBox groupBox;
        private TableLayoutPanel tableLayoutPanel2;
        private ImageList imageList1;
        private TableLayoutPanel tableLayoutPanel1;
        private Label Status_Label;
        private Button OK_Button;
        private Button Cancel_Button;
        private Button Search_Button;
        private SPNavigatorControl SPNavigator;


        public SPChooseFileDialog(Connection connection, FileOrFolder dialog_mode) : base(connection.Settings, connection.Logger)
        {
            // Must run first, because it creates SPNavigator and the buttons used below.
            InitializeComponent();

            //We are storing settings in specific repository
            SettingsStore = SettingStores.Repository;

            _connection = connection;

            // The third argument is true only in file mode.
            SPNavigator.Initialise(_connection.SharePoint, _pluginLogger, dialog_mode == FileOrFolder.FILE);

            _dialogMode = dialog_mode;

            // The designer sets the folder title, so file mode overwrites it here. Search is
            // enabled only in folder mode.
            switch (_dialogMode)
            {
                case FileOrFolder.FILE:
                    Text = TITLE_FILE_MODE;
                    Search_Button.Enabled = false;
                    break;
                case FileOrFolder.FOLDER:
                    Text = TITLE_FOLDER_MODE;
                    Search_Button.Enabled = true;
                    break;
            }
        }

        // Property to return the chosen item. (this should be Url encoded)
        public String ChosenUrl { get { return _chosenUrl; } }

        internal void DisplaySubNodes(string folder_url)
        {
            SPNavigator.NavigateTo(folder_url);
        }

        /// <summary>
        /// With nothing selected, OK reads as choosing a folder and is enabled only in folder mode.
        /// Sites never enable it. Any other node type leaves the previous text and state unchanged.
        /// Example: in file mode, selecting a library shows "Choose Folder", disabled.
        /// </summary>
        private void UpdateOKButton()
        {
            if (SPNavigator.SelectedNode == null)
            {
                OK_Button.Text = OK_BUTTON_FOLDER_TEXT;
                OK_Button.Enabled = _dialogMode == FileOrFolder.FOLDER;
                return;
            }

            switch (SPNavigator.SelectedNode.Type)
            {
                case SPNodeType.NODE_DOCUMENT:
                    OK_Button.Text = OK_BUTTON_FILE_TEXT;
                    OK_Button.Enabled = _dialogMode == FileOrFolder.FILE;
                    break;

                case SPNodeType.NODE_FOLDER:
                    OK_Button.Text = OK_BUTTON_FOLDER_TEXT;
                    OK_Button.Enabled = _dialogMode == FileOrFolder.FOLDER;
                    break;

                case SPNodeType.NODE_LIBRARY:
                    OK_Button.Text = OK_BUTTON_FOLDER_TEXT;
                    OK_Button.Enabled = _dialogMode == FileOrFolder.FOLDER;
                    break;

                case SPNodeType.NODE_SITE:
                    OK_Button.Text = OK_BUTTON_FOLDER_TEXT;
                    OK_Button.Enabled = false;
                    break;

                default:
                    break;
            }
        }


        // Static convenience methods to select a Document or Folder
        public static String PopFolderDialog(Connection connection, String folder)
        {
            using (SPChooseFileDialog dialog = new SPChooseFileDialog(connection, FileOrFolder.FOLDER))
            {
                // A null or empty start folder falls back to the connection's root URL.
                if (String.IsNullOrEmpty(folder))
                {
                    folder = connection.SharePointURL;
                }
                dialog.DisplaySubNodes(folder);
                // Only an OK result returns a URL; every other result gives "".
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    return (HttpUtility.UrlDecode(dialog.ChosenUrl));
                }
                return ("");
            }
        }

        public static String PopFileDialog(Connection connection, String folder)
        {
            using (SPChooseFileDialog dialog = new SPChooseFileDialog(connection, FileOrFolder.FILE))
            {
                // Lowercasing makes the scheme check case-insensitive. Absolute http or https URLs
                // are used as given, and anything else is treated as relative to the connection's
                // root URL.
                if (Regex.IsMatch(folder.ToLower(), @"^https?://"))
                {
                    dialog.DisplaySubNodes(folder);
                }
                else
                {
                    dialog.DisplaySubNodes(SPHelper.UrlJoin(connection.SharePointURL, folder));
                }

                // Unlike PopFolderDialog, any result other than Cancel returns the decoded chosen
                // URL.
                if (dialog.ShowDialog() != DialogResult.Cancel)
                {
                    return (HttpUtility.UrlDecode(dialog.ChosenUrl));
                }
                return ("");
            }
        }


        private void Search_Button_Click(object sender, EventArgs e)
        {
            SPSearchForm.SearchCriteria newSearchCriteria;
            newSearchCriteria.SearchUrl     = SPNavigator.CurrentFolderUrl;
            newSearchCriteria.Field         = SPSearchForm.SearchField_Enum.Name;
            newSearchCriteria.Comparison    = SPSearchForm.SearchComparison_Enum.Contains;
            newSearchCriteria.RowLimit      = SPSearchForm.DEFAULT_ROW_LIMIT;
            newSearchCriteria.SearchText    = "";

            using (SPSearchForm search_form = new SPSearchForm(_connection, false, newSearchCriteria))
            {
                if (search_form.ShowDialog() == DialogResult.OK)
                {
                    string labelUrl = search_form.ChosenUrl.TrimEnd(new Char[] { '/' });
                    string labelName = labelUrl.Substring(labelUrl.LastIndexOfAny(new Char[] { '/' }) + 1);
                    string parentFolderUrl = labelUrl.Substring(0, labelUrl.LastIndexOfAny(new Char[] { '/' }));

                    // Navigating only when the parent differs avoids reloading the folder already
                    // shown before selecting the hit.
                    if (!SPHelper.IsUrlEqual(parentFolderUrl, SPNavigator.CurrentFolderUrl))
                    {
                        _pluginLogger.LogInfoNormal("Parent folder has changed. Loading contents into ListView");
                        SPNavigator.NavigateTo(parentFolderUrl);
                    }

                    _pluginLogger.LogInfoNormal("Searching for child node with name: " + labelName);
                    SPNavigator.SelectFolderByName(labelName);
                }
            }
        }

        private void OK_Button_Click(object sender, EventArgs e)
        {
            // The URL is read from the navigator at click time. Setting DialogResult to OK is what
            // makes the Pop methods return it.
            _chosenUrl = SPNavigator.GetSelectedNodeUrl();

            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        private void SPNavigator_BeforeNavigate()
        {
            // Refresh repaints at once rather than waiting for the message loop, so the status
            // text appears when navigation starts.
            Status_Label.Text = LOADING_TEXT;
            Refresh();
        }

        private void SPNavigator_AfterNavigate()
        {
            Status_Label.Text = string.Empty;
            Refresh();
        }

        private void SPNavigator_SelectionChanged()
        {
            UpdateOKButton();
        }

        /// <summary>
        /// The components container owns the tooltip and image list, so disposing it releases them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Cancel_Button has no click handler; its DialogResult of Cancel closes the dialog by
        /// itself. OK and Search are wired to handlers, and the navigator's selection and
        /// navigation events are routed to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SPChooseFileDialog));
            this.tooltip = new ToolTip(this.components);
            this.Search_Button = new Button();
            this.Cancel_Button = new Button();
            this.groupBox = new GroupBox();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.Status_Label = new Label();
            this.OK_Button = new Button();
            this.SPNavigator = new SPNavigatorControl();
            this.imageList1 = new ImageList(this.components);
            this.groupBox.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            //
            // tooltip
            //
            this.tooltip.IsBalloon = true;
            //
            // Search_Button
            //
            this.Search_Button.Anchor = AnchorStyles.None;
            this.Search_Button.AutoSize = true;
            this.Search_Button.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Search_Button.Location = new Point(3, 3);
            this.Search_Button.MinimumSize = new Size(80, 35);
            this.Search_Button.Name = "Search_Button";
            this.Search_Button.Size = new Size(80, 35);
            this.Search_Button.TabIndex = 7;
            this.Search_Button.Text = "Search";
            this.tooltip.SetToolTip(this.Search_Button, "Search for a folder within the current Document Library/Folder.");
            this.Search_Button.UseVisualStyleBackColor = true;
            this.Search_Button.Click += new EventHandler(this.Search_Button_Click);
            //
            // Cancel_Button
            //
            this.Cancel_Button.Anchor = AnchorStyles.None;
            this.Cancel_Button.AutoSize = true;
            this.Cancel_Button.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Cancel_Button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel_Button.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.Cancel_Button.Location = new Point(460, 3);
            this.Cancel_Button.MinimumSize = new Size(80, 35);
            this.Cancel_Button.Name = "Cancel_Button";
            this.Cancel_Button.Size = new Size(80, 35);
            this.Cancel_Button.TabIndex = 1;
            this.Cancel_Button.Text = "Cancel";
            this.tooltip.SetToolTip(this.Cancel_Button, "Cancel this operation");
            this.Cancel_Button.UseVisualStyleBackColor = true;
            //
            // groupBox
            //
            this.groupBox.Controls.Add(this.tableLayoutPanel2);
            this.groupBox.Dock = DockStyle.Fill;
            this.groupBox.Location = new Point(3, 3);
            this.groupBox.Name = "groupBox";
            this.groupBox.Size = new Size(549, 529);
            this.groupBox.TabIndex = 2;
            this.groupBox.TabStop = false;
            //
            // tableLayoutPanel2
            //
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel1, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.SPNavigator, 0, 0);
            this.tableLayoutPanel2.Dock = DockStyle.Fill;
            this.tableLayoutPanel2.Location = new Point(3, 19);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel2.Size = new Size(543, 507);
            this.tableLayoutPanel2.TabIndex = 9;
            //
            // tableLayoutPanel1
            //
            this.tableLayoutPanel1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.Status_Label, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.OK_Button, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.Cancel_Button, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.Search_Button, 0, 0);
            this.tableLayoutPanel1.Location = new Point(0, 466);
            this.tableLayoutPanel1.Margin = new Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new Size(543, 41);
            this.tableLayoutPanel1.TabIndex = 10;
            //
            // Status_Label
            //
            this.Status_Label.Anchor = AnchorStyles.Left;
            this.Status_Label.AutoSize = true;
            this.Status_Label.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.Status_Label.Location = new Point(89, 13);
            this.Status_Label.Name = "Status_Label";
            this.Status_Label.Size = new Size(72, 15);
            this.Status_Label.TabIndex = 6;
            this.Status_Label.Text = "Status_Label";
            //
            // OK_Button
            //
            this.OK_Button.Anchor = AnchorStyles.None;
            this.OK_Button.AutoSize = true;
            this.OK_Button.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.OK_Button.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.OK_Button.Location = new Point(374, 3);
            this.OK_Button.MinimumSize = new Size(80, 35);
            this.OK_Button.Name = "OK_Button";
            this.OK_Button.Size = new Size(80, 35);
            this.OK_Button.TabIndex = 1;
            this.OK_Button.Text = "OK";
            this.OK_Button.UseVisualStyleBackColor = true;
            this.OK_Button.Click += new EventHandler(this.OK_Button_Click);
            //
            // SPNavigator
            //
            this.SPNavigator.Dock = DockStyle.Top;
            this.SPNavigator.Location = new Point(3, 3);
            this.SPNavigator.Name = "SPNavigator";
            this.SPNavigator.Size = new Size(537, 460);
            this.SPNavigator.TabIndex = 11;
            this.SPNavigator.SelectionChanged += new SPNavigatorControl.SelectionChangedHandler(this.SPNavigator_SelectionChanged);
            this.SPNavigator.BeforeNavigate += new SPNavigatorControl.BeforeNavigateHandler(this.SPNavigator_BeforeNavigate);
            this.SPNavigator.AfterNavigate += new SPNavigatorControl.AfterNavigateHandler(this.SPNavigator_AfterNavigate);
            //
            // imageList1
            //
            this.imageList1.ImageStream = (ImageListStreamer)resources.GetObject("imageList1.ImageStream");
            this.imageList1.TransparentColor = Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "site");
            this.imageList1.Images.SetKeyName(1, "folder");
            this.imageList1.Images.SetKeyName(2, "file");
            //
            // SPChooseFileDialog
            //
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(555, 535);
            this.Controls.Add(this.groupBox);
            this.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.Name = "SPChooseFileDialog";
            this.Padding = new Padding(3);
            this.Text = TITLE_FOLDER_MODE;
            this.groupBox.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
