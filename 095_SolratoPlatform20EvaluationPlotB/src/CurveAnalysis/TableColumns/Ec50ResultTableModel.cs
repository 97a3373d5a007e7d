/*
 * Builds the column set for the EC50 results table and sorts its rows by it. The constructor and
 * Update both rebuild Columns from every Ec50ResultsColumnType. The fit-message column is left out
 * when no row has a fit message, and both confidence-interval columns are left out when no row has
 * confidence values. Sort, ColumnFrom and DefaultSortOrder all work on the list from the latest
 * rebuild, so a column dropped by a rebuild can no longer be found or sorted on.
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
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurveAnalysis;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.TableColumns;


namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.TableColumns
{
    public class Ec50ResultTableModel : CurveAnalysisTableModel
    {
        public Ec50ResultTableModel(ColumnsEntity entity, bool anyFitMessage, bool anyConfidenceValues) : base(entity)
        {
            CreateResultColumns(anyFitMessage, anyConfidenceValues);
        }

        private void CreateResultColumns(bool anyFitMessage, bool anyConfidenceValues)
        {
            // A new list is assigned on every rebuild, so anyone holding the old Columns reference
            // keeps the old set.
            Columns = new List<ICurveAnalysisColumn>();

            // Enum.GetNames returns names in order of their underlying values, so column order
            // follows the enum's values; each name is turned back into a value by
            // Ec50ResultTableColumn.FindColumnTypeFromName.
            foreach (Ec50ResultsColumnType type in Enum.GetNames(typeof(Ec50ResultsColumnType)).Select(Ec50ResultTableColumn.FindColumnTypeFromName))
            {
                if (!anyFitMessage && type == Ec50ResultsColumnType.FitMessage)
                {
                    continue;
                }

                if (!anyConfidenceValues && (type == Ec50ResultsColumnType.ConfidenceIntervalLow || type == Ec50ResultsColumnType.ConfidenceIntervalHigh))
                {
                    continue;
                }

                Columns.Add(new Ec50ResultTableColumn(type));
            }
        }

        public override void Update(bool anyFitMessage, bool anyConfidenceValues)
        {
            CreateResultColumns(anyFitMessage, anyConfidenceValues);
        }

        public override void Sort(List<ICurveAnalysisPointSource> data)
        {
            SequentialDataGridSorter sorter = new SequentialDataGridSorter(o => o as Ec50ResultTableColumn);
            // The sorter's lambda casts each column to Ec50ResultTableColumn, which yields null
            // for any other column type; ApplyModelSortOrder runs on the sorter before data.Sort
            // sorts the list in place.
            ApplyModelSortOrder(sorter);
            data.Sort(new Comparison<ICurveAnalysisPointSource>(sorter.Compare));
        }

        public override ICurveAnalysisColumn ColumnFrom(CurveSourceEntity entity)
        {
            Ec50ResultColumnEntity resColumn = entity as Ec50ResultColumnEntity;
            if (resColumn != null)
            {
                // Matches on the entity's Type and returns null when that column is not in the
                // current list, for example a confidence-interval column after a rebuild with
                // anyConfidenceValues false.
                return Columns.FirstOrDefault(c => ((Ec50ResultColumnEntity)c.Entity).Type.Equals(resColumn.Type));
            }

            return null;
        }

        public override IEnumerable<SortOrderEntity> DefaultSortOrder()
        {
            yield return new SortOrderEntity
                             {
                                 Source = new Ec50ResultColumnEntity
                                              {
                                                  Type = Ec50ResultsColumnTypeDal.GroupName
                                              }
                             };
        }
    }
}
