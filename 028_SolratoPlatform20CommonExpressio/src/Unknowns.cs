namespace Solrato.Platform20.Common.Expressions
{
    using System.Collections.Generic;

    /// <summary>
    /// Contains the unknown functions and variables discovered while evaluating an expression.
    /// </summary>
    public class Unknowns
    {
        /// <summary>
        /// The unknown functions.
        /// </summary>
        private readonly List<string> _unknownFunctions = new List<string>();

        /// <summary>
        /// The unknown variables.
        /// </summary>
        private readonly List<string> _unknownVariables = new List<string>();

        /// <summary>
        /// Builds a new result indicating the unknown functions and variables.
        /// </summary>
        /// <param name="unknownFunctions">The unknown functions encountered.</param>
        /// <param name="unknownVariables">The unknown variables encountered.</param>
        internal Unknowns(IEnumerable<string> unknownFunctions, IEnumerable<string> unknownVariables)
        {
            // The inputs are copied into private lists, so later changes to the caller's sequences
            // are not seen, and a null sequence throws here.
            this._unknownFunctions.AddRange(unknownFunctions);
            this._unknownVariables.AddRange(unknownVariables);
        }

        /// <summary>
        /// Gets a list of the unknown functions encountered during the evaluation, if any.
        /// </summary>
        /// <value>The unknown functions.</value>
        public IReadOnlyList<string> Functions
        {
            get
            {
                // The list is exposed through a read-only interface but is the same instance, so a
                // caller casting back to List can still change it.
                return this._unknownFunctions;
            }
        }

        /// <summary>
        /// Gets a list of the unknown variables encountered during the evaluation, if any.
        /// </summary>
        /// <value>The unknown variables.</value>
        public IReadOnlyList<string> Variables
        {
            get
            {
                return this._unknownVariables;
            }
        }

        /// <summary>
        /// Determines if there are any unknown functions or variables.
        /// </summary>
        /// <value><c>true</c> if there are unknown functions or variables; otherwise, <c>false</c>.</value>
        public bool IsAny
        {
            get
            {
                // True if either list has at least one name.
                return this._unknownVariables.Count > 0 || this._unknownFunctions.Count > 0;
            }
        }
    }
}
