/*
 * Maps the flat sub-injection index of an inject-and-elute injection to a sub-injection type and
 * repetition number, and back. Index 0 is the single transfer step. Each later index walks a fixed
 * four-step cycle of inject, wash, incubation and deposition, repeated once per repetition. The
 * four-item list is shared by every method, so its order fixes the layout of the whole index
 * space.
 */
using System.Collections.Generic;
using System.Linq;
using static Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.InjectionDataModelType;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public static class InjectAndEluteExtensions
    {
        /// <summary>
        /// Order matters: a type's position here is its offset within each repetition block of four
        /// sub-injections.
        /// </summary>
        private static readonly IList<InjectionDataModelType> InjectAndEluteIndexToTypeList = new List<InjectionDataModelType>
        {
            InjectAndElute,
            IaEWash,
            IaEIncubation,
            IaEDeposition
        };

        /// <summary>
        /// Adds IaETransfer to the cycle types, so that it counts as part of inject-and-elute even
        /// though it sits outside the repeating cycle.
        /// </summary>
        private static readonly IReadOnlyCollection<InjectionDataModelType> InjectAndEluteInjectionTypes = InjectAndEluteIndexToTypeList
          .Concat(new[] { IaETransfer }).ToArray();

        public static bool IsInjectAndEluteInjectionType(this InjectionDataModelType injectType)
        {
            return InjectAndEluteInjectionTypes.Contains(injectType);
        }

        public static InjectionDataModelType ToJoinedInjectAndElute(this InjectionDataModelType injectType)
        {
            // Types outside the inject-and-elute set pass through unchanged. The five members all
            // collapse to InjectAndElute.
            if (!injectType.IsInjectAndEluteInjectionType())
            {
                return injectType;
            }

            return InjectAndElute;
        }

        public static int ToInjectAndEluteRepetitionIndex(this int subInjectionIndex)
        {
            return GetInjectionTypeAndRepetitionIndex(subInjectionIndex).repetitionIndex;
        }

        /// <summary>
        /// Sub injection index 0 yields IaETransfer with repetition index -1.
        /// </summary>
        public static (InjectionDataModelType type, int repetitionIndex) GetInjectionTypeAndRepetitionIndex(int subInjectionIndex)
        {
            // The transfer sub-injection comes before every cycle, so it belongs to no repetition.
            if (subInjectionIndex == 0)
            {
                return (IaETransfer, -1);
            }

            // Index 6 gives (6 - 1) / 4 = 1 here and (6 - 1) % 4 = 1 below, so IaEWash in
            // repetition 1. Expects a non-negative index.
            var repetitionIndex = (subInjectionIndex - 1) / InjectAndEluteIndexToTypeList.Count;
            var injectionTypeAndIndex = InjectAndEluteIndexToTypeList[(subInjectionIndex - 1) % InjectAndEluteIndexToTypeList.Count];
            return (injectionTypeAndIndex, repetitionIndex);
        }

        public static int GetSubInjectionIndex(InjectionDataModelType injectType, int repetitionIndex)
        {
            // Inverse of GetInjectionTypeAndRepetitionIndex: IaEWash with repetition 1 gives 1 + 4
            // * 1 + 1 = 6.
            return injectType == IaETransfer ? 0 : 1 + InjectAndEluteIndexToTypeList.Count * repetitionIndex + InjectAndEluteIndexToTypeList.IndexOf(injectType);
        }

        public static int GetRepetitions(int subInjectionCount)
        {
            // The leading transfer sub-injection is removed before dividing by the cycle length. A
            // count of 9 gives (9 - 1) / 4 = 2, and counts of 1 to 4 give 0.
            return subInjectionCount <= 0 ? 0 : (subInjectionCount - 1) / InjectAndEluteIndexToTypeList.Count;
        }
    }
}
