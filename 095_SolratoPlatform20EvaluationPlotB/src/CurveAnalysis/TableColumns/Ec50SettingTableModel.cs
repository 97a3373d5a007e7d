/*
 * Builds the column set for the EC50 settings table and sorts its rows by it. The constructor and
 * Update rebuild Columns from every Ec50SettingsColumnType, leaving out FitMessage when no row has
 * a fit message. Sort, ColumnFrom and DefaultSortOrder then work against whichever list was built
 * last.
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
    public class Ec50SettingTableModel : CurveAnalysisTableModel
    {
        public Ec50SettingTableModel(ColumnsEntity entity, bool anyFitMessage) : base(entity)
        {
            CreateColumns(anyFitMessage);
        }

        private void CreateColumns(bool anyFitMessage)
        {
            Columns = new List<ICurveAnalysisColumn>();

            // Names come from Enum.GetNames in underlying-value order, and FindColumnTypeFromName
            // parses each one back, so every enum member is visited and the SeriesName fallback is
            // not used.
            foreach (Ec50SettingsColumnType type in Enum.GetNames(typeof(Ec50SettingsColumnType)).Select(Ec50SettingTableColumn.FindColumnTypeFromName))
            {
                if (!anyFitMessage && type == Ec50SettingsColumnType.FitMessage)
                {
                    continue;
                }

                Columns.Add(new Ec50SettingTableColumn(type));
            }
        }

        public override void Update(bool anyFitMessage, bool anyConfidenceValues)
        {
            // Only anyFitMessage affects which settings columns are built; anyConfidenceValues has
            // no effect here.
            CreateColumns(anyFitMessage);
        }

        public override void Sort(List<ICurveAnalysisPointSource> data)
        {
            SequentialDataGridSorter sorter = new SequentialDataGridSorter(o => o as Ec50SettingTableColumn);
            // ApplyModelSortOrder runs on the sorter before the in-place data.Sort; the sorter's
            // lambda maps columns that are not Ec50SettingTableColumn to null.
            ApplyModelSortOrder(sorter);
            data.Sort(new Comparison<ICurveAnalysisPointSource>(sorter.Compare));
        }

        public override ICurveAnalysisColumn ColumnFrom(CurveSourceEntity entity)
        {
            Ec50SettingColumnEntity columnEntity = entity as Ec50SettingColumnEntity;
            if (columnEntity != null)
            {
                // Every column built here carries an Ec50SettingColumnEntity, so the cast holds.
                // The result is null when the matching column, such as FitMessage, was left out of
                // the last rebuild.
                return Columns.FirstOrDefault(c => ((Ec50SettingColumnEntity)c.Entity).Type.Equals(columnEntity.Type));
            }

            return null;
        }

        public override IEnumerable<SortOrderEntity> DefaultSortOrder()
        {
            // The default sort is a single entry keyed on the DAL GroupName type, produced lazily
            // each time the sequence is enumerated.
            yield return new SortOrderEntity
                             {
                                 Source = new Ec50SettingColumnEntity
                                              {
                                                  Type = Ec50SettingsColumnTypeDal.GroupName
                                              }
                             };
        }
    }
}
