/*
 * Delegate turning a comparable cell value into display text; CellValueProvider yields such
 * IComparable values.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels
{
    [SuppressMessage(
        "Microsoft.Design",
        "CA1006:DoNotNestGenericTypesInMemberSignatures",
        Justification = "Uses appropriate data type.")]
    public delegate string CellFormatter(IComparable value);
}
