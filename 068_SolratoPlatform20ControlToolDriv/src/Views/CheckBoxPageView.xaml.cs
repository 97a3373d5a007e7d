/*
 * A WPF user control with no logic beyond loading the content its XAML defines.
 */
using Solrato.Platform20.Common.Logging;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Solrato.Platform20.Control.ToolDriverPresentation.Views
{
    /// <summary>
    /// Interaction logic for CheckBoxPageView.xaml
    /// </summary>
    public partial class CheckBoxPageView : UserControl
    {
        public CheckBoxPageView()
        {
            // Must run before anything reads the control's elements, since it creates them.
            InitializeComponent();
        }
    }
}
