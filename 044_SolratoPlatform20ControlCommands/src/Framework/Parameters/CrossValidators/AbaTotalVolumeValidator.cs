/*
 * Checks that the total volume implied by three contact times and a flow rate lies within a
 * configured range. It returns at most one error, which says which bound was crossed.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.CrossValidators
{
    public sealed class AbaTotalVolumeValidator : IValidator<int, int, int, int>
    {
        #region Methods 

        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", Justification = "This is what we want")]
        [SuppressMessage("Microsoft.Naming", "CA1725:ParameterNamesShouldMatchBaseDeclaration", Justification = "I provide actual semantics")]
        public IEnumerable<ValidationError> Validate(int contactTime, int flankingContactTime, int dissociationTime, int flowRate)
        {
            // The three times are summed and multiplied by the flow rate as integers before
            // dividing by 60.0. For example, times 60, 30 and 30 at flow rate 30 give 120 * 30 /
            // 60 = 60.
            var volume = (contactTime + flankingContactTime + dissociationTime) * flowRate / 60.0;

            // Bounds are inclusive, so a volume equal to Min or Max passes. Min is tested first,
            // so only one message is produced.
            if (volume < Min)
                return new ValidationError($"{ErrorMessageStart} too low. Current volume: {volume}, it must be in the range {Min} - {Max}")
                    .AsEnumerable();
            if (volume > Max)
                return new ValidationError($"{ErrorMessageStart} too high. Current volume: {volume}, it must be in the range {Min} - {Max}")
                    .AsEnumerable();
            return Enumerable.Empty<ValidationError>();
        }

        #endregion

        #region Constructors 

        public AbaTotalVolumeValidator(double min, double max)
        {
            Min = min;
            Max = max;
        }

        #endregion

        #region Internal and Private Properties 

        private double Min { get; }

        private double Max { get; }

        #endregion

        public static AbaTotalVolumeValidator FromRange(ParameterRange range)
        {
            // Takes the range's CurrentMinConfigurationValue and CurrentMaxConfigurationValue as
            // the bounds.
            return new AbaTotalVolumeValidator(range.CurrentMinConfigurationValue, range.CurrentMaxConfigurationValue);
        }

        #region Globals 

        /// <summary>
        /// Each message appends "too low" or "too high", then the volume and the range, formatted
        /// with the current culture by string interpolation.
        /// </summary>
        private const string ErrorMessageStart = "The flow rate, contact time, pre-analyte or post-analyte contact time must be changed because the required total injection volume (flow rate * (contact time + pre-analyte contact time + post-analyte contact time) / 60) is";

        #endregion
    }
}
