/*
 * Code-behind for a WPF user control; its constructor only loads the control's XAML-defined
 * content through InitializeComponent.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings
{
    /// <summary>
    /// Interaction logic for ChartCaptionView.xaml
    /// </summary>
    public partial class ChartCaptionView : UserControl
    {
        public ChartCaptionView()
        {
            InitializeComponent();
        }
    }
}
