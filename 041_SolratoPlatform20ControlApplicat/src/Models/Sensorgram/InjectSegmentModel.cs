/*
 * Immutable record of one injection segment: its injection type, index, start and stop times, the
 * parts it is made of, dilution factor and concentration unit.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.ApplicationManagement.Models.Sensorgram
{
    public class InjectSegmentModel
    {
        public InjectionType InjectType { get; }
        public int InjectIndex { get; }
        public double StartTime { get; }
        public double StopTime { get; }
        public List<InjectSegmentPartModel> InjectSegmentPartModels { get; }
        public float? Concentration { get; }
        public float? DilutionFactor { get; }
        public ConcentrationUnitType ConcentrationUnitType { get; }

        /// <summary>
        /// The parts list is stored as passed, not copied, so later changes made through the
        /// caller's reference appear here.
        /// </summary>
        public InjectSegmentModel(InjectionType injectType, int injectIndex, double startTime, double stopTime, List<InjectSegmentPartModel> injectSegmentPartModels, float? dilutionFactor, ConcentrationUnitType concentrationUnitType)
        {
            InjectType = injectType;
            InjectIndex = injectIndex;
            StartTime = startTime;
            StopTime = stopTime;
            InjectSegmentPartModels = injectSegmentPartModels;
            DilutionFactor = dilutionFactor;
            ConcentrationUnitType = concentrationUnitType;
        }
    }
}
