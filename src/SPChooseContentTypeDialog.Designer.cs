namespace PriraTor.Plugins.SharePoint
{
    partial class SPChooseContentTypeDialog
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
            this.Cancel_Button = new System.Windows.Forms.Button();
            this.OK_Button = new System.Windows.Forms.Button();
            this.ContentTypes_Box = new System.Windows.Forms.ListBox();
            this.Folder_Label = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // Cancel_Button
            // 
            this.Cancel_Button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.Cancel_Button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel_Button.Location = new System.Drawing.Point(197, 276);
            this.Cancel_Button.Name = "Cancel_Button";
            this.Cancel_Button.Size = new System.Drawing.Size(75, 23);
            this.Cancel_Button.TabIndex = 2;
            this.Cancel_Button.Text = "Cancel";
            this.Cancel_Button.UseVisualStyleBackColor = true;
            // 
            // OK_Button
            // 
            this.OK_Button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.OK_Button.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OK_Button.Location = new System.Drawing.Point(116, 276);
            this.OK_Button.Name = "OK_Button";
            this.OK_Button.Size = new System.Drawing.Size(75, 23);
            this.OK_Button.TabIndex = 1;
            this.OK_Button.Text = "OK";
            this.OK_Button.UseVisualStyleBackColor = true;
            // 
            // ContentTypes_Box
            // 
            this.ContentTypes_Box.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ContentTypes_Box.FormattingEnabled = true;
            this.ContentTypes_Box.Location = new System.Drawing.Point(12, 32);
            this.ContentTypes_Box.Name = "ContentTypes_Box";
            this.ContentTypes_Box.Size = new System.Drawing.Size(260, 238);
            this.ContentTypes_Box.Sorted = true;
            this.ContentTypes_Box.TabIndex = 0;
            this.ContentTypes_Box.SelectedIndexChanged += new System.EventHandler(this.ContentTypes_Box_SelectedIndexChanged);
            this.ContentTypes_Box.DoubleClick += new System.EventHandler(this.ContentTypes_Box_DoubleClick);
            // 
            // Folder_Label
            // 
            this.Folder_Label.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Folder_Label.AutoEllipsis = true;
            this.Folder_Label.Location = new System.Drawing.Point(12, 9);
            this.Folder_Label.Name = "Folder_Label";
            this.Folder_Label.Size = new System.Drawing.Size(260, 20);
            this.Folder_Label.TabIndex = 3;
            this.Folder_Label.Text = "Folder";
            // 
            // SPChooseContentTypeDialog
            // 
            this.AcceptButton = this.OK_Button;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.Cancel_Button;
            this.ClientSize = new System.Drawing.Size(284, 311);
            this.Controls.Add(this.Folder_Label);
            this.Controls.Add(this.ContentTypes_Box);
            this.Controls.Add(this.OK_Button);
            this.Controls.Add(this.Cancel_Button);
            this.MinimumSize = new System.Drawing.Size(250, 300);
            this.Name = "SPChooseContentTypeDialog";
            this.Text = "Choose a content type";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button Cancel_Button;
        private System.Windows.Forms.Button OK_Button;
        private System.Windows.Forms.ListBox ContentTypes_Box;
        private System.Windows.Forms.Label Folder_Label;
    }
}
