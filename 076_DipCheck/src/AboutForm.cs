/*
 * Shows a fixed-size About dialog. After the designer layout is built, the name and version labels
 * are filled from the application's product name and version. The OK button is also the form's
 * accept button, so Enter triggers it too; it closes the form and reports any exception through
 * ExceptionMessage.
 */
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace DipCheck
{
	public class AboutForm : Form
	{
		private IContainer components;

		[AccessedThroughProperty("_okButton")]
		private Button __okButton;

		[AccessedThroughProperty("_nameLabel")]
		private Label __nameLabel;

		[AccessedThroughProperty("_versionLabel")]
		private Label __versionLabel;

		[AccessedThroughProperty("Label1")]
		private Label _Label1;

		/// <summary>
		/// Setting this property moves the Click handler: it is removed from the previous button,
		/// if there is one, and added to the new one, so _okButton_Click is attached to the current
		/// button only once.
		/// </summary>
		internal virtual Button _okButton
		{
			get
			{
				return this.__okButton;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler obj = new EventHandler(this._okButton_Click);
				Button okButton = this.__okButton;
				if (okButton != null)
				{
					okButton.Click -= obj;
				}
				this.__okButton = value;
				okButton = this.__okButton;
				if (okButton != null)
				{
					okButton.Click += obj;
				}
			}
		}

		internal virtual Label _nameLabel
		{
			get
			{
				return this.__nameLabel;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				this.__nameLabel = value;
			}
		}

		internal virtual Label _versionLabel
		{
			get
			{
				return this.__versionLabel;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				this.__versionLabel = value;
			}
		}

		internal virtual Label Label1
		{
			get
			{
				return this._Label1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				this._Label1 = value;
			}
		}

		/// <summary>
		/// InitializeComponent must run first because it creates the labels. The placeholder texts
		/// it sets are then replaced, and the version label reads "Version: " followed by
		/// ProductVersion.
		/// </summary>
		public AboutForm()
		{
			this.InitializeComponent();
			this._nameLabel.Text = this.ProductName;
			this._versionLabel.Text = "Version: " + this.ProductVersion;
		}

		/// <summary>
		/// components is disposed only when called with disposing true, and the null check covers
		/// the case where it was never assigned.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		[DebuggerStepThrough]
		private void InitializeComponent()
		{
			this._okButton = new Button();
			this._nameLabel = new Label();
			this._versionLabel = new Label();
			this.Label1 = new Label();
			base.SuspendLayout();
			this._okButton.Location = new Point(397, 234);
			this._okButton.Name = "_okButton";
			this._okButton.Size = new Size(120, 33);
			this._okButton.TabIndex = 0;
			this._okButton.Text = "OK";
			this._nameLabel.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this._nameLabel.Location = new Point(39, 47);
			this._nameLabel.Name = "_nameLabel";
			this._nameLabel.Size = new Size(434, 35);
			this._nameLabel.TabIndex = 1;
			this._nameLabel.Text = "About title";
			this._versionLabel.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this._versionLabel.Location = new Point(39, 105);
			this._versionLabel.Name = "_versionLabel";
			this._versionLabel.Size = new Size(434, 34);
			this._versionLabel.TabIndex = 2;
			this._versionLabel.Text = "Version";
			this.Label1.Location = new Point(39, 175);
			this.Label1.Name = "Label1";
			this.Label1.Size = new Size(345, 47);
			this.Label1.TabIndex = 3;
			this.Label1.Text = "© 2020 Example Corp";
			base.AcceptButton = this._okButton;
			base.AutoScaleDimensions = new System.Drawing.SizeF(144f, 144f);
			base.AutoScaleMode = AutoScaleMode.Dpi;
			base.ClientSize = new Size(530, 282);
			base.Controls.Add(this.Label1);
			base.Controls.Add(this._versionLabel);
			base.Controls.Add(this._nameLabel);
			base.Controls.Add(this._okButton);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.Name = "AboutForm";
			base.ShowInTaskbar = false;
			base.StartPosition = FormStartPosition.CenterParent;
			this.Text = "About Dip Check";
			base.ResumeLayout(false);
		}

		/// <summary>
		/// An error raised while closing is stored in the project error state, shown to the user
		/// and then cleared, so the click handler does not pass the exception on.
		/// </summary>
		private void _okButton_Click(object sender, EventArgs e)
		{
			try
			{
				this.Close();
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				ExceptionMessage.Show(ex2);
				ProjectData.ClearProjectError();
			}
		}
	}
}
