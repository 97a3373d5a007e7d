/*
 * Expresses a control-based cutoff for one curve group either as a raw response or as a number of
 * control standard deviations from the control average. The entity stores one value and a
 * ValueType; Response and StandardDeviation return that value when the type matches and otherwise
 * convert it through the selected control's average and standard deviation from the deviations
 * calculator. Writing either property switches the stored type to that kind. Both getters return
 * null while no control is selected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Solrato.BelbeZo;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using static Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.BoundaryValueTypeDal;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking.GroupBoundaries
{
    public class ControlBasedGroupBoundary : IGroupBoundary
    {
        private const double Tolerance = 0.001;

        private readonly CurveGroupModel _group;
        private readonly BoundaryEntity _entity;
        private readonly IDeviationsCalculator _deviationsCalculator;

        public double? Response
        {
            get => GetResponse();
            set => SetValueFor(BoundaryValueTypeDal.Response, Response, value);
        }

        public double? StandardDeviation
        {
            get => GetStandardDeviation();
            set => SetValueFor(BoundaryValueTypeDal.StandardDeviation, StandardDeviation, value);
        }

        public string SelectedControl
        {
            get => _entity.SelectedControl;
            // Changing the control rewrites nothing in the stored value, so whichever of Response
            // or StandardDeviation is derived changes with the new control's statistics.
            set => _entity.SelectedControl = value;
        }

        public IList<string> AvailableControls => _deviationsCalculator.ControlsAvailableFor(_group);

        public double ControlStandardDeviation => _deviationsCalculator.ControlStandardDeviationFor(_group, SelectedControl);

        public double? ControlAverage => _deviationsCalculator.ControlAverageFor(_group, SelectedControl);

        public ControlBasedGroupBoundary(CurveGroupModel group, BoundaryEntity entity, IDeviationsCalculator deviationsCalculator)
        {
            _group = group;
            _entity = entity;
            _deviationsCalculator = deviationsCalculator;
        }

        private double? GetStandardDeviation()
        {
            if (SelectedControl == null)
            {
                return null;
            }


            var valueType = _entity.ValueType;
            switch (valueType)
            {
                case Undefined:
                    return null;
                case BoundaryValueTypeDal.Response:
                    return ResponseAsStandardDeviation(_entity.Value);
                case BoundaryValueTypeDal.StandardDeviation:
                    return _entity.Value;
                // Binding-level and percentage types have no meaning for a control-based boundary
                // and throw here.
                default:
                    throw new InvalidEnumArgumentException(_entity.ValueType.ToString());
            }
        }

        private double? ResponseAsStandardDeviation(double? value)
        {
            if (ControlAverage == null)
            {
                return null;
            }

            // Converts a response into deviations: with average 100 and deviation 20, a response
            // of 140 gives (140 - 100) / 20 = 2.
            return (value - ControlAverage) / ControlStandardDeviation;
        }

        private double? GetResponse()
        {
            if (SelectedControl == null)
            {
                return null;
            }

            var valueType = _entity.ValueType;
            switch (valueType)
            {
                case Undefined:
                    return null;
                case BoundaryValueTypeDal.Response:
                    return _entity.Value;
                case BoundaryValueTypeDal.StandardDeviation:
                    return StandardDeviationAsResponse(_entity.Value);
                default:
                    throw new InvalidEnumArgumentException(_entity.ValueType.ToString());
            }
        }

        private double? StandardDeviationAsResponse(double value)
        {
            if (ControlAverage == null)
            {
                return null;
            }

            // Inverse of the conversion above: 2 deviations with average 100 and deviation 20
            // gives 100 + 2 * 20 = 140.
            return ControlAverage + value * ControlStandardDeviation;
        }

        /// <summary>
        /// Same rule as the binding level boundary: null or NaN clears the type to Undefined;
        /// setting null on an already empty boundary does nothing.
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
                // Only the type and value change; there is no PercentHits bookkeeping for this
                // kind of boundary.
                _entity.Value = newValue.Value;
            }
        }
    }
}
