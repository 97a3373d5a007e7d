/*
 * Shows up to four buffer buttons, A to D, and marks which one is selected. How many buttons are
 * visible depends on IsInstalled and BufferSelectorConfiguration. Each property setter stores its
 * value and then calls UpdateUI, which rebuilds visibility, enabled state, check state and styling
 * from the stored fields. Clicks never change the selection; only the SelectedBuffer property
 * does.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace InstrumentSimulator
{
    public partial class BufferControl : UserControl
    {
        private char _selectedBuffer = 'A';
        private int _bufferSelectorConfiguration;
        private bool _isInstalled;
        private Font _selectedFont;
        private Font _unselectedFont;
        private Color _selecteColor;
        private Color _unselectedColor;
        private Dictionary<char, RadioButton> _buttonsMap;
        private List<RadioButton> _buttons;

        public BufferControl()
        {
            InitializeComponent();

            // The ' ' entry maps to a RadioButton that is never added to the control, so
            // UpdateUI's dictionary lookup still succeeds when no buffer is selected, and
            // restyling that button changes nothing on screen.
            _buttonsMap = new Dictionary<char, RadioButton>
            {
                {'A',_aRadioButton},{'B',_bRadioButton},{'C',_cRadioButton},{'D',_dRadioButton},{' ', new RadioButton()}
            };
            _buttons = new List<RadioButton> { _aRadioButton, _bRadioButton, _cRadioButton, _dRadioButton };
            foreach (var buttons in _buttons)
            {
                // With AutoCheck off, clicking a button does not check it, so the check state
                // always follows _selectedBuffer.
                buttons.AutoCheck = false;
                buttons.TabStop = false;
            }

            // These must be read before UpdateUI runs, because UpdateUI overwrites every button's
            // font and color. The designer gives A the selected look (bold, larger) and B the
            // unselected look (regular font, shadow color).
            _selecteColor = _aRadioButton.ForeColor;
            _selectedFont = _aRadioButton.Font;
            _unselectedColor = _bRadioButton.ForeColor;
            _unselectedFont = _bRadioButton.Font;

            UpdateUI();
        }

        [Browsable(true)]
        [Bindable(true)]
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public bool IsInstalled
        {
            get => _isInstalled;
            set { _isInstalled = value; UpdateUI(); }
        }

        [Browsable(true)]
        [Bindable(true)]
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public int BufferSelectorConfiguration
        {
            get => _bufferSelectorConfiguration;
            set
            {
                // An out-of-range value falls back to 0, which hides all buttons.
                if (value < 0 || value > 4)
                {
                    _bufferSelectorConfiguration = 0;
                }
                else
                {
                    _bufferSelectorConfiguration = value;
                }
                UpdateUI();
            }
        }

        [Browsable(true)]
        [Bindable(true)]
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public string SelectedBuffer
        {
            get => _selectedBuffer.ToString();
            set
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    value = " ";
                }
                // Only the first character counts. For example, "b" becomes 'B', and "x" becomes '
                // ' (none). " c" is not whitespace-only, but its first character is ' ', so it
                // also selects none.
                char bufferLetter = value[0];
                if ("AaBbCcDd ".IndexOf(bufferLetter) == -1)
                {
                    bufferLetter = ' ';
                }
                _selectedBuffer = char.ToUpperInvariant(bufferLetter);
                UpdateUI();
            }
        }

        private void UpdateUI()
        {
            // The configuration gives the number of visible buttons counted from A. For example, 2
            // shows A and B, and 0 shows none. Nothing shows unless IsInstalled is true.
            _aRadioButton.Visible = _isInstalled && _bufferSelectorConfiguration >= 1;
            _bRadioButton.Visible = _isInstalled && _bufferSelectorConfiguration >= 2;
            _cRadioButton.Visible = _isInstalled && _bufferSelectorConfiguration >= 3;
            _dRadioButton.Visible = _isInstalled && _bufferSelectorConfiguration >= 4;
            // Only the selected button is enabled, so unselected buttons are drawn greyed.
            _aRadioButton.Enabled = _selectedBuffer == 'A';
            _bRadioButton.Enabled = _selectedBuffer == 'B';
            _cRadioButton.Enabled = _selectedBuffer == 'C';
            _dRadioButton.Enabled = _selectedBuffer == 'D';
            _aRadioButton.Checked = _selectedBuffer == 'A';
            _bRadioButton.Checked = _selectedBuffer == 'B';
            _cRadioButton.Checked = _selectedBuffer == 'C';
            _dRadioButton.Checked = _selectedBuffer == 'D';

            // Every button is reset to the unselected style first, so only the currently selected
            // button keeps the highlight.
            foreach (var buttons in _buttons)
            {
                buttons.Font = _unselectedFont;
                buttons.ForeColor = _unselectedColor;
            }
            var selectedButton = _buttonsMap[_selectedBuffer];
            selectedButton.Font = _selectedFont;
            selectedButton.ForeColor = _selecteColor;
        }
    }
}
