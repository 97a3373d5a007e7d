/*
 * Holds the epitope binning results table. Its general and epitope binning columns are fixed at
 * construction. Its inject and report point columns are rebuilt from the curves on every
 * UpdateCurves call, and the formula columns come from the base. The selection object keeps both
 * the table's curve values and the curves chosen in it. UpdateCurves must run before AllColumns or
 * ColumnFrom is used, because the inject and report point lists stay null until then and Concat
 * rejects a null sequence.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Table.CurvePointSources;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Factories;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Table
{
    public class EpitopeBinningTableModel : TableModelBase
    {
        /// <summary>
        /// Only IsSingleChannel is read, and only to choose the default sort order.
        /// </summary>
        private readonly IEpitopeBinningTableSettings _tableSettings;

        public EpitopeBinningTableModel(
            ColumnsEntity entity,
            IEpitopeBinningTableSettings tableSettings,
            SelectableCurves tableSelection,
            CurveMarkerAssignmentModel markerAssignments,
            IReadOnlyCollection<CurveSourceColumnModel> generalColumns,
            IReadOnlyCollection<CurveSourceColumnModel> epitopeBinningColumns,
            ICurvePointSourceEntityMapper curvePointSourceEntityMapper, 
            ColumnsFactory columnsFactory
        )
            : base(entity, curvePointSourceEntityMapper, columnsFactory)
        {
            _tableSettings = tableSettings;
            TableSelection = tableSelection;
            MarkerAssignments = markerAssignments;
            GeneralColumns = generalColumns;
            EpitopeBinningColumns = epitopeBinningColumns;
            // Formula columns are first built here, and they are rebuilt at the end of each
            // UpdateCurves.
            CreateFormulaColumns();
        }

        private SelectableCurves TableSelection { get; }

        public CurveMarkerAssignmentModel MarkerAssignments { get; }
        public IReadOnlyCollection<CurveSourceColumnModel> GeneralColumns { get; }
        public IReadOnlyCollection<CurveSourceColumnModel> EpitopeBinningColumns { get; }

        public IReadOnlyCollection<CurveSourceColumnModel> InjectColumns { get; private set; }
        public IReadOnlyCollection<CurveSourceColumnModel> AbsoluteReportPointColumns { get; private set; }
        public IReadOnlyCollection<CurveSourceColumnModel> RelativeReportPointColumns { get; private set; }
        public IReadOnlyCollection<CurveSourceColumnModel> SlopeReportPointColumns { get; private set; }

        /// <summary>
        /// The concatenation order sets both the display order and which column wins a lookup in
        /// ColumnFrom.
        /// </summary>
        public IEnumerable<CurveSourceColumnModel> AllColumns =>
            GeneralColumns.Concat(EpitopeBinningColumns)
                .Concat(InjectColumns)
                .Concat(AbsoluteReportPointColumns)
                .Concat(RelativeReportPointColumns)
                .Concat(SlopeReportPointColumns)
                .Concat(CurrentFormulaColumns);

        public IEnumerable<ICurveModel> SelectedCurves => TableSelection.Selected;

        public void ApplyDefaultSortOrder()
        {
            // The flag is the negation of IsSingleChannel, so a multi-channel table sorts by
            // Channel second and FlowCell last. ToList materializes the lazy sequence before it is
            // handed to the base overload.
            var order = EpitopeBinningTableEntityCreator.DefaultSortOrder(!_tableSettings.IsSingleChannel).ToList();
            ApplyDefaultSortOrder(order);
        }
        public void UpdateCurves(IReadOnlyCollection<ICurveModel> curves)
        {
            // Curves are stored in the selection before the curve-dependent columns are replaced.
            // Formula columns are rebuilt last, after the inject and report point lists have
            // changed.
            TableSelection.SetValues(curves);

            CreateInjectColumns(curves);
            CreateReportPointColumns(curves);
            CreateFormulaColumns();
        }

        public void SelectionFromTable(
            IEnumerable<ICurveModel> selectedCurves
        ) => TableSelection.SetSelected(selectedCurves);

         /// <summary>
         /// Returns the first column whose entity has the same source, searching in AllColumns
         /// order, or null when none matches.
         /// </summary>
         public override CurveSourceColumnModel ColumnFrom(
            CurveSourceEntity entity
        )
            => AllColumns.FirstOrDefault(
                c => CurveSourceEntityComparer.SameSource(c.Entity, entity));

        private void CreateInjectColumns(
            IReadOnlyCollection<ICurveModel> curves
        ) => InjectColumns = InjectColumnsFactory.Create(curves);

        private void CreateReportPointColumns(
            IEnumerable<ICurveModel> curves)
        {
            // A new factory is made for each call. Its three lists are read only after Create has
            // filled them.
            var reportPointColumnsFactory = new ReportPointColumnsFactory();
            reportPointColumnsFactory.Create(curves);
            AbsoluteReportPointColumns = reportPointColumnsFactory.AbsoluteReportPointColumns;
            RelativeReportPointColumns = reportPointColumnsFactory.RelativeReportPointColumns;
            SlopeReportPointColumns = reportPointColumnsFactory.SlopeReportPointColumns;
        }
    }
}
