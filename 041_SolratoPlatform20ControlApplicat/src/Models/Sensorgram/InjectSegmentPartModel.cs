/*
 * Immutable description of one part of an injection: the solution, an optional mix solution and
 * fraction, concentration, molecular weight, metadata entries and injection type.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.ApplicationManagement.Models.Sensorgram
{
    public class InjectSegmentPartModel
    {
        public string Solution { get; }
        public string MixSolution { get; }
        public short? MixFraction { get; }
        public float? Concentration { get; }
        public float? MolecularWeight { get; }
        public List<InjectMetaData> InjectMetaDataList { get; }
        public InjectionType InjectType { get; }

        /// <summary>
        /// Nullable values stay null when not given, and the metadata list is kept by reference
        /// rather than copied.
        /// </summary>
        public InjectSegmentPartModel(string solution, string mixSolution, short? mixFraction, float? concentration,
            float? molecularWeight, List<InjectMetaData> injectMetaDataList, InjectionType injectType)
        {
            Solution = solution;
            MixSolution = mixSolution;
            MixFraction = mixFraction;
            Concentration = concentration;
            MolecularWeight = molecularWeight;
            InjectMetaDataList = injectMetaDataList;
            InjectType = injectType;
        }
    }
}
