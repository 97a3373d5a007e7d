/*
 * Holds the sensorgram table's column sets together with the curve selection and the marker
 * assignments it works with. General and sensorgram columns are fixed at construction. Inject and
 * report point columns are rebuilt from the curves passed to UpdateCurves. ColumnFrom searches
 * every set, plus the base class's formula columns, for the column whose source matches a stored
 * entity.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Factories;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Models;


namespace Solrato.Platform20.Evaluation.SensorgramBusiness.Models
{
    public class SensorgramTableModel : TableModelBase
    {
        public SelectableCurves TableSelection { get; }
        public CurveMarkerAssignmentModel MarkerAssignments { get; }
        public IReadOnlyCollection<CurveSourceColumnModel> GeneralColumns { get; }
        public IReadOnlyCollection<CurveSourceColumnModel> SensorgramColumns { get; }
        public IReadOnlyCollection<CurveSourceColumnModel> InjectColumns { get; private set; }
        public IReadOnlyCollection<CurveSourceColumnModel> AbsoluteReportPointColumns { get; private set; }
        public IReadOnlyCollection<CurveSourceColumnModel> RelativeReportPointColumns { get; private set; }
        public IReadOnlyCollection<CurveSourceColumnModel> SlopeReportPointColumns { get; private set; }

        public IEnumerable<ICurveModel> SelectedCurves => TableSelection.Selected;
        public SensorgramTableModel(ColumnsEntity entity, SelectableCurves tableSelection, CurveMarkerAssignmentModel markerAssignments,
            IReadOnlyCollection<CurveSourceColumnModel> generalColumns,
            IReadOnlyCollection<CurveSourceColumnModel> sensorgramColumns, ICurvePointSourceEntityMapper curvePointSourceEntityMapper,
            ColumnsFactory columnsFactory)
            : base(entity, curvePointSourceEntityMapper, columnsFactory)
        {
            TableSelection = tableSelection;
            MarkerAssignments = markerAssignments;
            GeneralColumns = generalColumns;
            SensorgramColumns = sensorgramColumns; CreateFormulaColumns(); //must fill the formula in the base class for other methods to execute sucessfully
        }
        public void ApplyDefaultSortOrder()
        {
            ApplyDefaultSortOrder(SensorgramModel.DefaultSortOrder().ToList());
        }
        public void UpdateCurves(IReadOnlyCollection<ICurveModel> curves)
        {
            // Both kinds of column set are replaced rather than merged, so columns for curves that
            // are no longer passed disappear.
            CreateInjectColumns(curves);
            CreateReportPointColumns(curves);
        }
        /// <summary>
        /// UpdateCurves must run before this, because the inject and report point sets are only
        /// assigned there and Concat needs non-null sequences.
        /// </summary>
        public override CurveSourceColumnModel ColumnFrom(CurveSourceEntity entity)
        {
            return GeneralColumns
                .Concat(SensorgramColumns)
                .Concat(InjectColumns)
                .Concat(AbsoluteReportPointColumns)
                .Concat(RelativeReportPointColumns)
                .Concat(SlopeReportPointColumns)
                .Concat(CurrentFormulaColumns)
                .FirstOrDefault(c => CurveSourceEntityComparer.SameSource(c.Entity, entity));
        }
        public CurveSourceColumnModel ColumnFromSource(ICurvePointSource source)
        {
            // Converts the point source to its entity form so it can be matched by the same source
            // comparison as ColumnFrom.
            return ColumnFrom(CurvePointSourceEntityMapper.EntityFromSource(source));
        }
        private void CreateInjectColumns(IReadOnlyCollection<ICurveModel> curves)
        {
            InjectColumns = InjectColumnsFactory.Create(curves);
        }
        private void CreateReportPointColumns(IEnumerable<ICurveModel> curves)
        {
            // A fresh factory per call means all three report point sets come from one Create run
            // and replace the previous sets together.
            var factory = new ReportPointColumnsFactory();
            factory.Create(curves);
            AbsoluteReportPointColumns = factory.AbsoluteReportPointColumns;
            RelativeReportPointColumns = factory.RelativeReportPointColumns;
            SlopeReportPointColumns = factory.SlopeReportPointColumns;
        }
    }
}
