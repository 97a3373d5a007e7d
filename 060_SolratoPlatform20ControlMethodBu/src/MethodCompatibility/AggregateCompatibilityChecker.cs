/*
 * Combines several compatibility checkers into one. Each inner checker is run against the method,
 * and their errors are joined into a single list in the order the checkers are enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Control.MethodBuilderModel.Interfaces;

namespace Solrato.Platform20.Control.MethodBuilderModel.MethodCompatibility
{
	public class AggregateCompatibilityChecker : ICompatibilityChecker
	{
		private readonly IEnumerable<ICompatibilityChecker> _compatibilityCheckers;

		public AggregateCompatibilityChecker(IEnumerable<ICompatibilityChecker> compatibilityCheckers)
		{
			_compatibilityCheckers = compatibilityCheckers;
		}

		public IList<string> GetCompatibilityError(Method method)
		{
			// An empty checker sequence gives an empty list, and the sequence is enumerated again
			// on every call.
			return _compatibilityCheckers.SelectMany(checker => checker.GetCompatibilityError(method)).ToList();
		}
	}
}
