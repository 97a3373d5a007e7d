namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    using System.Collections.Generic;
    using Platform20.Common.Validation;

    /// <summary>
    /// A context through which cross validation constraints can be enforced on the parameter level.
    /// </summary>
    public interface ICrossValidationContext
    {
        /// <summary>
        /// Tests @parameter with cross-validation-rule and returns any validation errors that the rule may emit for the parameter.
        /// </summary>
        IEnumerable<ValidationError> CrossValidateParameter(ParameterKey parameter);

        /// <summary>
        /// Notifies the cross validation context that the parameters have changed and need to be revalidated.
        /// </summary>
        void SignalParameterChange(ParameterKey parameter);
    }
}
