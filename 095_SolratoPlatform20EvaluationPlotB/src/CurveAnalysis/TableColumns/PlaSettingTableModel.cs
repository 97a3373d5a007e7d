/*
 * Maintains the column list for the PLA settings table and sorts settings rows by it. The
 * constructor and Update rebuild Columns from every PlaSettingsColumnType in enum value order,
 * dropping FitMessage when no row has a fit message. Sort, ColumnFrom and DefaultSortOrder use the
 * list from the latest rebuild.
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
    public class PlaSettingTableModel : CurveAnalysisTableModel
    {
        public PlaSettingTableModel(ColumnsEntity entity, bool anyFitMessage) : base(entity)
        {
            CreateColumns(anyFitMessage);
        }

        private void CreateColumns(bool anyFitMessage)
        {
            // A new list is made on each rebuild, so earlier references to Columns keep the
            // previous set.
            Columns = new List<ICurveAnalysisColumn>();

            foreach (PlaSettingsColumnType type in Enum.GetNames(typeof(PlaSettingsColumnType)).Select(PlaSettingTableColumn.FindColumnTypeFromName))
            {
                if (!anyFitMessage && type == PlaSettingsColumnType.FitMessage)
                {
                    continue;
                }

                Columns.Add(new PlaSettingTableColumn(type));
            }
        }

        public override void Update(bool anyFitMessage, bool anyConfidenceValues)
        {
            // The settings columns depend only on the fit-message flag, so anyConfidenceValues is
            // not passed on.
            CreateColumns(anyFitMessage);
        }

        public override void Sort(List<ICurveAnalysisPointSource> data)
        {
            SequentialDataGridSorter sorter = new SequentialDataGridSorter(o => o as PlaSettingTableColumn);
            // The sorter sees columns through a cast to PlaSettingTableColumn; the model's sort
            // order is applied to it before the in-place data.Sort.
            ApplyModelSortOrder(sorter);
            data.Sort(new Comparison<ICurveAnalysisPointSource>(sorter.Compare));
        }

        public override ICurveAnalysisColumn ColumnFrom(CurveSourceEntity entity)
        {
            PlaSettingsColumnEntity columnEntity = entity as PlaSettingsColumnEntity;
            if (columnEntity != null)
            {
                // Each column built here has a PlaSettingsColumnEntity, so the cast holds. Null
                // comes back for other entity types, or for FitMessage after it was left out.
                return Columns.FirstOrDefault(c => ((PlaSettingsColumnEntity)c.Entity).Type.Equals(columnEntity.Type));
            }

            return null;
        }

        public override IEnumerable<SortOrderEntity> DefaultSortOrder()
        {
            // The default sort is a single entry keyed on the DAL GroupName type, produced lazily
            // by the iterator.
            yield return new SortOrderEntity
                             {
                                 Source = new PlaSettingsColumnEntity
                                              {
                                                  Type = PlaSettingsColumnTypeDal.GroupName
                                              }
                             };
        }
    }
}
