/*
 * Tree node that wraps an object value with its runtime type and child nodes. Flags describe its
 * shape as a list, array, enumerable or dictionary, and two methods compare it with another node
 * by value or by name.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.GenericTree.Model
{
    public interface IObjectNode : IGenericTreeNode
	{
		object OriginalValue { get; }

		Type Type { get; }
		bool IsValueType { get; }

		bool IsList { get; }
		bool IsArray { get; }
		bool IsEnumerable { get; }

		bool IsDictionary { get; }
		bool IsDictionaryEntry { get; }

		List<IObjectNode> Children { get; }

		bool IsEqualOriginalValue(IObjectNode otherObjectNode);
		bool IsEqualOriginalName(IObjectNode otherObjectNode);
	}
}
