/*
 * Column kinds that describe an injection in the variable table. They cover the solution,
 * concentration, contact and dissociation times, flow rate, molecular weight, dilution and mix
 * settings.
 */
namespace Solrato.Platform20.Evaluation.VariableEditor.ViewModels
{
    using System.Diagnostics.CodeAnalysis;

    internal enum InjectionColumnType
    {
        /// <summary>
        /// Solution is fixed at zero and the later members follow in order.
        /// </summary>
        Solution = 0,
        Concentration,
        ContactTime,
        DissociationTime,
        FlowRate,
        MolecularWeight,
        Dilution,
        MixSolution,
        MixFraction,
    }

}
