/*
 * The view's content comes from XAML; the code only constructs the control.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;


namespace Solrato.Platform20.Control.ToolDriverPresentation.Views
{
    /// <summary>
    /// Interaction logic for TextPageView.xaml
    /// </summary>
    public partial class TextPageView : UserControl
    {
        public TextPageView()
        {
            // Builds the declared element tree.
            InitializeComponent();
        }
    }
}
