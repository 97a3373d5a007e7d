/*
 * Translates kinetics dashboard element identifiers to display names using a fixed table. The
 * static DisplayName does the lookup, and the instance GetDisplayName forwards to it to satisfy
 * IDashboardDisplayNameProvider. Unknown identifiers throw ArgumentException rather than getting a
 * fallback name.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.GuiState;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public class DashboardDisplayNames : IDashboardDisplayNameProvider
    {
        /// <summary>
        /// Keys are the identifier constants from KineticsGuiStateModel, compared case-sensitively.
        /// If two constants shared a value, the initializer's Add would throw when the type is
        /// initialized.
        /// </summary>
        private static readonly Dictionary<string, string> DashboardIdentifierToDisplayNameMap =
            new Dictionary<string, string>
            {
                { KineticsGuiStateModel.ThumbnailsDashboardElementId, "Thumbnails" },
                { KineticsGuiStateModel.ResultTableDashboardElementId, "Result table" },
                { KineticsGuiStateModel.OnOffRateChartDashboardElementId, "On-off rate chart" },
                { KineticsGuiStateModel.KdChartDashboardElementId, "KD chart" },
                { KineticsGuiStateModel.ChartDashboardElementId, "Sensorgrams" },
                { KineticsGuiStateModel.TableDashboardElementId, "Fit details" },
                { KineticsGuiStateModel.ClassificationDashboardElementId, "Classification" }
            };

        /// <summary>
        /// Gets the display name of a dashboard.
        /// </summary>
        /// <param name="dashboardIdentifier"> A unique string to get the display name for the dashboard.</param>
        /// <returns> The display name of the dashboard.</returns>
        public static string DisplayName(string dashboardIdentifier)
        {
            // A null identifier makes TryGetValue throw ArgumentNullException before the
            // unknown-identifier case is reached.
            if (DashboardIdentifierToDisplayNameMap.TryGetValue(dashboardIdentifier, out var name))
            {
                return name;
            }
            throw new System.ArgumentException("Unhandled dashboard identifier.", nameof(dashboardIdentifier));
        }

        /// <summary>
        /// An instance wrapper so the static table can be used through the provider interface.
        /// </summary>
        public string GetDisplayName(string dashboardIdentifier)
        {
            return DisplayName(dashboardIdentifier);
        }
    }
}
