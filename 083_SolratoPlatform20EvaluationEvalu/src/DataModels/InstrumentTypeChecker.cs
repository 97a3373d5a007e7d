/*
 * Decides whether a set of instrument types all belong to one instrument family. It maps each type
 * to a family number and requires every number to equal the first one's.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static Solrato.Platform20.DAL.Entity.Models.InstrumentType;
using EntityInstrumentType = Solrato.Platform20.DAL.Entity.Models.InstrumentType;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public static class InstrumentTypeChecker
    {
        /// <summary>
        /// A family's position in this list is its family number. T100 stands alone, while 8K and
        /// S200 share number 1 and so count as similar.
        /// </summary>
        private static readonly List<List<EntityInstrumentType>> InstrumentFamilyList = new List<List<EntityInstrumentType>>
        {
            new List<EntityInstrumentType> { SolratoT100 },
            new List<EntityInstrumentType> { Solrato8K, SolratoS200 },
        };

        public static bool AreInstrumentTypesSimilar(IReadOnlyCollection<EntityInstrumentType> instrumentTypes)
        {
            // An empty set counts as similar.
            if (!instrumentTypes.Any())
            {
                return true;
            }

            var firstInstrumentType = instrumentTypes.First();
            return instrumentTypes.All(t => FamilyEquals(t, firstInstrumentType));
        }

        private static bool FamilyEquals(EntityInstrumentType a, EntityInstrumentType b)
        {
            return Equals(ConvertInstrumentTypeToFamilyIndex(a), ConvertInstrumentTypeToFamilyIndex(b));
        }

        private static int ConvertInstrumentTypeToFamilyIndex(EntityInstrumentType instrumentType)
        {
            var index = InstrumentFamilyList.FindIndex(f => f.Contains(instrumentType));
            // A type in no family gets a number past the listed ones. With non-negative enum
            // values, such a type matches only itself.
            return index > -1 ? index : InstrumentFamilyList.Count + (int)instrumentType;
        }
    }
}
