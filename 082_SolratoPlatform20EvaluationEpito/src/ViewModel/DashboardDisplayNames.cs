/*
 * Maps the five epitope binning dashboard element identifiers to the names shown to users. The
 * same lookup is exposed statically and through the provider interface. An identifier outside the
 * map raises ArgumentException instead of falling back to a default name.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.GuiState;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel
{
    public class DashboardDisplayNames : IDashboardDisplayNameProvider
    {
        private static readonly Dictionary<string, string> DashboardIdentifierToDisplayNameMap = new Dictionary<string, string>
        {
            {EpitopeBinningGuiStateModel.ThumbnailsDashboardElementId, "Thumbnails"},
            {EpitopeBinningGuiStateModel.SensorgramChartDashboardElementId, "Sensorgrams"},
            {EpitopeBinningGuiStateModel.HeatMapDashboardElementId, "Heat map"},
            {EpitopeBinningGuiStateModel.BinChartDashboardElementId, "Bin chart"},
            {EpitopeBinningGuiStateModel.TableDashboardElementId, "Table"},
        };

        /// <summary>
        /// Dictionary lookup is ordinal and case-sensitive, and a null identifier makes TryGetValue
        /// throw ArgumentNullException.
        /// </summary>
        public static string DisplayName(string dashboardIdentifier)
        {
            if (DashboardIdentifierToDisplayNameMap.TryGetValue(dashboardIdentifier, out var displayName))
            {
                return displayName;
            }

            throw new ArgumentException("Unhandled dashboard identifier.", nameof(dashboardIdentifier));
        }

        public string GetDisplayName(string dashboardIdentifier)
        {
            return DisplayName(dashboardIdentifier);
        }
    }
}
