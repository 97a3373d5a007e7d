/*
 * Keeps the column list for the PLA results table and sorts result rows by it. Columns are rebuilt
 * in the constructor and in Update from every PlaResultsColumnType. FitMessage is skipped unless
 * some row has a fit message, and both confidence-interval bounds are skipped unless some row has
 * confidence values. Sort, ColumnFrom and DefaultSortOrder read that current list, so their
 * outcome depends on the flags given to the last rebuild.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Comparer;
using Solrato.Platform20.Common.Resources.DataGridSorting;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.EC50;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.PLA;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurveAnalysis;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.TableColumns;


namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.TableColumns
{
    public class PlaResultTableModel : CurveAnalysisTableModel
    {
        public PlaResultTableModel(ColumnsEntity entity, bool anyFitMessage, bool anyConfidenceValues) : base(entity)
        {
            CreateResultColumns(anyFitMessage, anyConfidenceValues);
        }

        private void CreateResultColumns(bool anyFitMessage, bool anyConfidenceValues)
        {
            // The list is replaced rather than cleared, so a holder of the previous Columns
            // reference still sees the old columns.
            Columns = new List<ICurveAnalysisColumn>();

            foreach (PlaResultsColumnType type in Enum.GetNames(typeof(PlaResultsColumnType)).Select(PlaResultTableColumn.FindColumnTypeFromName))
            {
                if (!anyFitMessage && type == PlaResultsColumnType.FitMessage)
                {
                    continue;
                }

                // Example: with anyFitMessage true and anyConfidenceValues false, the loop keeps
                // FitMessage but drops ConfidenceIntervalLow and ConfidenceIntervalHigh; the
                // remaining types stay in enum value order.
                if (!anyConfidenceValues && (type == PlaResultsColumnType.ConfidenceIntervalLow || type == PlaResultsColumnType.ConfidenceIntervalHigh))
                {
                    continue;
                }

                Columns.Add(new PlaResultTableColumn(type));
            }
        }

        public override void Update(bool anyFitMessage, bool anyConfidenceValues)
        {
            CreateResultColumns(anyFitMessage, anyConfidenceValues);
        }

        public override void Sort(List<ICurveAnalysisPointSource> data)
        {
            SequentialDataGridSorter sorter = new SequentialDataGridSorter(o => o as PlaResultTableColumn);
            // The model's sort order is applied to the sorter before data.Sort, which reorders the
            // caller's list in place through the sorter's Compare.
            ApplyModelSortOrder(sorter);
            data.Sort(new Comparison<ICurveAnalysisPointSource>(sorter.Compare));
        }

        public override ICurveAnalysisColumn ColumnFrom(CurveSourceEntity entity)
        {
            PlaResultColumnEntity resColumn = entity as PlaResultColumnEntity;
            if (resColumn != null)
            {
                // Returns null for entities of any other type and for a column type missing from
                // the current list.
                return Columns.FirstOrDefault(c => ((PlaResultColumnEntity)c.Entity).Type.Equals(resColumn.Type));
            }

            return null;
        }

        public override IEnumerable<SortOrderEntity> DefaultSortOrder()
        {
            // The default sort is a single key on the DAL GroupName type; the iterator builds a
            // new entry on each enumeration.
            yield return new SortOrderEntity
                             {
                                 Source = new PlaResultColumnEntity
                                              {
                                                  Type = PlaResultsColumnTypeDal.GroupName
                                              }
                             };
        }
    }
}
