using System.Windows.Controls;


namespace Solrato.Platform20.Control.Common.Components.Microplate
{
    /// <summary>
    /// Interaction logic for Microplate384View.xaml
    /// </summary>
    public partial class Microplate384View : UserControl
    {
        /// <summary>
        /// Create an instance of Microplate384View.
        /// </summary>
        public Microplate384View()
        {
            // The XAML declares no content, so this control renders nothing itself.
            InitializeComponent();
        }
    }
}
#pragma warning restore SA1601 // Partial elements should be documented
