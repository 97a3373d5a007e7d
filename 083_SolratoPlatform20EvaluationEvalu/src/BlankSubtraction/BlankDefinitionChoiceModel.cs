/*
 * Holds one selectable blank-definition option as a single key describing its type, solution and
 * concentration.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.BlankDefinitionFinding;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction
{
    public class BlankDefinitionChoiceModel
    {
        public BlankDefinitionTypeKey BlankDefinitionTypeKey { get; set; }
    }
}
