namespace PriraTor.Plugins.SharePoint
{
    partial class SPBrowseColumnsDialog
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
            this.SPNavigator = new PriraTor.Plugins.SharePoint.SPNavigatorControl();
            this.ContentType_Label = new System.Windows.Forms.Label();
            this.ContentType_ComboBox = new System.Windows.Forms.ComboBox();
            this.Columns_Label = new System.Windows.Forms.Label();
            this.Columns_Box = new System.Windows.Forms.ListBox();
            this.OK_Button = new System.Windows.Forms.Button();
            this.Cancel_Button = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // SPNavigator
            // 
            this.SPNavigator.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.SPNavigator.Location = new System.Drawing.Point(12, 12);
            this.SPNavigator.Name = "SPNavigator";
            this.SPNavigator.Size = new System.Drawing.Size(460, 250);
            this.SPNavigator.TabIndex = 0;
            this.SPNavigator.AfterNavigate += new PriraTor.Plugins.SharePoint.SPNavigatorControl.AfterNavigateHandler(this.SPNavigator_AfterNavigate);
            // 
            // ContentType_Label
            // 
            this.ContentType_Label.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ContentType_Label.AutoSize = true;
            this.ContentType_Label.Location = new System.Drawing.Point(12, 274);
            this.ContentType_Label.Name = "ContentType_Label";
            this.ContentType_Label.Size = new System.Drawing.Size(71, 13);
            this.ContentType_Label.TabIndex = 1;
            this.ContentType_Label.Text = "Content type:";
            // 
            // ContentType_ComboBox
            // 
            this.ContentType_ComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ContentType_ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ContentType_ComboBox.FormattingEnabled = true;
            this.ContentType_ComboBox.Location = new System.Drawing.Point(89, 271);
            this.ContentType_ComboBox.Name = "ContentType_ComboBox";
            this.ContentType_ComboBox.Size = new System.Drawing.Size(383, 21);
            this.ContentType_ComboBox.TabIndex = 2;
            this.ContentType_ComboBox.SelectedIndexChanged += new System.EventHandler(this.ContentType_ComboBox_SelectedIndexChanged);
            this.ContentType_ComboBox.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.ContentType_ComboBox_Format);
            // 
            // Columns_Label
            // 
            this.Columns_Label.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Columns_Label.AutoSize = true;
            this.Columns_Label.Location = new System.Drawing.Point(12, 302);
            this.Columns_Label.Name = "Columns_Label";
            this.Columns_Label.Size = new System.Drawing.Size(45, 13);
            this.Columns_Label.TabIndex = 3;
            this.Columns_Label.Text = "Column:";
            // 
            // Columns_Box
            // 
            this.Columns_Box.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Columns_Box.FormattingEnabled = true;
            this.Columns_Box.Location = new System.Drawing.Point(89, 302);
            this.Columns_Box.Name = "Columns_Box";
            this.Columns_Box.Size = new System.Drawing.Size(383, 108);
            this.Columns_Box.TabIndex = 4;
            this.Columns_Box.SelectedIndexChanged += new System.EventHandler(this.Columns_Box_SelectedIndexChanged);
            this.Columns_Box.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.Columns_Box_Format);
            // 
            // OK_Button
            // 
            this.OK_Button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.OK_Button.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OK_Button.Location = new System.Drawing.Point(316, 421);
            this.OK_Button.Name = "OK_Button";
            this.OK_Button.Size = new System.Drawing.Size(75, 23);
            this.OK_Button.TabIndex = 5;
            this.OK_Button.Text = "OK";
            this.OK_Button.UseVisualStyleBackColor = true;
            // 
            // Cancel_Button
            // 
            this.Cancel_Button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.Cancel_Button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel_Button.Location = new System.Drawing.Point(397, 421);
            this.Cancel_Button.Name = "Cancel_Button";
            this.Cancel_Button.Size = new System.Drawing.Size(75, 23);
            this.Cancel_Button.TabIndex = 6;
            this.Cancel_Button.Text = "Cancel";
            this.Cancel_Button.UseVisualStyleBackColor = true;
            // 
            // SPBrowseColumnsDialog
            // 
            this.AcceptButton = this.OK_Button;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.Cancel_Button;
            this.ClientSize = new System.Drawing.Size(484, 456);
            this.Controls.Add(this.SPNavigator);
            this.Controls.Add(this.ContentType_Label);
            this.Controls.Add(this.ContentType_ComboBox);
            this.Controls.Add(this.Columns_Label);
            this.Controls.Add(this.Columns_Box);
            this.Controls.Add(this.OK_Button);
            this.Controls.Add(this.Cancel_Button);
            this.MinimumSize = new System.Drawing.Size(400, 400);
            this.Name = "SPBrowseColumnsDialog";
            this.Text = "Choose a column";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private PriraTor.Plugins.SharePoint.SPNavigatorControl SPNavigator;
        private System.Windows.Forms.Label ContentType_Label;
        private System.Windows.Forms.ComboBox ContentType_ComboBox;
        private System.Windows.Forms.Label Columns_Label;
        private System.Windows.Forms.ListBox Columns_Box;
        private System.Windows.Forms.Button OK_Button;
        private System.Windows.Forms.Button Cancel_Button;
    }
}
