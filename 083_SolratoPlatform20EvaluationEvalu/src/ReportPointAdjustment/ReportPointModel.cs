/*
 * Holds the per-curve data of one report point used in adjustment: identifiers, sample
 * description, control type, plot position and the response before and after adjustment. Step
 * purpose, inclusion and injection are read live from the referenced curve model and original
 * report point data model. Those references must therefore be set before these properties are
 * read.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment
{
    public class ReportPointModel
    {
        public ICurveModel CurveModel { get; set; }

        public double AdjustedResponseIn { get; set; }

        public double? AbsoluteCaptureBaselineLevel { get; set; }

        public double? ImmobilizationLevel { get; set; }

        public double AdjustedResponseOut { get; set; }

        public string CurveName { get; set; }

        public short FlowChannel { get; set; }

        public FlowCellType FlowCell { get; set; }

        public Guid RunId { get; set; }

        public int RunNumber { get; set; }

        /// <summary>
        /// Horizontal plot position; chart points are drawn at this X.
        /// </summary>
        public int XPosition { get; set; }

        public short CycleNumber { get; set; }

        public CycleDataModel.StepPurposeDataModelType StepPurpose => CurveModel.CurveOrigin.AnalysisStepPurpose;

        public string Ligand { get; set; }

        public string Solution { get; set; }

        public float? Concentration { get; set; }

        public float? MolecularWeight { get; set; }

        public ReportPointControlType ControlType { get; set; }

        public bool Included { get { return CurveModel.Markers.Included; } }

        public double RelativeResponseOrSlope { get; set; }

        public double? AbsoluteBaselineResponse { get; set; }

        public string ReportPointType { get; set; }

        public ReportPointDataModel OriginalReportPointDataModel { get; set; }

        public IInjectionModel InjectionModel => OriginalReportPointDataModel.InjectionModel;

        /// <summary>
        /// Copies every settable property. CurveModel and OriginalReportPointDataModel are
        /// references, so the clone shares those objects with the source.
        /// </summary>
        public ReportPointModel Clone()
        {
            return new ReportPointModel
            {
                CurveModel = CurveModel,
                AdjustedResponseIn = AdjustedResponseIn,
                AdjustedResponseOut = AdjustedResponseOut,
                CurveName = CurveName,
                FlowChannel = FlowChannel,
                FlowCell = FlowCell,
                RunId = RunId,
                RunNumber = RunNumber,
                CycleNumber = CycleNumber,
                Ligand = Ligand,
                ImmobilizationLevel = ImmobilizationLevel,
                AbsoluteCaptureBaselineLevel = AbsoluteCaptureBaselineLevel,
                AbsoluteBaselineResponse = AbsoluteBaselineResponse,
                Solution = Solution,
                Concentration = Concentration,
                MolecularWeight = MolecularWeight,
                ControlType = ControlType,
                XPosition = XPosition,
                RelativeResponseOrSlope = RelativeResponseOrSlope,
                ReportPointType = ReportPointType,
                OriginalReportPointDataModel = OriginalReportPointDataModel
            };
        }

        /// <summary>
        /// CreateChartPoints passes its adjusted flag here to choose the Y value: true gives
        /// AdjustedResponseOut, and false gives AdjustedResponseIn.
        /// </summary>
        public double Response(bool adjusted)
        {
            return adjusted ? AdjustedResponseOut : AdjustedResponseIn;
        }
    }
}
