/*
 * Builds the context menu for a chart as a list of menu item view models, given the clipboard
 * actions that the chart offers.
 */
using System.Collections.Generic;
using System.Windows;
using Solrato.Platform20.Common.Resources.Behaviors;
using Solrato.Platform20.Common.Resources.Components.MenuItemViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart
{
    public interface  IChartMenuCreator
    {
        List<IMenuItemViewModel> CreateContextMenu(ClipboardActions chartClipboard);
    }
}
