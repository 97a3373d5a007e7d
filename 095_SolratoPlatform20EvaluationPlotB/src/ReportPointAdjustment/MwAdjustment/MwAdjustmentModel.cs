/*
 * Rescales report-point responses by molecular weight. Each point with a nonzero weight gets 100
 * times its incoming adjusted response divided by that weight. Initialize sets up the base from
 * the previous stage's values and extracts sample points from the filtered set. SetupMw then
 * stores the previous model and entity, reads the settings and applies once. AdjustmentPossible
 * depends only on the sample points, while the rescaling covers both the full and the filtered
 * sets. ToggleUsingAdjustedValues flips the active flag and reruns ApplyAdjustments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.MwAdjustment
{
    public class MwAdjustmentModel : AdjustedModelBase
    {
        public static MwAdjustmentModel Create(IAdjustedDataProvider previousModel,
                                               AdjustedModelBaseEntity entity,
                                               ReportPointDataModelKey reportPointForCalculation,
                                               MarkerModel markerModel)
        {
            var mwAdjustmentModel = new MwAdjustmentModel();
            mwAdjustmentModel.Initialize(previousModel, entity, reportPointForCalculation, markerModel);
            return mwAdjustmentModel;
        }
        protected void Initialize(IAdjustedDataProvider previousModel,
                                  AdjustedModelBaseEntity entity,
                                  ReportPointDataModelKey reportPointForCalculation,
                                  MarkerModel markerModel)
        {
            SetupAdjustedModelBase(entity, previousModel, markerModel, previousModel.AllAdjustedValues(), previousModel.FilteredAdjustedValues(), reportPointForCalculation);
            // Sample points are drawn from the filtered set only, and they alone decide
            // AdjustmentPossible.
            var sampleReportPoints = ExtractSampleReportPoints(FilteredReportPoints);

            SetupMw(previousModel, entity, sampleReportPoints);
        }

        private void SetupMw(IAdjustedDataProvider previousModel,
                             AdjustedModelBaseEntity entity,
                             List<ReportPointModel> sampleReportPoints)
        {
            PreviousModel = previousModel;
            AssignSampleReportPoints(sampleReportPoints);
            Entity = entity;
            AssignLocalReportPoints();

            ReadFromEntity();

            ApplyAdjustments();
        }

        /// <summary>
        /// GetValueOrDefault turns a null weight into 0, so adjustment is possible only if some
        /// sample point has a known nonzero weight.
        /// </summary>
        public override bool AdjustmentPossible => SampleReportPoints.Any(r => Math.Abs(r.MolecularWeight.GetValueOrDefault()) > 0f);

        public void ToggleUsingAdjustedValues()
        {
            AssignLocalReportPoints();
            AdjustmentActive = !AdjustmentActive;

            UseAdjustments = AdjustmentActive;

            ApplyAdjustments();
        }

        public override sealed void ApplyAdjustments()
        {
            base.ApplyAdjustments();

            //local method
            void ApplyAdjustment()
            {
                if (!UseAdjustments) 
                { 
                    return;
                }

                // Example: a weight of 50 and an incoming response of 25 give 100 * 25 / 50 = 50.
                // Points with a null or zero weight are skipped and keep their current output,
                // which avoids dividing by zero.
                AllReportPoints.Where(r => Math.Abs(r.MolecularWeight.GetValueOrDefault()) > 0.0).ToList().ForEach(r => { r.AdjustedResponseOut = 100.0 * r.AdjustedResponseIn / r.MolecularWeight.GetValueOrDefault(); });
                FilteredReportPoints.Where(r => Math.Abs(r.MolecularWeight.GetValueOrDefault()) > 0.0).ToList().ForEach(r => { r.AdjustedResponseOut = 100.0 * r.AdjustedResponseIn / r.MolecularWeight.GetValueOrDefault(); });
            }

            // Settings are written to the entity before the local method runs, so the stored flag
            // is updated even when UseAdjustments is false and nothing is rescaled.
            WriteToEntity();
            ApplyAdjustment();
        }

        public override bool IsAnyCurveUsedAsControl(List<ICurveModel> curveModels) => false;

        public string AdjustmentSettingsAsString => AdjustmentActive ? "Molecular weight adjustment is applied" : "Click to apply molecular weight adjustment";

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
