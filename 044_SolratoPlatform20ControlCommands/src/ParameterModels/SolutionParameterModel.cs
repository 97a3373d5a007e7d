/*
 * Presents a solution parameter as text: Value reads the stored solution's name, and setting Value
 * stores a new Solution built from the given string, while key and validation pass straight
 * through to the wrapped parameter.
 */
namespace Solrato.Platform20.Control.CommandsBusiness.ParameterModels
{
    using Solrato.Platform20.Common.Validation;
    using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
    using System.Collections.Generic;

    public class SolutionParameterModel : ParameterModel
    {
        public SolutionParameterModel(IParameter<Solution> parameter, int maxLength) : base(maxLength)
        {
            this.Parameter = parameter;
        }

        public IParameter<Solution> Parameter { get; }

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
                return this.Parameter.Get().SolutionName;
            }

            // Each write stores a newly built Solution instead of changing the existing object.
            set
            {
                this.Parameter.Set(new Solution(value));
            }
        }
    }
}
