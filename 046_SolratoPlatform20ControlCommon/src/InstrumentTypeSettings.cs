/*
 * Keeps the list of instrument types the user has selected and answers questions about it: which
 * needle families are present, which types of a given family are included, and which help content
 * applies. The list starts empty and is replaced as a whole through UpdateInstrumentTypeSettings.
 * The factory method fills it with all five known types. Every query reads the list at the moment
 * it runs, so results follow later updates.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.Common
{
    /// <inheritdoc cref="IInstrumentTypeSettings" />
    public class InstrumentTypeSettings : IInstrumentTypeSettings, IInstrumentBasedHelpSelection
    {
        private readonly List<InstrumentType> _selectedInstrumentTypes;

        /// <summary>
        /// These types match the Solrato8Needle entries of the table in
        /// InstrumentTypeFamilyExtensions but are written out separately here, and Is1NeedleFamily
        /// does the same for the 1-needle types.
        /// </summary>
        public bool Is8NeedleFamily => _selectedInstrumentTypes
            .Any(x => x == InstrumentType.Solrato8K || x == InstrumentType.Solrato8KPlus);

        public bool Is1NeedleFamily => _selectedInstrumentTypes
            .Any(x => x == InstrumentType.Solrato1K || x == InstrumentType.Solrato1KPlus || x == InstrumentType.Solrato1SPlus);

        /// <summary>
        /// True only when at least one 1-needle type and one 8-needle type are selected together.
        /// </summary>
        public bool IsMultipleInstrumentFamilies => Is1NeedleFamily && Is8NeedleFamily;

        /// <summary>
        /// Returns the backing list itself, not a copy, so a held reference shows later updates.
        /// </summary>
        public IEnumerable<InstrumentType> SelectedInstrumentTypes => _selectedInstrumentTypes;

        public InstrumentTypeSettings()
        {
            _selectedInstrumentTypes = new List<InstrumentType>();
        }

        public IEnumerable<InstrumentType> GetSelectedInstrumentSettings()
        {
            return _selectedInstrumentTypes;
        }

        public bool AnyInstrumentTypeSelected()
        {
            return _selectedInstrumentTypes.Any();
        }

        public void UpdateInstrumentTypeSettings(IEnumerable<InstrumentType> instrumentTypes)
        {
            _selectedInstrumentTypes.Clear();
            // Clearing first makes the new sequence replace the old selection entirely; duplicates
            // in the input are kept.
            _selectedInstrumentTypes.AddRange(instrumentTypes);
        }

        public static InstrumentTypeSettings CreateWithAllInstrumentTypesIncluded()
        {
            var instrumentTypeSettings = new InstrumentTypeSettings();
            var allInstrumentTypes = new List<InstrumentType>
            {
                InstrumentType.Solrato1K,
                InstrumentType.Solrato1KPlus,
                InstrumentType.Solrato1SPlus,
                InstrumentType.Solrato8K,
                InstrumentType.Solrato8KPlus
            };
            instrumentTypeSettings.UpdateInstrumentTypeSettings(allInstrumentTypes);
            return instrumentTypeSettings;
        }

        /// <inheritdoc />
        public IEnumerable<InstrumentType> IncludedInstrumentTypes(InstrumentTypeFamily instrumentTypeFamily)
        {
            // Types come back in a fixed order for each family (1SPlus, 1KPlus, 1K, or 8KPlus,
            // 8K), each at most once however often it was selected. Any other family, None
            // included, yields nothing. The iterator runs lazily, so it reflects the selection at
            // the time it is enumerated, not when it is called.
            switch (instrumentTypeFamily)
            {
                case InstrumentTypeFamily.Solrato1Needle:

                    if (_selectedInstrumentTypes.Any(x => x == InstrumentType.Solrato1SPlus))
                        yield return InstrumentType.Solrato1SPlus;
                    if (_selectedInstrumentTypes.Any(x => x == InstrumentType.Solrato1KPlus))
                        yield return InstrumentType.Solrato1KPlus;
                    if (_selectedInstrumentTypes.Any(x => x == InstrumentType.Solrato1K))
                        yield return InstrumentType.Solrato1K;

                    break;

                case InstrumentTypeFamily.Solrato8Needle:

                    if (_selectedInstrumentTypes.Any(x => x == InstrumentType.Solrato8KPlus))
                        yield return InstrumentType.Solrato8KPlus;
                    if (_selectedInstrumentTypes.Any(x => x == InstrumentType.Solrato8K))
                        yield return InstrumentType.Solrato8K;

                    break;
            }
        }

        /// <inheritdoc />
        public HelpContentType CurrentHelpContentType
        {
            get
            {
                // With any type selected, Series1 help is chosen if at least one type counts as
                // Series 1 by IsSeries1InstrumentType, and Series2 otherwise. An empty selection
                // falls back to Insight help.
                if (AnyInstrumentTypeSelected())
                    return GetSelectedInstrumentSettings().Any(i => i.IsSeries1InstrumentType())
                        ? HelpContentType.Series1
                        : HelpContentType.Series2;

                return HelpContentType.Insight;
            }
        }
    }
}
