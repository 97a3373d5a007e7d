namespace Solrato.InstrumentTerminal
{
    partial class SelectDownloadDirectoryDialogBox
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectDownloadDirectoryDialogBox));
            this._treeView = new System.Windows.Forms.TreeView();
            this._imageList = new System.Windows.Forms.ImageList(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this._downloadDirectoryLabel = new System.Windows.Forms.Label();
            this._cancelButton = new System.Windows.Forms.Button();
            this._OKButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _treeView
            // 
            this._treeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._treeView.ImageIndex = 0;
            this._treeView.ImageList = this._imageList;
            this._treeView.Indent = 10;
            this._treeView.Location = new System.Drawing.Point(15, 52);
            this._treeView.Name = "_treeView";
            this._treeView.SelectedImageIndex = 1;
            this._treeView.ShowNodeToolTips = true;
            this._treeView.Size = new System.Drawing.Size(350, 269);
            this._treeView.TabIndex = 0;
            this._treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this._treeView_AfterSelect);
            this._treeView.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this._treeView_NodeMouseDoubleClick);
            // 
            // _imageList
            // 
            this._imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList.ImageStream")));
            this._imageList.TransparentColor = System.Drawing.Color.Magenta;
            this._imageList.Images.SetKeyName(0, "CLSDFOLD.BMP");
            this._imageList.Images.SetKeyName(1, "OPENFOLD.BMP");
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(113, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Download to directory:";
            // 
            // _downloadDirectoryLabel
            // 
            this._downloadDirectoryLabel.AutoSize = true;
            this._downloadDirectoryLabel.Location = new System.Drawing.Point(17, 26);
            this._downloadDirectoryLabel.Name = "_downloadDirectoryLabel";
            this._downloadDirectoryLabel.Size = new System.Drawing.Size(127, 13);
            this._downloadDirectoryLabel.TabIndex = 2;
            this._downloadDirectoryLabel.Text = "_downloadDirectoryLabel";
            // 
            // _cancelButton
            // 
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Location = new System.Drawing.Point(209, 331);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(75, 23);
            this._cancelButton.TabIndex = 3;
            this._cancelButton.Text = "Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
            // 
            // _OKButton
            // 
            this._OKButton.Location = new System.Drawing.Point(290, 331);
            this._OKButton.Name = "_OKButton";
            this._OKButton.Size = new System.Drawing.Size(75, 23);
            this._OKButton.TabIndex = 4;
            this._OKButton.Text = "OK";
            this._OKButton.UseVisualStyleBackColor = true;
            this._OKButton.Click += new System.EventHandler(this._OKButton_Click);
            // 
            // SelectDownloadDirectoryDialogBox
            // 
            this.AcceptButton = this._OKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._cancelButton;
            this.ClientSize = new System.Drawing.Size(377, 361);
            this.Controls.Add(this._OKButton);
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this._downloadDirectoryLabel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this._treeView);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectDownloadDirectoryDialogBox";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select Download Directory in Instrument";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SelectDownloadDirectoryDialogBox_FormClosed);
            this.Load += new System.EventHandler(this.SelectDownloadDirectoryDialogBox_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TreeView _treeView;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label _downloadDirectoryLabel;
        private System.Windows.Forms.ImageList _imageList;
        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.Button _OKButton;
    }
}
