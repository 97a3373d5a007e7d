/*
 * Keeps a default chip type id and the supported chip types indexed by Id. It answers lookups by
 * id and merges several configurations into one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Control.Interfaces.MultiSystem
{
    public sealed class ChipConfiguration
    {
        private readonly Dictionary<string, IChipType> _supportedChipTypes;

        public ChipConfiguration(string defaultChipType, IEnumerable<IChipType> supportedChipTypes)
        {
            DefaultChipType = defaultChipType;
            // ToDictionary throws when two chip types share an Id, so ids must be unique. A null
            // sequence throws ArgumentNullException.
            _supportedChipTypes = supportedChipTypes?.ToDictionary(chip => chip.Id)
                               ?? throw new ArgumentNullException(nameof(supportedChipTypes));
        }

        public string DefaultChipType { get; }

        public IEnumerable<IChipType> SupportedChipTypes => _supportedChipTypes.Values;

        public bool SupportsChip(string chipId)
        {
            return _supportedChipTypes.ContainsKey(chipId);
        }

        public bool TryGetChip(string chipId, out IChipType chip)
        {
            return _supportedChipTypes.TryGetValue(chipId, out chip);
        }

        public static ChipConfiguration Merge(IEnumerable<ChipConfiguration> configurations)
        {
            // The first non-blank default in enumeration order wins; if every default is blank,
            // the merged default is null.
            var defaultChipType = configurations.Select(cfg => cfg.DefaultChipType)
                                                .FirstOrDefault(chip => !string.IsNullOrWhiteSpace(chip));

            var dictionary = new Dictionary<string, IChipType>();
            foreach (var chip in configurations.SelectMany(cfg => cfg.SupportedChipTypes))
            {
                // note: the first configuration listing a chip type wins, later ones with the same id are omitted
                if (!dictionary.ContainsKey(chip.Id))
                {
                    dictionary.Add(chip.Id, chip);
                }
            }

            // The ids are already unique here, so the constructor's ToDictionary cannot fail on
            // duplicates.
            return new ChipConfiguration(defaultChipType, dictionary.Values);
        }
    }
}
