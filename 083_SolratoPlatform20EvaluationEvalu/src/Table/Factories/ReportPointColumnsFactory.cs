/*
 * Builds three parallel column lists from the distinct report point keys found across a set of
 * curves: absolute response, relative response and slope. Unlike the static factories, it keeps
 * its results in properties. Those properties stay null until Create runs, and each call to Create
 * replaces all three. Each column links a ReportPointSourceEntity, the matching source and column
 * group, and the report point's injection.
 */
using System.Collections.ObjectModel;
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table.Factories
{
    public class ReportPointColumnsFactory
    {
        /// <summary>
        /// Null until Create has been called at least once.
        /// </summary>
        public ReadOnlyCollection<CurveSourceColumnModel> AbsoluteReportPointColumns { get; private set; }
        public ReadOnlyCollection<CurveSourceColumnModel> RelativeReportPointColumns { get; private set; }
        public ReadOnlyCollection<CurveSourceColumnModel> SlopeReportPointColumns { get; private set; }

        public void Create(IEnumerable<ICurveModel> curves)
        {
            // Keys are deduplicated across curves. If two curves share key A and one also has key
            // B, the list is [A, B], and each of the three properties gets two columns in that
            // order.
            var reportPoints = curves.SelectMany(c => c.ReportPoints.Keys).Distinct().ToList();
            // ToList runs the projection now, so the properties hold fixed snapshots rather than
            // lazy queries over the curves.
            AbsoluteReportPointColumns = reportPoints.Select(rp => ReportPointColumn(rp, ResponseType.AbsoluteResponse)).ToList().AsReadOnly();
            RelativeReportPointColumns = reportPoints.Select(rp => ReportPointColumn(rp, ResponseType.RelativeResponse)).ToList().AsReadOnly();
            SlopeReportPointColumns = reportPoints.Select(rp => ReportPointColumn(rp, ResponseType.Slope)).ToList().AsReadOnly();
        }

        private static CurveSourceColumnModel ReportPointColumn(ReportPointDataModelKey reportPoint, ResponseType responseType)
        {
            var entity = new ReportPointSourceEntity
            {
                ReportPointKey = reportPoint.Entity,
                ResponseType = EnumConverter.MapByNameFast<ResponseTypeDal>(responseType)
            };

            ReportPointSource source;
            ColumnGroupType group;
            // The response type picks both the source class and the column group. Any value other
            // than the three handled ones throws ArgumentOutOfRangeException, so adding a new
            // ResponseType member requires a new case here.
            switch (responseType)
            {
                case ResponseType.RelativeResponse:
                    source = new RelativeReportPointSource(reportPoint);
                    group = ColumnGroupType.RelativeResponse;
                    break;
                case ResponseType.AbsoluteResponse:
                    source = new AbsoluteReportPointSource(reportPoint);
                    group = ColumnGroupType.AbsoluteResponse;
                    break;
                case ResponseType.Slope:
                    source = new SlopeReportPointSource(reportPoint);
                    group = ColumnGroupType.Slope;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(responseType), responseType, null);
            }
            
            // The column takes its injection from the report point key, so report point columns
            // are tied to the injection that produced them.
            return new CurveSourceColumnModel(entity, group, reportPoint.InjectionTypeAndIndexModel, source);
        }
    }
}
