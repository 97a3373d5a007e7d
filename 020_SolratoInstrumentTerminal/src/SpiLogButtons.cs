using System;
using System.ComponentModel;
using System.Windows.Forms;
using Solrato.InstrumentCommunication;

namespace Solrato.InstrumentTerminal
{
    /// <summary>
    /// This usercontrol allows we to have a group of buttons on any Winform
    /// </summary>
    [DefaultEvent("ButtonClicked")]
    public partial class SpiLogButtons : UserControl
    {
        /// <summary>
        /// The order matches button ids 1 to 4. EnableButton indexes this array with id minus one.
        /// </summary>
        public Button[] _buttons;

        public SpiLogButtons()
        {
            InitializeComponent();
            _buttons = new Button[] { _firstButton, _secondButton, _thirdButton, _forthButton };
            // Each button reports its own 1-based id. With no subscribers, a click does nothing.
            _firstButton.Click += delegate (object sender, EventArgs args)
            { ButtonClicked?.Invoke(this, new SpiLogButtonClickedEventArgs(1)); };
            _secondButton.Click += delegate (object sender, EventArgs args)
            { ButtonClicked?.Invoke(this, new SpiLogButtonClickedEventArgs(2)); };
            _thirdButton.Click += delegate (object sender, EventArgs args)
            { ButtonClicked?.Invoke(this, new SpiLogButtonClickedEventArgs(3)); };
            _forthButton.Click += delegate (object sender, EventArgs args)
            { ButtonClicked?.Invoke(this, new SpiLogButtonClickedEventArgs(4)); };
        }
        /// <summary>
        /// Occurs when any spi log button has been clicked
        /// </summary>
        [Category("Action")]
        [Description("Occurs when any spi log button has been clicked")]
        public event EventHandler<SpiLogButtonClickedEventArgs> ButtonClicked;
        /// <summary>
        /// Enables or disables one of the spi log buttons
        /// </summary>
        /// <param name="buttonId">The Id of the button to be enabled/disabled, the indices should be 1, 2, 3, 4</param>
        /// <param name="enabled">Whether the button is to be enabled or disabled</param>
        public void EnableButton(int buttonId, bool enabled)
        {
            // Ids are 1-based, so 0 or any value above the button count (4) throws.
            if (buttonId < 1 || buttonId > _buttons.Length)
            {
                throw new ArgumentOutOfRangeException("buttonId");
            }
            _buttons[buttonId - 1].Enabled = enabled;
        }
    }
    /// <summary>
    /// Provides data for the <see cref="SpiLogButtons.ButtonClicked"/> event.
    /// </summary>
    public class SpiLogButtonClickedEventArgs : EventArgs
    {
        /// <summary>
        /// The 1-based id of the clicked button, from 1 to 4.
        /// </summary>
        public int ButtonId { get; }

        public SpiLogButtonClickedEventArgs(int buttonId)
        {
            ButtonId = buttonId;
        }
    }
}
