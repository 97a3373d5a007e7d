/*
 * Turns an affinity Rmax-control evaluation model into Rmax control records. The model comes from
 * the injected factory, and a null model yields an empty result. Otherwise the model builds its
 * series, and each visible and hidden series is fitted. Series with a positive molecular weight
 * and at most one injection per point then produce one record each. The record uses the fitted
 * Rmax when the fit is valid, or otherwise the series' highest-response point, and series with
 * neither are skipped.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.Factories {
    using System.Collections.Generic;
    using System.Linq;
    using DataStructures;
    using Extensions;
    using Interfaces;
    using MachineLearning.Providers;
    using Settings;
    
    internal sealed class RmaxControlDataFactory : IRmaxControlDataFactory {
        private readonly IAffinityEvaluationItemModelFactory _affinityEvaluationItemModelFactory;
        
        public RmaxControlDataFactory(
            IAffinityEvaluationItemModelFactory affinityEvaluationItemModelFactory) {
            this._affinityEvaluationItemModelFactory = affinityEvaluationItemModelFactory;
        }
        
        public IReadOnlyCollection<RmaxControlData> Create() {
            var affinityModel = this._affinityEvaluationItemModelFactory.CreateAffinityRmaxControlEvaluationItemModel();
            // Returning an empty array keeps callers free of null checks.
            if (affinityModel == null) {
                return new RmaxControlData[0];
            }
            
            // Series are built before fitting so the fit loop and the query below iterate this
            // model's series, and fits run first because the query reads each fit's validity.
            affinityModel.CreateSeriesList();
            PerformAffinityFits(affinityModel);
            
            return
                affinityModel.VisibleAndHiddenSeriesModels
                    .Where(s => s.HasMolecularWeight() && s.MolecularWeight() > 0 && s.MaxNoInjections == 1)
                    .Select(
                        s =>
                            s.CurrentFitModelAffinity.Results.IsValid
                                ? CreateFromFittedRmax(s)
                                : CreateFromMaxResponse(s))
                    .Where(d => d.HasValue)
                    .Select(d => d.Value)
                    .ToList();
        }
        
        /// <summary>
        /// Fits the same visible-and-hidden series set that Create later filters, including series
        /// that the filter will discard.
        /// </summary>
        private static void PerformAffinityFits(KineticsAffinityModel affinityModel) {
            foreach (var series in affinityModel.VisibleAndHiddenSeriesModels) {
                MachineLearningFitHelper.PerformFit(series.CurrentFitModelAffinity);
            }
        }
        
        /// <summary>
        /// The cycle number is the mean over the series' cycles, so cycles 3 and 5 give 4. The
        /// nullable return only matches the fallback's signature, because this path always yields a
        /// record.
        /// </summary>
        private static RmaxControlData? CreateFromFittedRmax(SeriesModel seriesModel) {
            return new RmaxControlData(
                seriesModel.RunId(),
                seriesModel.CycleNumberCollection().Average(cy => cy),
                seriesModel.FlowChannel(),
                seriesModel.FlowCell(),
                seriesModel.SensorgramType(),
                seriesModel.MolecularWeight(),
                seriesModel.Rmax());
        }
        
        /// <summary>
        /// Returns null when the series has no maximum point, and Create then drops it. Run, cycle,
        /// channel and cell come from that single point's curve, so the cycle is not averaged here.
        /// </summary>
        private static RmaxControlData? CreateFromMaxResponse(SeriesModel seriesModel) {
            var affinityPoint = seriesModel.MaxPointOrNull();
            if (affinityPoint == null) {
                return null;
            }
            
            var curve = affinityPoint.Curve;
            var curveOrigin = affinityPoint.Curve.CurveOrigin;
            
            return new RmaxControlData(
                curveOrigin.RunId,
                curveOrigin.CycleNumber,
                curveOrigin.FlowChannel,
                curveOrigin.FlowCell,
                curveOrigin.SensorgramType,
                curve.MolecularWeight(),
                affinityPoint.Response);
        }
    }
}
