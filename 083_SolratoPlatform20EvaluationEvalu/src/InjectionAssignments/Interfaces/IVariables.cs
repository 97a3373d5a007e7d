using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Models;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces
{
    /// <summary>
    /// Specifies a collection of variable assignments.
    /// </summary>
    /// <remarks>
    /// <para>
    /// More interfaces exist to specify which variables apply for particular variable types.
    /// </para>
    /// <para>
    /// When a variable is assigned to a constant, only the assigned constant is used.  However, it should be added as 
    /// a variable if the variable can be viewed in the variable table.  For example, by being assigned to an interval.
    /// Only directly constant variables, e.g. in a variable editor table, should be added as a constant.
    /// </para>
    /// </remarks>
    /// <seealso cref="IVariablesCommon"/>
    /// <seealso cref="IVariablesAba"/>
    /// <seealso cref="IVariablesDualA"/>
    /// <seealso cref="IVariablesDualB"/>
    public interface IVariables
    {
        /// <summary>
        /// Specifies the injection that the assignments apply to.
        /// </summary>
        InjectionKey InjectionKey { get; }

        /// <summary>
        /// Specifies the step that the assignments apply to.
        /// </summary>
        StepKey StepKey { get; }

        /// <summary>
        /// The concentrations of the injection.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Nullable is a generic under the hood, but does not increase experienced complexity.")]
        IEnumerable<float?> Concentrations { get; }

        /// <summary>
        /// The flow rate of the injection.
        /// </summary>
        double? FlowRate { get; }

        /// <summary>
        /// The dissociation time of the injection.
        /// </summary>
        short? DissociationTime { get; }

        /// <summary>
        /// If it applies, the mix solution name used in the injection.
        /// </summary>
        string MixSolution { get; }

        /// <summary>
        /// If it applies, the mix percentage used in the injection.
        /// </summary>
        short? MixFraction { get; }

        /// <summary>
        /// If it applies, the dilution degree for the injection.
        /// </summary>
        float? Dilution { get; }

        /// <summary>
        /// User-defined variables.
        /// </summary>
        IEnumerable<IUserDefined> UserDefinedVariables { get; }
    }
}
