/*
 * Lets the user pick one string, or several, from a list that a filter box narrows by
 * case-insensitive substring match. The Items setter stores the full array and refreshes the
 * visible list through FilterListItems. Typing in the filter restarts a timer, so filtering runs
 * after a pause, while Enter filters at once. Each change to the list or the selection re-checks
 * whether OK is enabled. The index properties map selected strings back to positions in the full
 * array, not the filtered view. Items should be set before the filter is used, since filtering
 * reads the stored array.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

using PriraTor.PluginUtils.Common;
using PriraTor.PluginUtils.Forms;

namespace PriraTor.Plugins.SharePoint
{
    internal partial class ChooseFromListDialog : BaseForm
    {
        private const string SINGLE_CHOICE_TITLE = "Choose an item";
        private const string MULTI_CHOICE_TITLE = "Choose one or more items";

        /// <summary>
        /// Full unfiltered array; Items_Box shows only the subset that matches the filter.
        /// </summary>
        private string[] _listboxItems;

        public string Title
        {
            get { return this.Text; }
            set { this.Text = value; }
        }

        public String[] Items
        {
            set 
            {
                _listboxItems = value;
                // Reapplies the filter already typed, so a newly assigned list respects it.
                FilterListItems(Filter_Box.Text);
            }
        }

        public string SelectedItem
        {
            // Clearing first leaves only the given item selected.
            set { Items_Box.SelectedItems.Clear(); Items_Box.SelectedItem = value; }
        }

        public String[] SelectedItems
        {
            get
            {
                return (String[])new ArrayList(Items_Box.SelectedItems).ToArray(typeof(String));
            }
            set
            {
                Items_Box.SelectedItems.Clear();
                foreach (String item in value)
                {
                    Items_Box.SelectedItems.Add(item);
                }
            }
        }

        public int SelectedIndex
        {
            get
            {
                // Looks up the selected text in the full array, so the index stays the same
                // whatever filter is showing.
                return GetIndexOfItem(Items_Box.SelectedItem.ToString());
            }
        }

        public int[] SelectedIndices
        {
            get
            {
                List<int> indices = new List<int>();
                foreach (object item in Items_Box.SelectedItems)
                {
                    indices.Add(GetIndexOfItem(item.ToString()));
                }
                return indices.ToArray();
            }
        }

        /// <summary>
        /// Linear search by string equality, so duplicate strings all map to the first occurrence;
        /// an empty string returns -1 even if the array contains one.
        /// </summary>
        private int GetIndexOfItem(string item)
        {
            if (item != "")
            {
                for (int i = 0; i < _listboxItems.Length; i++)
                {
                    if (item == _listboxItems[i])
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        public string FieldName
        {
            get { return FieldName_Label.Text; }
            set { FieldName_Label.Text = value; }
        }

        public string FieldDescription
        {
            get { return Description_Label.Text; }
            set { Description_Label.Text = value; }
        }

        public bool AllowMultipleSelections
        {
            // Counts any mode other than One as multiple, including the None mode.
            get { return Items_Box.SelectionMode != SelectionMode.One; }
            set {
                if (value)
                {
                    Items_Box.SelectionMode = SelectionMode.MultiExtended;
                    // The setter overwrites the title, so a custom Title must be assigned after
                    // this property.
                    this.Text = MULTI_CHOICE_TITLE;
                }
                else
                {
                    Items_Box.SelectionMode = SelectionMode.One;
                    this.Text = SINGLE_CHOICE_TITLE;
                }
            }
        }

        internal ChooseFromListDialog(Connection connection)
            : base(connection.Settings, connection.Logger)
        {
            InitializeComponent();
            SettingsStore = SettingStores.UserFilesOnly;
            // Clears the designer placeholder text so no description shows unless one is set.
            this.Description_Label.Text = "";
        }

        private void ChooseFromListDialog_Load(object sender, EventArgs e)
        {
            // Owner-draw mode is what makes the list raise DrawItem, so Items_Box_DrawItem paints
            // every row.
            Items_Box.DrawMode = DrawMode.OwnerDrawFixed;

            // Typing waits 500 ms without a keystroke before the list is filtered.
            Filter_Timer.Interval = 500;
            UpdateOKButton();
        }

        private void UpdateOKButton()
        {
            OK_Button.Enabled = Items_Box.SelectedItems.Count > 0;
        }

        private void FilterListItems(string filter_text)
        {
            if (filter_text == "")
            {
                // display all items from _listboxItems
                Items_Box.Items.Clear();
                Items_Box.Items.AddRange(this._listboxItems);
            }
            else
            {
                // filter items from _listboxItems and add only if they match the filter
                List<string> filteredItems = new List<string>(_listboxItems.Length);
                foreach (string item in _listboxItems)
                {
                    // Case-insensitive substring test, e.g. filter "doc" keeps "My Documents"
                    // because IndexOf returns 3.
                    if (item.IndexOf(filter_text, StringComparison.InvariantCultureIgnoreCase) != -1)
                    {
                        filteredItems.Add(item);
                    }
                }

                Items_Box.Items.Clear();
                Items_Box.Items.AddRange(filteredItems.ToArray());
            }

            // Rebuilding the list can drop the selected item, so OK is re-checked here.
            UpdateOKButton();
        }

        private void Items_Box_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateOKButton();
        }

        private void Items_Box_DoubleClick(object sender, EventArgs e)
        {
            // shortcut to OK button
            if (Items_Box.SelectedItems.Count > 0)
            {
                // Gives a double-click the same effect as OK, but only when something is selected.
                DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private void Items_Box_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Even rows get a GhostWhite background and odd rows White; a selected row is then
            // overpainted with the system highlight.
            ListBox list = (ListBox)sender;
            bool isSelected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;

            // Draw the background
            if (e.Index % 2 == 0)
                e.Graphics.FillRectangle(Brushes.GhostWhite, e.Bounds);
            else
                e.Graphics.FillRectangle(Brushes.White, e.Bounds);

            // Draw the background of the ListBox control for each item.
            if (isSelected)
                e.DrawBackground();

            // Draw the text of the list item.
            if (e.Index >= 0)
            {
                // White text stays readable on the highlight background that DrawBackground paints
                // for selected rows.
                Brush brush = isSelected ? Brushes.White : Brushes.Black;
                e.Graphics.DrawString(list.Items[e.Index].ToString(), list.Font, brush, e.Bounds.X, e.Bounds.Y);
            }

            // Draw the focus rectangle around the item if it has focus.
            e.DrawFocusRectangle();
        }

        private void Filter_Box_TextChanged(object sender, EventArgs e)
        {
            // Stop then Start restarts the countdown, so each keystroke pushes the filter run
            // another 500 ms away.
            Filter_Timer.Stop();
            Filter_Timer.Start();
            ClearFilter_Button.Enabled = Filter_Box.Text != "";
        }

        private void Filter_Timer_Tick(object sender, EventArgs e)
        {
            // Stopping first makes the timer fire once per pause rather than every 500 ms.
            Filter_Timer.Stop();
            FilterListItems(Filter_Box.Text);
        }

        private void ClearFilter_Button_Click(object sender, EventArgs e)
        {
            ClearFilter_Button.Enabled = false;
            Filter_Box.Text = "";
            // Setting the text to empty raises TextChanged, which starts the timer, so the timer
            // is stopped afterwards to avoid a second, redundant filter run.
            Filter_Timer.Stop();
            FilterListItems("");
        }

        private void ChooseFromListDialog_Shown(object sender, EventArgs e)
        {
            // move focus initially to the filter textbox
            Filter_Box.Focus();            
        }

        private void Filter_Box_KeyDown(object sender, KeyEventArgs e)
        {
            // if user presses enter or return key when editing the Filter textbox, 
            // perform an explicit search of the list
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return)
            {
                // Cancels the pending delayed run, since the list is filtered at once here.
                Filter_Timer.Stop();
                FilterListItems(Filter_Box.Text);
                // if the list isn't empty, select the first item, and move focus there
                if (Items_Box.Items.Count > 0)
                {
                    // Selecting the first row lets a second Enter, now that focus is on the list,
                    // accept it through the OK button.
                    Items_Box.SelectedIndex = 0;
                }
                Items_Box.Focus();

                // suppress generated WM_CHAR key event
                e.SuppressKeyPress = true;
                e.Handled = true;
            }
        }

        // when the filter textbox has focus, prevent OK button from being activated
        // when the enter/return key is pressed.  Clicking OK can still be done via the
        // mouse however, thus avoiding the need to switch focus to the filter textbox
        // and back everytime the list is populated and the user wants to select an item.
        private void Filter_Box_Enter(object sender, System.EventArgs e)
        {
            AcceptButton = null;
        }

        private void Filter_Box_Leave(object sender, System.EventArgs e)
        {
            // Restores Enter-to-OK whenever focus leaves the filter box, including the move to the
            // list after Enter.
            AcceptButton = OK_Button;
        }
    }
}
