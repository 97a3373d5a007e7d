/*
 * Builds the blank subtraction table from sample and control report points and keeps it in step
 * with a stored table entity. The constructor creates one row for each pairing of flow channel and
 * flow cell that has sample points. Each row reuses a stored row entity that matches the channel
 * and the mapped flow cell, or a new default entity when none matches. ReadFromEntity and
 * WriteToEntity then copy the selected index and each row's values between the models and the
 * entity. WriteToEntity also rebuilds the entity's row list from the current rows.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment;
using Enums = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.BlankSubtraction
{
    public class BlankSubtractionTableModel
    {
        public List<BlankSubtractionTableRowModel> Items { get; } = new List<BlankSubtractionTableRowModel>();

        private BlankSubtractionTableEntity Entity { get; }

        /// <summary>
        /// The backing field starts at 0, so an empty table reports index 0 while SelectedRow
        /// returns null.
        /// </summary>
        private int _selectedRowIndex;
        public int SelectedRowIndex
        {
            get => _selectedRowIndex;
            set
            {
                // Out-of-range values are ignored rather than clamped, so the previous index
                // stays; with no rows every assignment is dropped.
                if (value < 0 || value >= Items.Count)
                {
                    return;
                }
                _selectedRowIndex = value;
            }
        }

        /// <summary>
        /// The entity must be non-null, and its Rows list must be non-null whenever any sample
        /// point exists, since row lookup reads Entity.Rows.
        /// </summary>
        public BlankSubtractionTableModel(BlankSubtractionTableEntity entity, List<ReportPointModel> sampleReportPoints, List<ReportPointModel> controlReportPoints)
        {
            Entity = entity;
            CreateTableRows(sampleReportPoints, controlReportPoints);
        }

        private void CreateTableRows(IReadOnlyCollection<ReportPointModel> sampleReportPointModels, IReadOnlyCollection<ReportPointModel> controlReportPointModels)
        {
            CreateNewTableRows(sampleReportPointModels, controlReportPointModels);
        }

        private void CreateNewTableRows(IReadOnlyCollection<ReportPointModel> sampleReportPointModels, IReadOnlyCollection<ReportPointModel> controlReportPointModels)
        {
            // Channels come only from sample points, in ascending order and without repeats. For
            // example, sample channels 2, 1, 2 give rows for channel 1 first, then channel 2, and
            // each channel is tried with every FlowCellType value in enum order. Control points
            // for a pairing that has no sample points never produce a row.
            foreach (short channel in sampleReportPointModels.Select(s => s.FlowChannel).Distinct().OrderBy(s => s))
            {
                foreach (FlowCellType flowCell in Enum.GetValues(typeof(FlowCellType)))
                {
                    List<ReportPointModel> rowSampleReportPoints = GetReportPointsForRow(channel, flowCell, sampleReportPointModels).ToList();
                    if (!rowSampleReportPoints.Any())
                    {
                        continue;
                    }

                    List<ReportPointModel> rowControlReportPoints = GetReportPointsForRow(channel, flowCell, controlReportPointModels).ToList();
                    // Stored rows are matched by channel and by the flow cell mapped by name to
                    // the DAL enum; if several stored rows match, the first one wins.
                    BlankSubtractionTableRowEntity rowEntity = Entity.Rows.FirstOrDefault(r => r.Channel == channel && r.FlowCell == EnumConverter.MapByName<Enums.FlowCellTypeDal>(flowCell));

                    var createNew = false;
                    if (rowEntity == null)
                    {
                        rowEntity = BlankSubtractionTableRowModel.CreateDefaultEntity(channel, flowCell);
                        // createNew tells the row model to fill the new default entity from the
                        // row's own data.
                        createNew = true;
                    }

                    BlankSubtractionTableRowModel rowModel = CreateBlankSubtractionTableRowModel(rowEntity, channel, flowCell, rowSampleReportPoints, rowControlReportPoints, createNew);
                    Items.Add(rowModel);
                }
            }
        }

        private static BlankSubtractionTableRowModel CreateBlankSubtractionTableRowModel(BlankSubtractionTableRowEntity entity, short flowChannel, FlowCellType flowCell, IReadOnlyCollection<ReportPointModel> rowSampleReportPoints, IReadOnlyCollection<ReportPointModel> rowControlReportPoints, bool createNew)
        {
            return new BlankSubtractionTableRowModel(entity, flowChannel, flowCell, rowSampleReportPoints, rowControlReportPoints, createNew);
        }

        private static IEnumerable<ReportPointModel> GetReportPointsForRow(short iFlowChannel, FlowCellType iFlowCell, IEnumerable<ReportPointModel> reportPointModels)
        {
            // Distinct removes repeats under ReportPointModel's equality, and ToList evaluates the
            // filter once so callers can enumerate it repeatedly.
            return reportPointModels.Where(reportPoint => reportPoint.FlowChannel == iFlowChannel && reportPoint.FlowCell == iFlowCell).Distinct().ToList();
        }

        public BlankSubtractionTableRowModel SelectedRow
        {
            get
            {
                if (Items.Count <= SelectedRowIndex || SelectedRowIndex < 0)
                {
                    return null;
                }

                return Items[SelectedRowIndex];
            }
        }

        public void WriteToEntity()
        {
            Entity.SelectedRow = SelectedRowIndex;

            // Clearing first drops stored rows for pairings that no longer have sample points, so
            // the entity ends with exactly one row for each item, in Items order.
            Entity.Rows.Clear();
            foreach (BlankSubtractionTableRowModel item in Items)
            {
                item.WriteToEntity();
                Entity.Rows.Add(item.Entity);
            }
        }

        public void ReadFromEntity()
        {
            // The setter ignores an out-of-range stored index, so the current selection is kept.
            SelectedRowIndex = Entity.SelectedRow;
            foreach (BlankSubtractionTableRowModel item in Items)
            {
                item.ReadFromEntity();
            }
        }

        public static BlankSubtractionTableEntity CreateDefaultEntity()
        {
            return new BlankSubtractionTableEntity
            {
                SelectedRow = 0,
                Rows = new List<BlankSubtractionTableRowEntity>()
            };
        }

        public void ResetEntityToDefaultValues()
        {
            ResetEntityToDefaultValues(Entity);
        }

        /// <summary>
        /// Only the entity is reset; Items and SelectedRowIndex stay unchanged until ReadFromEntity
        /// is called.
        /// </summary>
        public static void ResetEntityToDefaultValues(BlankSubtractionTableEntity entity)
        {
            entity.SelectedRow = 0;
            entity.Rows = new List<BlankSubtractionTableRowEntity>();
        }
    }
}
