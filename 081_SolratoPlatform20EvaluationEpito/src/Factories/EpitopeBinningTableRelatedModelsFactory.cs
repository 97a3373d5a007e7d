/*
 * Builds the epitope binning table model and fills it with the curves that currently pass the
 * filter. One new SelectableCurves instance is shared by the marker assignment model and the table
 * model, and all three are returned together so callers reach those same instances. Table columns
 * combine the stored column entities, general columns, and columns derived from curve point
 * sources.
 */
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Factories;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Factories
{
    public static class EpitopeBinningTableRelatedModelsFactory
    {
        /// <summary>
        /// The checker is consulted only for IsSingleChannel, read once here and fixed into the
        /// table settings at creation.
        /// </summary>
        public static TableRelatedModels CreateTableRelatedModels(ISingleRunAndChannelChecker singleRunAndChannelChecker,
                                                                  EpitopeBinningEntity epitopeBinningEntity,
                                                                  MarkerModel markerModel,
                                                                  EpitopeBinningCurvePointSourceFactory curvePointSourceFactory,
                                                                  CurveFilterModel filterModel,
                                                                  ICurvePointSourceEntityMapper curvePointSourceEntityMapper)
        {
            var tableCurves = new SelectableCurves();
            var tableMarkerAssignments = new CurveMarkerAssignmentModel(tableCurves, markerModel);
            var tableModel = CreateTableModel(epitopeBinningEntity,
                                              singleRunAndChannelChecker.IsSingleChannel,
                                              tableCurves,
                                              tableMarkerAssignments,
                                              curvePointSourceFactory,
                                              curvePointSourceEntityMapper);
            // ToList hands the table the curves passing the filter at this moment as a separate
            // list.
            tableModel.UpdateCurves(filterModel.FilteredCurves.ToList());

            return new TableRelatedModels(tableModel,
                                          tableCurves,
                                          tableMarkerAssignments);
        }

        /// <summary>
        /// The table is built from the stored column entities, general columns, and curve point
        /// source columns.
        /// </summary>
        private static EpitopeBinningTableModel CreateTableModel(
            EpitopeBinningEntity epitopeBinningEntity,
            bool isSingleChannel,
            SelectableCurves tableCurves,
            CurveMarkerAssignmentModel tableMarkerAssignments,
            EpitopeBinningCurvePointSourceFactory curvePointSourceFactory,
            ICurvePointSourceEntityMapper curvePointSourceEntityMapper)
        {
            var tableSettings = new EpitopeBinningTableSettings(isSingleChannel);
            // This one factory produces the curve point source columns below and is also handed to
            // the table model, along with the mapper it was built from.
            var columnsFactory = new ColumnsFactory(curvePointSourceEntityMapper);

            return new EpitopeBinningTableModel(epitopeBinningEntity.Columns,
                                                tableSettings,
                                                tableCurves,
                                                tableMarkerAssignments,
                                                GeneralColumnsFactory.Create(),
                                                columnsFactory.Create(curvePointSourceFactory.Create()),
                                                curvePointSourceEntityMapper,
                                                columnsFactory);
        }
    }
}
