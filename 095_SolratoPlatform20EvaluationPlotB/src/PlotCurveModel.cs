/*
 * Presents either one curve or a channel-by-channel pair of curves as a single ICurveModel, so
 * plot code can treat both cases alike. The constructor refuses to nest another PlotCurveModel and
 * builds a combined key, which SplitCurveKey turns back into the two curve keys. Most curve data,
 * such as origin, injections, axis, values and units, comes from the first curve alone. Only the
 * key, the flow channel and run number strings, the markers, equality and hashing take the second
 * curve into account. Injection lookups go through the provider passed to the constructor.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models
{
    /// <summary>
    /// Represents a curve within a plot. This may be a single curve, or a channel by channel grouping of two curves. 
    /// This class encapsulates most common required functionailty in a plot so that clients don't need to know weatheter they are dealing
    /// with a plotCurveModel reprenting multiple curves or not
    /// </summary>
    public class PlotCurveModel : IMultipleCurveModel, IAlignableCurveModel, ICurveModel
    {
        private readonly ICurveModel _firstCurve;
        private readonly ICurveModel _secondCurve;

        /// <summary>
        /// True exactly when a second curve was supplied; hashing and the string properties branch
        /// on it.
        /// </summary>
        public bool ChByChActive => _secondCurve != null;

        public PlotCurveModel(ICurveModel firstCurve, ICurveModel secondCurve,
            VariableAndResponseInjectionProvider variableAndResponseInjectionProvider)
        {
            // Rejecting nested wrappers keeps every delegation to a wrapped curve one level deep.
            if (firstCurve is PlotCurveModel)
                throw new ArgumentException("Plot curve model can not hold object of type plot curve model", nameof(firstCurve));
            if (secondCurve is PlotCurveModel)
                throw new ArgumentException("Plot curve model can not hold object of type plot curve model", nameof(secondCurve));
            VariableAndResponseInjectionProvider = variableAndResponseInjectionProvider;
            _firstCurve = firstCurve;
            _secondCurve = secondCurve;
            // keep track of the combined key
            CurveKey = _secondCurve != null ? new StringKey($"{_firstCurve.CurveKey.AsString()};{_secondCurve.CurveKey.AsString()}") : _firstCurve.CurveKey;
        }

        public VariableAndResponseInjectionProvider VariableAndResponseInjectionProvider { get; }

        /// <summary>
        /// Yields the first curve and then the second, skipping any that is null, so a single-curve
        /// model yields one item.
        /// </summary>
        public IEnumerable<ICurveModel> MultipleCurves
        {
            get
            {
                if (_firstCurve != null)
                    yield return _firstCurve;
                if (_secondCurve != null) 
                    yield return _secondCurve;
            }
        }

        /// <summary>
        /// Falls back to the first curve when there is no second one, so a single-curve model
        /// answers with its first curve here.
        /// </summary>
        public ICurveModel SecondCurve => _secondCurve == null ? _firstCurve : _secondCurve;
        public ICurveModel FirstCurve => _firstCurve;

        /// <summary>
        /// Builds a new list on each call; the second curve is added only in channel-by-channel
        /// mode.
        /// </summary>
        public List<ICurveModel> Curves()
        {
            var returnValue = new List<ICurveModel> { _firstCurve };
            if (_secondCurve != null)
                returnValue.Add(_secondCurve);
            return returnValue;
        }

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType()) return false;

            var testee = obj as PlotCurveModel;
            if (testee == null) return false;

            // requirement for alignment case with no chanbychannel
            if (!FirstCurve.Equals(testee.FirstCurve)) return false;
            // For a single-curve model SecondCurve is its first curve, so this compares that curve
            // with the other model's second (or first) curve.
            if (SecondCurve != null && testee.SecondCurve != null && !SecondCurve.Equals(testee.SecondCurve)) return false;
            return true;
        }

        /// <summary>
        /// Adds the second curve's hash only in channel-by-channel mode; a single-curve model
        /// hashes the same as its first curve.
        /// </summary>
        public override int GetHashCode()
        {
            var returnValue = FirstCurve.GetHashCode();
            if (ChByChActive)
                returnValue = returnValue + SecondCurve.GetHashCode();
            return returnValue;
        }

        /// <summary>
        /// Example: curve keys "A" and "B" give the combined key "A;B"; a single curve keeps its
        /// own key object.
        /// </summary>
        public IKey CurveKey { get; }

        /// <summary>
        /// Reverses the combined key built above: "first;second" gives both curve keys, and a key
        /// without the separator gives itself and null.
        /// </summary>
        public static (IKey FirstCurveKey, IKey SecondCurveKey) SplitCurveKey(IKey curveKey)
        {
            // Example: "A;B" gives keys "A" and "B"; "A" gives the original key and null; "A;B;C"
            // splits into three parts and is also returned whole with null.
            var parts = curveKey.AsString().Split(';');
            return parts.Length == 2 ? (new StringKey(parts[0]), new StringKey(parts[1])) : (curveKey, null);
        }

        public string FlowChannelAsString
        {
            get
            {
                // Uses the invariant culture; a pair on channels 1 and 2 gives "1;2".
                if (_secondCurve == null)
                    return _firstCurve.CurveOrigin.FlowChannel.ToString(System.Globalization.CultureInfo.InvariantCulture);
                else
                    return _firstCurve.CurveOrigin.FlowChannel.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";" + _secondCurve.CurveOrigin.FlowChannel.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        public string RunNumberAsString
        {
            get
            {
                var returnValue = _firstCurve.CurveOrigin.RunNumber.ToString(System.Globalization.CultureInfo.InvariantCulture);
                if (_secondCurve == null)
                    return returnValue;
                // Run numbers are joined only when they differ: runs 5 and 5 give "5", runs 5 and
                // 6 give "5;6".
                if (_firstCurve.CurveOrigin.RunNumber == _secondCurve.CurveOrigin.RunNumber)
                    return returnValue;
                return returnValue + ";" + _secondCurve.CurveOrigin.RunNumber.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        public CurveOrigin CurveOrigin => _firstCurve.CurveOrigin;

        /// <summary>
        /// The provider picks the variable or response injection from the first curve's injections.
        /// </summary>
        public IInjectionModel VariableInjection => VariableAndResponseInjectionProvider.VariableInjection(_firstCurve.Injections);
        public IInjectionModel ResponseInjection => VariableAndResponseInjectionProvider.ResponseInjection(_firstCurve.Injections);

        public LigandModel LigandModel => _firstCurve.LigandModel;

        public InjectionsModel Injections => _firstCurve.Injections;

        public string ConcentrationUnitAsString => _firstCurve.ConcentrationUnitAsString;

        public ConcentrationUnitDataModelType ConcentrationUnit => _firstCurve.ConcentrationUnit;

        /// <summary>
        /// Each read wraps the first curve's report points in a new ReportPoints instance.
        /// </summary>
        public global::Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic.ReportPoints ReportPoints => new global::Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic.ReportPoints(_firstCurve.ReportPoints);

        public double? AbsoluteResponsePrecedingBaselineReportPointOfSelectedResponseInjection()
        {
            return VariableAndResponseInjectionProvider.AbsoluteResponsePrecedingBaselineReportPointOfSelectedResponseInjection(_firstCurve.ReportPoints);
        }

        public Axis Axis => _firstCurve.Axis;

        public XyValues XyValues => _firstCurve.XyValues;

        public Markers Markers
        {
            get
            {
                // Marker priority for a pair: an excluded second curve, then an excluded first
                // curve, then a second curve carrying any marker, else the first curve.
                if (_secondCurve == null)
                    return _firstCurve.Markers;
                if (_secondCurve.Markers.Excluded)
                    return _secondCurve.Markers;
                if (_firstCurve.Markers.Excluded)
                    return _firstCurve.Markers;
                if (_secondCurve.Markers.HasCurveAnyMarker())
                    return _secondCurve.Markers;
                return _firstCurve.Markers;
            }
        }
    }
}
