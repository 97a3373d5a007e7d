/*
 * Builds the editable rows of an adjustment-for-control table and keeps them in step with a stored
 * table entity. The constructor groups sample report points by flow channel and flow cell type.
 * For each pair that has samples, it joins them with the matching control report points and with
 * an existing or default row entity to make one row model. ReadFromEntity pushes stored values
 * into the rows. WriteToEntity rebuilds the entity's row list from the row models, so the entity
 * ends up holding only rows for pairs that have samples.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.AdjustmentForControl
{
    //Specialized TableModel for the AdjustmentForControl table-fitting.
    //One Model per Table contains one Model per TableRow and Handles Reading/Writing to Entity.
    public class AdjustmentForControlTableModel
    {
        private int _selectedRowIndex;

        /// <summary>
        /// The table entity given at construction; rows are looked up in it, and WriteToEntity
        /// replaces the contents of its Rows list.
        /// </summary>
        public AdjustmentForControlTableEntity Entity { get; }
        public int SelectedRowIndex { get => _selectedRowIndex;
            set
            {
                if (0 < value || value < Items.Count)
                {
                    _selectedRowIndex = value;
                }
            }
        }

        //constructor for normal instantiation with existing entity.
        public AdjustmentForControlTableModel(
            AdjustmentForControlTableEntity entity,
            IReadOnlyCollection<ReportPointModel> sampleReportPointModels,
            IReadOnlyCollection<ReportPointModel> controlReportPointModels,
            string reportPoint, bool groupByConcentration)
        {
            Entity = entity;
            // Rows are built once here and Items is not rebuilt later, so ReadFromEntity and
            // WriteToEntity always work on this fixed set.
            CreateTableRows(sampleReportPointModels, controlReportPointModels, reportPoint, groupByConcentration);
        }

        public List<AdjustmentForControlTableRowModel> Items { get; } = new List<AdjustmentForControlTableRowModel>();

        /// <summary>
        /// Create TableRows from RP Entities.
        /// </summary>
        private void CreateTableRows(
            IReadOnlyCollection<ReportPointModel> sampleReportPointModels,
            IReadOnlyCollection<ReportPointModel> controlReportPointModels,
            string reportPoint, bool groupByConcentration)
        {
            CreateNewTableRows(sampleReportPointModels, controlReportPointModels, reportPoint, groupByConcentration);
        }

        private void CreateNewTableRows(
            IReadOnlyCollection<ReportPointModel> sampleReportPointModels,
            IReadOnlyCollection<ReportPointModel> controlReportPointModels,
            string reportPoint, bool groupByConcentration)
        {
            // Channels are distinct and ascending, and within each channel the flow cell types
            // follow Enum.GetValues order, so samples on channels 2 and 1 give the channel 1 rows
            // first.
            foreach (var channel in sampleReportPointModels.Select(s => s.FlowChannel).Distinct().OrderBy(s => s))
            {
                foreach (FlowCellType flowCell in Enum.GetValues(typeof(FlowCellType)))
                {
                    var rowSampleReportPoints = GetReportPointsForRow(channel, flowCell, sampleReportPointModels).ToList();
                    // A channel and flow cell pair without sample report points gets no row, even
                    // if control report points or a stored entity exist for it.
                    if (!rowSampleReportPoints.Any())
                    {
                        continue;
                    }
                    var rowControlReportPoints = GetReportPointsForRow(channel, flowCell, controlReportPointModels).ToList();
                    var wasCreated = false;
                    // The stored row is matched on channel plus flow cell, with the flow cell type
                    // mapped by name to its data layer enum for the comparison.
                    var entity = Entity.Rows.FirstOrDefault(r => r.Channel == channel
                                                                 && r.FlowCell == EnumConverter.MapByName<FlowCellTypeDal>(flowCell));
                    if (entity == null)
                    {
                        // A new default entity is not added to Entity.Rows here; it enters the
                        // table entity only when WriteToEntity runs, and wasCreated tells the row
                        // model to fill its empty fields.
                        entity = AdjustmentForControlTableRowModel.CreateDefaultEntity(channel, flowCell);
                        wasCreated = true;
                    }
                    var tableRowModel = CreateAdjustmentForControlTableRowModel(entity, rowControlReportPoints, reportPoint, channel, flowCell, rowSampleReportPoints, groupByConcentration, wasCreated);
                    Items.Add(tableRowModel);
                }
            }
        }

        private static AdjustmentForControlTableRowModel CreateAdjustmentForControlTableRowModel(
            AdjustmentForControlTableRowEntity entity, IReadOnlyCollection<ReportPointModel> rowControlReportPoints,
            string reportPoint, short flowChannel, FlowCellType flowCell, IReadOnlyCollection<ReportPointModel> rowSampleReportPoints,
            bool groupByConcentration, bool createNew)
        {
            return new AdjustmentForControlTableRowModel(entity, flowChannel, flowCell, rowSampleReportPoints, rowControlReportPoints,
                reportPoint, groupByConcentration, createNew);
        }

        private static IEnumerable<ReportPointModel> GetReportPointsForRow(short iFlowChannel, FlowCellType iFlowCell, IEnumerable<ReportPointModel> reportPointModels)
        {
            return reportPointModels.Where(reportPoint => reportPoint.FlowChannel == iFlowChannel && reportPoint.FlowCell == iFlowCell).ToList();
        }

        /// <summary>
        /// Yields null rather than throwing when the index is negative or past the last row, for
        /// example index 3 with three rows.
        /// </summary>
        public AdjustmentForControlTableRowModel SelectedRow => SelectedRowIndex >= Items.Count || SelectedRowIndex < 0 ? null : Items[SelectedRowIndex];

        public void WriteToEntity()
        {
            Entity.SelectedRow = SelectedRowIndex;
            // Clearing first and re-adding each row's entity drops stored rows whose channel and
            // flow cell produced no row model, and makes the entity's row order match Items.
            Entity.Rows.Clear();
            foreach (var row in Items)
            {
                row.WriteToEntity();
                Entity.Rows.Add(row.Entity);
            }
        }

        public void ReadFromEntity()
        {
            // The index is restored before the rows, and each row then reloads its values from the
            // entity it was created with.
            SelectedRowIndex = Entity.SelectedRow;
            foreach (var row in Items)
            {
                row.ReadFromEntity();
            }
        }

        /// <summary>
        /// Used Initialize, when there isnt a entity yet.
        /// </summary>
        public static AdjustmentForControlTableEntity CreateDefaultEntity()
        {
            return new AdjustmentForControlTableEntity
            {
                SelectedRow = 0,
                Rows = new List<AdjustmentForControlTableRowEntity>()
            };
        }

        public void ResetEntityToDefaultValues()
        {
            ResetEntityToDefaultValues(Entity);
        }

        /// <summary>
        /// Only the table entity is reset; existing row models in Items keep their own row
        /// entities.
        /// </summary>
        public static void ResetEntityToDefaultValues(AdjustmentForControlTableEntity entity)
        {
            entity.SelectedRow = 0;
            entity.Rows = new List<AdjustmentForControlTableRowEntity>();
        }
    }
}
