/*
 * Produces a copy of a compared-node tree that keeps only the nodes whose Result is not Equal,
 * returning null when the root itself is Equal.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.GenericTree.Model
{
    public static class TreeFilter
    {
        public static ComparedNode? RemoveEqualNodes(ComparedNode comparedNode)
        {
            if (comparedNode.Result == ComparedNodeResult.Equal)
                return null;

            var result = comparedNode.ShallowClone();

            foreach (var childComparedNode in comparedNode.ChildrenAsComparedNodes)
            {
                // Equal children are dropped without descending, so their subtrees never appear in
                // the result.
                if (childComparedNode.Result != ComparedNodeResult.Equal )
                {
                    var subResult = RemoveEqualNodes(childComparedNode);
                    if (subResult is not null)
                        result.AddChild(subResult);
                }
            }
            return result;
        }
    }
}
