/*
 * Walks two object-node trees side by side and builds a tree of compared nodes, marking a node
 * NotEqual when it or any descendant differs. The shape of the first node picks the rule. Simple
 * values compare by display string and type, and collections of simple values compare by position.
 * Collections of objects pair items by deep equality or by their Name property, dictionary entries
 * compare by key and value, and other objects pair children that share a name and type. Unmatched
 * collection items become added or removed nodes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DeepEqual.Syntax;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.GenericTree.Model
{
    public class TreeComparer
    {
        public ComparedNode? CompareTrees(IObjectNode node1, IObjectNode node2)
        {
            return CompareTrees(node1, node2, false);
        }
        private ComparedNode? CompareTrees(IObjectNode node1, IObjectNode node2, bool isIgnoreName)
        {
            if (node1 == null && node2 == null)
                return null; //both objects are null. Any child of node1 or node2 cannot be compared because of a null child.
            if (node1 == null || node2 == null)
                return null;// one is null, the other is not. No child of node1 or node2 can be compared because of one null child.

            var comparedNode = new ComparedNode(node1, node2);

            // Only node1's shape is checked, and node2 is handled as if it had the same shape.
            if (node1.IsValueType)
                return CompareValueType(node1, node2, isIgnoreName, comparedNode);

            if (node1.IsArray || node1.IsList || node1.IsEnumerable || node1.IsDictionary)
            {
                // A collection counts as holding simple values when its first child is one, on
                // either side. An empty list against [1, 2] therefore takes the positional path
                // and reports both items as added.
                if (IsValueTypeCollection(node1) || IsValueTypeCollection(node2))
                    return CompareValueTypeCollections(node1, node2, comparedNode);

                return CompareObjectCollections(node1, node2, comparedNode);
            }

            if (node1.IsDictionaryEntry)
                return CompareDictionaryEntries(node1, node2, comparedNode);

            // Differing child counts end the comparison here as NotEqual, with no child results
            // added.
            if (node1.Children.Count != node2.Children.Count)
            {
                comparedNode.Result = ComparedNodeResult.NotEqual;
                return comparedNode;
            }

            foreach (var child1 in node1.Children)
            {
                // Children pair by name and type; a child with no partner on the other side is
                // skipped.
                var child2 = node2.Children.FirstOrDefault(c2 => c2.Name.Equals(child1.Name, StringComparison.Ordinal) && c2.Type == child1.Type);
                if (child2 != null)
                {

                    ComparedNode? childComparedNode = CompareTrees(child1, child2);
                    if (childComparedNode?.Result == ComparedNodeResult.NotEqual)
                        comparedNode.Result = ComparedNodeResult.NotEqual;

                    comparedNode.AddChild(childComparedNode);
                }
            }
            return comparedNode;
        }

        private static bool IsValueTypeCollection(IObjectNode node)
        {
            return node.Children.Any() && node.Children.First().IsValueType;
        }

        /// <summary>
        /// With isIgnoreName set, only the display string and type count. Otherwise
        /// ObjectNode.Equals also requires the same name.
        /// </summary>
        private static ComparedNode CompareValueType(IObjectNode node1, IObjectNode node2, bool isIgnoreName, ComparedNode comparedNode)
        {
            if (isIgnoreName)
            {
                if (!node1.ValueAsString.Equals(node2.ValueAsString, StringComparison.Ordinal) || node1.Type != node2.Type)
                    comparedNode.Result = ComparedNodeResult.NotEqual;
            }
            else
            {
                if (!node1.Equals(node2))
                    comparedNode.Result = ComparedNodeResult.NotEqual;
            }
            return comparedNode;
        }

        /// <summary>
        /// Pairs items in two passes. The first pass takes each item that is deep-equal to some
        /// item on the other side. The second takes each remaining item that IsSameListItemObject
        /// matches to an item not taken in the first pass. For example, two items that share the
        /// Name "x" but differ inside pair up and are compared in depth. Items with different Names
        /// and values become one removed node and one added node.
        /// </summary>
        private ComparedNode CompareObjectCollections(IObjectNode node1, IObjectNode node2, ComparedNode comparedNode)
        {
            var children1 = new List<IObjectNode>(node1.Children);
            var children2 = new List<IObjectNode>(node2.Children);
            // Child names "[i]" are unique within a collection, so these node-keyed dictionaries
            // get no duplicate keys, even though node equality uses name, display string and type.
            var compared1 = children1.ToDictionary(x => x, x => false);
            var compared2 = children2.ToDictionary(x => x, x => false);
            var inBothChildren1 = children1.Where(c1 => children2.Any(c2 => c1.OriginalValue.IsDeepEqual(c2.OriginalValue))).ToList();
            var inBothChildren2 = children2.Where(c2 => children1.Any(c1 => c2.OriginalValue.IsDeepEqual(c1.OriginalValue))).ToList();
            foreach (var c1 in inBothChildren1)
                compared1[c1] = true;
            foreach (var c2 in inBothChildren2)
                compared2[c2] = true;
            inBothChildren1.AddRange(
                children1.Where(c1 => !inBothChildren1.Contains(c1) && children2.Any(c2 => !compared2[c2] && IsSameListItemObject(c1, c2))).ToList());
            inBothChildren2.AddRange(
                children2.Where(c2 => !inBothChildren2.Contains(c2) && children1.Any(c1 => !compared1[c1] && IsSameListItemObject(c1, c2))).ToList());

            var removedChildren = children1.Where(x => !inBothChildren1.Contains(x)).ToList();
            var addedChildren = children2.Where(x => !inBothChildren2.Contains(x)).ToList();

            // Each paired item is compared with its deep-equal partner if one exists, otherwise
            // with the first untaken item that has the same value or Name.
            foreach (var childComparedNode in inBothChildren1.Select(child1 => new
            {
                child1,
                child2 = node2.Children.FirstOrDefault(c2 => c2.OriginalValue.IsDeepEqual(child1.OriginalValue)) ??
                         node2.Children.First(c2 => !compared2[c2] && IsSameListItemObject(c2, child1))
            }).Select(t => CompareTrees(t.child1, t.child2)))
            {
                if (childComparedNode.Result == ComparedNodeResult.NotEqual)
                    comparedNode.Result = ComparedNodeResult.NotEqual;
                comparedNode.AddChild(childComparedNode);
            }

            // Any added or removed item makes the whole collection NotEqual.
            if (addedChildren.Any() || removedChildren.Any())
                comparedNode.Result = ComparedNodeResult.NotEqual;
            foreach (var removedChild in removedChildren)
                comparedNode.AddChild(ComparedNode.CreateRemovedNode(removedChild));
            foreach (var addedChild in addedChildren)
                comparedNode.AddChild(ComparedNode.CreateAddedNode(addedChild));
            return comparedNode;
        }

        /// <summary>
        /// Compares item by item up to the shorter length, then reports node2's extra items as
        /// added and node1's as removed. For example, [1, 2, 3] against [1, 5] gives [1] NotEqual
        /// and [2] removed.
        /// </summary>
        private ComparedNode CompareValueTypeCollections(IObjectNode node1, IObjectNode node2,
            ComparedNode comparedNode)
        {
            var minSize = Math.Min(node1.Children.Count, node2.Children.Count);
            for (var i = 0; i < minSize; i++)
            {
                var child1 = node1.Children[i];
                var child2 = node2.Children[i];
                var childComparedNode = CompareTrees(child1, child2);
                if (childComparedNode.Result == ComparedNodeResult.NotEqual)
                    comparedNode.Result = ComparedNodeResult.NotEqual;
                comparedNode.AddChild(childComparedNode);
            }
            for (int i = minSize; i < node2.Children.Count ; i++)
            {
                comparedNode.AddChild(ComparedNode.CreateAddedNode(node2.Children[i]));
                comparedNode.Result = ComparedNodeResult.NotEqual;
            }
            for (int i = minSize; i < node1.Children.Count; i++)
            {
                comparedNode.AddChild(ComparedNode.CreateRemovedNode(node1.Children[i]));
                comparedNode.Result = ComparedNodeResult.NotEqual;
            }
            return comparedNode;
        }

        private ComparedNode CompareDictionaryEntries(IObjectNode node1, IObjectNode node2, ComparedNode comparedNode)
        {
            // Children 0 and 1 are the key and value that ObjectNode adds to each entry. Names are
            // ignored because they carry the entry's position, so Key[0] and Key[2] holding the
            // same key still match.
            var keyComparedNode = CompareTrees(node1.Children[0], node2.Children[0], true);
            comparedNode.AddChild(keyComparedNode);
            if (keyComparedNode.Result == ComparedNodeResult.NotEqual)
                comparedNode.Result = ComparedNodeResult.NotEqual;
            var valueComparedNode = CompareTrees(node1.Children[1], node2.Children[1], true);
            comparedNode.AddChild(valueComparedNode);
            if (valueComparedNode.Result == ComparedNodeResult.NotEqual)
                comparedNode.Result = ComparedNodeResult.NotEqual;
            return comparedNode;
        }

        private static bool IsSameListItemObject(IObjectNode c1, IObjectNode c2)
        {
            return c1.IsEqualOriginalValue(c2) || c1.IsEqualOriginalName(c2);
        }
    }
}
