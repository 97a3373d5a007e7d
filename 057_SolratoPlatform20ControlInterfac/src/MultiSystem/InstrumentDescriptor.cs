using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Comparer;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.Interfaces.MultiSystem
{
    /// <summary>
    /// Describes an instrument, i.e. its type and set of options
    /// </summary>
    public struct InstrumentDescriptor : IEquatable<InstrumentDescriptor>
    {
        /// <summary>
        /// Instrument descriptor creator for an instrument and options
        /// </summary>
        /// <param name="instrumentName">instrument name</param>
        /// <param name="options">instrument options</param>
        public InstrumentDescriptor(string instrumentName, IEnumerable<string> options)
        {
            InstrumentType = instrumentName ?? throw new ArgumentNullException(nameof(instrumentName));
            // Options are kept in a case-insensitive set, so "Opt" and "opt" count as a single
            // option. Order and duplicates from the input are dropped.
            OptionSet = new HashSet<string>(options ?? throw new ArgumentNullException(nameof(options)), StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Instrument descriptor creator for an instrument with no options
        /// </summary>
        /// <param name="instrumentName">instrument name</param>
        public InstrumentDescriptor(string instrumentName) : this(instrumentName, Array.Empty<string>())
        {
        }

        /// <summary>
        /// No instrument!
        /// </summary>
        public static InstrumentDescriptor NoInstrument { get; } = new InstrumentDescriptor(String.Empty, Enumerable.Empty<string>());

        /// <summary>
        /// The instrument type
        /// </summary>
        public InstrumentType InstrumentTypeEnum
        {
            get
            {
                // Any name the parser does not know falls back to Prototype instead of failing.
                return InstrumentTypeParser.TryParse(InstrumentType, out InstrumentType t) ? t : DAL.Entity.Models.InstrumentType.Prototype;
            }
        }
        
        private HashSet<string> OptionSet { get; }

        /// <summary>
        /// The instument type
        /// </summary>
        public string InstrumentType { get; }

        /// <summary>
        /// The options of the instrument
        /// </summary>
        public IEnumerable<string> Options { get { return OptionSet.OrderBy(s => s, StringComparer.OrdinalIgnoreCase); } }

        /// <summary>
        /// Tests whether the descriptor has an option
        /// </summary>
        /// <param name="option">option to test</param>
        /// <returns>if the option is present</returns>
        public bool HasOption(string option) => OptionSet.Contains(option);

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            if (obj is InstrumentDescriptor type)
                return Equals(type);
            return false;
        }

        /// <inheritdoc />
        public bool Equals(InstrumentDescriptor other)
        {
            // Options comes back sorted case-insensitively, so two descriptors with the same
            // options in a different input order compare equal.
            return StringComparer.OrdinalIgnoreCase.Equals(InstrumentType, other.InstrumentType) &&
                Options.SequenceEqual(other.Options, StringComparer.OrdinalIgnoreCase);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // The hash must follow the same rules as Equals: a case-insensitive type plus the
            // sorted, case-insensitive option sequence. Otherwise equal descriptors would land in
            // different hash buckets.
            int hash = -738612057;
            hash = hash * -1521134295 + StringComparer.OrdinalIgnoreCase.GetHashCode(InstrumentType);
            
            hash = this.Options.GetHashCodeForSequence(hash, - 1521134295, StringComparer.OrdinalIgnoreCase);
            
            return hash;
        }

        /// <inheritdoc />
        public static bool operator ==(InstrumentDescriptor left, InstrumentDescriptor right) => left.Equals(right);

        /// <inheritdoc />
        public static bool operator !=(InstrumentDescriptor left, InstrumentDescriptor right) => !(left == right);

        /// <inheritdoc />
        public override string ToString() => $"{InstrumentType} with {InstrumentDescriptor.ToOptionsString(Options)}";

        /// <summary>
        /// Options are trimmed only for display. Equality and HasOption still compare the untrimmed
        /// strings.
        /// </summary>
        private static string ToOptionsString(IEnumerable<string> options)
        {
            if (!options.Any())
                return "no options";
            return String.Join(", ", options.Select(s => s.Trim()));
        }
    }
}
