/*
 * Wraps an old node and a new node from two object trees into one node that describes how they
 * compare. The `Result` value picks which side each property reads: added nodes read only
 * `_node2`, and removed nodes read only `_node1`. Equal and not-equal nodes read mostly the old
 * side, but a not-equal node shows the new value and keeps the old value separately. Callers build
 * a compared tree by creating nodes and attaching child comparisons with `AddChild`. Because
 * `Result` is settable, changing it after construction changes what every computed property
 * returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.GenericTree.Model
{
    public class ComparedNode : IObjectNode
    {
        /// <summary>
        /// Old side of the comparison; it is null for nodes made by `CreateAddedNode`, so every
        /// getter must avoid it when `Result` is `Added`.
        /// </summary>
        private readonly IObjectNode _node1;
        /// <summary>
        /// New side of the comparison; it is null for nodes made by `CreateRemovedNode`, so every
        /// getter must avoid it when `Result` is `Removed`.
        /// </summary>
        private readonly IObjectNode _node2;
        /// <summary>
        /// Child comparisons filled by `AddChild`. `Children` exposes them for every result except
        /// `Added` and `Removed`, which expose the wrapped node's own children instead.
        /// </summary>
        private readonly List<ComparedNode> _children;

        public string Name => GetComparedName();
        /// <summary>
        /// `Type` and the `Is*` flags come from `_node2` only for `Added`. For every other result,
        /// including `NotEqual`, they describe the old side.
        /// </summary>
        public object OriginalValue => GetComparedObjectNode().OriginalValue;
        public string ValueAsString => GetComparedValue();
        public string OldValueAsString => GetComparedOldValue();
        public Type Type => GetComparedObjectNode().Type;

        public bool IsValueType => GetComparedObjectNode().IsValueType;
        public bool IsList => GetComparedObjectNode().IsList;
        public bool IsArray => GetComparedObjectNode().IsArray;
        public bool IsEnumerable => GetComparedObjectNode().IsEnumerable;
        public bool IsDictionary => GetComparedObjectNode().IsDictionary;
        public bool IsDictionaryEntry => GetComparedObjectNode().IsDictionaryEntry;

        /// <summary>
        /// Each getter below switches on this value. Setting it to a result that does not match the
        /// null side, such as `Added` on a removed node, makes the getters read a null node.
        /// </summary>
        public ComparedNodeResult Result { get; set; }
        public ComparedNodeResult ComparedResult => Result;
        public string ComparedResultString => ComparedResultToDisplayString();
        /// <summary>
        /// For `Equal` and `NotEqual`, a new list is built from `_children` on every read, so
        /// adding items to the returned list does not change this node.
        /// </summary>
        public List<IObjectNode> Children => GetComparedChildren();
        public List<ComparedNode> ChildrenAsComparedNodes => _children;

        public static ComparedNode CreateAddedNode(IObjectNode addedNode)
        {
            return new ComparedNode(null, addedNode, ComparedNodeResult.Added);
        }

        public static ComparedNode CreateRemovedNode(IObjectNode removedNode)
        {
            return new ComparedNode(removedNode, null, ComparedNodeResult.Removed);
        }
        
        /// <summary>
        /// Every node built through this public constructor starts as `Equal`. A caller that finds
        /// a difference must change `Result` afterwards.
        /// </summary>
        public ComparedNode(IObjectNode node1, IObjectNode node2)
            : this(node1, node2, ComparedNodeResult.Equal)
        {
        }

        private ComparedNode(IObjectNode node1, IObjectNode node2, ComparedNodeResult result)
        {
            Result = result;
            _node1 = node1;
            _node2 = node2;
            _children = new List<ComparedNode>();
        }

        public void AddChild(ComparedNode node)
        {
            _children.Add(node);
        }
        
        public bool IsEqualOriginalValue(IObjectNode otherObjectNode)
        {
            throw new NotSupportedException();
        }

        public bool IsEqualOriginalName(IObjectNode otherObjectNode)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Copies both sides and `Result` but not `_children`, so the clone starts with no child
        /// comparisons.
        /// </summary>
        public ComparedNode ShallowClone()
        {
            return new ComparedNode(_node1, _node2)
            {
                Result = Result
            };
        }
        
        /// <summary>
        /// For `Added`, the name comes from `_node2` because `_node1` is null. `None` falls to the
        /// default branch and throws `ArgumentOutOfRangeException`.
        /// </summary>
        private string GetComparedName()
        {
            switch (Result)
            {
                case ComparedNodeResult.Equal:
                    return _node1.Name;
                case ComparedNodeResult.NotEqual:
                    return _node1.Name; // this is used for tree structure creation. in that case name is the same for node1 and node2
                case ComparedNodeResult.Added:
                    return _node2.Name;
                case ComparedNodeResult.Removed:
                    return _node1.Name;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// For `NotEqual`, this returns the new side's value. The old value is reached only through
        /// `OldValueAsString`.
        /// </summary>
        private string GetComparedValue()
        {
            switch (Result)
            {
                case ComparedNodeResult.Equal:
                    return _node1.ValueAsString;
                case ComparedNodeResult.NotEqual:
                    return _node2.ValueAsString;
                case ComparedNodeResult.Added:
                    return _node2.ValueAsString;
                case ComparedNodeResult.Removed:
                    return _node1.ValueAsString;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Returns text only when the node is `NotEqual` and the old side is a value type. In every
        /// other case it returns null, including a `NotEqual` list or object.
        /// </summary>
        private string GetComparedOldValue()
        {
            if (Result == ComparedNodeResult.NotEqual)
            {
                if (_node1.IsValueType)
                {
                    return _node1.ValueAsString;
                }
            }

            return null;
        }
        
        /// <summary>
        /// Example: a `Removed` node, or an `Equal` node, resolves to `_node1`. Only `Added`
        /// switches to `_node2`.
        /// </summary>
        private IObjectNode GetComparedObjectNode()
        {
            if (Result == ComparedNodeResult.Added)
            {
                return _node2;
            }

            return _node1;
        }

        /// <summary>
        /// Example: an `Added` node with three child nodes under `_node2` returns those three raw
        /// nodes, not `ComparedNode` wrappers, even if `AddChild` was called.
        /// </summary>
        private List<IObjectNode> GetComparedChildren()
        {
            if (Result == ComparedNodeResult.Added)
            {
                return _node2.Children;
            }

            if (Result == ComparedNodeResult.Removed)
            {
                return _node1.Children;
            }

            // must be compared nodes
            return _children.Cast<IObjectNode>().ToList();
        }

        /// <summary>
        /// Only `Added` and `Removed` produce a marker, and each marker is padded with a space on
        /// both sides. An undefined enum value throws.
        /// </summary>
        private string ComparedResultToDisplayString()
        {
            switch (Result)
            {
                case ComparedNodeResult.None:
                    return string.Empty;
                case ComparedNodeResult.Equal:
                    return string.Empty;
                case ComparedNodeResult.NotEqual:
                    return string.Empty;
                case ComparedNodeResult.Added:
                    return " >>>Added>>> ";
                case ComparedNodeResult.Removed:
                    return " <<<Removed<<< ";
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
