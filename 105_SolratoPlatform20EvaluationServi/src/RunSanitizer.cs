/*
 * Removes incomplete inject-and-elute repetitions from runs in place. It walks runs, then cycles,
 * then curves, down to each curve's inject data collection, and skips null entries at every level.
 * It groups the wash, sample and desorb entries by Index and orders each group by StartTime. It
 * then checks each group against a fixed pattern and deletes every entry that is not part of a
 * matching repetition from the original collection. Entries of any other inject type are never
 * grouped, so they are never removed.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.Services
{
	internal sealed class RunSanitizer
	{
		/// <summary>
		/// A null sequence leaves nothing to change, and the method returns at once.
		/// </summary>
		public static void RemoveIncompleteData(IEnumerable<Run> runs)
		{
			if (runs == null)
			{
				return;
			}

			foreach (var run in runs)
			{
				RemoveIncompleteInjectAndEluteRepetitions(run);
			}
		}

		private static void RemoveIncompleteInjectAndEluteRepetitions(Run run)
		{
			if (run?.Cycles == null)
			{
				return;
			}

			foreach (var cycle in run.Cycles)
			{
				if (cycle?.Curves == null)
				{
					continue;
				}

				foreach (var curve in cycle.Curves)
				{
					if (curve?.InjectDataCollection != null)
					{
						RemoveIncompleteInjectAndEluteRepetitions(curve.InjectDataCollection);
					}
				}
			}
		}

		private static void RemoveIncompleteInjectAndEluteRepetitions(ICollection<InjectData> injectDataCollection)
		{
			// GroupBy buffers its whole source when the loop starts, so removing entries inside
			// the loop does not disturb enumeration.
			var groupedInjectAndEluteInjectDataPerIndex = injectDataCollection
				.Where(injectData =>
					   injectData.InjectType == InjectionType.SystemWashBefore
					|| injectData.InjectType == InjectionType.SystemWashAfter
					|| injectData.InjectType == InjectionType.SampleBefore
					|| injectData.InjectType == InjectionType.SampleAfter
					|| injectData.InjectType == InjectionType.Desorb)
				.GroupBy(injectData => injectData.Index);

			foreach (var groupedData in groupedInjectAndEluteInjectDataPerIndex)
			{
				// Sorting by StartTime sets the order in which the pattern is checked.
				var injectAndEluteInjectDataArray = groupedData.OrderBy(injectData => injectData.StartTime).ToArray();
				RemoveIncompleteInjectAndEluteRepetitions(injectDataCollection, injectAndEluteInjectDataArray);
			}
		}

		private static void RemoveIncompleteInjectAndEluteRepetitions(
			ICollection<InjectData> injectDataCollection,
			IReadOnlyList<InjectData> injectAndEluteInjectDataArray)
		{
			var invalidInjectAndEluteInjectData = GetInvalidInjectAndEluteInjectData(injectAndEluteInjectDataArray);

			foreach (var injectAndEluteData in invalidInjectAndEluteInjectData)
			{
				injectDataCollection.Remove(injectAndEluteData);
			}
		}

        /// <summary>
        /// Go through repetitions and check pattern.
        /// </summary>
        /// <param name="injectAndEluteInjectDataArray">Array of inject and elute injections</param>
        /// <returns>Injections considered to be incomplete</returns>
        /// <remarks>
        /// A repetition that does not follow the pattern is discarded.
        /// </remarks> 
        [SuppressMessage("Maintainability", "CA1508:Avoid dead conditional code",
                Justification = "False positive. The inject types can differ.")]
        private static IEnumerable<InjectData> GetInvalidInjectAndEluteInjectData(
			IReadOnlyList<InjectData> injectAndEluteInjectDataArray)
		{
            // A group with fewer than five entries, or one that does not start with
            // SystemWashAfter, is returned whole, so every entry at that index is removed.
            if (injectAndEluteInjectDataArray.Count < 5
				|| injectAndEluteInjectDataArray[0].InjectType != InjectionType.SystemWashAfter)
			{
				return injectAndEluteInjectDataArray;
			}
            
			var validInjectAndEluteInjectData = new List<InjectData>();

			var expectedRepetitions = injectAndEluteInjectDataArray.Count.GetRepetitions();
			var offset = 1;
			for (var repetitionIndex = 0; repetitionIndex < expectedRepetitions; repetitionIndex++)
			{
				// Each repetition is the next four entries after the leading wash; with nine
				// entries, the blocks start at offsets 1 and 5.
				var currentRepetitionInjectDataArray = injectAndEluteInjectDataArray.Skip(offset).Take(4).ToArray();

				// A block counts as valid only in the order SystemWashBefore, SampleBefore,
				// SampleAfter, Desorb; any block that does not match is left out of the kept list.
				if (currentRepetitionInjectDataArray[0].InjectType == InjectionType.SystemWashBefore
					&& currentRepetitionInjectDataArray[1].InjectType == InjectionType.SampleBefore
					&& currentRepetitionInjectDataArray[2].InjectType == InjectionType.SampleAfter
					&& currentRepetitionInjectDataArray[3].InjectType == InjectionType.Desorb)
				{
					// The leading SystemWashAfter is kept only when the first repetition matches;
					// if the first one fails, the wash is removed even when later repetitions are
					// valid.
					if (repetitionIndex == 0)
					{
						validInjectAndEluteInjectData.Add(injectAndEluteInjectDataArray[0]);
					}

					validInjectAndEluteInjectData.AddRange(currentRepetitionInjectDataArray);
				}

				offset += 4;
			}

			// The comparison is by reference, so entries with equal values are still told apart,
			// and only the exact objects that were kept survive.
			return injectAndEluteInjectDataArray.Except(validInjectAndEluteInjectData, new ReferenceEqualityComparer<InjectData>());
		}
	}
}
