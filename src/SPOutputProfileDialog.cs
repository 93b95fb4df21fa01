/*
 * Gathers how an output document is saved: either as a new document, which needs a folder, or as a
 * new version of an existing document, which needs its URL and comments. The constructor fills the
 * fields from the caller's values and picks the mode from whether previous_document is empty. The
 * radio handlers then swap which controls are enabled. Each text change, browse click, mode change
 * and the form load recomputes whether OK is enabled. The folder box may hold a red placeholder,
 * which Folder reports as empty.
 */
using System;
using System.Windows.Forms;
using PriraTor.PluginUtils.Common;
using PriraTor.PluginUtils.Forms;

namespace PriraTor.Plugins.SharePoint
{
    /// <summary>
    /// Factor out common fields of "new document" or "new version" of an existing 
    /// document, with a little common GUI behavior.
    /// </summary>
    internal partial class SPOutputProfileDialog : BaseForm
    {
        /// <summary>
        /// Placeholder text that SetFolderNagMessageOn writes into Folder_Box; Folder and therefore
        /// SetOKButtonState treat it as no folder.
        /// </summary>
        private const string FOLDER_NAG_MESSAGE = "Please choose a folder";

        Connection _connection;

        internal SPOutputProfileDialog(
            Connection connection, string title, string folder, bool reuse_folder, string previous_document
            )
            : base(connection.Settings, connection.Logger)
        {
            InitializeComponent();
            SettingsStore = SettingStores.Global;

            _connection = connection;

            Title_Box.Text = title;
            Folder_Box.Text = folder;
            ReuseFolder_Checkbox.Checked = reuse_folder;
            DocumentURL_Box.Text = previous_document;

            // Setting the radio raises CheckedChanged, which applies the same mode again and
            // recomputes OK.
            if ("" == previous_document)
            {
                SetDialogToNewDocumentMode();
                NewDocument_Radio.Checked = true;
            }
            else
            {
                SetDialogToNewVersionMode();
                NewVersion_Radio.Checked = true;
            }
        }

        internal bool DocumentMode { get { return NewDocument_Radio.Checked; } }
        internal bool VersionMode { get { return NewVersion_Radio.Checked; } }

        internal string Title { get { return Title_Box.Text; } }

        internal string Folder
        {
            // Example: while the box shows "Please choose a folder", Folder returns "", so OK
            // stays disabled in document mode and the browse dialogs get an empty start folder.
            get { return Folder_Box.Text != FOLDER_NAG_MESSAGE ? Folder_Box.Text : ""; }
        }

        internal bool ReuseFolder { get { return ReuseFolder_Checkbox.Checked; } }

        internal string DocumentURL { get { return DocumentURL_Box.Text; } }
        internal string Comments { get { return Comments_Box.Text; } }

        /// <summary>
        /// Replaces any folder text; the resulting TextChanged recomputes OK, which disables it in
        /// document mode.
        /// </summary>
        internal void SetFolderNagMessageOn()
        {
            Folder_Box.ForeColor = System.Drawing.Color.Red;
            Folder_Box.Text = FOLDER_NAG_MESSAGE;
        }

        /// <summary>
        /// Restores only the color; the placeholder text stays until something replaces it, as
        /// BrowseFolder_Button_Click does right after calling this.
        /// </summary>
        internal void SetFolderNagMessageOff()
        {
            Folder_Box.ForeColor = System.Drawing.SystemColors.ControlText;
        }

        /// <summary>
        /// Enables just the controls the document-mode OK rule reads. The disabled fields keep
        /// their text and can still be read through the properties.
        /// </summary>
        private void SetDialogToNewDocumentMode()
        {
            Title_Box.Enabled = true;
            Folder_Box.Enabled = true;
            BrowseFolder_Button.Enabled = true;
            ReuseFolder_Checkbox.Enabled = true;
            DocumentURL_Box.Enabled = false;
            BrowseFile_Button.Enabled = false;
            Comments_Box.Enabled = false;
        }

        private void SetDialogToNewVersionMode()
        {
            DocumentURL_Box.Enabled = true;
            BrowseFile_Button.Enabled = true;
            Comments_Box.Enabled = true;
            Title_Box.Enabled = false;
            Folder_Box.Enabled = false;
            BrowseFolder_Button.Enabled = false;
            ReuseFolder_Checkbox.Enabled = false;
        }

        private void SetOKButtonState()
        {
            // The title is never required here. Document mode needs a folder, which the red
            // placeholder is not. Version mode needs both a document URL and comments.
            OK_Button.Enabled =
                (DocumentMode && Folder != "")
                ||
                (VersionMode && DocumentURL_Box.Text != "" && Comments_Box.Text != "")
                ;
        }

        private void BrowseFolder_Button_Click(object sender, EventArgs e)
        {
            // An empty result keeps the current text, including a red placeholder.
            string chosen_folder = SPChooseFileDialog.PopFolderDialog(_connection, Folder);
            if (chosen_folder != "")
            {
                SetFolderNagMessageOff();
                Folder_Box.Text = chosen_folder;
            }
            SetOKButtonState();
        }

        private void BrowseFile_Button_Click(object sender, EventArgs e)
        {
            // Starts from the new-document folder, not from the URL already in the box.
            string chosen_file = SPChooseFileDialog.PopFileDialog(_connection, Folder);
            if ("" != chosen_file)
            {
                DocumentURL_Box.Text = chosen_file;
            }
            SetOKButtonState();
        }

        private void SPOutputProfileDialog_Load(object sender, EventArgs e)
        {
            CenterToParent();
            SetOKButtonState();
        }

        private void NewDocument_Radio_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton this_radio = (RadioButton)sender;
            // Switching fires CheckedChanged on both radios, one unchecking. Only the newly
            // checked one changes the mode, but both recompute OK.
            if (this_radio.Checked)
            {
                SetDialogToNewDocumentMode();
            }
            SetOKButtonState();
        }

        private void NewVersion_Radio_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton this_radio = (RadioButton)sender;
            if (this_radio.Checked)
            {
                SetDialogToNewVersionMode();
            }
            SetOKButtonState();
        }

        private void TextBox_TextChanged(object sender, EventArgs e)
        {
            SetOKButtonState();
        }

    }
}
