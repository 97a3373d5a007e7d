/*
 * Groups instrument types into named families for lookup. Series 1 and Series 8 each list their
 * own models, and AllInstrumentTypes covers both series plus further types.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Models
{
    public static class InstrumentTypeFamilies
    {
        /// <summary>
        /// Expression-bodied, so each read builds a new list, and changing one result does not
        /// affect later reads.
        /// </summary>
        public static IEnumerable<InstrumentType> SolratoSeries1InstrumentTypes => 
            new List<InstrumentType>
            {
                InstrumentType.SolratoT100,
                InstrumentType.SolratoT200,
                InstrumentType.SolratoEvaluation,
            };
        
        public static IEnumerable<InstrumentType> SolratoSeries8InstrumentTypes =>
            new List<InstrumentType>
            {
                InstrumentType.SolratoS200,
                InstrumentType.SolratoS200NotReady
            };
        
        /// <summary>
        /// This is more than the union of the two series. It also holds S200Simulated,
        /// TripleThreeHundredNotReady and the two family simulated types, which belong to neither
        /// series list.
        /// </summary>
        public static IEnumerable<InstrumentType> AllInstrumentTypes =>
            new List<InstrumentType>
            {
                InstrumentType.SolratoT100,
                InstrumentType.SolratoT200,
                InstrumentType.SolratoEvaluation,
                
                InstrumentType.SolratoS200,
                InstrumentType.SolratoS200NotReady,
                InstrumentType.SolratoS200Simulated,
                
                InstrumentType.SolratoTripleThreeHundredNotReady,
                InstrumentType.SolratoSFamilySimulated,
                InstrumentType.SolratoTFamilySimulated
            };
    }
}
