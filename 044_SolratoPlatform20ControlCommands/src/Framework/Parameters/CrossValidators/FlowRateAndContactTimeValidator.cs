/*
 * Validates the injection volume given by a flow rate and a contact time against a configured
 * range, with a message prefix that can be replaced. A static table supplies prefixes that name an
 * injection letter from A to J. They are phrased like the default prefix, so they can be passed as
 * errorMessageStart.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.CrossValidators
{
    public sealed class FlowRateAndContactTimeValidator : IValidator<int, int>
    {
        #region Methods 

        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", Justification = "We want the current culture provider")]
        [SuppressMessage("Microsoft.Naming", "CA1725:ParameterNamesShouldMatchBaseDeclaration", Justification = "Provides semantics")]
        public IEnumerable<ValidationError> Validate(int flowRate, int contactTime)
        {
            // Flow rate times contact time is computed as an int before dividing by 60.0. For
            // example, flow rate 30 and contact time 120 give 3600 / 60 = 60.
            var volume = flowRate * contactTime / 60.0;

            // Bounds are inclusive, and Min is checked before Max, so at most one error is
            // returned.
            if (volume < Min)
                return new ValidationError($"{_errorMessageStart} too low. Current volume: {volume}, it must be in the range {Min} - {Max}")
                    .AsEnumerable();
            if (volume > Max)
                return new ValidationError($"{_errorMessageStart} too high. Current volume: {volume}, it must be in the range {Min} - {Max}")
                    .AsEnumerable();
            return Enumerable.Empty<ValidationError>();
        }

        public static FlowRateAndContactTimeValidator FromRange(ParameterRange range)
        {
            // Passes null so the constructor falls back to DefaultErrorMessageStart.
            return new FlowRateAndContactTimeValidator(range.CurrentMinConfigurationValue, range.CurrentMaxConfigurationValue, null);
        }

        public static FlowRateAndContactTimeValidator FromRange(ParameterRange range, string errorMessageStart)
        {
            return new FlowRateAndContactTimeValidator(range.CurrentMinConfigurationValue, range.CurrentMaxConfigurationValue, errorMessageStart);
        }

        #endregion

        #region Constructors 

        /// <summary>
        /// min and max are stored as given. errorMessageStart is the text placed before "too low"
        /// or "too high" in each message.
        /// </summary>
        public FlowRateAndContactTimeValidator(double min, double max, string errorMessageStart)
        {
            Min = min;
            Max = max;
            // An empty string is kept as it is; only null selects the default.
            _errorMessageStart = errorMessageStart ?? DefaultErrorMessageStart;
        }

        #endregion

        #region Internal and Private Properties 

        private double Min { get; }

        private double Max { get; }

        #endregion

        #region Private Members 

        private string _errorMessageStart;

        #endregion

        #region Globals 

        private const string DefaultErrorMessageStart = "The flow rate or contact time must be changed because the required injection volume (flow rate * contact time / 60) is";

        #endregion

        #region Public Static Properties 
        //hiding the cached error messages behind an indexer-like api
        private static string[] CachedPolyFlowRateErrorMessages { get; } = Enumerable.Range(0, 10)
            .Select(CreatePolyMessage)
            .ToArray();
        /// <summary>
        /// Maps an index to a letter by offsetting from 'A': 0 gives A, 2 gives C and 9 gives J.
        /// </summary>
        private static string CreatePolyMessage(int injectionIndex)
        {
            return $@"The flow rate or injection {((char)('A' + injectionIndex)).ToString()} contact time must be changed because the required injection volume (flow rate * contact time / 60) is";
        }

        /// <summary>
        /// Indexes 0 to 9 are served from the table built when the type is initialized; any other
        /// index throws IndexOutOfRangeException.
        /// </summary>
        public static string PolyFlowRateErrorMessage(int injectionIndex)
        {
            return CachedPolyFlowRateErrorMessages[injectionIndex];
        }

        #endregion
    }
}
