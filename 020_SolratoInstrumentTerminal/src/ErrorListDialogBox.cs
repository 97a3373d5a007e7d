/*
 * Shows a modal list of error strings with a title and description, and shows the full text of the
 * selected entry in a read-only details box.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Solrato.InstrumentTerminal
{
    public partial class ErrorListDialogBox : Form
    {
        public void Display(string caption, string description, string[] errorList)
        {
            this.Text = caption;
            _titleTextBox.Text = description;

            // Entries are added to any already in the list. Selecting index 0 raises
            // SelectedIndexChanged, so the details box is filled before the dialog appears.
            _errorsListBox.Items.AddRange(errorList);
            if (errorList.Length > 0)
            {
                _errorsListBox.SelectedIndex = 0;
            }
            ShowDialog();
        }

        public ErrorListDialogBox()
        {
            InitializeComponent();
        }

        private void _errorsListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (_errorsListBox.SelectedIndex == -1)
                {
                    return;
                }

                // Blank or whitespace-only entries show as an empty details box.
                string errorText = (string)_errorsListBox.SelectedItem;
                if (string.IsNullOrWhiteSpace(errorText))
                {
                    errorText = "";
                }

                _detailsTextBox.Text = errorText;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());

            }
        }

        private void _closeButton_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
