/*
 * Holds lookup tables parsed from application data, keyed by injection name: contact times, B-half
 * contact times, dissociation times, mix fractions and sample A contact times, names and
 * positions. It also holds the name lists that classify an injection. Everything is set once in
 * the constructor. InjectionCreator reads these tables by argument name while it builds each
 * InjectData. It calls GetInjectionPurpose to decide whether an event yields an Aba pair, a dual
 * entry or a normal one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.Import.Parsers
{
    internal class ApplicationDataValues
    {
        private IReadOnlyCollection<string> AbaInjectionNames { get; }

        private IReadOnlyCollection<string> DualInjectionNames { get; }

        public InjectionValues ContactTimes { get; }

        public InjectionValues ContactTimesB { get; }

        public InjectionValues DissociationTimes { get; }

        public InjectionValues MixFractions { get; }

        public InjectionValues SampleAContactTimes { get; }

        public InjectionValues SampleANames { get; }

        public InjectionValues SampleAPositions { get; }

        public ApplicationDataValues(InjectionValues contactTimes, InjectionValues contactTimesB, InjectionValues dissociationTimes, InjectionValues mixFractions, IReadOnlyCollection<string> abaInjectionNames, IReadOnlyCollection<string> dualInjectionNames, InjectionValues sampleAContactTimes, InjectionValues sampleANames, InjectionValues sampleAPositions)
        {
            ContactTimes = contactTimes;
            ContactTimesB = contactTimesB;
            DissociationTimes = dissociationTimes;
            MixFractions = mixFractions;
            AbaInjectionNames = abaInjectionNames;
            DualInjectionNames = dualInjectionNames;
            SampleAContactTimes = sampleAContactTimes;
            SampleANames = sampleANames;
            SampleAPositions = sampleAPositions;
        }

        /// <summary>
        /// The Aba check runs first, so a name found in both lists is Aba. List lookups are
        /// case-sensitive, but the literal "ABA" matches in any case. For example, "aba" gives Aba
        /// even when it is not listed. Any name in neither list gives Normal.
        /// </summary>
        public InjectionPurpose GetInjectionPurpose(string injectionName)
        {
            if (AbaInjectionNames.Contains(injectionName, StringComparer.Ordinal) || string.Equals(injectionName, "ABA", StringComparison.OrdinalIgnoreCase))
            {
                return InjectionPurpose.Aba;
            }
            if (DualInjectionNames.Contains(injectionName, StringComparer.Ordinal))
            {
                return InjectionPurpose.Dual;
            }
            return InjectionPurpose.Normal;
        }
    }
}
