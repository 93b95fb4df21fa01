/*
 * Runs a modal dialog for picking taxonomy terms from one term set in one term store, in either
 * single- or multi-select mode. The caller passes in a TaxonomyClient through Initialise, then
 * calls ShowForm, which records the store, the set and the mode, prepares the layout and blocks on
 * ShowDialog. When the form is shown, the top-level terms load into the tree. Each lower level is
 * fetched on its first expand through a placeholder node, and pressing Enter in the search box
 * replaces the tree with search results. Picked terms collect in the list box, which alone decides
 * whether OK is enabled and what ShowForm returns.
 */
using PriraTor.PluginUtils.Forms;
using SharePoint.Taxonomy;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PriraTor.Plugins.SharePoint
{
    internal class ChooseTerms_Form : BaseForm
    {
        #region Private Member Variables

        /// <summary>
        /// ShowForm sets these ids on each call, and every taxonomy request passes both.
        /// </summary>
        private Guid _termStoreId;
        private Guid _termSetId;
        /// <summary>
        /// Decides whether AddTermToListBox replaces or adds to the list, and how selection and
        /// keys in the tree behave.
        /// </summary>
        private bool _allowMultiSelect;
        /// <summary>
        /// Set only through Initialise. All tree loading goes through it, so it must be set before
        /// the form is shown.
        /// </summary>
        private TaxonomyClient _taxonomyClient;

        #endregion Private Member Variables

        public ChooseTerms_Form(Connection connection)
            : base(connection.Settings, connection.Logger)
        {
            InitializeComponent();
            this.SettingsStore = PluginUtils.Common.SettingStores.SharePoint;
        }

        public void Initialise(TaxonomyClient taxonomy_client)
        {
            _taxonomyClient = taxonomy_client;
        }

        /// <summary>
        /// Initialise must be called first, because the tree is filled through _taxonomyClient
        /// once the form is shown. selected_terms is read only in multi-select mode. It is
        /// overwritten only when the dialog ends with OK, so Cancel leaves the caller's array
        /// unchanged.
        /// </summary>
        public DialogResult ShowForm(Guid term_store_id, Guid term_set_id, bool allow_multi_select, ref TermInfo[] selected_terms)
        {
            _termStoreId = term_store_id;
            _termSetId = term_set_id;
            _allowMultiSelect = allow_multi_select;

            // SetupForm clears the list box, so preselected terms have to be added after it runs.
            SetupForm();

            if (_allowMultiSelect)
            {
                AddTermsToListBox(selected_terms);
            }

            // Emptied here so a reused form shows no stale nodes. The Shown handler refills it.
            TermSet_TreeView.Nodes.Clear();

            // With no preselected terms, this disables OK until something is picked.
            UpdateOKButton();

            if (this.ShowDialog() == DialogResult.OK)
            {
                selected_terms = GetTermsFromListBox();
            }

            return this.DialogResult;
        }

        private void SetupForm()
        {
            //	if desired rearrange the form for a multiselect action
            if (_allowMultiSelect)
            {
                TermSet_GroupBox.Text = "Select one or more terms";
                SelectedTerms_GroupBox.Visible = true;
            }
            else
            {
                TermSet_GroupBox.Text = "Select a term";
                SelectedTerms_GroupBox.Visible = false;
            }

            //	mount the SelectedTerms listbox destined for a multiselect action
            SelectedTerms_ListBox.Items.Clear();
            SelectedTerms_ListBox.DisplayMember = "TermInfo.Name";
        }

        private void AddNodeToListBox(TreeNode node)
        {
            if (node != null)
            {
                // Each tree node carries its TermInfo in Tag, which AddTermChild sets.
                TermInfo term = (TermInfo)node.Tag;

                AddTermToListBox(term);
            }
        }

        private void AddTermsToListBox(TermInfo[] terms)
        {
            if (terms != null)
            {
                foreach (TermInfo term in terms)
                {
                    AddTermToListBox(term);
                }
            }
        }

        private void AddTermToListBox(TermInfo term)
        {
            //	if not a multiselect action, clear pre-existing items
            if (SelectedTerms_ListBox.Items.Count > 0 && !_allowMultiSelect)
            {
                SelectedTerms_ListBox.Items.Clear();
            }

            bool found = false;

            //	scan the listbox for the selected term, don't add it again if it already present
            for (int t = 0; t < SelectedTerms_ListBox.Items.Count && found == false; found = ((TermInfo)SelectedTerms_ListBox.Items[t]).TermId == term.TermId, t++) ;

            // For example, with items A and B and an incoming term B, the loop leaves found false
            // after A and sets it true after B, then exits, so B is not added twice.
            if (found == false)
            {
                _pluginLogger.LogInfoDetail("Adding term to SelectedTerms_ListBox. Name=" + term.Name);
                SelectedTerms_ListBox.Items.Add(term);
            }

            UpdateOKButton();
        }

        private TermInfo[] GetTermsFromListBox()
        {
            // Starts empty, so an empty list box gives a zero-length array rather than null. Each
            // item grows the array by one, so three items give a length of 3 in list order.
            TermInfo[] terms = new TermInfo[0];

            foreach (TermInfo term in SelectedTerms_ListBox.Items)
            {
                Array.Resize(ref terms, terms.Length + 1);
                terms[terms.GetUpperBound(0)] = term;
            }

            return terms;
        }

        private void FillTreeViewWithTerms(TermInfo[] term_array)
        {
            foreach (TermInfo current_term in term_array)
            {
                AddTermChild(null, current_term);
            }
        }

        private void PopulateTreeViewWithTermSet()
        {
            // The cursor is reset after the try/catch, so a failed server call still restores the
            // default cursor. The error is logged and the tree stays empty.
            Cursor = Cursors.WaitCursor;

            try
            {
                TermSet_TreeView.Nodes.Clear();

                _pluginLogger.LogInfoNormal(string.Format("Getting top level terms for term set: {0}", _termSetId));
                TermInfo[] term_array = _taxonomyClient.GetChildTermsInTermSet(_termStoreId, _termSetId);
                FillTreeViewWithTerms(term_array);
            }
            catch (Exception Ex)
            {
                _pluginLogger.LogWarnSevere("PopulateTreeViewWithTermSet Ex: " + Ex.Message);
            }

            Cursor = Cursors.Default;
        }

        private void PopulateTreeViewWithSearchResults()
        {
            Cursor = Cursors.WaitCursor;

            try
            {
                TermSet_TreeView.Nodes.Clear();

                // The text is passed unchanged. Whitespace-only input never reaches here because
                // SearchFor_TextBox_KeyPress routes it to the full term set.
                _pluginLogger.LogInfoNormal(string.Format("Searching for terms with label that starts with: {0}", SearchFor_TextBox.Text));
                TermInfo[] term_array = _taxonomyClient.SearchForTermsByLabel(_termStoreId, _termSetId, SearchFor_TextBox.Text);
                FillTreeViewWithTerms(term_array);
            }
            catch (Exception Ex)
            {
                _pluginLogger.LogWarnSevere("PopulateTreeViewWithSearchResults Ex: " + Ex.Message);
            }

            Cursor = Cursors.Default;
        }

        private void AddTermChild(TreeNode parent_node, TermInfo child_term_info)
        {
            // The node shows the term name, and Tag keeps the TermInfo for the selection handlers
            // and BeforeExpand to read later.
            TreeNode child_node = new TreeNode(child_term_info.Name);
            child_node.Tag = child_term_info;

            // A dummy child with no Tag makes the node show an expand glyph before its children
            // are known. BeforeExpand treats it as the not-yet-loaded marker.
            TreeNode place_holder_node = new TreeNode(" ");
            child_node.Nodes.Add(place_holder_node);

            if (parent_node != null)
            {
                parent_node.Nodes.Add(child_node);
            }
            else
            {
                TermSet_TreeView.Nodes.Add(child_node);
            }
        }

        private void UpdateOKButton()
        {
            // Only the count is tested. This holds even in single-select mode, where the box is
            // hidden but still holds the chosen term.
            OK_Button.Enabled = (SelectedTerms_ListBox.Items.Count > 0);
        }

        private void RemoveSelectedTermFromListBox()
        {
            if (SelectedTerms_ListBox.SelectedItem != null)
            {
                _pluginLogger.LogInfoNormal("User pressed Delete. Removing the selected item");
                SelectedTerms_ListBox.Items.Remove(SelectedTerms_ListBox.SelectedItem);
                UpdateOKButton();
            }
        }

        #region Event Methods

        private void TermSet_TreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // In single-select mode, selecting a node is enough to choose it and replaces the
            // previous choice. Multi-select needs a double-click, Space or Enter instead.
            if (_allowMultiSelect == false)
            {
                AddNodeToListBox(TermSet_TreeView.SelectedNode);
            }
            UpdateOKButton();
        }

        private void TermSet_TreeView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Works in both modes. In single-select mode the hidden list is replaced rather than
            // added to.
            AddNodeToListBox(e.Node);
            UpdateOKButton();
        }

        private void OK_Button_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void Cancel_Button_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        private void SelectedTerms_ListBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                RemoveSelectedTermFromListBox();
            }
        }

        private void SelectedTerms_ListBox_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            RemoveSelectedTermFromListBox();
        }

        private void TermSet_TreeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            // A single child with a null Tag is the unloaded placeholder. Children are fetched
            // from the server only on the first expand that succeeds; later expands skip this
            // block. A server failure is only logged: the node stays collapsed and keeps its
            // placeholder, so the next expand asks again.
            if (e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Tag == null)
            {
                try
                {
                    TermInfo parent_term = (TermInfo)e.Node.Tag;

                    _pluginLogger.LogInfoNormal(string.Format("Getting Term {0} children", parent_term.TermId));
                    TermInfo[] terms = _taxonomyClient.GetChildTermsInTerm(_termStoreId, _termSetId, parent_term.TermId);
                    // Children are cleared only after a successful fetch, so the placeholder
                    // survives if the call throws.
                    e.Node.Nodes.Clear();

                    if (terms != null)
                    {
                        foreach (TermInfo current_term in terms)
                        {
                            AddTermChild(e.Node, current_term);
                        }
                    }
                }
                catch (Exception Ex)
                {
                    _pluginLogger.LogWarnSevere("TermSet_TreeView_BeforeExpand Ex: " + Ex.Message);
                    e.Cancel = true;
                }
            }

            Cursor = Cursors.Default;
        }

        private void SearchFor_TextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                if (string.IsNullOrWhiteSpace(SearchFor_TextBox.Text))
                {
                    PopulateTreeViewWithTermSet();
                }
                else
                {
                    PopulateTreeViewWithSearchResults();
                }

                // Focus moves to the tree only when there is something to pick. After an empty
                // result it stays in the search box.
                if (TermSet_TreeView.Nodes.Count > 0)
                {
                    TermSet_TreeView.Focus();
                }
            }
        }

        private void TermSet_TreeView_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (_allowMultiSelect)
            {
                if (e.KeyChar == ' ' && TermSet_TreeView.SelectedNode != null)
                {
                    AddNodeToListBox(TermSet_TreeView.SelectedNode);
                    UpdateOKButton();
                }

                if (e.KeyChar == '\r' && TermSet_TreeView.SelectedNode != null)
                {
                    // Enter adds the selected node and accepts in one step, so ShowForm returns a
                    // list that includes it.
                    AddNodeToListBox(TermSet_TreeView.SelectedNode);
                    UpdateOKButton();
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
            else
            {
                if (e.KeyChar == '\r' && TermSet_TreeView.SelectedNode != null)
                {
                    // AfterSelect has already put the selected node in the list, so accepting here
                    // returns that term.
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        private void ChooseTerms_Form_Shown(object sender, EventArgs e)
        {
            // Repaints the newly shown form before the blocking server call that follows.
            Refresh();

            PopulateTreeViewWithTermSet();
            SearchFor_TextBox.Focus();
        }

        #endregion Event Methods

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer container for components. Dispose releases it along with the base form.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout: the search box and term tree share the upper group box, the
        /// selected-term list sits below it, and OK and Cancel are at the bottom right. It also
        /// wires every handler in the event region, so a renamed handler must be rewired here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChooseTerms_Form));
            this.OK_Button = new Button();
            this.Cancel_Button = new Button();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.TermSet_GroupBox = new GroupBox();
            this.tableLayoutPanel4 = new TableLayoutPanel();
            this.TermSet_TreeView = new TreeView();
            this.SearchFor_TextBox = new TextBox();
            this.SearchFor_Label = new Label();
            this.SelectedTerms_GroupBox = new GroupBox();
            this.tableLayoutPanel3 = new TableLayoutPanel();
            this.SelectedTerms_ListBox = new ListBox();
            this.Information_Label = new Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.TermSet_GroupBox.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.SelectedTerms_GroupBox.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // OK_Button
            // 
            this.OK_Button.AutoSize = true;
            this.OK_Button.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.OK_Button.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.OK_Button.Location = new Point(3, 3);
            this.OK_Button.MinimumSize = new Size(90, 35);
            this.OK_Button.Name = "OK_Button";
            this.OK_Button.Size = new Size(90, 35);
            this.OK_Button.TabIndex = 0;
            this.OK_Button.Text = "OK";
            this.OK_Button.UseVisualStyleBackColor = true;
            this.OK_Button.Click += new EventHandler(this.OK_Button_Click);
            // 
            // Cancel_Button
            // 
            this.Cancel_Button.AutoSize = true;
            this.Cancel_Button.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Cancel_Button.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Cancel_Button.Location = new Point(99, 3);
            this.Cancel_Button.MinimumSize = new Size(90, 35);
            this.Cancel_Button.Name = "Cancel_Button";
            this.Cancel_Button.Size = new Size(90, 35);
            this.Cancel_Button.TabIndex = 1;
            this.Cancel_Button.Text = "Cancel";
            this.Cancel_Button.UseVisualStyleBackColor = true;
            this.Cancel_Button.Click += new EventHandler(this.Cancel_Button_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.OK_Button, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.Cancel_Button, 1, 0);
            this.tableLayoutPanel1.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.tableLayoutPanel1.Location = new Point(257, 392);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.Size = new Size(192, 41);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel1, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.TermSet_GroupBox, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.SelectedTerms_GroupBox, 0, 1);
            this.tableLayoutPanel2.Dock = DockStyle.Fill;
            this.tableLayoutPanel2.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.tableLayoutPanel2.Location = new Point(0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 3;
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel2.Size = new Size(452, 436);
            this.tableLayoutPanel2.TabIndex = 0;
            // 
            // TermSet_GroupBox
            // 
            this.TermSet_GroupBox.Controls.Add(this.tableLayoutPanel4);
            this.TermSet_GroupBox.Dock = DockStyle.Fill;
            this.TermSet_GroupBox.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.TermSet_GroupBox.Location = new Point(6, 6);
            this.TermSet_GroupBox.Margin = new Padding(6);
            this.TermSet_GroupBox.Name = "TermSet_GroupBox";
            this.TermSet_GroupBox.Padding = new Padding(6);
            this.TermSet_GroupBox.Size = new Size(440, 245);
            this.TermSet_GroupBox.TabIndex = 0;
            this.TermSet_GroupBox.TabStop = false;
            this.TermSet_GroupBox.Text = "Choose an item";
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.ColumnCount = 2;
            this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel4.Controls.Add(this.TermSet_TreeView, 0, 1);
            this.tableLayoutPanel4.Controls.Add(this.SearchFor_TextBox, 1, 0);
            this.tableLayoutPanel4.Controls.Add(this.SearchFor_Label, 0, 0);
            this.tableLayoutPanel4.Dock = DockStyle.Fill;
            this.tableLayoutPanel4.Location = new Point(6, 22);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 2;
            this.tableLayoutPanel4.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel4.Size = new Size(428, 217);
            this.tableLayoutPanel4.TabIndex = 0;
            // 
            // TermSet_TreeView
            // 
            this.tableLayoutPanel4.SetColumnSpan(this.TermSet_TreeView, 2);
            this.TermSet_TreeView.Dock = DockStyle.Fill;
            this.TermSet_TreeView.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.TermSet_TreeView.Location = new Point(3, 32);
            this.TermSet_TreeView.Name = "TermSet_TreeView";
            this.TermSet_TreeView.Size = new Size(422, 182);
            this.TermSet_TreeView.TabIndex = 2;
            this.TermSet_TreeView.BeforeExpand += new TreeViewCancelEventHandler(this.TermSet_TreeView_BeforeExpand);
            this.TermSet_TreeView.AfterSelect += new TreeViewEventHandler(this.TermSet_TreeView_AfterSelect);
            this.TermSet_TreeView.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(this.TermSet_TreeView_NodeMouseDoubleClick);
            this.TermSet_TreeView.KeyPress += new KeyPressEventHandler(this.TermSet_TreeView_KeyPress);
            // 
            // SearchFor_TextBox
            // 
            this.SearchFor_TextBox.Dock = DockStyle.Fill;
            this.SearchFor_TextBox.Location = new Point(74, 3);
            this.SearchFor_TextBox.Name = "SearchFor_TextBox";
            this.SearchFor_TextBox.Size = new Size(351, 23);
            this.SearchFor_TextBox.TabIndex = 1;
            this.SearchFor_TextBox.KeyPress += new KeyPressEventHandler(this.SearchFor_TextBox_KeyPress);
            // 
            // SearchFor_Label
            // 
            this.SearchFor_Label.Anchor = AnchorStyles.Left;
            this.SearchFor_Label.AutoSize = true;
            this.SearchFor_Label.Location = new Point(3, 7);
            this.SearchFor_Label.Name = "SearchFor_Label";
            this.SearchFor_Label.Size = new Size(65, 15);
            this.SearchFor_Label.TabIndex = 0;
            this.SearchFor_Label.Text = "Search For:";
            // 
            // SelectedTerms_GroupBox
            // 
            this.SelectedTerms_GroupBox.AutoSize = true;
            this.SelectedTerms_GroupBox.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.SelectedTerms_GroupBox.Controls.Add(this.tableLayoutPanel3);
            this.SelectedTerms_GroupBox.Dock = DockStyle.Top;
            this.SelectedTerms_GroupBox.Location = new Point(6, 263);
            this.SelectedTerms_GroupBox.Margin = new Padding(6);
            this.SelectedTerms_GroupBox.MinimumSize = new Size(0, 120);
            this.SelectedTerms_GroupBox.Name = "SelectedTerms_GroupBox";
            this.SelectedTerms_GroupBox.Padding = new Padding(6);
            this.SelectedTerms_GroupBox.Size = new Size(440, 120);
            this.SelectedTerms_GroupBox.TabIndex = 1;
            this.SelectedTerms_GroupBox.TabStop = false;
            this.SelectedTerms_GroupBox.Text = "Selected Terms";
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 1;
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel3.Controls.Add(this.SelectedTerms_ListBox, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.Information_Label, 0, 1);
            this.tableLayoutPanel3.Dock = DockStyle.Fill;
            this.tableLayoutPanel3.Location = new Point(6, 22);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 2;
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel3.Size = new Size(428, 92);
            this.tableLayoutPanel3.TabIndex = 0;
            // 
            // SelectedTerms_ListBox
            // 
            this.SelectedTerms_ListBox.Dock = DockStyle.Fill;
            this.SelectedTerms_ListBox.FormattingEnabled = true;
            this.SelectedTerms_ListBox.ItemHeight = 15;
            this.SelectedTerms_ListBox.Location = new Point(3, 3);
            this.SelectedTerms_ListBox.Name = "SelectedTerms_ListBox";
            this.SelectedTerms_ListBox.Size = new Size(422, 71);
            this.SelectedTerms_ListBox.TabIndex = 0;
            this.SelectedTerms_ListBox.KeyDown += new KeyEventHandler(this.SelectedTerms_ListBox_KeyDown);
            this.SelectedTerms_ListBox.MouseDoubleClick += new MouseEventHandler(this.SelectedTerms_ListBox_MouseDoubleClick);
            // 
            // Information_Label
            // 
            this.Information_Label.AutoSize = true;
            this.Information_Label.ForeColor = Color.SteelBlue;
            this.Information_Label.Location = new Point(3, 77);
            this.Information_Label.Name = "Information_Label";
            this.Information_Label.Size = new Size(283, 15);
            this.Information_Label.TabIndex = 1;
            this.Information_Label.Text = "Press the Delete key to remove an item from this list.";
            // 
            // ChooseTerms_Form
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(452, 436);
            this.Controls.Add(this.tableLayoutPanel2);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChooseTerms_Form";
            this.Text = "PriraTor - Choose Terms Form";
            this.Shown += new EventHandler(this.ChooseTerms_Form_Shown);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.TermSet_GroupBox.ResumeLayout(false);
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            this.SelectedTerms_GroupBox.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Controls created by InitializeComponent. SetupForm shows or hides SelectedTerms_GroupBox
        /// and retitles TermSet_GroupBox for each mode.
        /// </summary>
        private Button OK_Button;
        private Button Cancel_Button;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;
        private GroupBox TermSet_GroupBox;
        private GroupBox SelectedTerms_GroupBox;
        private TableLayoutPanel tableLayoutPanel3;
        private ListBox SelectedTerms_ListBox;
        private Label Information_Label;
        private TableLayoutPanel tableLayoutPanel4;
        private TreeView TermSet_TreeView;
        private TextBox SearchFor_TextBox;
        private Label SearchFor_Label;

        #endregion Windows Form Designer generated code
    }
}
