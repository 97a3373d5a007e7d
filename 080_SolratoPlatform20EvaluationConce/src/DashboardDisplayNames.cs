/*
 * Maps the dashboard element identifiers defined on the concentration GUI state model to their
 * shown titles: Thumbnails, Plots, Sensorgrams, Parameters and Table. A static lookup serves
 * callers that have no instance, such as a view model base constructor call. The instance method
 * meets the display name provider interface by delegating to that lookup.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.GuiState;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels
{
    public class DashboardDisplayNames : IDashboardDisplayNameProvider
    {
        /// <summary>
        /// A duplicate identifier constant would make this initializer throw when the class is
        /// first used.
        /// </summary>
        private static readonly Dictionary<string, string> DashboardIdentifierToDisplayNameMap =
            new Dictionary<string, string>
            {
                {
                    ConcentrationGuiStateModel.ThumbnailsDashboardElementId,
                    "Thumbnails"
                },
                {
                    ConcentrationGuiStateModel.PlotsDashboardElementId,
                    "Plots"
                },
                {
                    ConcentrationGuiStateModel.SensorgramChartDashboardElementId,
                    "Sensorgrams"
                },
                {
                    ConcentrationGuiStateModel.ParametersTableDashboardElementId,
                    "Parameters"
                },
                {
                    ConcentrationGuiStateModel.TableDashboardElementId,
                    "Table"
                }
            };

        public static string DisplayName(string dashboardIdentifier)
        {
            string result;
            // Unknown identifiers throw ArgumentException rather than falling back. A null
            // identifier makes TryGetValue throw ArgumentNullException.
            if (DashboardIdentifierToDisplayNameMap.TryGetValue(dashboardIdentifier, out result))
                return result;
            throw new ArgumentException("Unhandled dashboard identifier.", nameof(dashboardIdentifier));
        }

        public string GetDisplayName(string dashboardIdentifier)
        {
            return DisplayName(dashboardIdentifier);
        }
    }
}
