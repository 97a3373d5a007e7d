/*
 * Checks the total volume of two injections against a fixed minimum and maximum, yielding at most
 * one error. The volume comes from the two contact times and a shared flow rate.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.CrossValidators
{
    public sealed class DualTotalVolumeValidator : IValidator<int, int, int>
    {
        #region Methods 

        [SuppressMessage("Microsoft.Naming", "CA1725:ParameterNamesShouldMatchBaseDeclaration", Justification = "Provides semantics")]
        public IEnumerable<ValidationError> Validate(int aContactTime, int bContactTime, int flowRate)
        {
            // The contact times are added before multiplying by the flow rate. For example, 120
            // and 60 at flow rate 10 give 180 * 10 / 60 = 30.
            var volume = (aContactTime + bContactTime) * flowRate / 60.0;

            // A volume equal to either bound passes. The low check comes first, so only one
            // message is returned.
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

        public DualTotalVolumeValidator(double min, double max)
        {
            Min = min;
            Max = max;
        }

        #endregion

        #region Internal and Private Properties 

        private double Min { get; }

        private double Max { get; }

        #endregion

        #region Globals 

        /// <summary>
        /// This text is followed by "too low" or "too high", the current volume and the allowed
        /// range.
        /// </summary>
        private const string ErrorMessageStart = "The flow rate or contact times must be changed because the required total injection volume ((contact time injection A + contact time injection B) * flow rate / 60) is";

        #endregion
    }
}
