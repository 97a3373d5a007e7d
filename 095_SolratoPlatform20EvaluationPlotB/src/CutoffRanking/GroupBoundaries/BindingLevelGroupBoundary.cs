/*
 * Computes a binding-level-screen cutoff for one curve group, where the boundary entity stores a
 * single value plus a ValueType saying whether that value is a response, a binding level or a
 * target percentage of hits. Response, BindingLevel and PercentHits each return the stored value
 * when the type matches and otherwise derive it through the screen calculator and the group model
 * built in the constructor. Setting any of the three switches the entity's type to that property's
 * kind, so the last property written becomes the stored one and the other two follow from it. The
 * three getters throw for the StandardDeviation type.
 */
using System;
using System.ComponentModel;
using Solrato.BelbeZo;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using static Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.BoundaryValueTypeDal;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking.GroupBoundaries
{
    public class BindingLevelGroupBoundary : IGroupBoundary
    {
        private const double Tolerance = 0.001;

        private readonly BindingLevelGroupModel _bindingLevelGroupModel;
        private readonly BoundaryEntity _entity;
        private readonly PlotBindingLevelScreenCalculator _bindingLevelScreenCalculator;

        public double? Response
        {
            get => GetResponse();
            // The current derived Response is passed as the old value, so writing null to an
            // already empty boundary leaves the entity untouched.
            set => SetValueFor(BoundaryValueTypeDal.Response, Response, value);
        }

        public double? BindingLevel
        {
            get => GetBindingLevel();
            set => SetValueFor(BoundaryValueTypeDal.BindingLevel, BindingLevel, value);
        }

        public int? PercentHits
        {
            get => GetPercentHits(true);
            // For the percentage type, reading returns the percentage the calculator can actually
            // reach for the stored target, not the raw stored number.
            set => SetValueFor(BoundaryValueTypeDal.PercentWithoutBindingBehaviorMarkerAboveCutOff, PercentHits, value);
        }

        public bool ResponseSetFromEditBox { get; set; }

        /// <summary>
        /// True only while the stored value is a response and the caller has flagged it as typed
        /// in; the flag lives on this object, not in the entity.
        /// </summary>
        public bool KeepResponseLevel => _entity.ValueType == BoundaryValueTypeDal.Response && ResponseSetFromEditBox;

        /// <summary>
        /// Share of group points above the given response, as a percentage: 25 of 200 points gives
        /// 0.125 * 100 = 12.5. A null response yields null through nullable arithmetic.
        /// </summary>
        public double? BindingLevelForResponse(double? response)
        {
            var totalFactor = 100.0;
            var x = PointsAboveResponse(response) / (double?) PointsTotal;
            return x * totalFactor;
        }

        public int? PointsAbove
        {
            get
            {
                switch (_entity.ValueType)
                {
                    case Undefined:
                        return null;
                    case BoundaryValueTypeDal.Response:
                        return PointsAboveResponse(Response);
                    case BoundaryValueTypeDal.BindingLevel:
                        // The binding level is a percentage, so 0 or below means no points above
                        // and 100 or above means all of them; between those bounds the count goes
                        // through the response derived from the binding level.
                        return _entity.Value <= 0
                            ? 0
                            : _entity.Value >= 100
                                ? PointsTotal
                                : PointsAboveResponse(Response);
                    case PercentWithoutBindingBehaviorMarkerAboveCutOff:
                        return PointsAboveResponse(GetResponse());
                    case StandardDeviation:
                    default:
                        return null;
                }
            }
        }

        private int? PointsAboveResponse(double? response)
        {
            if (response == null)
            {
                return null;
            }

            return _bindingLevelScreenCalculator.NumberOfPointsAboveResponse(_bindingLevelGroupModel,
                response.Value);
        }

        public int PointsTotal =>
            _bindingLevelScreenCalculator.NumberOfPoints(_bindingLevelGroupModel);

        public int? PercentWithoutBindingBehaviorMarkerOfAll
        {
            get
            {
                var number = PointsTotal;
                // With no points there is no percentage, so null is returned instead of dividing
                // by zero.
                if (number == 0)
                {
                    return null;
                }

                var sum =
                    _bindingLevelScreenCalculator.CalculateNoOfPointsBelowBindingBehaviorMarkerAll(
                        _bindingLevelGroupModel);
                // Rounds half away from zero: 7 of 40 points is 17.5, reported as 18.
                return (int) Math.Round(100 * sum / (double) number, MidpointRounding.AwayFromZero);
            }
        }

        public BindingLevelGroupBoundary(
            CurveGroupModel group,
            BoundaryEntity entity,
            PlotBindingLevelScreenCalculator bindingLevelScreenCalculator,
            Func<ICurvePointSource> reportPointSource)
        {
            // Every count and response lookup in this class goes through this group model, which
            // wraps the group and the point-source factory.
            _bindingLevelGroupModel = new BindingLevelGroupModel(group, reportPointSource);
            _entity = entity;
            _bindingLevelScreenCalculator = bindingLevelScreenCalculator;
            // For a percentage boundary the stored target is replaced at construction by the
            // percentage the calculator can reach for this group; if none is found the type is
            // cleared to Undefined.
            if (_entity.ValueType == PercentWithoutBindingBehaviorMarkerAboveCutOff)
            {
                int? percent = CalculatePercentHitsFromTarget((int)entity.Value);
                SetValueFor(PercentWithoutBindingBehaviorMarkerAboveCutOff, PercentHits, percent);
            }
        }

        private double? GetBindingLevel()
        {
            var valueType = _entity.ValueType;
            switch (valueType)
            {
                case Undefined:
                    return null;
                case BoundaryValueTypeDal.Response:
                    return BindingLevelForResponse(Response);
                case BoundaryValueTypeDal.BindingLevel:
                    return _entity.Value;
                case PercentWithoutBindingBehaviorMarkerAboveCutOff:
                    // Finds the response cutoff that meets the percentage, then converts that
                    // cutoff into a binding level.
                    return CalculateBindingLevelFromPercentHits(PercentHits);
                case StandardDeviation:
                default:
                    throw new InvalidEnumArgumentException(_entity.ValueType.ToString());
            }
        }

        private double? GetResponse()
        {
            var valueType = _entity.ValueType;
            switch (valueType)
            {
                case Undefined:
                    return null;
                case BoundaryValueTypeDal.Response:
                    return _entity.Value;
                case BoundaryValueTypeDal.BindingLevel:
                    // GetValueOrDefault(NaN) passes a missing binding level to the calculator as
                    // NaN rather than null.
                    return _bindingLevelScreenCalculator.ResponseFor(_bindingLevelGroupModel, BindingLevel.GetValueOrDefault(double.NaN));
                case PercentWithoutBindingBehaviorMarkerAboveCutOff:
                    // The response is the cutoff that leaves the requested percentage of curves
                    // above it.
                    return _bindingLevelScreenCalculator.FindCutOffForNoOfIncludedCurvesAbove(_bindingLevelGroupModel,
                        PercentHits);
                case StandardDeviation:
                default:
                    throw new InvalidEnumArgumentException(_entity.ValueType.ToString());
            }
        }

        private int? GetPercentHits(bool useCalculated)
        {
            var valueType = _entity.ValueType;
            switch (valueType)
            {
                case Undefined:
                    return null;
                case BoundaryValueTypeDal.Response:
                    return CalculatePercentHitsFromResponse(Response);
                case BoundaryValueTypeDal.BindingLevel:
                    return CalculatePercentHitsFromBindingLevel(BindingLevel);
                case PercentWithoutBindingBehaviorMarkerAboveCutOff:
                    // With useCalculated false the stored integer is returned as is; SetValueFor
                    // relies on this to record the value just written without recalculating it.
                    if (!useCalculated)
                    {
                        return (int)_entity.Value;
                    }

                    return CalculatePercentHitsFromTarget((int)_entity.Value);
                case StandardDeviation:
                default:
                    throw new InvalidEnumArgumentException(_entity.ValueType.ToString());
            }
        }

        private double? CalculateBindingLevelFromPercentHits(int? percentHits)
        {
            var outcome =
                _bindingLevelScreenCalculator.FindCutOffForNoOfIncludedCurvesAbove(_bindingLevelGroupModel,
                    percentHits);
            return BindingLevelForResponse(outcome);
        }

        public int? CalculatePercentHitsFromBindingLevel(double? bindingLevel)
        {
            var response =
                _bindingLevelScreenCalculator.ResponseFor(_bindingLevelGroupModel, bindingLevel.GetValueOrDefault(double.NaN));
            return CalculatePercentHitsFromResponse(response);
        }

        private int? CalculatePercentHitsFromResponse(double? response)
        {
            // Zero points or no response gives null; otherwise the count below the marker above
            // the cutoff becomes a rounded percentage of all points, so 3 of 12 gives 25.
            if (PointsTotal == 0 || response == null)
            {
                return null;
            }

            var sum = _bindingLevelScreenCalculator.CalculateNoOfPointsBelowBindingBehaviorMarkerAboveCutOff(
                _bindingLevelGroupModel, response.Value);
            return (int) Math.Round(100 * sum / (double) PointsTotal, MidpointRounding.AwayFromZero);
        }

        private int? CalculatePercentHitsFromTarget(int? targetPercents)
        {
            return targetPercents == null
                ? null
                : _bindingLevelScreenCalculator.FindRealPercentFromTargetPercentage(
                    _bindingLevelGroupModel, targetPercents.Value);
        }

        /// <summary>
        /// Writing null or NaN clears the boundary to Undefined but keeps the last value in the
        /// entity.
        /// </summary>
        private void SetValueFor(BoundaryValueTypeDal type, double? oldValue, double? newValue)
        {
            if (oldValue == null && newValue == null)
            {
                return;
            }

            if (newValue == null || double.IsNaN(newValue.Value))
            {
                _entity.ValueType = Undefined;
            }
            else
            {
                _entity.ValueType = type;
                _entity.Value = newValue.Value;
                // Read after the new type and value are stored, so this reflects the new setting.
                // Each non-empty write refreshes the entity's PercentHits: 10 when no percentage
                // can be derived, otherwise the current percentage.
                if (PercentHits == null)
                {
                    _entity.PercentHits = 10;
                }
                else
                {
                    var percent = GetPercentHits(false);
                    _entity.PercentHits = percent.GetValueOrDefault();
                }
            }
        }

        public void Recalculate()
        {
            // The boundary caches no results of its own; each getter recomputes through the
            // calculator, so refreshing the group model is enough.
            _bindingLevelGroupModel.Recalculate();
        }
    }
}
