/*
 * Exposes a boolean parameter through plain properties: the identifier and key come from the
 * parameter's key, and Value reads and writes straight through to the wrapped parameter with no
 * conversion.
 */
namespace Solrato.Platform20.Control.CommandsBusiness.ParameterModels
{
    using Solrato.Platform20.Common.Validation;
    using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
    using System.Collections.Generic;

    /// <summary>
    /// Unlike the ParameterModel subclasses, it carries no maximum length, and the factory builds
    /// it without asking the length provider.
    /// </summary>
    public class BooleanParameterModel
    {
        public BooleanParameterModel(IParameter<bool> parameter)
        {
            this.Parameter = parameter;
        }

        public IParameter<bool> Parameter { get; }

        public string ParameterId
        {
            get { return this.ParameterKey.Identifier; }
        }

        public ParameterKey ParameterKey
        {
            get { return this.Parameter.Key; }
        }

        public IEnumerable<ValidationError> Validate()
        {
            return this.Parameter.Validate();
        }

        public bool Value
        {
            get
            {
                return this.Parameter.Get();
            }

            set
            {
                this.Parameter.Set(value);
            }
        }
    }
}
