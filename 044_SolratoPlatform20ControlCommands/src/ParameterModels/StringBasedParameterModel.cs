/*
 * Presents a string parameter directly as a text model: key, validation and Value all pass
 * straight through with no conversion, and it serves as the base for the string, integer and
 * double models.
 */
namespace Solrato.Platform20.Control.CommandsBusiness.ParameterModels
{
    using Solrato.Platform20.Common.Validation;
    using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
    using System.Collections.Generic;

    public class StringBasedParameterModel : ParameterModel
    {
        public StringBasedParameterModel(IParameter<string> parameter, int maxLength) : base(maxLength)
        {
            this.Parameter = parameter;
        }

        public IParameter<string> Parameter { get; }

        public override ParameterKey ParameterKey
        {
            get
            {
                return this.Parameter.Key;
            }
        }

        public override IEnumerable<ValidationError> Validate()
        {
            return this.Parameter.Validate();
        }

        public override string Value
        {
            get
            {
                return this.Parameter.Get();
            }

            // Value does not check MaxLength here; the string reaches the parameter unchanged.
            set
            {
                this.Parameter.Set(value);
            }
        }
    }
}
