/*
 * Pairs a read-only multiline output box that fills the control with a single-line input box
 * docked below it. Key handling on the input box raises StartCommand and StopCommands and drives
 * the recent-command list and completion, and keys it does not handle reach the text box as usual.
 * Completion replaces the input with the suggested text and selects the suggested tail, which the
 * next Tab reads back as the part it may replace. Hosts append output with AddOutputLineToTerminal
 * and restore the history and font with InitializeDefaults.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Solrato.InstrumentTerminal.AutoComplete;

namespace Solrato.InstrumentTerminal
{
    /// <summary>
    /// The terminal view: instrument output above, the command line below. Enter starts the
    /// typed command, Up/Down browse the recent commands, Tab/Shift+Tab complete the command line
    /// (Ctrl+Tab completes a file name) and Escape asks to stop the running commands.
    /// </summary>
    public partial class TerminalTextBox : UserControl
    {
        /// <summary>
        /// The string argument is the command line as typed; the event is raised after that line is
        /// stored in the history and the input box is cleared.
        /// </summary>
        public delegate void StartCommandEventHandler(object sender, string e);

        public event StartCommandEventHandler StartCommand;
        public event EventHandler StopCommands;

        /// <summary>
        /// Starts with room for 100 commands until InitializeDefaults replaces it with a list of
        /// the size the host gives.
        /// </summary>
        internal RecentCommandList RecentCommands { get; private set; } = new RecentCommandList(100);

        /// <summary>
        /// Completion source for the connected instrument; null turns completion off.
        /// </summary>
        internal AutoComplete.AutoComplete AutoComplete { get; set; }

        public TerminalTextBox()
        {
            InitializeComponent();
        }

        [Category("Appearance")]
        public Font TerminalFont
        {
            get { return _outputTextBox.Font; }
            set
            {
                _outputTextBox.Font = value;
                _inputTextBox.Font = value;
            }
        }

        public bool HasSelectedText
        {
            get { return _outputTextBox.SelectionLength > 0 || _inputTextBox.SelectionLength > 0; }
        }

        /// <summary>
        /// Reads and writes only the output, so setting Text to "" clears the output and leaves the
        /// command line alone.
        /// </summary>
        public override string Text
        {
            get { return _outputTextBox.Text; }
            set { _outputTextBox.Text = value; }
        }

        public void InitializeDefaults(int maxRecentCommands, string recentCommands, Font terminalFont)
        {
            // A new list is built instead of resizing the old one, so any history gathered before
            // this call is dropped; a null history string is read as empty.
            RecentCommands = new RecentCommandList(maxRecentCommands);
            RecentCommands.InitializeRecentCommandList(recentCommands ?? "");
            // A null font keeps the font set in the designer.
            if (terminalFont != null)
            {
                TerminalFont = terminalFont;
            }
        }

        public string GetRecentCommands()
        {
            return RecentCommands.AllRecentCommands();
        }

        public void AddOutputLineToTerminal(string text)
        {
            // Line ends are converted as the text arrives and exactly one newline is added, so the
            // next call starts on a fresh line; AppendText moves the caret to the end, keeping the
            // newest output in view.
            _outputTextBox.AppendText(text.Replace("\r\n", "\n").Replace("\n", Environment.NewLine) + Environment.NewLine);
        }

        public void Clear()
        {
            _outputTextBox.Clear();
        }

        public void Copy()
        {
            // When both boxes have a selection, the input selection is the one copied.
            if (_inputTextBox.SelectionLength > 0)
            {
                _inputTextBox.Copy();
            }
            else
            {
                _outputTextBox.Copy();
            }
        }

        public void PasteText(string text)
        {
            // Replaces the input selection, or inserts at the caret when nothing is selected.
            _inputTextBox.SelectedText = text;
            _inputTextBox.Focus();
        }

        /// <summary>
        /// The selected output text, or all output when nothing is selected.
        /// </summary>
        public string GetConsoleTextOrHighlight()
        {
            return _outputTextBox.SelectionLength > 0 ? _outputTextBox.SelectedText : _outputTextBox.Text;
        }

        /// <summary>
        /// The menu given to the terminal is the one shown over both of its text boxes.
        /// </summary>
        protected override void OnContextMenuChanged(EventArgs e)
        {
            base.OnContextMenuChanged(e);
            _outputTextBox.ContextMenu = ContextMenu;
            _inputTextBox.ContextMenu = ContextMenu;
        }

        private void _inputTextBox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Tab normally moves focus to the next control; marking it an input key lets KeyDown
            // receive it for completion.
            if (e.KeyCode == Keys.Tab)
            {
                e.IsInputKey = true;
            }
        }

        private void _inputTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                string command;
                switch (e.KeyCode)
                {
                    case Keys.Enter:
                        command = _inputTextBox.Text;
                        RecentCommands.AddCommand(command);
                        _inputTextBox.Clear();
                        StartCommand?.Invoke(this, command);
                        break;
                    case Keys.Up:
                        if (RecentCommands.TryGetPreviousCommand(out command))
                        {
                            // A selection length of 0 puts the caret at the end of the recalled
                            // command.
                            SetInput(command, 0);
                        }
                        break;
                    case Keys.Down:
                        // When there is no next command the line is emptied, whereas an Up with no
                        // previous command leaves the line as it is.
                        SetInput(RecentCommands.TryGetNextCommand(out command) ? command : "", 0);
                        break;
                    case Keys.Tab:
                        Complete(e.Control, e.Shift ? AutoCompleteDirection.Backward : AutoCompleteDirection.Forward);
                        break;
                    case Keys.Escape:
                        StopCommands?.Invoke(this, EventArgs.Empty);
                        break;
                    default:
                        // Keys not handled here return before Handled is set, so ordinary typing
                        // goes through.
                        return;
                }
                e.Handled = true;
                // SuppressKeyPress stops the matching KeyPress, so a handled key adds no character
                // to the input box.
                e.SuppressKeyPress = true;
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.Message);
            }
        }

        /// <summary>
        /// Only a selection that reaches the end of the line counts as the completed part that the
        /// next completion may replace.
        /// </summary>
        private void Complete(bool fileName, AutoCompleteDirection direction)
        {
            if (AutoComplete == null)
            {
                return;
            }
            string line = _inputTextBox.Text;
            // For "run fo" with the final "o" selected (start 5, length 1, text length 6),
            // selected is 1; a selection that stops before the end gives 0.
            int selected = _inputTextBox.SelectionStart + _inputTextBox.SelectionLength == line.Length ? _inputTextBox.SelectionLength : 0;
            AssistText assist = fileName ? AutoComplete.FindFileAssistance(line, selected, direction)
                                         : AutoComplete.FindTypeAheadAssistance(line, selected, direction);
            SetInput(assist.Text, assist.SelectionLength);
        }

        private void SetInput(string text, int selectionLength)
        {
            _inputTextBox.Text = text;
            // Selects the last selectionLength characters: "Status -i" with a length of 3 selects
            // " -i" from index 6, and a length of 0 leaves the caret at the end.
            _inputTextBox.Select(text.Length - selectionLength, selectionLength);
        }

        #region Windows Form Designer generated code

        private IContainer components = null;
        private TextBox _outputTextBox;
        private TextBox _inputTextBox;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._outputTextBox = new System.Windows.Forms.TextBox();
            this._inputTextBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // _outputTextBox
            // 
            this._outputTextBox.BackColor = System.Drawing.SystemColors.Window;
            this._outputTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._outputTextBox.MaxLength = 0;
            this._outputTextBox.Multiline = true;
            this._outputTextBox.Name = "_outputTextBox";
            this._outputTextBox.ReadOnly = true;
            this._outputTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this._outputTextBox.TabIndex = 1;
            this._outputTextBox.TabStop = false;
            this._outputTextBox.WordWrap = false;
            // 
            // _inputTextBox
            // 
            this._inputTextBox.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._inputTextBox.Name = "_inputTextBox";
            this._inputTextBox.TabIndex = 0;
            this._inputTextBox.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this._inputTextBox_PreviewKeyDown);
            this._inputTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this._inputTextBox_KeyDown);
            // 
            // TerminalTextBox
            // 
            this.Controls.Add(this._outputTextBox);
            this.Controls.Add(this._inputTextBox);
            this.Name = "TerminalTextBox";
            this.Size = new System.Drawing.Size(600, 400);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
