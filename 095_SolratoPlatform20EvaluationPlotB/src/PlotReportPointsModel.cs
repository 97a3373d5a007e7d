/*
 * Keeps the distinct report point keys of the filtered curves and rebuilds that list only when its
 * contents or order change. It also picks a report point for an axis setting entity. The saved
 * point is used if it still exists; otherwise the first type name in a fixed priority list that
 * any point has decides; failing that, the point whose name sorts first is used. The constructor
 * fills the list, so ReportPoints is set before any lookup.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models
{
    public class PlotReportPointsModel
    {
        /// <summary>
        /// Earlier entries win. Each entry is compared with ReportPointType through Equals, so only
        /// an exact match counts.
        /// </summary>
        private static readonly string[] ReportPointTypesToUseInPriorityOrder =
        {
            "Enhancement level",
            "Enhancement baseline",
            "Analyte binding late",
            "Analyte binding early",
            "Analyte stability early",
            "Analyte stability late",
            "Analyte baseline",
            "SCK binding late",
            "SCK binding early",
            "SCK stability early",
            "SCK stability late",
            "SCK baseline",
            "A-B-A binding late",
            "A-B-A binding early",
            "A-B-A stability early",
            "A-B-A stability late",
            "A-B-A baseline",
            "Dual A binding late",
            "Dual A binding early",
            "Dual B binding late",
            "Dual B binding early",
            "Dual stability early",
            "Dual stability late",
            "Dual baseline",
            "General binding late",
            "General binding early",
            "General stability early",
            "General stability late",
            "General baseline",
            "Capture level",
            "Capture baseline",
            "Solvent level",
            "Solvent baseline",
            "Regeneration level",
            "Regeneration baseline"
        };

        private readonly CurveFilterModel _curveFilterModel;
        public ReadOnlyCollection<ReportPointDataModelKey> ReportPoints { get; private set; }

        public PlotReportPointsModel(CurveFilterModel curveFilterModel)
        {
            _curveFilterModel = curveFilterModel;
            // The list is filled at once so that FindReportPoint never reads a null ReportPoints.
            UpdateAvailableReportPoints();
        }

        /// <summary>
        /// Update the list of all available report points if curve filter was applied.
        /// </summary>
        /// <returns>Returns true, if report points were updated.</returns>
        public bool UpdateReportPoints()
        {
            if (!IsUpdateAvailableReportPointsNecessary())
            {
                return false;
            }

            UpdateAvailableReportPoints();
            return true;
        }

        /// <summary>
        /// Update the list with all existing report points of all filtered curves.
        /// </summary>
        private void UpdateAvailableReportPoints()
        {
            ReportPoints = ReportPointsFromFilteredCurves().AsReadOnly();
        }

        /// <summary>
        /// Gets all report points from the filtered curves.
        /// </summary>
        private List<ReportPointDataModelKey> ReportPointsFromFilteredCurves()
        {
            // Distinct keeps the first occurrence of each key in curve order and relies on the
            // key's equality.
            return _curveFilterModel.FilteredCurves.SelectMany(c => c.ReportPoints.Keys).Distinct().ToList();
        }

        /// <summary>
        ///  Returns true, if the list of report points should update.
        /// </summary>
        private bool IsUpdateAvailableReportPointsNecessary()
        {
            // Null only before the first fill.
            if (ReportPoints == null)
            {
                return true;
            }

            var reportPointsFromFilteredCurves = ReportPointsFromFilteredCurves();
            if (ReportPoints.Count != reportPointsFromFilteredCurves.Count)
            {
                return true;
            }

            // The comparison depends on order: [A, B] against [B, A] has equal counts but differs
            // at index 0, so it returns true and the list is rebuilt.
            var index = 0;
            foreach (var reportPointsFromFilteredCurve in reportPointsFromFilteredCurves)
            {
                if (!reportPointsFromFilteredCurve.Equals(ReportPoints[index]))
                {
                    return true;
                }

                index++;
            }

            return false;
        }

        /// <summary>
        /// Finds the appropriate report point for given settings.
        /// </summary>
        /// <returns>The found report point, or null if there is none.</returns>
        internal ReportPointDataModelKey FindReportPoint(AxisSettingEntity entity)
        {
            if (!ReportPoints.Any())
            {
                return null;
            }

            // A saved point is reused only if an equal key is among the current report points;
            // otherwise the choice falls to the priority search.
            if (entity.SelectedReportPoint != null)
            {
                var reportPoint = new ReportPointDataModelKey(entity.SelectedReportPoint);
                if (ReportPoints.Contains(reportPoint))
                {
                    return reportPoint;
                }
            }

            var preferredReportPoint = FindPrioritizedReportPoint(ReportPoints);
            if (preferredReportPoint != null)
            {
                // The chosen point is written back into the entity, so a later call finds it
                // through the saved point check above.
                entity.SelectedReportPoint = preferredReportPoint.Entity;
            }

            return preferredReportPoint;
        }

        public static ReportPointDataModelKey FindPrioritizedReportPoint(IReadOnlyCollection<ReportPointDataModelKey> reportPoints)
        {
            // Try to find the report points in the specified order.
            var priorityType = ReportPointTypesToUseInPriorityOrder.FirstOrDefault(type => reportPoints.Any(r => r.ReportPointType.Equals(type)));
            // If several points share the winning type, the last one in the collection is taken.
            // When no type matched, priorityType is null and this returns null, which moves on to
            // the name fallback.
            var foundReportPoint = reportPoints.LastOrDefault(r => r.ReportPointType.Equals(priorityType));
            if (foundReportPoint == null)
            {
                // Fallback: get the first report point sorted by name
                foundReportPoint = reportPoints.OrderBy(rp => rp.Name).FirstOrDefault();
            }

            return foundReportPoint;
        }
    }
}
