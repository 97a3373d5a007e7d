namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    using System.Collections.Generic;

    /// <summary>
    /// Handler for changes of parameter values.
    /// </summary>
    /// <param name="key">The keys of the changed parameters.</param>
    /// <param name="model">The model holding the parameters.</param>
    public delegate void ParametersChangeHandler(IEnumerable<ParameterKey> key, IParameterModel model);
}
