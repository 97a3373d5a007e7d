/*
 * Computes averages, standard deviations and the list of available controls for a curve group,
 * from one column's values on curves whose selected report point is a positive or negative control
 * injection. SetCurrentColumn and SetCurrentReportPointKey store state that every later call
 * reads, so both should be set first. Included curves are matched to the report point key,
 * classified by the injection's type pattern, and wrapped in ControlPointData, whose ControlId
 * string groups responses per control. Column values are parsed to doubles, and a value that does
 * not parse is NaN.
 */
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models
{
    public class ControlSamplesCalculator : IDeviationsCalculator
    {
        private ICurvePointSource _column;
        private ReportPointDataModelKey _reportPointKey;

        public void SetCurrentColumn(ICurvePointSource column)
        {
            _column = column;
        }

        public void SetCurrentReportPointKey(ReportPointDataModelKey reportPointKey)
        {
            _reportPointKey = reportPointKey;
        }

        public double? AverageResponseFor(CurveGroupModel group)
        {
            var responses = new List<double>();
            foreach (var curve in group.Curves.Where(c => c.Markers.Included))
            {
                var response = Response(curve);
                if (!double.IsNaN(response))
                    responses.Add(response);
            }

            // Only parsed values count, so an empty group or one where every value is NaN gives
            // null; for example, 2, NaN and 4 give 3.
            return responses.Any() ? responses.Average() : null;
        }

        public double? ControlAverageFor(CurveGroupModel group, string control)
        {
            // Responses are picked by matching ControlId, so one solution at two concentrations
            // counts as two separate controls.
            var responses = ControlResponses(group, control).ToList();
            return responses.Any() ? responses.Average() : null;
        }

        public double ControlStandardDeviationFor(CurveGroupModel group, string control)
        {
            // Values are narrowed to float for FloatValuesCalculator, and a single response
            // returns a deviation of 0 directly.
            var responses = ControlResponses(group, control).Select(d => (float)d).ToList();
            if (responses.Count == 1)
            {
                return 0;
            }

            return new FloatValuesCalculator(responses).StandardDeviation();
        }

        private IEnumerable<double> ControlResponses(CurveGroupModel group, string control)
        {
            return ControlPointsFor(group)
                .Where(c => c.IsSameById(control))
                .Select(Response);
        }
        
        private double Response(ControlPointData cp)
        {
            return Response(cp.Curve);
        }

        double Response(ICurveModel curve)
        {
            // A missing column or a null value for the curve gives NaN rather than an exception.
            if (_column?.ValueFor(curve) == null)
                return double.NaN;

            // The value goes through ToString and double.TryParse with the current culture, so
            // "1.5" gives 1.5 while non-numeric text gives NaN.
            return double.TryParse(_column.ValueFor(curve).ToString(), out var result) ? result : double.NaN;
        }

        public string[] ControlsAvailableFor(CurveGroupModel group)
        {
            var cps = ControlPointsFor(group).ToList();
            // Sorting uses ControlPointData.CompareTo, which puts negative controls first, and the
            // ids are then deduplicated from that sorted sequence.
            cps.Sort();
            return cps
                .Select(c => c.ControlId)
                .Distinct()
                .ToArray();
        }

        private IEnumerable<ControlPointData> ControlPointsFor(CurveGroupModel group)
        {
            foreach (var curve in group.Curves.Where(c => c.Markers.Included))
            {
                // The curve's own equal key instance is taken because it carries HasInjection and
                // NamedSubInjection for this curve.
                var rpKey = curve.ReportPoints.Keys.FirstOrDefault(r => r.Equals(_reportPointKey));
                if (rpKey == null || !rpKey.HasInjection || _column.ValueFor(curve) == null)
                    continue;

                var rp = curve.ReportPoints.GetInjection(rpKey);
                var type = rp.ControlTypeFromTypePattern(rpKey.NamedSubInjection);

                // Only positive and negative controls are yielded; blank and other control types
                // are skipped here.
                if (type == ControlDataModelType.PositiveControl ||
                    type == ControlDataModelType.NegativeControl)
                {
                    yield return new
                        ControlPointData(curve, type,
                            rp.SolutionFromTypePattern(rpKey.NamedSubInjection) ?? "",
                            curve.ReportPoints.GetInjection(rpKey).UniqueConcentration);
                }
            }
        }
    }

    public class ControlPointData : System.IComparable<ControlPointData>
    {
        public ICurveModel Curve { get; }
        public ControlDataModelType ControlType { get; }
        public string Solution { get; }
        public float? Concentration { get; }
        internal string ControlId { get; }

        public ControlPointData(ICurveModel curve, ControlDataModelType controlType, string solution, float? concentration)
        {
            Curve = curve;
            ControlType = controlType;
            Solution = solution;
            Concentration = concentration;
            // For example, a positive control of solution S at concentration 2.5 gets "Positive
            // control: S [Conc=2.5]", or "[Conc=N/A]" without a concentration.
            ControlId = ControlTypeAsDisplayString() + ": " + Solution + " [Conc=" + ConcentrationAsString(concentration) + "]";
        }

        private static string ConcentrationAsString(float? concentration)
        {
            // Current-culture formatting means 2.5 appears as "2,5" under a comma-decimal culture,
            // which changes ControlId.
            return concentration != null ? concentration.Value.ToString(System.Globalization.CultureInfo.CurrentCulture) : "N/A";
        }

        private string ControlTypeAsDisplayString()
        {
            switch (ControlType)
            {
                case ControlDataModelType.BlankControl:
                    return "Blank control";
                case ControlDataModelType.PositiveControl:
                    return "Positive control";
                case ControlDataModelType.NegativeControl:
                    return "Negative control";
                default:
                    return ControlType.ToString();
            }
        }

        public bool IsSameById(string id)
        {
            return ControlId.Equals(id);
        }

        /// <summary>
        /// Orders by control type with negative controls ahead of all others, then by solution
        /// using invariant-culture comparison, then by concentration. When this side's
        /// concentration is null the result is 0; when only the other is null, the boxed comparison
        /// returns 1, so 2.5 sorts after null.
        /// </summary>
        public int CompareTo(ControlPointData other)
        {
            if (other == null)
                throw new System.ArgumentNullException(nameof(other));

            if (!ControlType.Equals(other.ControlType))
            {
                if (ControlType == ControlDataModelType.NegativeControl)
                    return -1;
                if (other.ControlType == ControlDataModelType.NegativeControl)
                    return 1;
                return ControlType.CompareTo(other.ControlType);
            }

            var result = string.Compare(Solution, other.Solution, System.StringComparison.InvariantCulture);
            if (result != 0)
            {
                return result;
            }
            if (Concentration != null)
                return Concentration.Value.CompareTo(other.Concentration);
            return 0;
        }
    }
}
