/*
 * Presents one measured point of a concentration evaluation over a persisted PointEntity, keeping
 * two result sets, one from before channel normalization and one from after. Every mode-taking
 * getter and setter picks one of the two sets, and writes go through to the wrapped entity.
 * Identity and context (run, cycle, flow channel, solution, expected concentration, unit,
 * dilution) are fixed at construction, mostly taken from the curve origin and the injection.
 * Whether the point is included is not stored: a delegate is asked on each read. Normalization is
 * applied or removed as a pair of changes, the factor on the entity and the after-normalization
 * measured value.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models
{
    public class PointModel
    {
        /// <summary>
        /// Shared with the two results models below and changed in place by the assign and clear
        /// methods, so the entity always holds the latest values.
        /// </summary>
        private readonly PointEntity _pointEntity;
        private readonly PointResultsModel _resultsBeforeNormalization;
        private readonly PointResultsModel _resultsAfterNormalization;

        /// <summary>
        /// Called on every read of Included; the public constructor makes it read the curve's
        /// markers, so the answer follows later marker changes without any update here.
        /// </summary>
        protected Func<bool> IncludedFunction { get; set; }

        public int RunNumber { get; }
        public short FlowChannel { get; }
        public short CycleNumber { get; }
        public int CumulativeCycleNumber { get; }
        public string Solution { get; }
        /// <summary>
        /// Read from the before-normalization results only, whatever mode was used when the
        /// concentrations were assigned.
        /// </summary>
        public int? CalibrationCurveNumber => this._resultsBeforeNormalization.CalibrationCurveNumber;
        public ConcentrationUnitDataModelType ConcentrationUnit { get; }
        public float? Dilution { get; }
        public bool Included => this.IncludedFunction();

        public float? ExpectedConcentration { get; }
        /// <summary>
        /// These three are null while no normalization is assigned, that is after construction from
        /// a default entity or after ClearNormalizationFactor.
        /// </summary>
        public double? ChannelNormalizationFactor => this._pointEntity.ChannelNormalization?.Factor;
        public int? ChannelNormalizationRunNumber => this._pointEntity.ChannelNormalization?.RunNumber;
        public short? ChannelNormalizationCycleNumber => this._pointEntity.ChannelNormalization?.CycleNumber;
        public IKey CurveKey { get; }

        /// <summary>
        /// Any mode other than Before, including values added later to the enum, selects the
        /// after-normalization results.
        /// </summary>
        private PointResultsModel GetResults(ChannelNormalizationMode mode)
        {
            switch (mode)
            {
                case ChannelNormalizationMode.Before:
                    return this._resultsBeforeNormalization;
                default:
                    return this._resultsAfterNormalization;
            }
        }

        public double? GetMeasuredValue(ChannelNormalizationMode mode)
        {
            return this.GetResults(mode).MeasuredValue;
        }

        public float? GetMeasuredConcentrationEqualToValue(ChannelNormalizationMode mode)
        {
            return this.GetResults(mode).MeasuredConcentration.EqualToValue;
        }

        public float? GetMeasuredConcentrationGreaterThanValue(ChannelNormalizationMode mode)
        {
            return this.GetResults(mode).MeasuredConcentration.GreaterThanValue;
        }

        public float? GetMeasuredConcentrationLessThanValue(ChannelNormalizationMode mode)
        {
            return this.GetResults(mode).MeasuredConcentration.LessThanValue;
        }

        public ConcentrationValueModel GetMeasuredConcentration(ChannelNormalizationMode mode)
        {
            return this.GetResults(mode).MeasuredConcentration;
        }

        public float? GetCalculatedConcentrationEqualToValue(ChannelNormalizationMode mode)
        {
            return this.GetResults(mode).CalculatedConcentration.EqualToValue;
        }

        public float? GetCalculatedConcentrationGreaterThanValue(ChannelNormalizationMode mode)
        {
            return this.GetResults(mode).CalculatedConcentration.GreaterThanValue;
        }

        public float? GetCalculatedConcentrationLessThanValue(ChannelNormalizationMode mode)
        {
            return this.GetResults(mode).CalculatedConcentration.LessThanValue;
        }

        public double? GetComparedToExpectedPercent(ChannelNormalizationMode mode)
        {
            return this.GetResults(mode).ComparedToExpectedPercent;
        }

        public ConcentrationValueModel GetCalculatedConcentration(ChannelNormalizationMode mode)
        {
            return this.GetResults(mode).CalculatedConcentration;
        }

        public float? GetAverageCalculatedConcentration(ChannelNormalizationMode mode)
        {
            return this.GetResults(mode).AverageCalculatedConcentration;
        }

        public double? GetAverageComparedToExpectedPercent(ChannelNormalizationMode mode)
        {
            return this.GetResults(mode).AverageComparedToExpectedPercent;
        }

        public double? GetCoefficientOfVariationPercent(ChannelNormalizationMode mode)
        {
            return this.GetResults(mode).CoefficientOfVariationPercent;
        }

        /// <summary>
        /// Set only by the public constructor; the protected constructor leaves it null unless a
        /// derived class assigns it.
        /// </summary>
        public ICurveModel Curve { get; }

        /// <summary>
        /// Argument expressions run left to right, so the first use of curve and of injection goes
        /// through PassThroughIfNotNull and throws ArgumentNullException before any later curve or
        /// injection member is read. A null solution from the injection becomes an empty string.
        /// The Included lambda captures the curve itself, not the current marker value.
        /// </summary>
        public PointModel(
            PointEntity pointEntity,
            IInjectionModel injection,
            NamedSubInjectionType namedSubInjection,
            ICurveModel curve)
            : this(
                pointEntity,
                PassThroughIfNotNull(curve).CurveOrigin.RunNumber,
                curve.CurveOrigin.CycleNumber,
                curve.CurveOrigin.CumulativeCycleNumber,
                curve.CurveOrigin.FlowChannel,
                PassThroughIfNotNull(injection).SolutionFromTypePattern(namedSubInjection) ?? string.Empty,
                injection.ConcentrationFromTypePattern(namedSubInjection),
                curve.ConcentrationUnit,
                injection.Dilution,
                () => curve.Markers.Included)
        {
            Curve = curve;
        }

        protected PointModel(
            PointEntity pointEntity,
            int runNumber,
            short cycleNumber,
            int cumulativeCycleNumber,
            short flowChannel,
            string solution,
            float? expectedConcentration,
            ConcentrationUnitDataModelType concentrationUnit,
            float? dilution,
            Func<bool> includedFunction)
        {
            // Both results models and the curve key are built from the entity, so it must be
            // checked before they are created.
            this._pointEntity = pointEntity ?? throw new ArgumentNullException(nameof(pointEntity));
            _resultsBeforeNormalization = new PointResultsModel(_pointEntity.ResultsBeforeNormalization);
            _resultsAfterNormalization = new PointResultsModel(_pointEntity.ResultsAfterNormalization);
            this.CurveKey = new StringKey(_pointEntity.CurveKey);
            this.Solution = solution;
            this.ExpectedConcentration = expectedConcentration;
            this.RunNumber = runNumber;
            this.FlowChannel = flowChannel;
            this.CycleNumber = cycleNumber;
            this.CumulativeCycleNumber = cumulativeCycleNumber;
            this.ConcentrationUnit = concentrationUnit;
            this.Dilution = dilution;
            this.IncludedFunction = includedFunction;
        }

        /// <summary>
        /// An expression form of the null check, needed because a constructor initializer cannot
        /// run statements before chaining.
        /// </summary>
        private static ICurveModel PassThroughIfNotNull(ICurveModel curve)
        {
            return curve ?? throw new ArgumentNullException(nameof(curve));
        }

        private static IInjectionModel PassThroughIfNotNull(IInjectionModel injection)
        {
            return injection ?? throw new ArgumentNullException(nameof(injection));
        }

        /// <summary>
        /// Adds the wrapped entity itself, not a copy, so later changes through this model show up
        /// in the collection.
        /// </summary>
        public void AddTo(ICollection<PointEntity> points)
        {
            points.Add(this._pointEntity);
        }

        /// <summary>
        /// Adds the raw curve key string as stored on the entity, the same text CurveKey wraps.
        /// </summary>
        public void AddTo(ICollection<string> points)
        {
            points.Add(this._pointEntity.CurveKey);
        }

        public void AssignConcentrations(
            ChannelNormalizationMode mode,
            ConcentrationValueModel measuredConcentration,
            ConcentrationValueModel calculatedConcentration,
            int? calibrationCurveNumber)
        {
            // The chosen results model also clears its aggregates and recomputes the
            // compared-to-expected percent, so aggregates must be assigned again after this.
            this.GetResults(mode).AssignConcentrations(
                measuredConcentration,
                calculatedConcentration,
                calibrationCurveNumber);
        }

        public void ClearAggregateValues(ChannelNormalizationMode mode)
        {
            this.GetResults(mode).ClearAggregateValues();
        }

        public void AssignAggregateValues(
            ChannelNormalizationMode mode,
            float? averageCalculatedConcentration,
            double? averageComparedToExpectedPercent,
            double? coefficientOfVariationPercent)
        {
            this.GetResults(mode).AssignAggregateValues(
                averageCalculatedConcentration,
                averageComparedToExpectedPercent,
                coefficientOfVariationPercent);
        }

        public void ClearNormalizationFactor()
        {
            // Both halves are cleared together so the after-normalization measured value never
            // stays behind without a factor, or the other way round.
            this._pointEntity.ChannelNormalization = null;
            this._resultsAfterNormalization.MeasuredValue = null;
        }

        public void AssignChannelNormalization(
            int runNumber,
            short cycleNumber,
            double factor,
            double normalizedValue)
        {
            // A new factor entity replaces any earlier one, so only the latest run, cycle and
            // factor are kept.
            this._pointEntity.ChannelNormalization = new ChannelNormalizationFactorEntity
            {
                RunNumber = runNumber,
                CycleNumber = cycleNumber,
                Factor = factor
            };
            // The normalized value is passed in ready-made, not derived here from the factor;
            // callers keep the two consistent.
            this._resultsAfterNormalization.MeasuredValue = normalizedValue;
        }

        public static PointEntity CreateDefaultEntity(
            IKey curveKey,
            PointResultsEntity resultsBeforeNormalizationEntity,
            PointResultsEntity resultsAfterNormalizationEntity)
        {
            // Builds the entity that the protected constructor expects; results entities come from
            // the caller, and no normalization is set at the start.
            return new PointEntity
            {
                CurveKey = curveKey.AsString(),
                ResultsBeforeNormalization = resultsBeforeNormalizationEntity,
                ResultsAfterNormalization = resultsAfterNormalizationEntity,
                ChannelNormalization = null
            };
        }
    }
}
