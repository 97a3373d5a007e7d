/*
 * Rescales report-point responses by capture or ligand level. Each point's incoming adjusted
 * response is multiplied by 1000 and divided by either its capture-baseline difference or its
 * immobilization level. Create builds the model, and Initialize wires it to the previous
 * adjustment stage through SetupAdjustedModelBase, then reads settings from the entity and applies
 * once. ApplyAdjustments runs the base step and writes the settings back to the entity. Only when
 * UseAdjustments is set does it rescale both the full and the filtered report-point sets.
 * ToggleUsingAdjustedValues flips the active flag and reruns the same path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.CaptureAndLigandAdjustment
{
    public class CaptureAdjustmentModel : AdjustedModelBase
    {
        public static CaptureAdjustmentModel Create(IAdjustedDataProvider previousModel,
            AdjustedModelBaseEntity entity,
            ReportPointDataModelKey reportPointForCalculation,
            MarkerModel markerModel)
        {
            var mwAdjustmentModel = new CaptureAdjustmentModel();
            mwAdjustmentModel.Initialize(previousModel, entity, reportPointForCalculation, markerModel);
            return mwAdjustmentModel;
        }
        protected void Initialize(IAdjustedDataProvider previousModel,
            AdjustedModelBaseEntity entity,
            ReportPointDataModelKey reportPointForCalculation,
            MarkerModel markerModel)
        {
            // Input comes from the previous stage's all and filtered adjusted values, so this
            // model works on that stage's output rather than on raw responses.
            SetupAdjustedModelBase(entity, previousModel, markerModel, previousModel.AllAdjustedValues(), previousModel.FilteredAdjustedValues(), reportPointForCalculation);
            AssignLocalReportPoints();
            ReadFromEntity();
            ApplyAdjustments();
        }

        public override sealed void ApplyAdjustments()
        {
            base.ApplyAdjustments();
            WriteToEntity();

            //local method
            void ApplyAdjustment(IEnumerable<ReportPointModel> reportPoints)
            {
                foreach (var reportPoint in reportPoints)
                {
                    // The capture-baseline path needs both values. If either is null, the
                    // immobilization level is used instead, so a response of 50 at level 2000
                    // gives 25. Points with neither source keep their AdjustedResponseOut
                    // unchanged.
                    if (reportPoint.AbsoluteCaptureBaselineLevel != null && reportPoint.AbsoluteBaselineResponse != null)
                    {
                        // Example: a baseline response of 1500 and a capture baseline of 500 give
                        // a difference of 1000, so an incoming response of 20 stays 20. A
                        // difference of 500 would turn it into 40.
                        var unadjustedResponseDiff = ((double) reportPoint.AbsoluteBaselineResponse - (double) reportPoint.AbsoluteCaptureBaselineLevel);
                        if (Math.Abs(unadjustedResponseDiff) > double.Epsilon)
                        {
                            reportPoint.AdjustedResponseOut = 1000.0 * reportPoint.AdjustedResponseIn / unadjustedResponseDiff;
                        }
                        else
                        {
                            // A difference within double.Epsilon of zero would divide by zero, so
                            // the result is set to positive infinity explicitly.
                            reportPoint.AdjustedResponseOut = double.PositiveInfinity;
                        }
                    }
                    else if (reportPoint.ImmobilizationLevel != null && Math.Abs((double) reportPoint.ImmobilizationLevel) > 0.0)
                    {
                        reportPoint.AdjustedResponseOut = 1000.0 * reportPoint.AdjustedResponseIn / (double) reportPoint.ImmobilizationLevel;
                    }
                }
            }

            if (!UseAdjustments)
            {
                return;
            }

            ApplyAdjustment(AllReportPoints);
            ApplyAdjustment(FilteredReportPoints);
        }

        public override bool IsAnyCurveUsedAsControl(List<ICurveModel> curveModels) => false;

        public override bool AdjustmentPossible => AllReportPoints.Any();

        public void ToggleUsingAdjustedValues()
        {
            AssignLocalReportPoints();
            AdjustmentActive = !AdjustmentActive;

            UseAdjustments = AdjustmentActive;

            ApplyAdjustments();
        }

        public string AdjustmentSettingsAsString => AdjustmentActive ? "Capture/ligand adjustment is applied" : "Click to apply capture/ligand adjustment";

        public static AdjustedModelBaseEntity CreateDefaultEntity()
        {
            var entity = new AdjustedModelBaseEntity();
            ResetEntityToDefaultValues(entity);
            return entity;
        }

        public static void ResetEntityToDefaultValues(AdjustedModelBaseEntity entity)
        {
            entity.UseAdjustments = false;
        }
    }
}
