using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace PriraTor.Plugins.SharePoint
{
    partial class ChooseFromListDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Button Cancel_Button;
        private Button OK_Button;
        private ListBox Items_Box;
        private TextBox Filter_Box;
        private Button ClearFilter_Button;
        private System.Windows.Forms.Timer Filter_Timer;
        private System.Windows.Forms.ToolTip toolTip;
        private Label Description_Label;
        private Label FieldName_Label;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChooseFromListDialog));
            this.Cancel_Button = new System.Windows.Forms.Button();
            this.OK_Button = new System.Windows.Forms.Button();
            this.Items_Box = new System.Windows.Forms.ListBox();
            this.Filter_Box = new System.Windows.Forms.TextBox();
            this.ClearFilter_Button = new System.Windows.Forms.Button();
            this.Filter_Timer = new System.Windows.Forms.Timer(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.Description_Label = new System.Windows.Forms.Label();
            this.FieldName_Label = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // Cancel_Button
            // 
            this.Cancel_Button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.Cancel_Button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel_Button.Location = new System.Drawing.Point(172, 314);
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
            this.OK_Button.Location = new System.Drawing.Point(91, 314);
            this.OK_Button.Name = "OK_Button";
            this.OK_Button.Size = new System.Drawing.Size(75, 23);
            this.OK_Button.TabIndex = 1;
            this.OK_Button.Text = "OK";
            this.OK_Button.UseVisualStyleBackColor = true;
            // 
            // Items_Box
            // 
            this.Items_Box.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Items_Box.FormattingEnabled = true;
            this.Items_Box.Location = new System.Drawing.Point(12, 62);
            this.Items_Box.Name = "Items_Box";
            this.Items_Box.Size = new System.Drawing.Size(234, 212);
            this.Items_Box.TabIndex = 0;
            this.Items_Box.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.Items_Box_DrawItem);
            this.Items_Box.SelectedIndexChanged += new System.EventHandler(this.Items_Box_SelectedIndexChanged);
            this.Items_Box.DoubleClick += new System.EventHandler(this.Items_Box_DoubleClick);
            // 
            // Filter_Box
            // 
            this.Filter_Box.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Filter_Box.Location = new System.Drawing.Point(12, 37);
            this.Filter_Box.Name = "Filter_Box";
            this.Filter_Box.Size = new System.Drawing.Size(154, 20);
            this.Filter_Box.TabIndex = 3;
            this.toolTip.SetToolTip(this.Filter_Box, "Filter the list items by typing a search term here");
            this.Filter_Box.TextChanged += new System.EventHandler(this.Filter_Box_TextChanged);
            this.Filter_Box.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Filter_Box_KeyDown);
            this.Filter_Box.Leave += new System.EventHandler(this.Filter_Box_Leave);
            this.Filter_Box.Enter += new System.EventHandler(this.Filter_Box_Enter);
            // 
            // ClearFilter_Button
            // 
            this.ClearFilter_Button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ClearFilter_Button.Enabled = false;
            this.ClearFilter_Button.Location = new System.Drawing.Point(172, 35);
            this.ClearFilter_Button.Name = "ClearFilter_Button";
            this.ClearFilter_Button.Size = new System.Drawing.Size(75, 23);
            this.ClearFilter_Button.TabIndex = 4;
            this.ClearFilter_Button.Text = "Clear Filter";
            this.toolTip.SetToolTip(this.ClearFilter_Button, "Clear the list filter, displaying all available items");
            this.ClearFilter_Button.UseVisualStyleBackColor = true;
            this.ClearFilter_Button.Click += new System.EventHandler(this.ClearFilter_Button_Click);
            // 
            // Filter_Timer
            // 
            this.Filter_Timer.Tick += new System.EventHandler(this.Filter_Timer_Tick);
            // 
            // Description_Label
            // 
            this.Description_Label.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Description_Label.Location = new System.Drawing.Point(12, 277);
            this.Description_Label.Name = "Description_Label";
            this.Description_Label.Size = new System.Drawing.Size(234, 33);
            this.Description_Label.TabIndex = 5;
            this.Description_Label.Text = "description";
            // 
            // FieldName_Label
            // 
            this.FieldName_Label.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.FieldName_Label.AutoSize = true;
            this.FieldName_Label.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FieldName_Label.Location = new System.Drawing.Point(10, 9);
            this.FieldName_Label.Name = "FieldName_Label";
            this.FieldName_Label.Size = new System.Drawing.Size(88, 16);
            this.FieldName_Label.TabIndex = 6;
            this.FieldName_Label.Text = "Field Name";
            // 
            // ChooseFromListDialog
            // 
            this.AcceptButton = this.OK_Button;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.Cancel_Button;
            this.ClientSize = new System.Drawing.Size(259, 349);
            this.Controls.Add(this.FieldName_Label);
            this.Controls.Add(this.Description_Label);
            this.Controls.Add(this.ClearFilter_Button);
            this.Controls.Add(this.Filter_Box);
            this.Controls.Add(this.Items_Box);
            this.Controls.Add(this.OK_Button);
            this.Controls.Add(this.Cancel_Button);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(250, 300);
            this.Name = "ChooseFromListDialog";
            this.Text = "Choose an item";
            this.Load += new System.EventHandler(this.ChooseFromListDialog_Load);
            this.Shown += new System.EventHandler(this.ChooseFromListDialog_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
