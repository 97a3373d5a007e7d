/*
 * Holds every ClassificationType value except SolventCorrectionIssue as the assignable set,
 * computed once when the type is initialized.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using System.Linq;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels
{
    public static class ClassificationTypeHelper
    {
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "It is, in fact, immutable.")]
        public static readonly IReadOnlyList<ClassificationType> AssignableValues = System.Enum.GetValues(typeof(ClassificationType)).Cast<ClassificationType>().Where(t => t != ClassificationType.SolventCorrectionIssue).ToArray();
    }
}
