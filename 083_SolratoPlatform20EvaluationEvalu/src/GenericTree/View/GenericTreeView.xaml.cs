/*
 * Code-behind for the tree view; its constructor only loads the matching XAML.
 */
using System.Windows.Controls;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.GenericTree.View
{
    public partial class GenericTreeView : UserControl
    {
        public GenericTreeView()
        {
            InitializeComponent();
        }
    }
}
