using System;
using System.Windows.Forms;

namespace DipCheck
{
    [Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public class RowChartUserControl : System.Windows.Forms.UserControl
    {

        // UserControl overrides dispose to clean up the component list.
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components is not null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        // Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualBasic.Editors", "18.0.0.0")]
        internal virtual System.Windows.Forms.GroupBox _multipleRowsGroupBox
        {
            get
            {
                return __multipleRowsGroupBox;
            }

            [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualBasic.Editors", "18.0.0.0"), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                __multipleRowsGroupBox = value;
            }
        }

        private System.Windows.Forms.GroupBox __multipleRowsGroupBox;
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualBasic.Editors", "18.0.0.0")]
        internal virtual NumericalIntervalControl NumericalIntervalControl6
        {
            get
            {
                return _NumericalIntervalControl6;
            }

            [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualBasic.Editors", "18.0.0.0"), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _NumericalIntervalControl6 = value;
            }
        }

        private NumericalIntervalControl _NumericalIntervalControl6;
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualBasic.Editors", "18.0.0.0")]
        internal virtual NumericalIntervalControl NumericalIntervalControl5
        {
            get
            {
                return _NumericalIntervalControl5;
            }

            [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualBasic.Editors", "18.0.0.0"), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _NumericalIntervalControl5 = value;
            }
        }

        private NumericalIntervalControl _NumericalIntervalControl5;
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualBasic.Editors", "18.0.0.0")]
        internal virtual NumericalIntervalControl NumericalIntervalControl4
        {
            get
            {
                return _NumericalIntervalControl4;
            }

            [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualBasic.Editors", "18.0.0.0"), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _NumericalIntervalControl4 = value;
            }
        }

        private NumericalIntervalControl _NumericalIntervalControl4;
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualBasic.Editors", "18.0.0.0")]
        internal virtual NumericalIntervalControl NumericalIntervalControl3
        {
            get
            {
                return _NumericalIntervalControl3;
            }

            [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualBasic.Editors", "18.0.0.0"), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _NumericalIntervalControl3 = value;
            }
        }

        private NumericalIntervalControl _NumericalIntervalControl3;
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualBasic.Editors", "18.0.0.0")]
        internal virtual NumericalIntervalControl NumericalIntervalControl2
        {
            get
            {
                return _NumericalIntervalControl2;
            }

            [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualBasic.Editors", "18.0.0.0"), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _NumericalIntervalControl2 = value;
            }
        }

        private NumericalIntervalControl _NumericalIntervalControl2;
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualBasic.Editors", "18.0.0.0")]
        internal virtual NumericalIntervalControl NumericalIntervalControl1
        {
            get
            {
                return _NumericalIntervalControl1;
            }

            [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualBasic.Editors", "18.0.0.0"), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _NumericalIntervalControl1 = value;
            }
        }

        private NumericalIntervalControl _NumericalIntervalControl1;
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualBasic.Editors", "18.0.0.0")]
        internal virtual System.Windows.Forms.Label _row6Label
        {
            get
            {
                return __row6Label;
            }

            [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualBasic.Editors", "18.0.0.0"), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                __row6Label = value;
            }
        }

        private System.Windows.Forms.Label __row6Label;
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualBasic.Editors", "18.0.0.0")]
        internal virtual System.Windows.Forms.Label _row5Label
        {
            get
            {
                return __row5Label;
            }

            [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualBasic.Editors", "18.0.0.0"), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                __row5Label = value;
            }
        }

        private System.Windows.Forms.Label __row5Label;
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualBasic.Editors", "18.0.0.0")]
        internal virtual System.Windows.Forms.Label _row4Label
        {
            get
            {
                return __row4Label;
            }

            [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualBasic.Editors", "18.0.0.0"), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                __row4Label = value;
            }
        }

        private System.Windows.Forms.Label __row4Label;
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualBasic.Editors", "18.0.0.0")]
        internal virtual System.Windows.Forms.Label _row3Label
        {
            get
            {
                return __row3Label;
            }

            [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualBasic.Editors", "18.0.0.0"), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                __row3Label = value;
            }
        }

        private System.Windows.Forms.Label __row3Label;
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualBasic.Editors", "18.0.0.0")]
        internal virtual System.Windows.Forms.Label _row2Label
        {
            get
            {
                return __row2Label;
            }

            [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualBasic.Editors", "18.0.0.0"), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                __row2Label = value;
            }
        }

        private System.Windows.Forms.Label __row2Label;
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualBasic.Editors", "18.0.0.0")]
        internal virtual System.Windows.Forms.Label _row1Label
        {
            get
            {
                return __row1Label;
            }

            [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualBasic.Editors", "18.0.0.0"), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                __row1Label = value;
            }
        }

        private System.Windows.Forms.Label __row1Label;
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualBasic.Editors", "18.0.0.0")]
        internal virtual System.Windows.Forms.GroupBox _selectionModeGroupBox
        {
            get
            {
                return __selectionModeGroupBox;
            }

            [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualBasic.Editors", "18.0.0.0"), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                __selectionModeGroupBox = value;
            }
        }

        private System.Windows.Forms.GroupBox __selectionModeGroupBox;
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualBasic.Editors", "18.0.0.0")]
        internal virtual System.Windows.Forms.RadioButton _multipleRowsRadioButton
        {
            get
            {
                return __multipleRowsRadioButton;
            }

            [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualBasic.Editors", "18.0.0.0"), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                __multipleRowsRadioButton = value;
            }
        }

        private System.Windows.Forms.RadioButton __multipleRowsRadioButton;
        [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualBasic.Editors", "18.0.0.0")]
        internal virtual System.Windows.Forms.RadioButton _singleRowRadioButton
        {
            get
            {
                return __singleRowRadioButton;
            }

            [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualBasic.Editors", "18.0.0.0"), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler CheckedChangedEventHandler = _singleRowRadioButton_CheckedChanged;
                if (__singleRowRadioButton is not null)
                {
                    __singleRowRadioButton.CheckedChanged -= CheckedChangedEventHandler;
                }

                __singleRowRadioButton = value;
                if (__singleRowRadioButton is not null)
                {
                    __singleRowRadioButton.CheckedChanged += CheckedChangedEventHandler;
                }
            }
        }

        private System.Windows.Forms.RadioButton __singleRowRadioButton;
        internal virtual System.Windows.Forms.Label _rowSelectionInfoLabel
        {
            get
            {
                return __rowSelectionInfoLabel;
            }

            [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualBasic.Editors", "18.0.0.0"), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                __rowSelectionInfoLabel = value;
            }
        }

        private System.Windows.Forms.Label __rowSelectionInfoLabel;      // NOTE: The following procedure is required by the Windows Form Designer
                                                                        // It can be modified using the Windows Form Designer.   
                                                                        // Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            _multipleRowsGroupBox = new System.Windows.Forms.GroupBox();
            _rowSelectionInfoLabel = new System.Windows.Forms.Label();
            NumericalIntervalControl6 = new NumericalIntervalControl();
            NumericalIntervalControl5 = new NumericalIntervalControl();
            NumericalIntervalControl4 = new NumericalIntervalControl();
            NumericalIntervalControl3 = new NumericalIntervalControl();
            NumericalIntervalControl2 = new NumericalIntervalControl();
            NumericalIntervalControl1 = new NumericalIntervalControl();
            _row6Label = new System.Windows.Forms.Label();
            _row5Label = new System.Windows.Forms.Label();
            _row4Label = new System.Windows.Forms.Label();
            _row3Label = new System.Windows.Forms.Label();
            _row2Label = new System.Windows.Forms.Label();
            _row1Label = new System.Windows.Forms.Label();
            _selectionModeGroupBox = new System.Windows.Forms.GroupBox();
            _multipleRowsRadioButton = new System.Windows.Forms.RadioButton();
            _singleRowRadioButton = new System.Windows.Forms.RadioButton();
            _multipleRowsGroupBox.SuspendLayout();
            _selectionModeGroupBox.SuspendLayout();
            SuspendLayout();
            // 
            // _multipleRowsGroupBox
            // 
            _multipleRowsGroupBox.Controls.Add(_rowSelectionInfoLabel);
            _multipleRowsGroupBox.Controls.Add(NumericalIntervalControl6);
            _multipleRowsGroupBox.Controls.Add(NumericalIntervalControl5);
            _multipleRowsGroupBox.Controls.Add(NumericalIntervalControl4);
            _multipleRowsGroupBox.Controls.Add(NumericalIntervalControl3);
            _multipleRowsGroupBox.Controls.Add(NumericalIntervalControl2);
            _multipleRowsGroupBox.Controls.Add(NumericalIntervalControl1);
            _multipleRowsGroupBox.Controls.Add(_row6Label);
            _multipleRowsGroupBox.Controls.Add(_row5Label);
            _multipleRowsGroupBox.Controls.Add(_row4Label);
            _multipleRowsGroupBox.Controls.Add(_row3Label);
            _multipleRowsGroupBox.Controls.Add(_row2Label);
            _multipleRowsGroupBox.Controls.Add(_row1Label);
            _multipleRowsGroupBox.Location = new System.Drawing.Point(345, 0);
            _multipleRowsGroupBox.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            _multipleRowsGroupBox.Name = "_multipleRowsGroupBox";
            _multipleRowsGroupBox.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            _multipleRowsGroupBox.Size = new System.Drawing.Size(418, 280);
            _multipleRowsGroupBox.TabIndex = 4;
            _multipleRowsGroupBox.TabStop = false;
            _multipleRowsGroupBox.Text = "Selection of Rows";
            // 
            // _rowSelectionInfoLabel
            // 
            _rowSelectionInfoLabel.Location = new System.Drawing.Point(170, 31);
            _rowSelectionInfoLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            _rowSelectionInfoLabel.Name = "_rowSelectionInfoLabel";
            _rowSelectionInfoLabel.Size = new System.Drawing.Size(240, 145);
            _rowSelectionInfoLabel.TabIndex = 17;
            _rowSelectionInfoLabel.Text = "Type the row numbers to include in the chart. Note that an average of consecutive rows is calculated when using the X-Y format, for example \"8-12\".";
            // 
            // NumericalIntervalControl6
            // 
            NumericalIntervalControl6.Location = new System.Drawing.Point(39, 234);
            NumericalIntervalControl6.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            NumericalIntervalControl6.Name = "NumericalIntervalControl6";
            NumericalIntervalControl6.Size = new System.Drawing.Size(102, 32);
            NumericalIntervalControl6.TabIndex = 16;
            // 
            // NumericalIntervalControl5
            // 
            NumericalIntervalControl5.Location = new System.Drawing.Point(39, 192);
            NumericalIntervalControl5.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            NumericalIntervalControl5.Name = "NumericalIntervalControl5";
            NumericalIntervalControl5.Size = new System.Drawing.Size(102, 32);
            NumericalIntervalControl5.TabIndex = 15;
            // 
            // NumericalIntervalControl4
            // 
            NumericalIntervalControl4.Location = new System.Drawing.Point(39, 152);
            NumericalIntervalControl4.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            NumericalIntervalControl4.Name = "NumericalIntervalControl4";
            NumericalIntervalControl4.Size = new System.Drawing.Size(102, 32);
            NumericalIntervalControl4.TabIndex = 14;
            // 
            // NumericalIntervalControl3
            // 
            NumericalIntervalControl3.Location = new System.Drawing.Point(39, 112);
            NumericalIntervalControl3.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            NumericalIntervalControl3.Name = "NumericalIntervalControl3";
            NumericalIntervalControl3.Size = new System.Drawing.Size(102, 32);
            NumericalIntervalControl3.TabIndex = 13;
            // 
            // NumericalIntervalControl2
            // 
            NumericalIntervalControl2.Location = new System.Drawing.Point(39, 72);
            NumericalIntervalControl2.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            NumericalIntervalControl2.Name = "NumericalIntervalControl2";
            NumericalIntervalControl2.Size = new System.Drawing.Size(102, 32);
            NumericalIntervalControl2.TabIndex = 12;
            // 
            // NumericalIntervalControl1
            // 
            NumericalIntervalControl1.Location = new System.Drawing.Point(39, 32);
            NumericalIntervalControl1.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            NumericalIntervalControl1.Name = "NumericalIntervalControl1";
            NumericalIntervalControl1.Size = new System.Drawing.Size(102, 32);
            NumericalIntervalControl1.TabIndex = 11;
            // 
            // _row6Label
            // 
            _row6Label.AutoSize = true;
            _row6Label.Location = new System.Drawing.Point(10, 235);
            _row6Label.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            _row6Label.Name = "_row6Label";
            _row6Label.Size = new System.Drawing.Size(18, 20);
            _row6Label.TabIndex = 10;
            _row6Label.Text = "6";
            // 
            // _row5Label
            // 
            _row5Label.AutoSize = true;
            _row5Label.Location = new System.Drawing.Point(10, 195);
            _row5Label.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            _row5Label.Name = "_row5Label";
            _row5Label.Size = new System.Drawing.Size(18, 20);
            _row5Label.TabIndex = 8;
            _row5Label.Text = "5";
            // 
            // _row4Label
            // 
            _row4Label.AutoSize = true;
            _row4Label.Location = new System.Drawing.Point(10, 155);
            _row4Label.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            _row4Label.Name = "_row4Label";
            _row4Label.Size = new System.Drawing.Size(18, 20);
            _row4Label.TabIndex = 6;
            _row4Label.Text = "4";
            // 
            // _row3Label
            // 
            _row3Label.AutoSize = true;
            _row3Label.Location = new System.Drawing.Point(10, 115);
            _row3Label.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            _row3Label.Name = "_row3Label";
            _row3Label.Size = new System.Drawing.Size(18, 20);
            _row3Label.TabIndex = 4;
            _row3Label.Text = "3";
            // 
            // _row2Label
            // 
            _row2Label.AutoSize = true;
            _row2Label.Location = new System.Drawing.Point(10, 75);
            _row2Label.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            _row2Label.Name = "_row2Label";
            _row2Label.Size = new System.Drawing.Size(18, 20);
            _row2Label.TabIndex = 2;
            _row2Label.Text = "2";
            // 
            // _row1Label
            // 
            _row1Label.AutoSize = true;
            _row1Label.Location = new System.Drawing.Point(10, 37);
            _row1Label.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            _row1Label.Name = "_row1Label";
            _row1Label.Size = new System.Drawing.Size(18, 20);
            _row1Label.TabIndex = 0;
            _row1Label.Text = "1";
            // 
            // _selectionModeGroupBox
            // 
            _selectionModeGroupBox.Controls.Add(_multipleRowsRadioButton);
            _selectionModeGroupBox.Controls.Add(_singleRowRadioButton);
            _selectionModeGroupBox.Location = new System.Drawing.Point(4, 0);
            _selectionModeGroupBox.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            _selectionModeGroupBox.Name = "_selectionModeGroupBox";
            _selectionModeGroupBox.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            _selectionModeGroupBox.Size = new System.Drawing.Size(332, 106);
            _selectionModeGroupBox.TabIndex = 3;
            _selectionModeGroupBox.TabStop = false;
            _selectionModeGroupBox.Text = "Selection Mode";
            // 
            // _multipleRowsRadioButton
            // 
            _multipleRowsRadioButton.AutoSize = true;
            _multipleRowsRadioButton.Location = new System.Drawing.Point(9, 65);
            _multipleRowsRadioButton.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            _multipleRowsRadioButton.Name = "_multipleRowsRadioButton";
            _multipleRowsRadioButton.Size = new System.Drawing.Size(125, 24);
            _multipleRowsRadioButton.TabIndex = 2;
            _multipleRowsRadioButton.Text = "Multiple rows";
            _multipleRowsRadioButton.UseVisualStyleBackColor = true;
            // 
            // _singleRowRadioButton
            // 
            _singleRowRadioButton.AutoSize = true;
            _singleRowRadioButton.Checked = true;
            _singleRowRadioButton.Location = new System.Drawing.Point(9, 29);
            _singleRowRadioButton.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            _singleRowRadioButton.Name = "_singleRowRadioButton";
            _singleRowRadioButton.Size = new System.Drawing.Size(291, 24);
            _singleRowRadioButton.TabIndex = 1;
            _singleRowRadioButton.TabStop = true;
            _singleRowRadioButton.Text = "Single row (click in the detector view)";
            _singleRowRadioButton.UseVisualStyleBackColor = true;
            // 
            // RowChartUserControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(144F, 144F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            Controls.Add(_multipleRowsGroupBox);
            Controls.Add(_selectionModeGroupBox);
            Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            Name = "RowChartUserControl";
            Size = new System.Drawing.Size(771, 288);
            _multipleRowsGroupBox.ResumeLayout(false);
            _multipleRowsGroupBox.PerformLayout();
            _selectionModeGroupBox.ResumeLayout(false);
            _selectionModeGroupBox.PerformLayout();
            ResumeLayout(false);
        }

        private NumericalIntervalControl[] _numericalControls;

        public RowChartUserControl()
        {
            InitializeComponent();
            _numericalControls = new NumericalIntervalControl[] { NumericalIntervalControl1, NumericalIntervalControl2, NumericalIntervalControl3, NumericalIntervalControl4, NumericalIntervalControl5, NumericalIntervalControl6 };
        }

        private void _singleRowRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            _multipleRowsGroupBox.Enabled = !_singleRowRadioButton.Checked;
        }

        [CLSCompliant(false)]
        public void Init(Settings dipSettings)
        {
            try
            {
                _singleRowRadioButton.Checked = dipSettings.SingleRowSelection;
                _multipleRowsRadioButton.Checked = !dipSettings.SingleRowSelection;
                var i = 0;
                foreach (var curveSelection in dipSettings.CurrentRowSelections)
                {
                    if (i >= _numericalControls.Length)
                    {
                        break;
                    }

                    _numericalControls[i].Init(curveSelection.Averaged, curveSelection.Lower, curveSelection.Upper, dipSettings.LogicalRowMin, dipSettings.LogicalRowMax);
                    i += 1;
                }

                while (i < _numericalControls.Length)
                {
                    _numericalControls[i].Init(dipSettings.LogicalRowMin, dipSettings.LogicalRowMax);
                    i += 1;
                }
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        [CLSCompliant(false)]
        public void Save(Settings dipSettings)
        {
            try
            {
                dipSettings.SingleRowSelection = _singleRowRadioButton.Checked;
                if (dipSettings.CurrentRowSelections.Count > 0)
                    dipSettings.RowSelectionsChanged = true;
                dipSettings.CurrentRowSelections.Clear();
                foreach (var numericalControl in _numericalControls)
                {
                    if (numericalControl.Verify())
                    {
                        var curveSelection = new CurveSelection();
                        curveSelection.Averaged = numericalControl.IsInterval;
                        curveSelection.Lower = numericalControl.Lower;
                        curveSelection.Upper = numericalControl.Upper;
                        curveSelection.Color = Global.GetColor(Math.Max(1, numericalControl.Lower));
                        dipSettings.RowSelectionsChanged = true;
                        dipSettings.CurrentRowSelections.Add(curveSelection);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        public bool Verify()
        {
            var verified = true;
            if (_multipleRowsRadioButton.Checked)
            {
                foreach (var numericalControl in _numericalControls)
                {
                    verified &= numericalControl.IsEmpty() | numericalControl.Verify();
                }
            }

            return verified;
        }

        public bool VerifyIntervals(IVerifyNumber verifier)
        {
            var verified = true;
            if (_multipleRowsRadioButton.Checked)
            {
                foreach (var numericalControl in _numericalControls)
                {
                    if (numericalControl.IsInterval & !numericalControl.IsEmpty())
                    {
                        var lower = numericalControl.Lower;
                        var upper = numericalControl.Upper;
                        for (int i = lower, loopTo = upper; i <= loopTo; i++)
                            verified = verified && verifier.IsSelectedNumber(i);
                    }
                }
            }

            return verified;
        }
    }
}
