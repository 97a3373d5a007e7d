/*
 * Defines Method equality as a deep, member-by-member comparison. It ignores members marked
 * CompareIgnore and treats a command row's optional position data as irrelevant unless one side
 * has its position locked. A nested comparer handles each pair of ICommandPositionRow objects: it
 * adds CompareOptionalAttribute to the ignore list when needed, runs the ordinary class
 * comparison, then removes the attribute again. Hashing returns one constant, so a hash-based
 * collection using this comparer puts every method in one bucket and relies on Equals.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.Resources.Attributes;
using KellermanSoftware.CompareNetObjects;
using KellermanSoftware.CompareNetObjects.TypeComparers;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    public class MethodComparer : IEqualityComparer<Method>
    {
        public bool Equals(Method x, Method y)
        {
            // A new CompareLogic is built on each call, so configuration is not shared between
            // comparisons; the comparison stops at the first difference found.
            CompareLogic compareLogic = new CompareLogic
            {
                Config =
                {
                    AttributesToIgnore = { typeof(CompareIgnoreAttribute)},
                    CustomComparers = { new CommandPositionRowComparer(RootComparerFactory.GetRootComparer()) },
                    MaxDifferences = 1
                }
            };

            return compareLogic.Compare(x, y).AreEqual;
        }

        /// <summary>
        /// Returns a constant, so methods that compare equal always hash the same.
        /// </summary>
        public int GetHashCode(Method obj)
        {
            return 0;
        }

        private class CommandPositionRowComparer : BaseTypeComparer
        {
            public CommandPositionRowComparer(RootComparer rootComparer) : base(rootComparer)
            {
                // ClassComparer does the normal property-by-property work once the
                // optional-attribute rule has been set for this pair.
                DefaultComparer = new ClassComparer(RootComparer);
            }

            private ClassComparer DefaultComparer { get; }

            public override void CompareType(CompareParms parms)
            {
                ICommandPositionRow command1 = ((ICommandPositionRow)parms.Object1);
                ICommandPositionRow command2 = ((ICommandPositionRow)parms.Object2);

                // Optional position fields count only if at least one side is locked; for example,
                // a locked row against an unlocked one is compared in full.
                bool comparePosition = command1.PositionLocked || command2.PositionLocked;
                if (!comparePosition)
                {
                    parms.Config.AttributesToIgnore.Add(typeof(CompareOptionalAttribute));
                }
                PerformDefaultCompare(parms);
                // Removing the attribute afterwards restores the ignore list, so later row pairs
                // with a locked position are still compared in full.
                if (!comparePosition)
                {
                    parms.Config.AttributesToIgnore.Remove(typeof(CompareOptionalAttribute));
                }
            }

            /// <summary>
            /// If the type matches, the type comparer can evaluate the types
            /// </summary>
            public override bool IsTypeMatch(System.Type type1, System.Type type2)
            {
                System.Type checkAssignableFrom = typeof(ICommandPositionRow);

                // Both objects must implement ICommandPositionRow; any other pair is left to the
                // other comparers.
                return checkAssignableFrom.IsAssignableFrom(type1) && checkAssignableFrom.IsAssignableFrom(type2);
            }

            private void PerformDefaultCompare(CompareParms parms)
            {                
                DefaultComparer.CompareType(parms);
            }
        }
    }
}
