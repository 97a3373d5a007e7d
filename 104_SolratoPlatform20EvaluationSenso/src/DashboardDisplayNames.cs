/*
 * Maps the three sensorgram dashboard element identifiers to fixed English display names. The
 * mapping is available through a static method and through the IDashboardDisplayNameProvider
 * instance method, which simply delegates to it.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models.GuiState;
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels
{
    public class DashboardDisplayNames : IDashboardDisplayNameProvider
    {
        private static readonly Dictionary<string, string> DashboardIdentifierToDisplayNameMap = new Dictionary<string, string>(){
            {SensorgramGuiStateModel.ThumbnailsDashboardElementId, "Thumbnails"},
            {SensorgramGuiStateModel.ChartDashboardElementId, "Sensorgrams"},
            {SensorgramGuiStateModel.TableDashboardElementId, "Table"},
        };

        public static string DisplayName(string dashboardIdentifier)
        {
            // An identifier outside the map throws ArgumentException instead of getting a fallback
            // name. A null identifier makes Dictionary.TryGetValue throw ArgumentNullException.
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
