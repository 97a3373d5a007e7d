/*
 * Immutable pair of a solution and a control type with value equality, so it can serve as a
 * dictionary key: two pairs are equal when their solution names match and their control types are
 * equal.
 */
namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    using System;
    using Solrato.Platform20.Common.MethodBuilderModel.Models;

    public readonly struct SolutionAndControl : IEquatable<SolutionAndControl>
    {
        public SolutionAndControl(
            Solution solution,
            MethodRunInjectionControlType controlType)
        {
            this.Solution = solution;
            this.ControlType = controlType;
        }

        public Solution Solution { get; }

        public MethodRunInjectionControlType ControlType { get; }

        #region Obvious

        public override bool Equals(object obj)
        {
            if (obj is SolutionAndControl solutionAndControl)
                return Equals(solutionAndControl);

            return false;
        }

        public bool Equals(SolutionAndControl other)
        {
            // Solution equality compares names only, so a null name and an empty name count as the
            // same solution here.
            return this.Solution.Equals(other.Solution) && this.ControlType == other.ControlType;
        }

        public override int GetHashCode()
        {
            // The hash mixes the solution hash first, then the control type, using the same
            // members as Equals so equal pairs give equal hashes.
            var hashCode = -649432148;
            hashCode = (hashCode * -1521134295) + this.Solution.GetHashCode();
            hashCode = (hashCode * -1521134295) + this.ControlType.GetHashCode();
            return hashCode;
        }

        public static bool operator ==(SolutionAndControl left, SolutionAndControl right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(SolutionAndControl left, SolutionAndControl right)
        {
            return !(left == right);
        }

        #endregion
    }
}
