using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

#pragma warning disable CA2213 // Dispose method does not call Dispose on member fields

namespace DipCheck
{
    [DesignerGenerated()]
    public partial class PixelChartUserControl : UserControl
    {
        // UserControl overrides Dispose to clean up the component list.
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                    components.Dispose();
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        // Required by the Windows Form Designer

        private System.ComponentModel.IContainer components;
        internal virtual GroupBox _multiplePixelsGroupBox { get; [MethodImpl(MethodImplOptions.Synchronized)] set; }
        internal virtual Label _pixel6Label { get; [MethodImpl(MethodImplOptions.Synchronized)] set; }
        internal virtual Label _pixel5Label { get; [MethodImpl(MethodImplOptions.Synchronized)] set; }
        internal virtual Label _pixel4Label { get; [MethodImpl(MethodImplOptions.Synchronized)] set; }
        internal virtual Label _pixel3Label { get; [MethodImpl(MethodImplOptions.Synchronized)] set; }
        internal virtual Label _pixel2Label { get; [MethodImpl(MethodImplOptions.Synchronized)] set; }
        internal virtual Label _pixel1Label { get; [MethodImpl(MethodImplOptions.Synchronized)] set; }
        internal virtual GroupBox _pixelModeGroupBox { get; [MethodImpl(MethodImplOptions.Synchronized)] set; }
        internal virtual RadioButton _multiplePixelsRadioButton { get; [MethodImpl(MethodImplOptions.Synchronized)] set; }

        private RadioButton __singlePixelRadioButton;

        internal virtual RadioButton _singlePixelRadioButton
        {
            get
            {
                return __singlePixelRadioButton;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler value_CheckedChanged = _singlePixelRadioButton_CheckedChanged;
                var withEventsField__singlePixelRadioButton = __singlePixelRadioButton;
                if (withEventsField__singlePixelRadioButton != null)
                {
                    withEventsField__singlePixelRadioButton.CheckedChanged -= value_CheckedChanged;
                }

                __singlePixelRadioButton = value;
                withEventsField__singlePixelRadioButton = __singlePixelRadioButton;
                if (withEventsField__singlePixelRadioButton != null)
                {
                    withEventsField__singlePixelRadioButton.CheckedChanged += value_CheckedChanged;
                }
            }
        }

        private NumericalIntervalControl _NumericalIntervalControl6;
        private NumericalIntervalControl _NumericalIntervalControl5;
        private NumericalIntervalControl _NumericalIntervalControl4;
        private NumericalIntervalControl _NumericalIntervalControl3;
        private NumericalIntervalControl _NumericalIntervalControl2;
        private NumericalIntervalControl _NumericalIntervalControl1;

        internal virtual NumericalIntervalControl NumericalIntervalControl6
        {
            get
            {
                return _NumericalIntervalControl6;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _NumericalIntervalControl6 = value;
            }
        }

        internal virtual NumericalIntervalControl NumericalIntervalControl5
        {
            get
            {
                return _NumericalIntervalControl5;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _NumericalIntervalControl5 = value;
            }
        }

        internal virtual NumericalIntervalControl NumericalIntervalControl4
        {
            get
            {
                return _NumericalIntervalControl4;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _NumericalIntervalControl4 = value;
            }
        }

        internal virtual NumericalIntervalControl NumericalIntervalControl3
        {
            get
            {
                return _NumericalIntervalControl3;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _NumericalIntervalControl3 = value;
            }
        }

        internal virtual NumericalIntervalControl NumericalIntervalControl2
        {
            get
            {
                return _NumericalIntervalControl2;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _NumericalIntervalControl2 = value;
            }
        }

        internal virtual NumericalIntervalControl NumericalIntervalControl1
        {
            get
            {
                return _NumericalIntervalControl1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _NumericalIntervalControl1 = value;
            }
        }

        internal virtual Label _pixelSelectionInfoLabel { get; [MethodImpl(MethodImplOptions.Synchronized)] set; }

        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            _multiplePixelsGroupBox = new GroupBox();
            _pixelSelectionInfoLabel = new Label();
            NumericalIntervalControl6 = new NumericalIntervalControl();
            NumericalIntervalControl5 = new NumericalIntervalControl();
            NumericalIntervalControl4 = new NumericalIntervalControl();
            NumericalIntervalControl3 = new NumericalIntervalControl();
            NumericalIntervalControl2 = new NumericalIntervalControl();
            NumericalIntervalControl1 = new NumericalIntervalControl();
            _pixel6Label = new Label();
            _pixel5Label = new Label();
            _pixel4Label = new Label();
            _pixel3Label = new Label();
            _pixel2Label = new Label();
            _pixel1Label = new Label();
            _pixelModeGroupBox = new GroupBox();
            _multiplePixelsRadioButton = new RadioButton();
            _singlePixelRadioButton = new RadioButton();
            _multiplePixelsGroupBox.SuspendLayout();
            _pixelModeGroupBox.SuspendLayout();
            SuspendLayout();
            // 
            // _multiplePixelsGroupBox
            // 
            _multiplePixelsGroupBox.Controls.Add(_pixelSelectionInfoLabel);
            _multiplePixelsGroupBox.Controls.Add(NumericalIntervalControl6);
            _multiplePixelsGroupBox.Controls.Add(NumericalIntervalControl5);
            _multiplePixelsGroupBox.Controls.Add(NumericalIntervalControl4);
            _multiplePixelsGroupBox.Controls.Add(NumericalIntervalControl3);
            _multiplePixelsGroupBox.Controls.Add(NumericalIntervalControl2);
            _multiplePixelsGroupBox.Controls.Add(NumericalIntervalControl1);
            _multiplePixelsGroupBox.Controls.Add(_pixel6Label);
            _multiplePixelsGroupBox.Controls.Add(_pixel5Label);
            _multiplePixelsGroupBox.Controls.Add(_pixel4Label);
            _multiplePixelsGroupBox.Controls.Add(_pixel3Label);
            _multiplePixelsGroupBox.Controls.Add(_pixel2Label);
            _multiplePixelsGroupBox.Controls.Add(_pixel1Label);
            _multiplePixelsGroupBox.Location = new Point(345, 0);
            _multiplePixelsGroupBox.Margin = new Padding(4, 5, 4, 5);
            _multiplePixelsGroupBox.Name = "_multiplePixelsGroupBox";
            _multiplePixelsGroupBox.Padding = new Padding(4, 5, 4, 5);
            _multiplePixelsGroupBox.Size = new Size(418, 280);
            _multiplePixelsGroupBox.TabIndex = 5;
            _multiplePixelsGroupBox.TabStop = false;
            _multiplePixelsGroupBox.Text = "Selection of Pixels";
            // 
            // _pixelSelectionInfoLabel
            // 
            _pixelSelectionInfoLabel.Location = new Point(170, 31);
            _pixelSelectionInfoLabel.Margin = new Padding(4, 0, 4, 0);
            _pixelSelectionInfoLabel.Name = "_pixelSelectionInfoLabel";
            _pixelSelectionInfoLabel.Size = new Size(240, 145);
            _pixelSelectionInfoLabel.TabIndex = 23;
            _pixelSelectionInfoLabel.Text = "Type the pixel numbers to include in the chart.";
            // 
            // NumericalIntervalControl6
            // 
            NumericalIntervalControl6.Location = new Point(39, 234);
            NumericalIntervalControl6.Margin = new Padding(6, 8, 6, 8);
            NumericalIntervalControl6.Name = "NumericalIntervalControl6";
            NumericalIntervalControl6.Size = new Size(102, 32);
            NumericalIntervalControl6.TabIndex = 22;
            // 
            // NumericalIntervalControl5
            // 
            NumericalIntervalControl5.Location = new Point(39, 192);
            NumericalIntervalControl5.Margin = new Padding(6, 8, 6, 8);
            NumericalIntervalControl5.Name = "NumericalIntervalControl5";
            NumericalIntervalControl5.Size = new Size(102, 32);
            NumericalIntervalControl5.TabIndex = 21;
            // 
            // NumericalIntervalControl4
            // 
            NumericalIntervalControl4.Location = new Point(39, 152);
            NumericalIntervalControl4.Margin = new Padding(6, 8, 6, 8);
            NumericalIntervalControl4.Name = "NumericalIntervalControl4";
            NumericalIntervalControl4.Size = new Size(102, 32);
            NumericalIntervalControl4.TabIndex = 20;
            // 
            // NumericalIntervalControl3
            // 
            NumericalIntervalControl3.Location = new Point(39, 112);
            NumericalIntervalControl3.Margin = new Padding(6, 8, 6, 8);
            NumericalIntervalControl3.Name = "NumericalIntervalControl3";
            NumericalIntervalControl3.Size = new Size(102, 32);
            NumericalIntervalControl3.TabIndex = 19;
            // 
            // NumericalIntervalControl2
            // 
            NumericalIntervalControl2.Location = new Point(39, 72);
            NumericalIntervalControl2.Margin = new Padding(6, 8, 6, 8);
            NumericalIntervalControl2.Name = "NumericalIntervalControl2";
            NumericalIntervalControl2.Size = new Size(102, 32);
            NumericalIntervalControl2.TabIndex = 18;
            // 
            // NumericalIntervalControl1
            // 
            NumericalIntervalControl1.Location = new Point(39, 32);
            NumericalIntervalControl1.Margin = new Padding(6, 8, 6, 8);
            NumericalIntervalControl1.Name = "NumericalIntervalControl1";
            NumericalIntervalControl1.Size = new Size(102, 32);
            NumericalIntervalControl1.TabIndex = 17;
            // 
            // _pixel6Label
            // 
            _pixel6Label.AutoSize = true;
            _pixel6Label.Location = new Point(10, 235);
            _pixel6Label.Margin = new Padding(4, 0, 4, 0);
            _pixel6Label.Name = "_pixel6Label";
            _pixel6Label.Size = new Size(18, 20);
            _pixel6Label.TabIndex = 10;
            _pixel6Label.Text = "6";
            // 
            // _pixel5Label
            // 
            _pixel5Label.AutoSize = true;
            _pixel5Label.Location = new Point(10, 195);
            _pixel5Label.Margin = new Padding(4, 0, 4, 0);
            _pixel5Label.Name = "_pixel5Label";
            _pixel5Label.Size = new Size(18, 20);
            _pixel5Label.TabIndex = 8;
            _pixel5Label.Text = "5";
            // 
            // _pixel4Label
            // 
            _pixel4Label.AutoSize = true;
            _pixel4Label.Location = new Point(10, 155);
            _pixel4Label.Margin = new Padding(4, 0, 4, 0);
            _pixel4Label.Name = "_pixel4Label";
            _pixel4Label.Size = new Size(18, 20);
            _pixel4Label.TabIndex = 6;
            _pixel4Label.Text = "4";
            // 
            // _pixel3Label
            // 
            _pixel3Label.AutoSize = true;
            _pixel3Label.Location = new Point(10, 115);
            _pixel3Label.Margin = new Padding(4, 0, 4, 0);
            _pixel3Label.Name = "_pixel3Label";
            _pixel3Label.Size = new Size(18, 20);
            _pixel3Label.TabIndex = 4;
            _pixel3Label.Text = "3";
            // 
            // _pixel2Label
            // 
            _pixel2Label.AutoSize = true;
            _pixel2Label.Location = new Point(10, 75);
            _pixel2Label.Margin = new Padding(4, 0, 4, 0);
            _pixel2Label.Name = "_pixel2Label";
            _pixel2Label.Size = new Size(18, 20);
            _pixel2Label.TabIndex = 2;
            _pixel2Label.Text = "2";
            // 
            // _pixel1Label
            // 
            _pixel1Label.AutoSize = true;
            _pixel1Label.Location = new Point(10, 35);
            _pixel1Label.Margin = new Padding(4, 0, 4, 0);
            _pixel1Label.Name = "_pixel1Label";
            _pixel1Label.Size = new Size(18, 20);
            _pixel1Label.TabIndex = 0;
            _pixel1Label.Text = "1";
            // 
            // _pixelModeGroupBox
            // 
            _pixelModeGroupBox.Controls.Add(_multiplePixelsRadioButton);
            _pixelModeGroupBox.Controls.Add(_singlePixelRadioButton);
            _pixelModeGroupBox.Location = new Point(4, 0);
            _pixelModeGroupBox.Margin = new Padding(4, 5, 4, 5);
            _pixelModeGroupBox.Name = "_pixelModeGroupBox";
            _pixelModeGroupBox.Padding = new Padding(4, 5, 4, 5);
            _pixelModeGroupBox.Size = new Size(332, 106);
            _pixelModeGroupBox.TabIndex = 4;
            _pixelModeGroupBox.TabStop = false;
            _pixelModeGroupBox.Text = "Selection Mode";
            // 
            // _multiplePixelsRadioButton
            // 
            _multiplePixelsRadioButton.AutoSize = true;
            _multiplePixelsRadioButton.Location = new Point(9, 65);
            _multiplePixelsRadioButton.Margin = new Padding(4, 5, 4, 5);
            _multiplePixelsRadioButton.Name = "_multiplePixelsRadioButton";
            _multiplePixelsRadioButton.Size = new Size(131, 24);
            _multiplePixelsRadioButton.TabIndex = 2;
            _multiplePixelsRadioButton.Text = "Multiple pixels";
            _multiplePixelsRadioButton.UseVisualStyleBackColor = true;
            // 
            // _singlePixelRadioButton
            // 
            _singlePixelRadioButton.AutoSize = true;
            _singlePixelRadioButton.Checked = true;
            _singlePixelRadioButton.Location = new Point(9, 29);
            _singlePixelRadioButton.Margin = new Padding(4, 5, 4, 5);
            _singlePixelRadioButton.Name = "_singlePixelRadioButton";
            _singlePixelRadioButton.Size = new Size(297, 24);
            _singlePixelRadioButton.TabIndex = 1;
            _singlePixelRadioButton.TabStop = true;
            _singlePixelRadioButton.Text = "Single pixel (click in the detector view)";
            _singlePixelRadioButton.UseVisualStyleBackColor = true;
            // 
            // PixelChartUserControl
            // 
            AutoScaleDimensions = new SizeF(144.0F, 144.0F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(_multiplePixelsGroupBox);
            Controls.Add(_pixelModeGroupBox);
            Margin = new Padding(4, 5, 4, 5);
            Name = "PixelChartUserControl";
            Size = new Size(770, 289);
            _multiplePixelsGroupBox.ResumeLayout(false);
            _multiplePixelsGroupBox.PerformLayout();
            _pixelModeGroupBox.ResumeLayout(false);
            _pixelModeGroupBox.PerformLayout();
            ResumeLayout(false);

        }
    }
}
