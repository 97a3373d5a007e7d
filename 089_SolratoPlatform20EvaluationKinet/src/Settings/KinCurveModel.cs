/*
 * Turns one kinetics curve into processed xy data and derives injection times, report points and
 * affinity points from it. CreateXyValues runs the data through KinCurveAlignment, then blank
 * subtraction in KinCurveSubtraction, then RemoveRanges, which sets removed and despiked points to
 * NaN. XyValues and AffinityPoints use the blank set last stored by Update, so Update has to run
 * first for their results to include blank subtraction. Times per sub-injection come from the
 * response injection's analysis sub-injections, shifted by KinCurveAlignment.XAlignment. Equality
 * and hashing use only CurveKey, and the entity passed in is handed on through AddTo.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.RemoveRanges.Models;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    public class KinCurveModel : AggregatingCurveModelBase
    {
        /// <summary>
        /// Supplies the range that RemoveRanges blanks when RemoveRangeAroundInject is true; it is
        /// also passed to KinCurveSubtraction.
        /// </summary>
        private readonly IDespiker _despiker;
        private readonly AffinityRangeModel _affinityRange;
        private readonly RemoveRangesCurveModel _removeRangesCurveModel;
        /// <summary>
        /// Stays null until Update is called; XyValues and AffinityPoints read whatever set is
        /// stored at the moment they are accessed.
        /// </summary>
        private SubtractionKinCurveSet _blankCurveSet;

        public KinCurveModel(ICurveModel curveModel, AffinityRangeModel affinityRange,
            RemoveRangesCurveModel removeRangesCurveModel, VariableAndResponseInjectionProvider variableAndResponseInjectionProvider,
            KinCurveEntity entity, IDespiker despiker) : base(curveModel)
        {
            // A null argument here fails at construction rather than on the first read of curve
            // data.
            if (curveModel == null) throw new ArgumentNullException("curveModel");
            if (affinityRange == null) throw new ArgumentNullException("affinityRange");
            if (removeRangesCurveModel == null) throw new ArgumentNullException("removeRangesCurveModel");
            if (entity == null) throw new ArgumentNullException("entity");
            _affinityRange = affinityRange;
            _despiker = despiker;
            _removeRangesCurveModel = removeRangesCurveModel;
            KinCurveAlignment = new KinCurveAlignment(curveModel, variableAndResponseInjectionProvider);
            KinCurveSubtraction = new KinCurveSubtraction(CurveModel, despiker);
            VariableAndResponseInjectionProvider = variableAndResponseInjectionProvider;
            // The Markers override returns this wrapper around the curve's markers.
            KinMarkers = new KinMarkers(curveModel.Markers);
            Entity = entity;
        }

        private KinCurveEntity Entity { get; }

        public VariableAndResponseInjectionProvider VariableAndResponseInjectionProvider { get; }

        public KinCurveAlignment KinCurveAlignment { get; set; }

        public KinCurveSubtraction KinCurveSubtraction { get; set; }

        public RangeListModel RemovedRanges => _removeRangesCurveModel.RemovedRanges;

        /// <summary>
        /// Passes through to the remove-ranges model; when true, RemoveRanges also blanks every
        /// point inside the despiker range.
        /// </summary>
        public bool RemoveRangeAroundInject
        {
            get => _removeRangesCurveModel.RemoveRangeAroundInject;
            set => _removeRangesCurveModel.RemoveRangeAroundInject = value;
        }

        /// <summary>
        /// Rebuilt on every access, which reruns alignment, blank subtraction and range removal
        /// each time.
        /// </summary>
        public override XyValues XyValues => CreateXyValues(_blankCurveSet);

        public KinMarkers KinMarkers { get; }

        public override Markers Markers => KinMarkers;

        public ReadOnlyCollection<double> RestartTimes
        {
            get
            {
                var restartTimes = new List<double>();
                // Runs once per analysis sub-injection and adds the start, then the stop, so three
                // sub-injections give six entries; a sub-injection with no stop time adds NaN.
                for (var subInjectionIndex = 0;
                    subInjectionIndex <= VariableAndResponseInjectionProvider.ResponseInjection(Injections).SubInjectionCount(SubInjectionFilter.ForAnalysis) - 1;
                    subInjectionIndex++)
                {
                    restartTimes.Add(AlignedInjectionStartTime(subInjectionIndex));
                    restartTimes.Add(AlignedInjectionStopTime(subInjectionIndex));
                }

                return new ReadOnlyCollection<double>(restartTimes);
            }
        }

        public ControlDataModelType ControlType => InjectionExtensions.ControlTypeFromTypePattern(VariableAndResponseInjectionProvider.ResponseInjection(Injections),
            VariableAndResponseInjectionProvider.NamedSubInjectionForSelectedResponseInjection);

        public InjectionTypeAndIndexModel InjectionTypeAndIndexModel => VariableAndResponseInjectionProvider.ResponseInjection(Injections).InjectionTypeAndIndexModel;

        /// <summary>
        /// Evals a double or a expression. Returns NaN if expression cant be evaluated.
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        public double GetValueFromExpression(string expression)
        {
            // Null throws and empty returns NaN; a plain number in invariant format such as
            // "1.5e3" returns 1500 without touching the curve data.
            if (expression == null)
                throw new ArgumentNullException("expression");
            if (expression.Length == 0)
                return double.NaN;

            if (double.TryParse(expression, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out var expressionValue))
            {
                return expressionValue;
            }

            // Any other text is evaluated against the processed curve as x and y arrays, including
            // blank subtraction and NaN-removed points; if there are no arrays the result is NaN.
            var arrayResults = XyValues.CreateArrays();
            if (arrayResults == null)
                return double.NaN;
            return BelbeZo.CurveMath.CurveCalcChar(expression, arrayResults.XValues(), arrayResults.YValues());
        }

        public float AlignedInjectionStartTime(
            int subInjectionIndex)
        {
            // ElementAtOrDefault gives null for an index past the analysis sub-injections, and
            // that maps to NaN instead of an exception; a start of 120 with XAlignment -5 returns
            // 115.
            var injectWindow = VariableAndResponseInjectionProvider.ResponseInjection(Injections).SubInjections(SubInjectionFilter.ForAnalysis).ElementAtOrDefault(subInjectionIndex);
            return injectWindow == null ? float.NaN : (float) (injectWindow.StartTime + KinCurveAlignment.XAlignment);
        }

        public float AlignedInjectionStopTime(
            int subInjectionIndex)
        {
            var injectWindow = VariableAndResponseInjectionProvider.ResponseInjection(Injections).SubInjections(SubInjectionFilter.ForAnalysis).ElementAtOrDefault(subInjectionIndex);
            // An out-of-range index or a sub-injection without a stop time gives NaN.
            if (injectWindow != null && injectWindow.StopTime.HasValue)
            {
                return (float) (injectWindow.StopTime + KinCurveAlignment.XAlignment);
            }

            return float.NaN;
        }

        public float AlignedDissociationEndTime(
            int subInjectionIndex)
        {
            var injectWindow = VariableAndResponseInjectionProvider.ResponseInjection(Injections).SubInjections(SubInjectionFilter.ForAnalysis).ElementAtOrDefault(subInjectionIndex);
            if (injectWindow == null)
                return float.NaN;

            // Uses the dissociation end if it is set, otherwise the injection stop, and returns
            // NaN when neither is set.
            if (injectWindow.DissociationEndTime.HasValue)
                return (float) (injectWindow.DissociationEndTime.Value + KinCurveAlignment.XAlignment);

            if (injectWindow.StopTime.HasValue)
                return (float) (injectWindow.StopTime + KinCurveAlignment.XAlignment);

            return float.NaN;
        }

        public float TimeOfFirstPointAfterInjectionStop(int injectionIndex, bool positive)
        {
            var injectionStopTime = AlignedInjectionStopTime(injectionIndex);
            if (float.IsNaN(injectionStopTime))
                return float.NaN;
            // Takes the first x strictly after the aligned stop whose y is not NaN, so removed
            // points are skipped; with a stop of 100, a NaN point at 101 and a valid point at 102,
            // the result is 102.
            var firstXAfter = GetFirstXAfter(XyValues.XValues, XyValues.YValues, injectionStopTime);
            //If we want only positive we setting it to at least zero
            if (positive && firstXAfter < 0)
                firstXAfter = 0;
            // NaN fails the less-than-zero test, so a missing point stays NaN even when positive
            // is set.
            return firstXAfter;
        }

        public double MaximumResponseAfterInjectionStop(int injectionIndex, bool positive)
        {
            var injectionStopTime = AlignedInjectionStopTime(injectionIndex);
            if (float.IsNaN(injectionStopTime))
                return double.NaN;

            // The result is the largest non-NaN y strictly after the aligned stop time, or NaN
            // when no such point exists.
            var firstXAfter = GetMaximumYAfter(XyValues.XValues, XyValues.YValues, injectionStopTime);
            //If we want only positive we setting it to at least zero
            if (positive && firstXAfter < 0)
                firstXAfter = 0;
            return firstXAfter;
        }

        public static KinCurveEntity CreateDefaultEntity(IKey curveKey)
        {
            // Fills only CurveKey, stored as the string from AsString.
            return new KinCurveEntity
            {
                CurveKey = curveKey.AsString(),
            };
        }

        /// <summary>
        /// Add curve entity to collection
        /// </summary>
        internal void AddTo(ICollection<KinCurveEntity> collection)
        {
            // Adds the entity given to the constructor; calling this twice adds it twice unless
            // the collection rejects duplicates.
            collection.Add(Entity);
        }

        /// <summary>
        /// A new list is built on each access, so every read recomputes the curve and the report
        /// points.
        /// </summary>
        public ReadOnlyCollection<AffinityPoint> AffinityPoints => CreateAffinityPoints().ToList().AsReadOnly();

        /// <summary>
        /// Get concentrations in molar
        /// </summary>
        public IReadOnlyList<double> ConcentrationsInMolar
        {
            get
            {
                // Converts the response injection's sub-injection concentrations using the curve's
                // concentration unit and the response injection's molecular weight; each access
                // converts again.
                var concentrations = VariableAndResponseInjectionProvider.ResponseInjection(Injections)
                    .SubInjectionConcentrations;
                return Evaluation.EvaluationManagement.Common.ConcentrationUnitConverter.ConvertToMolar(concentrations,
                    CurveModel.ConcentrationUnit,
                    VariableAndResponseInjectionProvider.ResponseInjection(Injections).MolecularWeightFromTypePatternPreferSubInjectionA())
                    .ToList();
            }
        }

        private IEnumerable<AffinityPoint> CreateAffinityPoints()
        {
            var concentrations = ConcentrationsInMolar;
            // Uses the same stored blank set as XyValues, and computes the report point values
            // once for all analysis sub-injections.
            var xyValues = CreateXyValues(_blankCurveSet);
            var reportPointValues = CreateReportPointValues(xyValues);
            // Produces one entry per concentration by index, and index i also selects the report
            // point values, so a null entry keeps later entries in their positions.
            for (int subInjectionIndex = 0; subInjectionIndex < concentrations.Count; subInjectionIndex++)
            {
                var concentration = concentrations[subInjectionIndex];
                // A NaN concentration or a missing absolute response yields null for that index
                // instead of a point.
                if (double.IsNaN(concentration))
                {
                    yield return null;
                    continue;
                }

                var absoluteResponse = reportPointValues?[subInjectionIndex]?.AbsoluteResponse;
                if (!absoluteResponse.HasValue)
                {
                    yield return null;
                    continue;
                }

                // Slope and standard deviation are optional and stay null when the report point
                // has none.
                var slope = reportPointValues?[subInjectionIndex]?.Slope;
                var linearRegressionStandardDeviation =
                    reportPointValues?[subInjectionIndex]?.LinearRegressionStandardDeviation;
                yield return new AffinityPoint(this, concentration, (float) absoluteResponse.Value,
                    slope.HasValue ? (float?) slope.Value : null,
                    linearRegressionStandardDeviation.HasValue ? (float?) linearRegressionStandardDeviation.Value : null);
            }
        }

        /// <summary>
        /// Create xy values for the current settings selection
        /// </summary>
        /// <returns></returns>
        public XyValues CreateXyValuesNoBlankSubtraction()
        {
            // Passes null in place of the stored blank set, which XyValues would use.
            return CreateXyValues(null);
        }

        internal void Update(SubtractionKinCurveSet blankCurveSet)
        {
            // Only stores the set; UpdateCurveRelationships is what passes it on to
            // KinCurveSubtraction.
            _blankCurveSet = blankCurveSet;
        }

        private XyValues CreateXyValues(SubtractionKinCurveSet blankCurveSet)
        {
            // Blank subtraction uses the same XAlignment as the alignment step, and range removal
            // works on the subtracted y values; the y array from RemoveRanges has the same length
            // as the copied x values.
            var xyValues = KinCurveAlignment.CreateAdjustedXyValues();
            xyValues = KinCurveSubtraction.SubtractBlankCurves(blankCurveSet, xyValues, Injections, KinCurveAlignment.XAlignment);
            var removedRanges = RemoveRanges(xyValues.XValues, xyValues.YValues);
            return new XyValues(xyValues.XValues.ToArray(), removedRanges);
        }

        public void UpdateCurveRelationships()
        {
            // Forwards whatever set Update stored last, which is null if Update was never called.
            KinCurveSubtraction.UpdateCurveRelationships(_blankCurveSet);
        }

        private ReadOnlyCollection<ReportPointValues> CreateReportPointValues(XyValues xyValues)
        {
            // Holds one entry per analysis sub-injection, with null where no report point could be
            // located.
            return Enumerable.Range(0, VariableAndResponseInjectionProvider.ResponseInjection(Injections).SubInjectionCount(SubInjectionFilter.ForAnalysis))
                .Select(s => CalculateReportPointValues(xyValues, s)).ToList().AsReadOnly();
        }

        private ReportPointValues CalculateReportPointValues(XyValues xyValues, int subInjectionIndex)
        {
            var injectWindow = VariableAndResponseInjectionProvider.ResponseInjection(Injections).SubInjections(SubInjectionFilter.ForAnalysis).ElementAtOrDefault(subInjectionIndex);
            if (injectWindow == null)
                return null;
            // The affinity range picks the time for this sub-injection under the current
            // alignment; a missing time or location yields null for this index.
            var time = _affinityRange.GetTime(injectWindow, KinCurveAlignment.XAlignment);
            if (!time.HasValue)
                return null;
            var reportPointLocation = xyValues.CalculateReportPointLocation((float)time.Value, _affinityRange.Window);
            if (reportPointLocation == null)
                return null;
            return xyValues.CalculateReportPointValues(reportPointLocation);
        }

        private double[] RemoveRanges(IReadOnlyList<float> xValues,
            IReadOnlyList<double> yValues)
        {
            // The despiker range is computed once for the whole curve from the x values, the
            // injections and the alignment.
            var despikerRange = _despiker.GetDespikerRange(xValues, Injections, KinCurveAlignment.XAlignment);
            var removedYs = new double[yValues.Count];
            for (var index = 0; index < xValues.Count; index++)
            {
                // Removed ranges are tested at x plus XAlignment and the despiker range at the raw
                // x; for x 10 and alignment 2, removed ranges check 12 and the despiker range
                // checks 10.
                var alignedTime = xValues[index] + KinCurveAlignment.XAlignment;
                var time = xValues[index];
                var y = yValues[index];

                if (_removeRangesCurveModel.RemovedRanges.Contains(alignedTime) ||
                    (_removeRangesCurveModel.RemoveRangeAroundInject &&
                     despikerRange != null &&
                     despikerRange.Contains(time)))
                {
                    // NaN keeps the output the same length as xValues so indices stay paired; the
                    // later scans skip NaN points.
                    removedYs[index] = double.NaN;
                    continue;
                }

                removedYs[index] = y;
            }

            return removedYs;
        }

        private static float GetFirstXAfter(IReadOnlyList<float> xValues, IReadOnlyList<double> yValues, float xValue)
        {
            for (int i = 0; i <= xValues.Count - 1; i++)
            {
                var x = xValues[i];
                var y = yValues[i];
                if (x > xValue && !double.IsNaN(y)) return x;
            }
            return float.NaN;
        }

        private static double GetMaximumYAfter(IReadOnlyList<float> xValues, IReadOnlyList<double> yValues,
            float xValue)
        {
            // double.MinValue marks "nothing found", so if no non-NaN y follows xValue the method
            // returns NaN.
            double maxY = double.MinValue;
            for (int i = 0; i <= xValues.Count - 1; i++)
            {
                var x = xValues[i];
                var y = yValues[i];
                if (x > xValue && !double.IsNaN(y))
                    maxY = Math.Max(maxY, y);
            }

            if (maxY > double.MinValue)
                return maxY;
            return double.NaN;
        }

        public override bool Equals(object obj)
        {
            // The GetType comparison makes objects of different runtime types unequal even when
            // their CurveKey values match.
            if (obj == null || GetType() != obj.GetType()) return false;
            var model = obj as KinCurveModel;
            if (model == null)
                return false;
            return model.CurveKey == CurveKey;
        }

        public override int GetHashCode()
        {
            // Uses only CurveKey, matching Equals, so equal models hash alike.
            return CurveKey.GetHashCode();
        }
    }
}
