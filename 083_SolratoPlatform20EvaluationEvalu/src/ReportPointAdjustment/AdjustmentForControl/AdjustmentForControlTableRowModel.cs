/*
 * Turns the report points of one flow channel and flow cell type into an editable table row. The
 * row holds curve choices, a selected report point, positive and negative control lists with a fit
 * type for each, and reference line values. The constructor derives these lists from the sample
 * and control report points and the row entity, and fills the entity's empty fields when the
 * entity was newly created. Changing the selected report point rebuilds the positive control list.
 * Choosing a control of type None switches that side's fit to None, with a single N/A choice.
 * WriteToEntity and ReadFromEntity copy the selections to and from the entity, matching stored
 * controls back to list entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using EnumConverter = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EnumConverter;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.AdjustmentForControl
{
    //Specialized TableRowModel for the AdjustmentForControl table-fitting.
    //One Model per TableRow. Handles Reading/Writing to Entity.
    public class AdjustmentForControlTableRowModel : AdjustedTableRowModelBase
    {
        /// <summary>
        /// Control report points, channel, flow cell and grouping flag for this row, kept so the
        /// positive control list can be rebuilt whenever the selected report point changes.
        /// </summary>
        private readonly AdjustedTableRowControlArguments _controlArguments;
        private ListItemControlType _selectedPositiveControl;
        private ListItemControlType _selectedNegativeControl;
        private string _selectedReportPoint;

        public AdjustmentForControlTableRowModel(AdjustmentForControlTableRowEntity entity, short flowChannel,
            FlowCellType flowCell, IReadOnlyCollection<ReportPointModel> rowSampleReportPoints,
            IReadOnlyCollection<ReportPointModel> rowControlReportPoints,
            string reportPoint, bool groupByConcentration, bool createNew)
        {
            Entity = entity;

            PositiveFitList = GetDefaultFitList();
            NegativeFitList = GetDefaultFitList();
            
            Channel = flowChannel;
            FlowCell = flowCell;

            var availabeCurveNames = GetAvailabeCurveNamesFromReportPoints(rowSampleReportPoints);
            // The last available curve name becomes the default selection; an empty string is used
            // when none are found.
            var curveSelection = availabeCurveNames != null && availabeCurveNames.Count > 0
                ? availabeCurveNames.Last()
                : "";
            Ligand = GetLigandFromReportPoints(rowSampleReportPoints);
            CurveSelectionList = availabeCurveNames;
            CurveSelection = curveSelection;


            // A null report point from the caller falls back to the one saved in the entity.
            if (reportPoint == null)
            {
                reportPoint = entity.SelectedReportPoint;
            }

            var reportPointsAndSelected = ChooseSelectedReportPoint(createNew, reportPoint, rowControlReportPoints, entity);
            ReportPointList = reportPointsAndSelected.ReportPoints.ToList();
            reportPoint = reportPointsAndSelected.Selected;
            // Assigned to the field rather than the property because the property setter rebuilds
            // the positive control list, which needs _controlArguments, and that is only created
            // below.
            _selectedReportPoint = reportPoint;

            // Linear is set before any positive control is chosen so the control setter keeps
            // Linear for a real control, while a control of type None overrides it to None.
            SelectedPositiveFit = FitType.Linear;

            // Starting at None makes the negative control setter below switch to Linear with the
            // default fit list whenever NegativeControlList[0] is a real control.
            SelectedNegativeFit = FitType.None;

            _controlArguments = new AdjustedTableRowControlArguments(
                rowControlReportPoints, flowChannel, flowCell, groupByConcentration);

            UpdatePositiveControlListAndSelection();

            NegativeControlList = CreateNegControlsList(rowControlReportPoints, rowSampleReportPoints,
                flowChannel, flowCell, groupByConcentration);
            // Expects CreateNegControlsList to return at least one entry, since the first one
            // becomes the initial selection.
            SelectedNegativeControl = NegativeControlList[0];

            if (createNew)
            {
                // Only for a new entity; an existing entity keeps its stored values until
                // ReadFromEntity loads them.
                SetupEntity(reportPoint, SelectedPositiveControl);
            }
        }

        private void UpdatePositiveControlListAndSelection()
        {
            PositiveControlList = CreatePosControlsList(_controlArguments, SelectedReportPoint);
            // The current selection survives a rebuild only if the new list still contains it;
            // otherwise the default for the new list is chosen.
            if (!PositiveControlList.Contains(SelectedPositiveControl))
            {
                SelectedPositiveControl = GetDefaultSelectedPositiveControl(PositiveControlList);
            }
        }

        private static List<string> GetDefaultFitList()
        {
            // Only the first two fit types from the full list are offered as choices.
            var allTypes = AdjustmentForControlFitType.ListOfAllTypes().GetRange(0, 2);
            var allTypesList = allTypes.Select(t => AdjustmentForControlFitType.AsString(t)).ToList();
            return allTypesList;
        }

        public AdjustmentForControlTableRowEntity Entity { get; }

        public List<string> ReportPointList { get; set; }
        public string SelectedReportPoint
        {
            get => _selectedReportPoint;
            set
            {
                // Setting the same value, compared ordinally, returns early, so the positive
                // control list is not rebuilt needlessly.
                if (string.Equals(value, _selectedReportPoint, System.StringComparison.Ordinal))
                {
                    return;
                }

                _selectedReportPoint = value;
                UpdatePositiveControlListAndSelection();
            }
        }

        public List<ListItemControlType> PositiveControlList { get; set; }
        public ListItemControlType SelectedPositiveControl
        {
            get => _selectedPositiveControl;
            set
            {
                // Example: picking a None control sets the fit to None and the list to N/A.
                // Picking a real control afterwards finds the fit at None, so the list returns to
                // the default two types and the fit to Linear. Moving between two real controls
                // keeps the current fit.
                if (value.ControlType == ReportPointControlType.None)
                {
                    SelectedPositiveFit = FitType.None;
                    PositiveFitList = new List<string> { "N/A" };
                }
                else if (value.ControlType != ReportPointControlType.None && SelectedPositiveFit == FitType.None)
                {
                    PositiveFitList = GetDefaultFitList();
                    SelectedPositiveFit = FitType.Linear;
                }
                _selectedPositiveControl = value;
            }
        }
        public List<string> PositiveFitList { get; private set; }
        public FitType SelectedPositiveFit { get; set; }
        public double PositiveRefLineValue { get; set; }

        public List<ListItemControlType> NegativeControlList { get; set; }
        public ListItemControlType SelectedNegativeControl
        {
            get => _selectedNegativeControl;
            set
            {
                // Same rules as the positive control setter, applied to the negative fit and its
                // list.
                if (value.ControlType == ReportPointControlType.None)
                {
                    SelectedNegativeFit = FitType.None;
                    NegativeFitList = new List<string> { "N/A" };
                }
                else if (value.ControlType != ReportPointControlType.None && SelectedNegativeFit == FitType.None)
                {
                    NegativeFitList = GetDefaultFitList();
                    SelectedNegativeFit = FitType.Linear;
                }
                _selectedNegativeControl = value;
            }
        }
        public List<string> NegativeFitList { get; private set; }
        public FitType SelectedNegativeFit { get; set; }
        public double NegativeRefLineValue { get; set; }

        public void WriteToEntity()
        {
            // Included is always written as true, both R2 values as NaN and the comment as empty,
            // whatever the entity held before.
            Entity.Included = true;
            Entity.Channel = Channel;
            Entity.FlowCell = EnumConverter.MapByName<FlowCellTypeDal>(FlowCell);
            Entity.CurveSelection = CurveSelection;
            Entity.Ligand = Ligand;
            Entity.SelectedReportPoint = SelectedReportPoint;
            Entity.SelectedPositiveControl = SelectedPositiveControl.Entity;
            Entity.SelectedPositiveFit = EnumConverter.MapByName<FitTypeDal>(SelectedPositiveFit);
            Entity.PositiveR2 = float.NaN;
            Entity.PositiveRefLineValue = PositiveRefLineValue;
            Entity.SelectedNegativeControl = SelectedNegativeControl.Entity;
            Entity.SelectedNegativeFit = EnumConverter.MapByName<FitTypeDal>(SelectedNegativeFit);
            Entity.NegativeR2 = float.NaN;
            Entity.NegativeRefLineValue = NegativeRefLineValue;
            Entity.Comment = string.Empty;
            // The flag is true exactly when a negative control other than None is selected.
            Entity.UseFitForNegativeControl = !(SelectedNegativeControl.ControlType == ReportPointControlType.None);
        }

        public void ReadFromEntity()
        {
            CurveSelection = Entity.CurveSelection;
            Ligand = Entity.Ligand;
            // Set first because it rebuilds the positive control list for that report point, which
            // FindPosControInEntity then searches.
            SelectedReportPoint = Entity.SelectedReportPoint;
            SelectedPositiveControl = FindPosControInEntity();
            // Runs after the control setter, which may already have changed the fit; the stored
            // fit is used only when a real positive control was found, otherwise None.
            SelectedPositiveFit = SelectedPositiveControl.ControlType != ReportPointControlType.None ? EnumConverter.MapByName<FitType>(Entity.SelectedPositiveFit) : FitType.None;
            PositiveRefLineValue = Entity.PositiveRefLineValue;
            SelectedNegativeControl = FindNegControlInEntity();
            SelectedNegativeFit = EnumConverter.MapByName<FitType>(Entity.SelectedNegativeFit);
            NegativeRefLineValue = Entity.NegativeRefLineValue;
        }

        private ListItemControlType FindPosControInEntity()
        {
            return FindControlInEntity(PositiveControlList, Entity.SelectedPositiveControl);
        }

        private ListItemControlType FindNegControlInEntity()
        {
            return FindControlInEntity(NegativeControlList, Entity.SelectedNegativeControl);
        }

        private static ListItemControlType FindControlInEntity(IReadOnlyCollection<ListItemControlType> controlTypes,
            ListItemControlTypeEntity selectedControl)
        {
            var matchingEntities = FindEntity(controlTypes, selectedControl);
            if (!matchingEntities.Any())
            {
                if (selectedControl.Concentration != null && Math.Abs(selectedControl.Concentration.Value) < Single.Epsilon)
                {
                    // if concentration is det to zero in entity
                    // it means it is assigned for ReportPoints
                    // calculated on concentrations that are absent
                    // in control samples. Select them by control type.
                    // Set concentration to null.
                    selectedControl.Concentration = null;
                    // The null concentration is written into the passed entity, so it stays null
                    // in the row entity after this lookup.
                    matchingEntities = FindEntity(controlTypes, selectedControl);
                }
            }
            // Zero matches and several matches both fall back to the list's None entry; Single
            // needs exactly one None entry in the list and throws otherwise.
            if (matchingEntities.Count != 1)
            {
                return controlTypes.Single(i => i.ControlType == ReportPointControlType.None);
            }
            return matchingEntities.First();
        }

        private static List<ListItemControlType> FindEntity(IEnumerable<ListItemControlType> controlTypes,
            ListItemControlTypeEntity selectedControl)
        {
            return controlTypes.Where(n => n.EqualsEntity(selectedControl)).ToList();
        }

        /// <summary>
        /// Used Initialize, when there isnt a entity yet.
        /// </summary>
        public static AdjustmentForControlTableRowEntity CreateDefaultEntity(short channel, FlowCellType flowCell)
        {
            // Reference lines start at 100 for positive and 0 for negative; fields left null here
            // are filled by SetupEntity, which the constructor calls when createNew is true.
            return new AdjustmentForControlTableRowEntity
            {
                Included = true,
                Channel = channel,
                FlowCell = EnumConverter.MapByName<FlowCellTypeDal>(flowCell),
                CurveSelection = null,
                Ligand = null,
                SelectedReportPoint = null,
                SelectedPositiveControl = null,
                SelectedPositiveFit = 0,
                PositiveR2 = 0f,
                PositiveRefLineValue = 100d,
                SelectedNegativeControl = null,
                SelectedNegativeFit = FitTypeDal.None,
                NegativeR2 = 0f,
                NegativeRefLineValue = 0d,
                Comment = "",
                UseFitForNegativeControl = false
            };
        }
        public void SetupEntity()
        {
            // Uses the row's current report point and positive control selection.
            SetupEntity(SelectedReportPoint, SelectedPositiveControl);
        }

        private void SetupEntity(string reportPoint, ListItemControlType selectedPosControl)
        {
            // Channel and flow cell are always overwritten, while most fields below are filled
            // only where the entity holds null, so stored choices are kept.
            Entity.Channel = Channel;
            Entity.FlowCell = EnumConverter.MapByName<FlowCellTypeDal>(FlowCell);

            Entity.CurveSelection = SetupCurveSelectionEntity(Entity.CurveSelection);

            if (Entity.Ligand == null)
            {
                Entity.Ligand = Ligand;
            }

            if (Entity.SelectedPositiveControl == null)
            {
                Entity.SelectedPositiveControl = selectedPosControl.Entity;
            }

            if (Entity.SelectedNegativeControl == null && NegativeControlList != null
                && NegativeControlList.Count > 0)
            {
                // When the negative list has a None entry, a fresh None entity with Solution
                // "None" is stored instead of that entry's entity; otherwise the first entry's
                // entity is used.
                Entity.SelectedNegativeControl = (NegativeControlList.Any(r => r.ControlType == ReportPointControlType.None))
                    ? new ListItemControlTypeEntity
                    {
                        Solution = "None",
                        ControlType = ReportPointControlTypeDal.None
                    }
                    : NegativeControlList[0].Entity;
            }

            // Reset to false on every call, whatever negative control is stored above.
            Entity.UseFitForNegativeControl = false;

            if (Entity.SelectedReportPoint == null)
            {
                Entity.SelectedReportPoint = reportPoint;
            }
        }
    }
}
