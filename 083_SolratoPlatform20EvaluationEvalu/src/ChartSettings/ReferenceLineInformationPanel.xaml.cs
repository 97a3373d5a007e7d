/*
 * Code-behind for a user control whose constructor only loads its XAML content through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings
{
    /// <summary>
    /// Interaction logic for ReferenceLineInformationPanel.xaml
    /// </summary>
    public partial class ReferenceLineInformationPanel : UserControl
    {
        public ReferenceLineInformationPanel()
        {
            InitializeComponent();
        }
    }
}
