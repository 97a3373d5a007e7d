/*
 * Minimal tree node: a name, its value as text, and its comparison outcome.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.GenericTree.Model
{
    public interface IGenericTreeNode
	{
		string Name { get; }
        string ValueAsString { get; }
		ComparedNodeResult ComparedResult { get; }
	}
}
