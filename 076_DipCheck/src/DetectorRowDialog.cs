/*
 * Hosts a DetectorRowsUserControl in a resizable tool window for editing detector-row values held
 * in a Settings object. The settings passed to the constructor go to the control's Init when the
 * form loads and to its Save when OK is clicked, after which the form closes. Cancel closes the
 * form without calling Save. An exception during Save leaves the dialog open and is shown to the
 * user.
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
	public class DetectorRowDialog : Form
	{
		/// <summary>
		/// This stays null when only the parameterless constructor is used, and null is then what
		/// Init and Save receive.
		/// </summary>
		private Settings _dipSettings;

		[AccessedThroughProperty("_cancelButton")]
		private Button __cancelButton;

		[AccessedThroughProperty("_detectorRowsUserControl")]
		private DetectorRowsUserControl __detectorRowsUserControl;

		[AccessedThroughProperty("_okButton")]
		private Button __okButton;

		private IContainer components;

		/// <summary>
		/// Each of these setters moves its event handler from the previous control to the new one,
		/// so the assignments in InitializeComponent are what connect the Click and Load handlers.
		/// </summary>
		internal virtual Button _cancelButton
		{
			get
			{
				return this.__cancelButton;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler obj = new EventHandler(this._cancelButton_Click);
				Button cancelButton = this.__cancelButton;
				if (cancelButton != null)
				{
					cancelButton.Click -= obj;
				}
				this.__cancelButton = value;
				cancelButton = this.__cancelButton;
				if (cancelButton != null)
				{
					cancelButton.Click += obj;
				}
			}
		}

		internal virtual DetectorRowsUserControl _detectorRowsUserControl
		{
			get
			{
				return this.__detectorRowsUserControl;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler obj = new EventHandler(this._detectorRowsUserControl_Load);
				DetectorRowsUserControl detectorRowsUserControl = this.__detectorRowsUserControl;
				if (detectorRowsUserControl != null)
				{
					detectorRowsUserControl.Load -= obj;
				}
				this.__detectorRowsUserControl = value;
				detectorRowsUserControl = this.__detectorRowsUserControl;
				if (detectorRowsUserControl != null)
				{
					detectorRowsUserControl.Load += obj;
				}
			}
		}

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

		/// <summary>
		/// This constructor chains to the parameterless one first, and that one sets the field to
		/// null. Storing dipSettings afterwards keeps the caller's object.
		/// </summary>
		[CLSCompliant(false)]
		public DetectorRowDialog(Settings dipSettings) : this()
		{
			this._dipSettings = dipSettings;
		}

		public DetectorRowDialog()
		{
			// The Load handler is subscribed here, but Load is raised only when the form is shown.
			// By then the Settings constructor has stored its argument, so Init receives it.
			base.Load += new EventHandler(this.DetectorRowDialog_Load);
			this.InitializeComponent();
			this._dipSettings = null;
		}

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
			this._cancelButton = new Button();
			this._okButton = new Button();
			this._detectorRowsUserControl = new DetectorRowsUserControl();
			base.SuspendLayout();
			this._cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this._cancelButton.DialogResult = DialogResult.Cancel;
			this._cancelButton.Location = new Point(530, 483);
			this._cancelButton.Name = "_cancelButton";
			this._cancelButton.Size = new Size(120, 34);
			this._cancelButton.TabIndex = 12;
			this._cancelButton.Text = "Cancel";
			this._okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this._okButton.Location = new Point(383, 483);
			this._okButton.Name = "_okButton";
			this._okButton.Size = new Size(120, 34);
			this._okButton.TabIndex = 11;
			this._okButton.Text = "OK";
			this._detectorRowsUserControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this._detectorRowsUserControl.Location = new Point(14, 12);
			this._detectorRowsUserControl.Margin = new Padding(4);
			this._detectorRowsUserControl.Name = "_detectorRowsUserControl";
			this._detectorRowsUserControl.Size = new Size(651, 467);
			this._detectorRowsUserControl.TabIndex = 13;
			base.AutoScaleDimensions = new System.Drawing.SizeF(144f, 144f);
			base.AutoScaleMode = AutoScaleMode.Dpi;
			base.ClientSize = new Size(669, 532);
			base.Controls.Add(this._detectorRowsUserControl);
			base.Controls.Add(this._cancelButton);
			base.Controls.Add(this._okButton);
			base.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "DetectorRowDialog";
			base.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Detector Rows";
			base.ResumeLayout(false);
		}

		/// <summary>
		/// Edits made in the control are discarded because Save is not called. An exception raised
		/// during Close is cleared without being shown.
		/// </summary>
		private void _cancelButton_Click(object sender, EventArgs e)
		{
			try
			{
				this.Close();
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception ex2 = ex;
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Save runs before Close, so if it throws, the form stays open with the user's edits still
		/// present and the error is displayed.
		/// </summary>
		private void _okButton_Click(object sender, EventArgs e)
		{
			try
			{
				this._detectorRowsUserControl.Save(this._dipSettings);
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

		/// <summary>
		/// Init receives the same Settings object that Save later writes to.
		/// </summary>
		private void DetectorRowDialog_Load(object sender, EventArgs e)
		{
			this._detectorRowsUserControl.Init(this._dipSettings);
		}

		private void _detectorRowsUserControl_Load(object sender, EventArgs e)
		{
		}
	}
}
