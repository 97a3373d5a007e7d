/*
 * Brings an ObservableCollection into the same membership and order as a source sequence by
 * editing it in place with Remove, Insert and Move, so its change notifications describe single
 * edits. Both lists are snapshotted first, then targets whose mapped source is missing are removed
 * and each source's target is placed at that source's index. Matching relies on Equals of the
 * mapped values, so toTarget must return a value equal to an existing target for it to be kept
 * rather than inserted again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Solrato.Platform20.Common.Collections
{
	public static class ObservableCollectionSynchronizer
	{
		public static void Synchronize<TTarget, TSource>(ObservableCollection<TTarget> targetList, IEnumerable<TSource> sourceList, Func<TSource, TTarget> toTarget, Func<TTarget, TSource> toSource)
		{
			var sources = sourceList.ToList();
			var targets = targetList.ToList();

			RemoveMissingItems(targetList, targets, sources, toSource);

			UpdateTargets(targetList, toTarget, sources);
		}

		private static void UpdateTargets<TTarget, TSource>(ObservableCollection<TTarget> targetList, Func<TSource, TTarget> toTarget, List<TSource> sources)
		{
			foreach (var source in sources)
			{
				var target = toTarget(source);
				// IndexOf returns the first match, so duplicate sources all aim for the first
				// one's index. Example: targets [A,B,C] and sources mapping to [C,A]: B is removed
				// giving [A,C]; C expects 0 but sits at 1, so Move(1,0) gives [C,A]; A already
				// sits at 1.
				var expectedIndex = sources.IndexOf(source);

				var actualIndex = targetList.IndexOf(target);
				if (actualIndex < 0)
					targetList.Insert(expectedIndex, target);
				else
					if (expectedIndex != actualIndex)
					targetList.Move(actualIndex, expectedIndex);
			}
		}

		private static void RemoveMissingItems<TTarget, TSource>(ObservableCollection<TTarget> targetList, List<TTarget> targets, List<TSource> sources, Func<TTarget, TSource> toSource)
		{
			foreach (var target in targets)
			{
				if (!sources.Contains(toSource(target)))
					targetList.Remove(target);
			}
		}
	}
}
