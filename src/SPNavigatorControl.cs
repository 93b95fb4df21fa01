/*
 * Provides a browser control for moving through SharePoint sites, libraries, folders and,
 * optionally, documents. It lists the children of one URL at a time. Initialise must be called
 * before NavigateTo, because navigation uses the proxy and logger it stores. Each NavigateTo
 * raises BeforeNavigate and then AfterNavigate, and the owner reads CurrentFolderUrl, SelectedNode
 * or GetSelectedNodeUrl to find out where the user is.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PriraTor.PluginUtils.Common;
using SharePoint.Interfaces;

namespace PriraTor.Plugins.SharePoint
{
	public class SPNavigatorControl : UserControl
	{
		private PluginLogger _logger;
		private string _currentFolderUrl;
		private ISharePointProxy _sharepoint;
		private bool _showDocuments;

		private IContainer components;
		private ListView SP_ListView;
		private TableLayoutPanel tableLayoutPanel1;
		private Button Back_Button;
		private TextBox Location_TextBox;
		private ImageList imageList1;
		private ToolTip tooltip;
		private ColumnHeader ItemName_ColumnHeader;

		public SPNavigatorControl()
		{
			InitializeComponent();
		}

		internal string CurrentFolderUrl => _currentFolderUrl;

		/// <summary>
		/// Each list item carries its SPNode in Tag, so the first selected item gives the node. The
		/// value is null when nothing is selected.
		/// </summary>
		internal SPNode SelectedNode
		{
			get
			{
				SPNode node = null;

				if (SP_ListView.SelectedItems.Count > 0)
				{
					node = (SPNode)SP_ListView.SelectedItems[0].Tag;
				}

				return node;
			}
		}

		internal void Initialise(ISharePointProxy sharepoint, PluginLogger logger, bool show_documents)
		{
			_sharepoint = sharepoint;
			_logger = logger;
			_showDocuments = show_documents;
		}

		/// <summary>
		/// Returns false when any step throws, including building a Uri from an invalid URL.
		/// AfterNavigate is still raised and the cursor is restored. Because the list is cleared
		/// first, a failure leaves only the items added before it.
		/// </summary>
		internal bool NavigateTo(string folder_url)
		{
			var ok = true;

			Cursor = Cursors.WaitCursor;
			UseWaitCursor = true;
			OnBeforeNavigate();

			try
			{
				// Clear out current list
				SP_ListView.Items.Clear();

				// Trim URL
				_currentFolderUrl = TrimUrl(folder_url);
				var file_ref = SPHelper.FileRefFromURL(_currentFolderUrl);
				// The Back button is enabled only when the URL yields a non-empty file reference.
				Back_Button.Enabled = !string.IsNullOrEmpty(file_ref); 

				// Fill in textbox to represent current url
				Location_TextBox.Text = new Uri(_currentFolderUrl).ToString();
				Invalidate();

				// Populate the listview with the sub-nodes
				_logger.LogInfoDetail($"DisplaySPFolder: displaying {_currentFolderUrl}");
				// The proxy is asked for documents only when the control was initialised with
				// show_documents.
				var sub_nodes = _sharepoint.GetSubNodes(_currentFolderUrl, true, _showDocuments);

				// Iterate through sub-nodes
				for (var i = 0; i < sub_nodes.Length; i++)
				{
					var node = sub_nodes[i];

					var item = new ListViewItem(node.Name);
					item.Tag = node;

					// The group names here must match the group Name values set in
					// InitializeComponent. A node type not listed here is added with no group and
					// no image.
					switch (node.Type)
					{
						case SPNodeType.NODE_DOCUMENT:
							item.Group = SP_ListView.Groups["Documents"];
							item.ImageKey = "file";
							break;

						case SPNodeType.NODE_FOLDER:
							item.Group = SP_ListView.Groups["Folders"];
							item.ImageKey = "folder";
							break;

						case SPNodeType.NODE_LIBRARY:
							item.Group = SP_ListView.Groups["Libraries"];
							item.ImageKey = "folder";
							break;

						case SPNodeType.NODE_SITE:
							item.Group = SP_ListView.Groups["Sites"];
							item.ImageKey = "site";
							break;
					}
					SP_ListView.Items.Add(item); 
				}

				// Resize the column only after adding all the items
				AutoSizeListViewColumn();
			}
			catch (Exception ex)
			{
				_logger.LogWarnNormal("DisplaySPFolder: " + ex.Message);
				ok = false;
			}

			OnAfterNavigate();
			Cursor = Cursors.Default;
			UseWaitCursor = false;

			return ok;
		}

		/// <summary>
		/// Selects every item in the "Folders" group whose text matches exactly. Any exception,
		/// such as an item that has no group, is logged and reported as false.
		/// </summary>
		internal bool SelectFolderByName(string folder_name)
		{
			var ok = true;
			try
			{
				SP_ListView.SelectedItems.Clear();
				foreach (ListViewItem item in SP_ListView.Items)
				{
					if (item.Group.Name == "Folders" && item.Text == folder_name)
					{
						_logger.LogInfoDetail("Found child node");
						SP_ListView.Focus();
						item.Selected = true;
						item.Focused = true;
					}
				}
			}
			catch (Exception ex)
			{
				_logger.LogWarnNormal("SelectFolderByName Ex: " + ex.Message);
				ok = false;
			}
			return ok;
		}

		internal string GetSelectedNodeUrl()
		{
			// Falls back to the folder being shown when no item is selected.
			return SelectedNode != null ? SelectedNode.URL : _currentFolderUrl;
		}

		public delegate void SelectionChangedHandler();
		[Category("Action")] public event SelectionChangedHandler SelectionChanged;

		public delegate void BeforeNavigateHandler();
		[Category("Action")] public event BeforeNavigateHandler BeforeNavigate;

		public delegate void AfterNavigateHandler();
		[Category("Action")] public event AfterNavigateHandler AfterNavigate;

		/// <summary>
		/// TrimEnd drops every trailing slash, so "site//" becomes "site". This keeps the parent
		/// calculation in the Back handler working.
		/// </summary>
		private string TrimUrl(string url)
		{
			// Remove last / incase present eg . site/
			return url.TrimEnd('/');
		}

		private void OnSelectionChanged()
		{
			// If someone is listening, then raise event
			SelectionChanged?.Invoke();
		}

		private void OnBeforeNavigate()
		{
			// If someone is listening, then raise event
			BeforeNavigate?.Invoke();
		}

		private void OnAfterNavigate()
		{
			// If someone is listening, then raise event
			AfterNavigate?.Invoke();
		}

		private void Back_Button_Click(object sender, EventArgs e)
		{
			var parent_url = _currentFolderUrl.Substring(0, _currentFolderUrl.LastIndexOf('/'));
			NavigateTo(parent_url);
		}

		private void SP_ListView_DoubleClick(object sender, EventArgs e)
		{
			// Documents are leaf items, so double-clicking one does nothing.
			if (SelectedNode != null && SelectedNode.Type != SPNodeType.NODE_DOCUMENT)
			{
				NavigateTo(SelectedNode.URL);
			}
		}

		private void SP_ListView_SelectedIndexChanged(object sender, EventArgs e)
		{
			OnSelectionChanged();
		}

		private void AutoSizeListViewColumn()
		{
			try
			{
				// In WinForms, a width of -2 sizes the column to fit both its header and its
				// contents.
				SP_ListView.Columns[0].Width = -2;
			}
			catch (Exception ex)
			{
				_logger.LogException(ex);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The "ABC" item stays visible until the first NavigateTo clears the list. The image keys
		/// "site", "folder" and "file" name the three images that NavigateTo assigns as ImageKey.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			var librariesGroup = new ListViewGroup("Libraries", HorizontalAlignment.Left);
			var foldersGroup = new ListViewGroup("Folders", HorizontalAlignment.Left);
			var documentsGroup = new ListViewGroup("Documents", HorizontalAlignment.Left);
			var sitesGroup = new ListViewGroup("Sites", HorizontalAlignment.Left);
			var sampleItem = new ListViewItem("ABC", "folder");
			var resources = new ComponentResourceManager(typeof(SPNavigatorControl));
			SP_ListView = new ListView();
			tableLayoutPanel1 = new TableLayoutPanel();
			Location_TextBox = new TextBox();
			Back_Button = new Button();
			imageList1 = new ImageList(components);
			tooltip = new ToolTip(components);
			ItemName_ColumnHeader = new ColumnHeader();
			tableLayoutPanel1.SuspendLayout();
			SuspendLayout();
			// 
			// SP_ListView
			// 
			SP_ListView.Columns.AddRange(new ColumnHeader[] { ItemName_ColumnHeader });
			tableLayoutPanel1.SetColumnSpan(SP_ListView, 2);
			SP_ListView.Dock = DockStyle.Fill;
			SP_ListView.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
			SP_ListView.FullRowSelect = true;
			librariesGroup.Header = "Libraries";
			librariesGroup.Name = "Libraries";
			foldersGroup.Header = "Folders";
			foldersGroup.Name = "Folders";
			documentsGroup.Header = "Documents";
			documentsGroup.Name = "Documents";
			sitesGroup.Header = "Sites";
			sitesGroup.Name = "Sites";
			SP_ListView.Groups.AddRange(new ListViewGroup[] { librariesGroup, foldersGroup, documentsGroup, sitesGroup });
			SP_ListView.HeaderStyle = ColumnHeaderStyle.None;
			SP_ListView.Items.AddRange(new ListViewItem[] { sampleItem });
			SP_ListView.Location = new Point(3, 39);
			SP_ListView.MultiSelect = false;
			SP_ListView.Name = "SP_ListView";
			SP_ListView.Size = new Size(523, 433);
			SP_ListView.SmallImageList = imageList1;
			SP_ListView.Sorting = SortOrder.Ascending;
			SP_ListView.TabIndex = 9;
			SP_ListView.UseCompatibleStateImageBehavior = false;
			SP_ListView.View = View.Details;
			SP_ListView.SelectedIndexChanged += SP_ListView_SelectedIndexChanged;
			SP_ListView.DoubleClick += SP_ListView_DoubleClick;
			// 
			// tableLayoutPanel1
			// 
			tableLayoutPanel1.ColumnCount = 2;
			tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
			tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			tableLayoutPanel1.Controls.Add(Location_TextBox, 1, 0);
			tableLayoutPanel1.Controls.Add(Back_Button, 0, 0);
			tableLayoutPanel1.Controls.Add(SP_ListView, 0, 1);
			tableLayoutPanel1.Dock = DockStyle.Fill;
			tableLayoutPanel1.Location = new Point(0, 0);
			tableLayoutPanel1.Name = "tableLayoutPanel1";
			tableLayoutPanel1.RowCount = 2;
			tableLayoutPanel1.RowStyles.Add(new RowStyle());
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			tableLayoutPanel1.Size = new Size(529, 475);
			tableLayoutPanel1.TabIndex = 10;
			// 
			// Location_TextBox
			// 
			Location_TextBox.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			Location_TextBox.Enabled = false;
			Location_TextBox.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
			Location_TextBox.Location = new Point(39, 6);
			Location_TextBox.Name = "Location_TextBox";
			Location_TextBox.Size = new Size(487, 23);
			Location_TextBox.TabIndex = 11;
			// 
			// Back_Button
			// 
			Back_Button.Anchor = AnchorStyles.None;
			Back_Button.AutoSize = true;
			Back_Button.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			Back_Button.BackColor = Color.Transparent;
			Back_Button.Image = (Image)resources.GetObject("Back_Button.Image");
			Back_Button.Location = new Point(3, 3);
			Back_Button.Name = "Back_Button";
			Back_Button.Size = new Size(30, 30);
			Back_Button.TabIndex = 10;
			Back_Button.UseVisualStyleBackColor = false;
			Back_Button.Click += Back_Button_Click;
			// 
			// imageList1
			// 
			imageList1.ImageStream = (ImageListStreamer)resources.GetObject("imageList1.ImageStream");
			imageList1.TransparentColor = Color.Transparent;
			imageList1.Images.SetKeyName(0, "site");
			imageList1.Images.SetKeyName(1, "folder");
			imageList1.Images.SetKeyName(2, "file");
			// 
			// tooltip
			// 
			tooltip.IsBalloon = true;
			// 
			// ItemName_ColumnHeader
			// 
			ItemName_ColumnHeader.Width = 521;
			// 
			// SPNavigatorControl
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(tableLayoutPanel1);
			Name = "SPNavigatorControl";
			Size = new Size(529, 475);
			tableLayoutPanel1.ResumeLayout(false);
			tableLayoutPanel1.PerformLayout();
			ResumeLayout(false);
		}
	}
}
