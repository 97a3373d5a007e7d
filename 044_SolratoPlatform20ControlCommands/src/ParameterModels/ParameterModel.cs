/*
 * Base for the text-valued parameter models. It stores the maximum length given at construction
 * and derives ParameterId from the key, while subclasses supply the key, validation, and the
 * string mapping of Value.
 */
namespace Solrato.Platform20.Control.CommandsBusiness.ParameterModels
{
    using Solrato.Platform20.Common.Validation;
    using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
    using System.Collections.Generic;

    public abstract class ParameterModel
    {
        protected ParameterModel(int maxLength)
        {
            this.MaxLength = maxLength;
        }

        public string ParameterId
        {
            get { return this.ParameterKey.Identifier; }
        }

        public int MaxLength { get; }

        public abstract ParameterKey ParameterKey { get; }

        public abstract IEnumerable<ValidationError> Validate();

        public abstract string Value { get; set; }
    }
}
