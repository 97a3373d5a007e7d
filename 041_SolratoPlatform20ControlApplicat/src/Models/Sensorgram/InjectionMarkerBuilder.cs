/*
 * Turns a list of injections and a sampled curve into labelled markers on the curve and one time
 * segment per injection, for a sensorgram view. CreateInjectionsMarkerData reads the input once
 * and hands the same list to CreateMarkers and CreateSegments. Neighbouring injections that share
 * an Index are numbered as pulses of one series, and analyte or dual injections that share an
 * Index are gathered as the parts of each segment. Marker names come from CreateInjectName, and a
 * marker whose time lies outside the curve's X range is dropped.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Common;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Common.Instrument;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.ApplicationManagement.Models.Sensorgram
{
    public class InjectionMarkerBuilder
    {
        /// <summary>
        /// Returns empty marker and segment collections, for a curve without injections.
        /// </summary>
        public static InjectionMarkerData CreateNoInjectsMarkerData()
        {
            return new InjectionMarkerData(new InjectionMarkerModel[0], Enumerable.Empty<InjectSegmentModel>());
        }

        public static InjectionMarkerData CreateInjectionsMarkerData(XyValues values, IEnumerable<InjectData> injectData)
        {
            // Materialised once because both builders walk the list, and GetPartInjectModels scans
            // it again for each injection.
            var injectsList = injectData.ToList();
            var injectionMarkerModels = CreateMarkers(values, injectsList);
            var injectSegmentModels = CreateSegments(values, injectsList);
            return new InjectionMarkerData(injectionMarkerModels, injectSegmentModels);
        }

        private static IEnumerable<InjectSegmentModel> CreateSegments(XyValues values, List<InjectData> injections)
        {
            var result = new List<InjectSegmentModel>();
            foreach (var injection in injections)
            {
                // Builds one segment per injection, in input order, so injections sharing an Index
                // each get their own segment.
                result.Add(new InjectSegmentModel(
                    injection.InjectType,
                    injection.Index,
                    injection.StartTime,
                    InjectEndTime(injection, values),
                    GetPartInjectModels(injection, injections), (float?)injection.DilutionFactor, injection.ConcentrationUnit
                ));
            }

            return result;
        }

        private static List<InjectSegmentPartModel> GetPartInjectModels(InjectData injection, List<InjectData> injections)
        {
            var partsList = new List<InjectSegmentPartModel>();
            // Analyte and dual injections collect every injection with the same Index, this one
            // included, ordered by InjectDataId. Two analyte entries with Index 2 therefore give
            // both of their segments the same two parts. Other types get only themselves.
            if(injection.InjectType == InjectionType.Analyte || injection.InjectType == InjectionType.Dual)
            {
                var insItem = injections.Where(x => x.Index == injection.Index)
                    .OrderBy(x => x.InjectDataId);
                foreach (var item in insItem)
                {
                    partsList.Add(new InjectSegmentPartModel(item.Solution, item.MixSolution, item.MixFraction, item.Concentration, item.MolecularWeight, item.InjectMetaDataCollection?.ToList(), item.InjectType));
                }

                return partsList;
            }
            partsList.Add(new InjectSegmentPartModel(injection.Solution, injection.MixSolution, injection.MixFraction, injection.Concentration, injection.MolecularWeight, injection.InjectMetaDataCollection?.ToList(), injection.InjectType));
            return partsList;
        }

        private static List<InjectionMarkerModel> CreateMarkers(XyValues values, List<InjectData> injections)
        {
            var injectionMarkerModels = new List<InjectionMarkerModel>();

            // Starts at -1 so that the first injection opens a new series, unless its own Index is
            // -1.
            int currentPulseIndex = -1;
            int pulseSerie = 0;
            foreach (var injection in injections)
            {
                // The counter resets whenever Index differs from the previous injection, so only
                // neighbouring entries count together. Index values 3, 3, 4, 3 give pulse numbers
                // 1, 2, 1, 1.
                if (currentPulseIndex != injection.Index)
                {
                    pulseSerie = 0;
                    currentPulseIndex = injection.Index;
                }

                pulseSerie += 1;

                injectionMarkerModels.AddRange(CreateInjectionMarkerValues(values, injection, pulseSerie));
            }

            return injectionMarkerModels;
        }

        private static double InjectEndTime(InjectData injectData, XyValues values)
        {
            // An analyte segment ends at ReadyTime when that is positive, and any other type ends
            // at StopTime. Both fall back to the last X sample.
            if (injectData.InjectType == InjectionType.Analyte)
            {
                if (injectData.ReadyTime > 0)
                {
                    return injectData.ReadyTime;
                }
                return values.XValues.Last();
            }

            return injectData.StopTime ?? values.XValues.Last();
        }

        /// <summary>
        /// Lazily yields up to three markers. The end and dissociation-end markers are created only
        /// when their times are set, and a marker outside the curve is skipped because Create
        /// returns null for it.
        /// </summary>
        private static IEnumerable<InjectionMarkerModel> CreateInjectionMarkerValues(XyValues values, InjectData inject, int pulseIndex)
        {
            var startMarkerPoint = InjectionMarkerModel.Create(CreateInjectName(inject.InjectType, pulseIndex, false), "start", inject.StartTime, values);
            if (startMarkerPoint != null)
            {
                yield return startMarkerPoint;
            }

            if (inject.StopTime.HasValue)
            {
                var endMarkerPoint = InjectionMarkerModel.Create(CreateInjectName(inject.InjectType, pulseIndex, false), "end", inject.StopTime.Value, values);
                if (endMarkerPoint != null)
                {
                    yield return endMarkerPoint;
                }
            }

            if (inject.DissociationEndTime.HasValue)
            {
                // Uses the name without the pulse letter, so every pulse of an analyte or dual
                // series shares one dissociation label.
                var dissociationEndPoint = InjectionMarkerModel.Create(CreateInjectName(inject.InjectType, pulseIndex, true), "dissociation end", inject.DissociationEndTime.Value, values);
                if (dissociationEndPoint != null)
                {
                    yield return dissociationEndPoint;
                }
            }
        }

        public static string CreateInjectName(InjectionType injectType, int pulseIndex, bool forDissociation)
        {
            string injectionTypeShortDescription = InjectionTypeFormatter.Format(injectType);
            if (injectType == InjectionType.Analyte || injectType == InjectionType.Dual)
            {
                if (forDissociation)
                {
                    return injectionTypeShortDescription;
                }
                // pulseIndex is 1-based, and adding 64 gives a letter: 1 becomes 'A' and 2 becomes
                // 'B', so the first pulse is labelled with the short name followed by (A).
                injectionTypeShortDescription += " (" + (char)(pulseIndex + 64) + ")";
                return injectionTypeShortDescription;
            } else if (injectType == InjectionType.Capture && !forDissociation)
            {
                injectionTypeShortDescription += string.Format(CultureInfo.CurrentCulture, " {0}", pulseIndex);
            }
          
            return injectionTypeShortDescription;
        }
    }
}
