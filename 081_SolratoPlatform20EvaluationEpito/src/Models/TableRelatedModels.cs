/*
 * Groups the binning table model with its selectable curves and curve marker assignments so the
 * three can be passed around as a single object.
 */
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models
{
    public class TableRelatedModels
    {
        public EpitopeBinningTableModel Table { get; }

        public SelectableCurves Curves { get; }

        public CurveMarkerAssignmentModel MarkerAssignments { get; }

        /// <summary>
        /// Stores the three references as given, with no null checks.
        /// </summary>
        public TableRelatedModels(EpitopeBinningTableModel table, SelectableCurves curves, CurveMarkerAssignmentModel markerAssignments)
        {
            Table = table;
            Curves = curves;
            MarkerAssignments = markerAssignments;
        }
    }
}
