namespace Solrato.InstrumentTerminal
{
    partial class FileUploadDialogBox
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileUploadDialogBox));
            this.label1 = new System.Windows.Forms.Label();
            this._listView = new System.Windows.Forms.ListView();
            this._imageList = new System.Windows.Forms.ImageList(this.components);
            this._cancelButton = new System.Windows.Forms.Button();
            this._uploadButton = new System.Windows.Forms.Button();
            this._currentDirectoryLabel = new System.Windows.Forms.Label();
            this._listViewUpdateTimer = new System.Windows.Forms.Timer(this.components);
            this.directorySearcher1 = new System.DirectoryServices.DirectorySearcher();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(14, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(94, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Current directory is";
            this.label1.Click += new System.EventHandler(this.label1_Click);
            // 
            // _listView
            // 
            this._listView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._listView.HideSelection = false;
            this._listView.Location = new System.Drawing.Point(11, 31);
            this._listView.Name = "_listView";
            this._listView.Size = new System.Drawing.Size(413, 218);
            this._listView.SmallImageList = this._imageList;
            this._listView.TabIndex = 1;
            this._listView.UseCompatibleStateImageBehavior = false;
            this._listView.View = System.Windows.Forms.View.List;
            this._listView.SelectedIndexChanged += new System.EventHandler(this._listView_SelectedIndexChanged);
            this._listView.DoubleClick += new System.EventHandler(this._listView_DoubleClick);
            this._listView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this._listView_MouseDoubleClick);
            // 
            // _imageList
            // 
            this._imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList.ImageStream")));
            this._imageList.TransparentColor = System.Drawing.Color.Magenta;
            this._imageList.Images.SetKeyName(0, "Dir");
            this._imageList.Images.SetKeyName(1, "File");
            // 
            // _cancelButton
            // 
            this._cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Location = new System.Drawing.Point(164, 258);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(75, 23);
            this._cancelButton.TabIndex = 2;
            this._cancelButton.Text = "Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
            // 
            // _uploadButton
            // 
            this._uploadButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._uploadButton.Location = new System.Drawing.Point(245, 258);
            this._uploadButton.Name = "_uploadButton";
            this._uploadButton.Size = new System.Drawing.Size(178, 23);
            this._uploadButton.TabIndex = 3;
            this._uploadButton.Text = "Upload File(s) from Instrument...";
            this._uploadButton.UseVisualStyleBackColor = true;
            this._uploadButton.Click += new System.EventHandler(this._uploadButton_Click);
            // 
            // _currentDirectoryLabel
            // 
            this._currentDirectoryLabel.AutoSize = true;
            this._currentDirectoryLabel.Location = new System.Drawing.Point(105, 8);
            this._currentDirectoryLabel.Name = "_currentDirectoryLabel";
            this._currentDirectoryLabel.Size = new System.Drawing.Size(114, 13);
            this._currentDirectoryLabel.TabIndex = 4;
            this._currentDirectoryLabel.Text = "_currentDirectoryLabel";
            // 
            // _listViewUpdateTimer
            // 
            this._listViewUpdateTimer.Tick += new System.EventHandler(this._listViewUpdateTimer_Tick);
            // 
            // directorySearcher1
            // 
            this.directorySearcher1.ClientTimeout = System.TimeSpan.Parse("-00:00:01");
            this.directorySearcher1.ServerPageTimeLimit = System.TimeSpan.Parse("-00:00:01");
            this.directorySearcher1.ServerTimeLimit = System.TimeSpan.Parse("-00:00:01");
            // 
            // FileUploadDialogBox
            // 
            this.AcceptButton = this._uploadButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._cancelButton;
            this.ClientSize = new System.Drawing.Size(435, 293);
            this.Controls.Add(this._currentDirectoryLabel);
            this.Controls.Add(this._uploadButton);
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this._listView);
            this.Controls.Add(this.label1);
            this.MinimizeBox = false;
            this.Name = "FileUploadDialogBox";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Upload File(s) from Instrument";
            this.Load += new System.EventHandler(this.FileUploadDialogBox_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListView _listView;
        private System.Windows.Forms.ImageList _imageList;
        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.Button _uploadButton;
        private System.Windows.Forms.Label _currentDirectoryLabel;
        private System.Windows.Forms.Timer _listViewUpdateTimer;
        private System.DirectoryServices.DirectorySearcher directorySearcher1;
    }
}
