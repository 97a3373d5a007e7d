/*
 * Provides a text box that accepts either one integer or an interval written as "a - b". The
 * parsed values are kept in a two-element array in which int.MinValue means undefined. Init sets
 * the values and text from code, and the Validating handler reparses what the user typed and
 * rewrites the text in a standard form. Verify checks the stored values against the min and max
 * given to Init; typing alone checks no range.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace DipCheck
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public class NumericalIntervalControl : UserControl
    {
        private System.ComponentModel.IContainer components;

        [AccessedThroughProperty("TextBox1")]
        private TextBox _TextBox1;
        private bool _isInterval;
        /// <summary>
        /// Index 0 holds the single value or the lower bound, and index 1 holds the upper bound.
        /// int.MinValue marks an entry as undefined.
        /// </summary>
        private int[] _numbers;
        /// <summary>
        /// Inclusive bounds, read only by Verify.
        /// </summary>
        private int _max;
        private int _min;

        public NumericalIntervalControl()
        {
            this._numbers = new int[2];
            this.InitializeComponent();
        }

        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    if (this.components != null)
                    {
                        this.components.Dispose();
                    }
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.TextBox1 = new TextBox();
            this.SuspendLayout();
            this.TextBox1.Dock = DockStyle.Fill;
            this.TextBox1.Location = new Point(0, 0);
            this.TextBox1.Margin = new Padding(4, 5, 4, 5);
            this.TextBox1.Name = "TextBox1";
            this.TextBox1.Size = new Size(153, 26);
            this.TextBox1.TabIndex = 0;
            this.AutoScaleDimensions = new SizeF(144, 144);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(TextBox1);
            this.Margin = new Padding(4, 5, 4, 5);
            this.Name = "NumericalIntervalControl";
            this.Size = new Size(153, 32);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        internal virtual TextBox TextBox1
        {
            get
            {
                return this._TextBox1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                CancelEventHandler handler = new CancelEventHandler(this.TextBox1_Validating);
                if (this._TextBox1 != null)
                {
                    this._TextBox1.Validating -= handler;
                }

                this._TextBox1 = value;
                if (this._TextBox1 != null)
                {
                    this._TextBox1.Validating += handler;
                }
            }
        }

        public bool IsInterval
        {
            get
            {
                return this._isInterval;
            }
        }

        public int Lower
        {
            get
            {
                // Returns int.MinValue when no number is defined; Upper behaves the same way.
                return this._numbers[0];
            }
        }

        public int Upper
        {
            get
            {
                return this._numbers[1];
            }
        }

        public void Init(bool isInterval, int lower, int upper, int min, int max)
        {
            this._isInterval = isInterval;
            this._numbers[0] = lower;
            this._numbers[1] = upper;
            this._min = min;
            this._max = max;
            // The text is cleared when the lower value is undefined, or when an interval lacks its
            // upper value. For example, Init(true, 2, 8, 0, 10) shows "2 - 8".
            if (this.IsNotDefined(lower) | (isInterval & IsNotDefined(upper)))
            {
                this.TextBox1.Text = "";
            }
            else if (isInterval)
            {
                this.TextBox1.Text = Conversions.ToString(lower) + " - " + Conversions.ToString(upper);
            }
            else
            {
                this.TextBox1.Text = Conversions.ToString(lower);
            }
        }

        public void Init(int min, int max)
        {
            // Resets to an empty single-value state while setting the allowed range.
            this.Init(false, int.MinValue, int.MinValue, min, max);
        }

        public bool Verify()
        {
            // An interval needs both values within [min, max]; a single value needs the first
            // within range and the second undefined. With min 0 and max 10, a single 5 passes and
            // the interval 3 - 12 fails. An empty control fails unless min is int.MinValue.
            return (this._isInterval & this.VerifyNumber(this._numbers[0]) & this.VerifyNumber(this._numbers[1])) | (!this._isInterval & this.VerifyNumber(this._numbers[0]) & this.IsNotDefined(this._numbers[1]));
        }

        public bool IsEmpty()
        {
            return this.TextBox1.Text.Trim().Length == 0;
        }

        private bool IsNotDefined(int value)
        {
            return value == int.MinValue;
        }

        private void SetNotDefined(ref int value)
        {
            value = int.MinValue;
        }

        private bool VerifyNumber(int number)
        {
            return number >= this._min & number <= this._max;
        }

        private void TextBox1_Validating(object sender, CancelEventArgs e)
        {
            // Splitting on '-' means a leading minus sign yields an empty first part. "-5" splits
            // into "" and "5", so negative numbers fall to the rejection branch.
            string[] split = this.TextBox1.Text.Split('-');
            int[] number = new int[3];
            if (split.Length == 1 && int.TryParse(split[0], out number[0]))
            {
                this._isInterval = false;
                this._numbers[0] = number[0];
                this.SetNotDefined(ref this._numbers[1]);
                // Rewriting the text puts it in standard form; for example, " 7 " becomes "7".
                this.TextBox1.Text = Conversions.ToString(this._numbers[0]);
            }
            else if (split.Length == 2 && int.TryParse(split[0], out number[0]) && int.TryParse(split[1], out number[1]))
            {
                // Reversed bounds are swapped, so "10-3" is stored as 3 and 10 and shown as "3 -
                // 10".
                if (number[0] > number[1])
                {
                    int temp = number[0];
                    number[0] = number[1];
                    number[1] = temp;
                }

                this._isInterval = true;
                this._numbers[0] = number[0];
                this._numbers[1] = number[1];
                this.TextBox1.Text = Conversions.ToString(this._numbers[0]) + " - " + Conversions.ToString(this._numbers[1]);
            }
            else
            {
                this._isInterval = false;
                this.SetNotDefined(ref this._numbers[0]);
                this.SetNotDefined(ref this._numbers[1]);
                // Blank text is accepted as undefined without cancelling. Non-blank text that does
                // not parse cancels the focus change and is cleared at the same time.
                e.Cancel = this.TextBox1.Text.Trim().Length > 0;
                this.TextBox1.Text = "";
            }
        }
    }
}
