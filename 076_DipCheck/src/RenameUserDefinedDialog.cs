/*
 * Edits the names of the first three items of a UserDefinedRowSelections. The constructor copies
 * Items[0..2].Name into three text boxes, so Items needs at least three entries; any further
 * entries are ignored. On OK the names are trimmed and checked for duplicates, then written back
 * into the same item objects, and the form closes with OK. Cancel closes without writing anything.
 */
namespace DipCheck
{
    using System;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using Microsoft.VisualBasic;
    using Microsoft.VisualBasic.CompilerServices;

    [DesignerGenerated]
    public class RenameUserDefinedDialog : Form
    {
        /// <summary>
        /// The selections object whose items are renamed in place when OK succeeds.
        /// </summary>
        private UserDefinedRowSelections _userDefinedRowSelections;
        /// <summary>
        /// Box order matches item index: box 0 holds Items[0].Name, and so on.
        /// </summary>
        private TextBox[] _nameBoxes;
        private System.ComponentModel.IContainer components;

        [System.Runtime.CompilerServices.AccessedThroughProperty("_Item1Label")]
        private Label __Item1Label;

        [System.Runtime.CompilerServices.AccessedThroughProperty("_Item3Label")]
        private Label __Item3Label;

        [System.Runtime.CompilerServices.AccessedThroughProperty("_Item2Label")]
        private Label __Item2Label;

        [System.Runtime.CompilerServices.AccessedThroughProperty("_name1TextBox")]
        private TextBox __name1TextBox;

        [System.Runtime.CompilerServices.AccessedThroughProperty("_name2TextBox")]
        private TextBox __name2TextBox;

        [System.Runtime.CompilerServices.AccessedThroughProperty("_name3TextBox")]
        private TextBox __name3TextBox;

        [System.Runtime.CompilerServices.AccessedThroughProperty("_okButton")]
        private Button __okButton;

        [System.Runtime.CompilerServices.AccessedThroughProperty("_cancelButton")]
        private Button __cancelButton;

        [DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// AcceptButton makes Enter run the OK handler and CancelButton makes Escape run the cancel
        /// path. MaxLength caps each name at 20 characters. With ControlBox false, the title bar
        /// offers no close box.
        /// </summary>
        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            _Item1Label = new Label();
            _Item3Label = new Label();
            _Item2Label = new Label();
            _name1TextBox = new TextBox();
            _name2TextBox = new TextBox();
            _name3TextBox = new TextBox();
            _okButton = new Button();
            _cancelButton = new Button();
            SuspendLayout();
            _Item1Label.AutoSize = true;
            _Item1Label.Location = new System.Drawing.Point(20, 20);
            _Item1Label.Margin = new Padding(4, 0, 4, 0);
            _Item1Label.Name = "_Item1Label";
            _Item1Label.Size = new System.Drawing.Size(18, 20);
            _Item1Label.TabIndex = 0;
            _Item1Label.Text = "1";
            _Item3Label.AutoSize = true;
            _Item3Label.Location = new System.Drawing.Point(20, 125);
            _Item3Label.Margin = new Padding(4, 0, 4, 0);
            _Item3Label.Name = "_Item3Label";
            _Item3Label.Size = new System.Drawing.Size(18, 20);
            _Item3Label.TabIndex = 1;
            _Item3Label.Text = "3";
            _Item2Label.AutoSize = true;
            _Item2Label.Location = new System.Drawing.Point(20, 72);
            _Item2Label.Margin = new Padding(4, 0, 4, 0);
            _Item2Label.Name = "_Item2Label";
            _Item2Label.Size = new System.Drawing.Size(18, 20);
            _Item2Label.TabIndex = 2;
            _Item2Label.Text = "2";
            _name1TextBox.Location = new System.Drawing.Point(50, 17);
            _name1TextBox.Margin = new Padding(4, 5, 4, 5);
            _name1TextBox.MaxLength = 20;
            _name1TextBox.Name = "_name1TextBox";
            _name1TextBox.Size = new System.Drawing.Size(196, 26);
            _name1TextBox.TabIndex = 3;
            _name2TextBox.Location = new System.Drawing.Point(50, 69);
            _name2TextBox.Margin = new Padding(4, 5, 4, 5);
            _name2TextBox.MaxLength = 20;
            _name2TextBox.Name = "_name2TextBox";
            _name2TextBox.Size = new System.Drawing.Size(196, 26);
            _name2TextBox.TabIndex = 4;
            _name3TextBox.Location = new System.Drawing.Point(50, 122);
            _name3TextBox.Margin = new Padding(4, 5, 4, 5);
            _name3TextBox.MaxLength = 20;
            _name3TextBox.Name = "_name3TextBox";
            _name3TextBox.Size = new System.Drawing.Size(196, 26);
            _name3TextBox.TabIndex = 5;
            _okButton.Location = new System.Drawing.Point(26, 182);
            _okButton.Margin = new Padding(4, 5, 4, 5);
            _okButton.Name = "_okButton";
            _okButton.Size = new System.Drawing.Size(112, 35);
            _okButton.TabIndex = 6;
            _okButton.Text = "OK";
            _okButton.UseVisualStyleBackColor = true;
            _cancelButton.DialogResult = DialogResult.Cancel;
            _cancelButton.Location = new System.Drawing.Point(160, 182);
            _cancelButton.Margin = new Padding(4, 5, 4, 5);
            _cancelButton.Name = "_cancelButton";
            _cancelButton.Size = new System.Drawing.Size(112, 35);
            _cancelButton.TabIndex = 7;
            _cancelButton.Text = "Cancel";
            _cancelButton.UseVisualStyleBackColor = true;
            AcceptButton = _okButton;
            AutoScaleDimensions = new System.Drawing.SizeF(144f, 144f);
            AutoScaleMode = AutoScaleMode.Dpi;
            CancelButton = _cancelButton;
            ClientSize = new System.Drawing.Size(284, 229);
            ControlBox = false;
            Controls.Add(_cancelButton);
            Controls.Add(_okButton);
            Controls.Add(_name3TextBox);
            Controls.Add(_name2TextBox);
            Controls.Add(_name1TextBox);
            Controls.Add(_Item2Label);
            Controls.Add(_Item3Label);
            Controls.Add(_Item1Label);
            Margin = new Padding(4, 5, 4, 5);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "RenameUserDefinedDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Rename User Defined";
            ResumeLayout(false);
            PerformLayout();
        }

        internal virtual Label _Item1Label
        {
            get
            {
                return __Item1Label;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                __Item1Label = value;
            }
        }

        internal virtual Label _Item3Label
        {
            get
            {
                return __Item3Label;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                __Item3Label = value;
            }
        }

        internal virtual Label _Item2Label
        {
            get
            {
                return __Item2Label;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                __Item2Label = value;
            }
        }

        internal virtual TextBox _name1TextBox
        {
            get
            {
                return __name1TextBox;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                __name1TextBox = value;
            }
        }

        internal virtual TextBox _name2TextBox
        {
            get
            {
                return __name2TextBox;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                __name2TextBox = value;
            }
        }

        internal virtual TextBox _name3TextBox
        {
            get
            {
                return __name3TextBox;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                __name3TextBox = value;
            }
        }

        internal virtual Button _okButton
        {
            get
            {
                return __okButton;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Moves the Click handler from the old button to the new one, so each assignment,
                // including the one in InitializeComponent, leaves it attached exactly once.
                EventHandler okObj = _okButton_Click;
                Button existingObj = __okButton;
                if (existingObj != null)
                {
                    existingObj.Click -= okObj;
                }

                __okButton = value;
                existingObj = __okButton;
                if (existingObj != null)
                {
                    existingObj.Click += okObj;
                }
            }
        }

        internal virtual Button _cancelButton
        {
            get
            {
                return __cancelButton;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler cancelObj = _cancelButton_Click;
                Button existingObj = __cancelButton;
                if (existingObj != null)
                {
                    existingObj.Click -= cancelObj;
                }

                __cancelButton = value;
                existingObj = __cancelButton;
                if (existingObj != null)
                {
                    existingObj.Click += cancelObj;
                }
            }
        }

        [CLSCompliant(false)]
        public RenameUserDefinedDialog(UserDefinedRowSelections selections)
        {
            // Runs first so the text boxes exist before they are collected into _nameBoxes.
            InitializeComponent();
            _userDefinedRowSelections = selections;
            TextBox[] boxes = new TextBox[]
            {
                _name1TextBox,
                _name2TextBox,
                _name3TextBox
            };

            _nameBoxes = boxes;
            // Reads Items[i] for i from 0 to 2, so an Items list shorter than three entries fails
            // here.
            int lastIndex = _nameBoxes.Length - 1;
            int i = 0;
            while (i <= lastIndex)
            {
                _nameBoxes[i].Text = _userDefinedRowSelections.Items[i].Name;
                i = checked(i + 1);
            }
        }

        private void _okButton_Click(object sender, EventArgs e)
        {
            // Trims first so that " A" and "A" count as the same name; the trimmed text stays in
            // the boxes even when the names are rejected.
            int lastIndex = _nameBoxes.Length - 1;
            int i = 0;
            while (i <= lastIndex)
            {
                _nameBoxes[i].Text = _nameBoxes[i].Text.Trim();
                i = checked(i + 1);
            }

            bool namesAreUnique = true;
            // Each name is compared with all three, itself included, so every count is at least 1
            // and a count above 1 marks a duplicate. For example, "A", "B", "A" gives counts 2, 1,
            // 2, so the names are rejected. The comparison is binary, so "a" and "A" differ. A
            // single blank name passes, while two or more blanks are rejected.
            for (i = 0; i <= lastIndex; i = checked(i + 1))
            {
                string name = _nameBoxes[i].Text;
                int matchCount = 0;
                for (int j = 0; j <= lastIndex; j = checked(j + 1))
                {
                    bool isMatch = Operators.CompareString(name, _nameBoxes[j].Text, false) == 0;
                    if (isMatch)
                    {
                        matchCount = checked(matchCount + 1);
                    }
                }

                bool isDuplicate = matchCount > 1;
                if (isDuplicate)
                {
                    namesAreUnique = false;
                }
            }

            if (!namesAreUnique)
            {
                // The dialog stays open and no item is changed.
                MessageBox.Show("The names must be unique.", Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                i = 0;
                while (i <= lastIndex)
                {
                    // Writes back by index, so each box's trimmed text replaces the name of the
                    // item it was loaded from.
                    _userDefinedRowSelections.Items[i].Name = _nameBoxes[i].Text;
                    i = checked(i + 1);
                }

                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void _cancelButton_Click(object sender, EventArgs e)
        {
            // Closes with Cancel; the item names remain as they were before the dialog opened.
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
