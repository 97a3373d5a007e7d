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
        /// LoadingRow fires again when a row container is reused, so a row may receive more than
        /// one behavior instance.
        /// </summary>
        private void OnRowLoad(object sender, DataGridRowEventArgs e)
        {
            var trsBehavior = new ToggleRowSelectionBehavior();
            Interaction.GetBehaviors(e.Row).Add(trsBehavior);
        }
    }
}
