namespace PriraTor.Plugins.SharePoint
{
    partial class SPSearchForm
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
            this.Location_Label = new System.Windows.Forms.Label();
            this.Location_TextBox = new System.Windows.Forms.TextBox();
            this.Field_ComboBox = new System.Windows.Forms.ComboBox();
            this.Comparison_ComboBox = new System.Windows.Forms.ComboBox();
            this.SearchText_TextBox = new System.Windows.Forms.TextBox();
            this.RowLimit_Label = new System.Windows.Forms.Label();
            this.RowLimit_UpDown = new System.Windows.Forms.NumericUpDown();
            this.Search_Button = new System.Windows.Forms.Button();
            this.Results_ListView = new System.Windows.Forms.ListView();
            this.Name_ColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.Url_ColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.Status_Label = new System.Windows.Forms.Label();
            this.OK_Button = new System.Windows.Forms.Button();
            this.Cancel_Button = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.RowLimit_UpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // Location_Label
            // 
            this.Location_Label.AutoSize = true;
            this.Location_Label.Location = new System.Drawing.Point(12, 15);
            this.Location_Label.Name = "Location_Label";
            this.Location_Label.Size = new System.Drawing.Size(57, 13);
            this.Location_Label.TabIndex = 0;
            this.Location_Label.Text = "Search in:";
            // 
            // Location_TextBox
            // 
            this.Location_TextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Location_TextBox.Location = new System.Drawing.Point(75, 12);
            this.Location_TextBox.Name = "Location_TextBox";
            this.Location_TextBox.Size = new System.Drawing.Size(397, 20);
            this.Location_TextBox.TabIndex = 1;
            // 
            // Field_ComboBox
            // 
            this.Field_ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Field_ComboBox.Location = new System.Drawing.Point(12, 41);
            this.Field_ComboBox.Name = "Field_ComboBox";
            this.Field_ComboBox.Size = new System.Drawing.Size(90, 21);
            this.Field_ComboBox.TabIndex = 2;
            // 
            // Comparison_ComboBox
            // 
            this.Comparison_ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Comparison_ComboBox.Location = new System.Drawing.Point(108, 41);
            this.Comparison_ComboBox.Name = "Comparison_ComboBox";
            this.Comparison_ComboBox.Size = new System.Drawing.Size(90, 21);
            this.Comparison_ComboBox.TabIndex = 3;
            // 
            // SearchText_TextBox
            // 
            this.SearchText_TextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.SearchText_TextBox.Location = new System.Drawing.Point(204, 41);
            this.SearchText_TextBox.Name = "SearchText_TextBox";
            this.SearchText_TextBox.Size = new System.Drawing.Size(187, 20);
            this.SearchText_TextBox.TabIndex = 4;
            // 
            // RowLimit_Label
            // 
            this.RowLimit_Label.AutoSize = true;
            this.RowLimit_Label.Location = new System.Drawing.Point(12, 73);
            this.RowLimit_Label.Name = "RowLimit_Label";
            this.RowLimit_Label.Size = new System.Drawing.Size(80, 13);
            this.RowLimit_Label.TabIndex = 5;
            this.RowLimit_Label.Text = "Most results:";
            // 
            // RowLimit_UpDown
            // 
            this.RowLimit_UpDown.Location = new System.Drawing.Point(108, 71);
            this.RowLimit_UpDown.Maximum = new decimal(new int[] { 5000, 0, 0, 0 });
            this.RowLimit_UpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.RowLimit_UpDown.Name = "RowLimit_UpDown";
            this.RowLimit_UpDown.Size = new System.Drawing.Size(90, 20);
            this.RowLimit_UpDown.TabIndex = 6;
            this.RowLimit_UpDown.Value = new decimal(new int[] { 200, 0, 0, 0 });
            // 
            // Search_Button
            // 
            this.Search_Button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Search_Button.Location = new System.Drawing.Point(397, 39);
            this.Search_Button.Name = "Search_Button";
            this.Search_Button.Size = new System.Drawing.Size(75, 23);
            this.Search_Button.TabIndex = 7;
            this.Search_Button.Text = "Search";
            this.Search_Button.UseVisualStyleBackColor = true;
            this.Search_Button.Click += new System.EventHandler(this.Search_Button_Click);
            // 
            // Results_ListView
            // 
            this.Results_ListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Results_ListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Name_ColumnHeader,
            this.Url_ColumnHeader});
            this.Results_ListView.FullRowSelect = true;
            this.Results_ListView.HideSelection = false;
            this.Results_ListView.Location = new System.Drawing.Point(12, 100);
            this.Results_ListView.MultiSelect = false;
            this.Results_ListView.Name = "Results_ListView";
            this.Results_ListView.Size = new System.Drawing.Size(460, 220);
            this.Results_ListView.TabIndex = 8;
            this.Results_ListView.UseCompatibleStateImageBehavior = false;
            this.Results_ListView.View = System.Windows.Forms.View.Details;
            this.Results_ListView.SelectedIndexChanged += new System.EventHandler(this.Results_ListView_SelectedIndexChanged);
            this.Results_ListView.DoubleClick += new System.EventHandler(this.Results_ListView_DoubleClick);
            // 
            // Name_ColumnHeader
            // 
            this.Name_ColumnHeader.Text = "Name";
            this.Name_ColumnHeader.Width = 120;
            // 
            // Url_ColumnHeader
            // 
            this.Url_ColumnHeader.Text = "Location";
            this.Url_ColumnHeader.Width = 330;
            // 
            // Status_Label
            // 
            this.Status_Label.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Status_Label.Location = new System.Drawing.Point(12, 331);
            this.Status_Label.Name = "Status_Label";
            this.Status_Label.Size = new System.Drawing.Size(292, 23);
            this.Status_Label.TabIndex = 9;
            // 
            // OK_Button
            // 
            this.OK_Button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.OK_Button.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OK_Button.Location = new System.Drawing.Point(316, 326);
            this.OK_Button.Name = "OK_Button";
            this.OK_Button.Size = new System.Drawing.Size(75, 23);
            this.OK_Button.TabIndex = 10;
            this.OK_Button.Text = "OK";
            this.OK_Button.UseVisualStyleBackColor = true;
            // 
            // Cancel_Button
            // 
            this.Cancel_Button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.Cancel_Button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel_Button.Location = new System.Drawing.Point(397, 326);
            this.Cancel_Button.Name = "Cancel_Button";
            this.Cancel_Button.Size = new System.Drawing.Size(75, 23);
            this.Cancel_Button.TabIndex = 11;
            this.Cancel_Button.Text = "Cancel";
            this.Cancel_Button.UseVisualStyleBackColor = true;
            // 
            // SPSearchForm
            // 
            this.AcceptButton = this.Search_Button;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.Cancel_Button;
            this.ClientSize = new System.Drawing.Size(484, 361);
            this.Controls.Add(this.Location_Label);
            this.Controls.Add(this.Location_TextBox);
            this.Controls.Add(this.Field_ComboBox);
            this.Controls.Add(this.Comparison_ComboBox);
            this.Controls.Add(this.SearchText_TextBox);
            this.Controls.Add(this.RowLimit_Label);
            this.Controls.Add(this.RowLimit_UpDown);
            this.Controls.Add(this.Search_Button);
            this.Controls.Add(this.Results_ListView);
            this.Controls.Add(this.Status_Label);
            this.Controls.Add(this.OK_Button);
            this.Controls.Add(this.Cancel_Button);
            this.MinimumSize = new System.Drawing.Size(400, 300);
            this.Name = "SPSearchForm";
            this.Text = "Search for a folder";
            ((System.ComponentModel.ISupportInitialize)(this.RowLimit_UpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label Location_Label;
        private System.Windows.Forms.TextBox Location_TextBox;
        private System.Windows.Forms.ComboBox Field_ComboBox;
        private System.Windows.Forms.ComboBox Comparison_ComboBox;
        private System.Windows.Forms.TextBox SearchText_TextBox;
        private System.Windows.Forms.Label RowLimit_Label;
        private System.Windows.Forms.NumericUpDown RowLimit_UpDown;
        private System.Windows.Forms.Button Search_Button;
        private System.Windows.Forms.ListView Results_ListView;
        private System.Windows.Forms.ColumnHeader Name_ColumnHeader;
        private System.Windows.Forms.ColumnHeader Url_ColumnHeader;
        private System.Windows.Forms.Label Status_Label;
        private System.Windows.Forms.Button OK_Button;
        private System.Windows.Forms.Button Cancel_Button;
    }
}
