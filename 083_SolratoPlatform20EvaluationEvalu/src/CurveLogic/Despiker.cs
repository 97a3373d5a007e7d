/*
 * Smooths injection spikes out of a sampled curve by passing its points to a median filter
 * configured from a shared parameter set, together with the start and stop time of every
 * injection. The event times come either from an InjectionsModel, shifted by an x adjustment, or
 * from raw injection models filtered by sub-injection kind. Each time is paired, at the same
 * index, with a flag that marks regeneration and classic solvent-correction steps for stronger
 * despiking. A separate query returns the curve x values that fall inside the standard filter
 * windows after those events. Both paths skip curves with fewer than two points, because the
 * sample time is taken from the spacing of the first two x values.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Common.Despiker;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic
{
    public class Despiker : IDespiker
    {
        private readonly IDictionary<string, float> _parameters;
        private readonly bool _useDespiker;

        public Despiker(IDictionary<string, float> parameters, bool useDespiker)
        {
            // Copies the caller's dictionary, so later changes to it do not alter this instance's
            // filter configuration.
            _parameters = new Dictionary<string, float>(parameters);
            _useDespiker = useDespiker;
        }

        public float[] GetDespikerRange(IReadOnlyList<float> xValues, InjectionsModel injectionsModel, float xAdjustment)
        {
            // Returns null, not an empty array, for fewer than two points, because the filter
            // needs a sample time taken from the first two x values.
            if (xValues.Count < 2)
                return null;

            var highDespiking = new List<bool>();
            var dataForDespiker = GetAllInjectData(injectionsModel, xAdjustment, out highDespiking);
            var medianFilterSensorgram = CreateMedianFilter(xValues[1] - xValues[0]);
            var despikerValues = new List<float>();
            var despikerFilterOffset = medianFilterSensorgram.GetStandardFilterSizeFromEvent() / 2d;
            var despikerStartOffset = medianFilterSensorgram.GetStandardStartOffsetFromEvent();
            var despikerLength = medianFilterSensorgram.GetStandardFilterLengthFromEvent() + despikerStartOffset;

            // Example: an event at 100 with start offset 2, filter size 4 (half is 2) and filter
            // length 10 gives a length of 12. The kept x values are then 104 to 110 inclusive,
            // trimming half a filter size at each end of the span.
            foreach (var xValue in xValues)
            {
                foreach (var dataStart in dataForDespiker)
                {
                    //this to exclude injection intervals not having despiked or not having standard half offsets
                    if (xValue >= dataStart + despikerStartOffset + despikerFilterOffset &&
                        xValue <= dataStart + despikerLength - despikerFilterOffset)
                    {
                        despikerValues.Add(xValue);
                    }
                }
            }

            // An x value inside the windows of several events is added once per event, so Distinct
            // removes the repeats while keeping the order of xValues.
            return despikerValues.Distinct().ToArray();
        }

        public XyPair ReduceInjectionSpikes(XyPair curve, InjectionsModel injectionsModel, float xAdjustment)
        {
            var xValues = curve.XValues();
            // Returns the same curve object unchanged when despiking is off or there are too few
            // points to derive a sample time.
            if (xValues.Length < 2 || !_useDespiker)
                return curve;

            var medianFilterSensorgram = CreateMedianFilter(xValues[1] - xValues[0]);
            var yValues = curve.YValues();
            var injectionStops = GetAllInjectData(injectionsModel, xAdjustment, out var flags);
            // Event times and flags are passed as parallel arrays, and index i of each describes
            // the same start or stop.
            var despikedYValues = medianFilterSensorgram.AddAllData(xValues, yValues, injectionStops.ToArray(), flags.ToArray());
            return new XyPair(xValues, despikedYValues);
        }

        public XyPair ReduceInjectionSpikes(XyPair curve,
            IEnumerable<IInjectionModel> injectionModels)
        {
            return ReduceInjectionSpikes(curve, injectionModels, SubInjectionFilter.All);
        }

        public XyPair ReduceInjectionSpikes(XyPair curve,
            IEnumerable<IInjectionModel> injectionModels,
            SubInjectionFilter subInjectionFilter)
        {
            var xValues = curve.XValues();
            if (xValues.Length < 2 || !_useDespiker)
                return curve;

            var medianFilterSensorgram = CreateMedianFilter(xValues[1] - xValues[0]);
            var yValues = curve.YValues();
            // Materialises the sequence only when it is not already a list.
            var injectionStops =
                GetAllInjectData(injectionModels as IList<IInjectionModel> ?? injectionModels.ToList(), out var flags,
                    subInjectionFilter);
            var despikedYValues = medianFilterSensorgram.AddAllData(xValues, yValues, injectionStops.ToArray(), flags.ToArray());
            return new XyPair(xValues, despikedYValues);
        }


        private static List<float> GetAllInjectData(IEnumerable<IInjectionModel> injectionModels,
            out List<bool> highDespiking,
            SubInjectionFilter subInjectionFilter)
        {

            var injections = injectionModels.SelectMany(im => im.SubInjections(subInjectionFilter));
            var data = new List<float>();
            highDespiking = new List<bool>();
            foreach (var injectionPart in injections as IInjectWindow[] ?? injections.ToArray())
            {
                // Regeneration and classic solvent-correction steps are flagged for stronger
                // despiking. The same flag is added for the start and, if present, the stop, which
                // keeps both lists the same length.
                var isStrongRegen = injectionPart.InjectType == InjectionDataModelType.Regeneration ||
                                    injectionPart.InjectType == InjectionDataModelType.SolventCorrectionClassic;
                highDespiking.Add(isStrongRegen);
                var injectStart = (float)injectionPart.StartTime;
                data.Add(injectStart);
                if (injectionPart.StopTime != null)
                {
                    var injectStop = (float)(injectionPart.StopTime.Value);
                    data.Add(injectStop);
                    highDespiking.Add(isStrongRegen);
                }
            }

            return data;
        }

        private static List<float> GetAllInjectData(InjectionsModel injectionsModel, float xAdjustment,
            out List<bool> highDespiking)
        {
            var data = new List<float>();
            highDespiking = new List<bool>();
            foreach (var injection in injectionsModel.InjectionTypeAndIndexAndSubIndexModels)
            {
                var type = injectionsModel.GetSubInjection(injection).InjectType;
                var injectStart = (float)injectionsModel.InjectionStartTime(injection) + xAdjustment;
                // Casting to float? keeps a missing stop time null through the addition of
                // xAdjustment, so only the start is recorded for a sub-injection without a stop.
                var injectStop = (float?)injectionsModel.InjectionStopTime(injection) + xAdjustment;
                var isStrongRegen = type == InjectionDataModelType.Regeneration
                                    || type == InjectionDataModelType.SolventCorrectionClassic;
                highDespiking.Add(isStrongRegen);
                data.Add(injectStart);
                if (injectStop != null)
                {
                    data.Add((float)(injectStop));
                    highDespiking.Add(isStrongRegen);
                }
            }

            return data;
        }


        private MedianFilterSensorgram CreateMedianFilter(float sampleTime)
        {
            var medianFilterSensorgram = new MedianFilterSensorgram(sampleTime);
            // Each filter gets its own copy of the parameters, so nothing the filter does to that
            // dictionary reaches the shared set.
            medianFilterSensorgram.SetConfigParameters(new Dictionary<string,float>(_parameters));
            return medianFilterSensorgram;
        }
    }
}
