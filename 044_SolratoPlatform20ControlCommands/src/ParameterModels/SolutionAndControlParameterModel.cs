/*
 * Presents a solution-and-control parameter as text. Value reads the solution name out of the
 * stored pair, and setting Value stores a new pair built from the given name with the control type
 * set to None.
 */
namespace Solrato.Platform20.Control.CommandsBusiness.ParameterModels
{
    using Solrato.Platform20.Common.MethodBuilderModel.Models;
    using Solrato.Platform20.Common.Validation;
    using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
    using System.Collections.Generic;

    public class SolutionAndControlParameterModel : ParameterModel
    {
        public SolutionAndControlParameterModel(IParameter<SolutionAndControl> parameter, int maxLength) : base(maxLength)
        {
            this.Parameter = parameter;
        }

        public IParameter<SolutionAndControl> Parameter { get; }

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
                return this.Parameter.Get().Solution.SolutionName;
            }

            // Any control type stored before is replaced by None on every write, so a get-then-set
            // round trip keeps the name but not the control.
            set
            {
                this.Parameter.Set(new SolutionAndControl(new Solution(value), MethodRunInjectionControlType.None));
            }
        }
    }
}
