using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table.Behaviors
{
    /// <summary>
    /// Attaches a row toggle behavior to every row the grid loads, so each row handles its own
    /// clicks.
    /// </summary>
    public class ToggleRowSelectionDataGridBehavior : Behavior<DataGrid>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.LoadingRow += OnRowLoad;
        }

        /// <summary>
        /// LoadingRow fires again when a row container is reused, so a row that already has a
        /// behavior instance is skipped.
        /// </summary>
        private void OnRowLoad(object sender, DataGridRowEventArgs e)
        {
            var behaviors = Interaction.GetBehaviors(e.Row);
            if (behaviors.OfType<ToggleRowSelectionBehavior>().Any())
                return;
            var trsBehavior = new ToggleRowSelectionBehavior();
            behaviors.Add(trsBehavior);
        }
    }
}
