using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models
{
    /// <summary>
    /// Provides all userdefined variables defined in the evaluation item.
    /// </summary>
    public interface IUserDefinedVariableProvider
    {
        /// <summary>
        /// Gets all userdefined variables defined in the evaluation item. 
        /// </summary>
        /// <returns></returns>
        IEnumerable<string> AvailableUserDefinedVariableKeys();
    }
}
