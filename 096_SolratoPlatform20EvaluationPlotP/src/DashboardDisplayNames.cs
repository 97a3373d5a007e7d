/*
 * Maps the fixed dashboard element identifiers from PlotGuiStateModel to English display names. It
 * gives the same lookup through a static method and through the provider interface.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.GuiState;


namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
    public class DashboardDisplayNames : IDashboardDisplayNameProvider
    {
        private static readonly Dictionary<string, string> DashboardIdentifierToDisplayNameMap = new Dictionary<string, string>
        {
            { PlotGuiStateModel.ThumbnailsDashboardElementId, "Thumbnails" },
            { PlotGuiStateModel.PlotChartDashboardElementId, "Plot" },
            { PlotGuiStateModel.SensorgramChartDashboardElementId, "Sensorgrams" },
            { PlotGuiStateModel.TableDashboardElementId, "Table" },
            { PlotGuiStateModel.ClassificationDashboardElementId, "Classification" }
        };

        public static string DisplayName(string dashboardIdentifier)
        {
            string result;
            // An identifier missing from the map throws an ArgumentException naming the parameter.
            // A null identifier makes the dictionary lookup throw ArgumentNullException before
            // that.
            if (DashboardIdentifierToDisplayNameMap.TryGetValue(dashboardIdentifier, out result))
            {
                return result;
            }

            throw new ArgumentException("Unhandled dashboard identifier.", nameof(dashboardIdentifier));
        }

        /// <summary>
        /// Delegates to the static lookup, so code that uses the interface gets the same names and
        /// the same exceptions.
        /// </summary>
        public string GetDisplayName(string dashboardIdentifier)
        {
            return DisplayName(dashboardIdentifier);
        }
    }
}
