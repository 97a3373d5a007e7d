/*
 * Holds one blank subtraction row for a flow channel and flow cell. It keeps the curve names from
 * the row's sample report points, the blank items from its control report points, the ligand, and
 * the chosen blank and subtraction type. The constructor derives the lists and defaults from the
 * report points. ReadFromEntity and WriteToEntity move the selections to and from the row entity,
 * storing the blank as an index into BlanksList. SetupEntity fills a freshly created default
 * entity.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment;
using Enums = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.BlankSubtraction
{
    public class BlankSubtractionTableRowModel : AdjustedTableRowModelBase
    {
        public BlankSubtractionTableRowEntity Entity { get; }

        public BlankSubtractionTableRowModel(BlankSubtractionTableRowEntity entity, short flowChannel, FlowCellType flowCell, IReadOnlyCollection<ReportPointModel> rowSampleReportPoints, IReadOnlyCollection<ReportPointModel> rowControlReportPoints, bool createNew)
        {
            Entity = entity;
            Channel = flowChannel;
            FlowCell = flowCell;

            List<string> availableCurvesList = GetAvailabeCurveNamesFromReportPoints(rowSampleReportPoints);
            List<ListItemControlType> availableBlanksList = GetListItemsFromReportPoints(rowControlReportPoints, true);

            SetCurveSelectionList(availableCurvesList);
            SetBlanksList(availableBlanksList);

            Ligand = GetLigandFromReportPoints(rowSampleReportPoints);
            // Defaults to the first blank item, or to null when the control points give none;
            // stored selections replace it only in ReadFromEntity.
            SelectedBlank = GetListItemsFromReportPoints(rowControlReportPoints, true).FirstOrDefault();

            // Only a new default entity is filled here; a stored entity keeps its values until
            // ReadFromEntity copies them into the model.
            if (createNew)
            {
                SetupEntity();
            }
        }

        public void SetCurveSelectionList(List<string> newList)
        {
            CurveSelectionList = newList;
        }

        public void SetBlanksList(List<ListItemControlType> newList)
        {
            BlanksList = newList;
        }

        public List<ListItemControlType> BlanksList { get; private set; }

        public ListItemControlType SelectedBlank { get; set; }

        /// <summary>
        /// The property is expression-bodied, so the list is fetched anew on each read.
        /// </summary>
        public static List<BlankSubtractionType> SubtractionTypesList => BlankSubtractionTypes.ListOfAllDefaultTypes();

        public BlankSubtractionType SelectedSubtractionType { get; set; }

        public void WriteToEntity()
        {
            Entity.Channel = Channel;
            Entity.FlowCell = EnumConverter.MapByName<Enums.FlowCellTypeDal>(FlowCell);
            Entity.CurveSelection = CurveSelection;
            Entity.Included = true;
            Entity.Ligand = Ligand;
            // IndexOf gives -1 for a null or missing blank, which is clamped to 0: with blanks [A,
            // B], B stores 1 and null stores 0.
            Entity.SelectedBlank = Math.Max(BlanksList.IndexOf(SelectedBlank), 0);
            Entity.SelectedSubtractionType = EnumConverter.MapByName<Enums.BlankSubtractionTypeDal>(SelectedSubtractionType);
        }

        public void ReadFromEntity()
        {
            CurveSelection = Entity.CurveSelection;
            Ligand = Entity.Ligand;

            if (BlanksList?.Count > 0)
            {
                // An out-of-range stored index falls back to the first blank; for example, index 5
                // with two blanks selects BlanksList[0]. With no blanks the selection is null.
                SelectedBlank = Entity.SelectedBlank >= 0 && Entity.SelectedBlank < BlanksList.Count ? BlanksList[(int)Entity.SelectedBlank] : BlanksList[0];
            }
            else
            {
                SelectedBlank = null;
            }

            SelectedSubtractionType = EnumConverter.MapByName<BlankSubtractionType>(Entity.SelectedSubtractionType);
        }

        public static BlankSubtractionTableRowEntity CreateDefaultEntity(short channel, FlowCellType flowCell)
        {
            return new BlankSubtractionTableRowEntity
            {
                Channel = channel,
                FlowCell = EnumConverter.MapByName<Enums.FlowCellTypeDal>(flowCell),
                CurveSelection = null,
                Included = true,
                Ligand = null,
                SelectedBlank = 0,
                SelectedSubtractionType = Enums.BlankSubtractionTypeDal.Nearest
            };
        }

        public void SetupEntity()
        {
            Entity.Channel = Channel;
            Entity.FlowCell = EnumConverter.MapByName<Enums.FlowCellTypeDal>(FlowCell);
            Entity.CurveSelection = SetupCurveSelectionEntity(Entity.CurveSelection);

            // A ligand already on the entity is kept; only a missing one is taken from the sample
            // points.
            if (Entity.Ligand == null)
            {
                Entity.Ligand = Ligand;
            }

            // A negative stored blank index is reset to 0 only when at least one blank exists to
            // point at.
            if (Entity.SelectedBlank < 0 && BlanksList?.Count > 0)
            {
                Entity.SelectedBlank = 0;
            }
        }
    }
}
