/*
 * Value type for a solution name that records at construction whether the name passes a fixed set
 * of rules, and that compares, hashes and converts by the name alone. A null name reads back as an
 * empty string, so default(Solution), new Solution(null) and new Solution("") are all equal.
 */
namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    using System;
    using System.Collections.Generic;

    public readonly struct Solution : IEquatable<Solution>
    {
        private readonly string _solutionName;

        public Solution(string solutionName)
        {
            _solutionName = solutionName;

            // Validity is computed once, here; default(Solution) never runs this constructor and
            // so reports IsValid as false.
            IsValid = ValidateSolution(solutionName);
        }

        public string SolutionName => _solutionName ?? string.Empty;

        public bool IsValid { get; }

        private static bool ValidateSolution(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
                return false;

            // Names longer than 50 characters are rejected; a name of exactly 50 passes.
            if (name.Length > 50)
                return false;

            // The straight double quote and the two typographic quote characters checked below are
            // all rejected.
            if (name.Contains("\""))
                return false;

            if (name.Contains("″"))
                return false;

            if (name.Contains("”"))
                return false;

            return true;
        }

        #region Obvious

        public override bool Equals(object obj)
        {
            if (obj is Solution solution)
                return Equals(solution);

            return false;
        }

        public bool Equals(Solution other)
        {
            return this.SolutionName == other.SolutionName;
        }

        public override int GetHashCode()
        {
            return EqualityComparer<string>.Default.GetHashCode(this.SolutionName);
        }

        public static bool operator ==(Solution left, Solution right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(Solution left, Solution right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Invalid names still convert; the resulting value simply has IsValid set to false.
        /// </summary>
        public static implicit operator Solution(string solutionName) => new (solutionName);

        public static implicit operator string(Solution solution) => solution.SolutionName;

        public override string ToString() => this.SolutionName;

        #endregion
    }
}
