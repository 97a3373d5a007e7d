/*
 * Lists General and Regeneration as the other injection types, in that order.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Models;
namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Resources {
    public static class OtherInjections
    {
        /// <summary>
        /// The list is exposed only through a read-only collection interface, so the interface
        /// offers no add or remove.
        /// </summary>
        [SuppressMessage ( "Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes" )]
        public static readonly IReadOnlyCollection <VariablesType> Types = new List <VariablesType> { VariablesType.General, VariablesType.Regeneration };
    }
}
