/*
 * Shows one shared modeless progress window through static methods. ShowProgress creates and shows
 * the window on its first call, or again if the previous one was disposed, then sets the bar.
 * CloseProgress closes the window if it is still alive and forgets it, so the next ShowProgress
 * opens a fresh one. Because these touch WinForms controls, callers must use the UI thread.
 */
using System;
using System.Windows.Forms;

namespace Solrato.InstrumentTerminal
{
	public class ProgressDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.ProgressBar _progress;

		public ProgressDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// The single instance shared by all callers; null means no window is currently tracked.
		/// </summary>
		static ProgressDialog _dialog;

		#region Static methods for showing and closing the dialog

		public static void ShowProgress(IWin32Window parent, int percentCompleted)
		{
			// Closing a modeless form disposes it, so a window the user closed is dropped here and
			// replaced.
			if (_dialog != null && _dialog.IsDisposed)
				_dialog = null;
			
			if (_dialog == null)
			{
				_dialog = new ProgressDialog();
				_dialog.Show(parent);
			}
			
			_dialog.SetProgress(percentCompleted);
		}

		public static void CloseProgress()
		{
			if (_dialog != null)
			{
				if (!_dialog.IsDisposed)
					_dialog.Close();

				_dialog = null;
			}
		}

		private void SetProgress(int percentCompleted)
		{
			// The bar keeps its default 0 to 100 range; a value outside that range makes
			// ProgressBar throw ArgumentOutOfRangeException.
			_progress.Value = percentCompleted;
		}

		#endregion

		private void ProgressDialog_Load(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._progress = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// _progress
			// 
			this._progress.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this._progress.Location = new System.Drawing.Point(5, 11);
			this._progress.Margin = new System.Windows.Forms.Padding(2);
			this._progress.Name = "_progress";
			this._progress.Size = new System.Drawing.Size(278, 28);
			this._progress.TabIndex = 0;
			// 
			// ProgressDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(290, 49);
			this.Controls.Add(this._progress);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Margin = new System.Windows.Forms.Padding(2);
			this.Name = "ProgressDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Deploying...";
			this.Load += new System.EventHandler(this.ProgressDialog_Load);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
