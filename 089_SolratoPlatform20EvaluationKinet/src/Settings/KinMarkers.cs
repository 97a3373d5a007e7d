using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    /// <summary>
    /// Extension to <see cref="Markers"/>.
    /// Adds support for excluded override.
    /// </summary>
    public sealed class KinMarkers : Markers
    {
        /// <summary>
        /// The top of the stack overrides the base Excluded value; when the stack is empty the base
        /// value applies.
        /// </summary>
        private readonly Stack<bool> _excludedStack;

        /// <summary> Creates a new instance of <see cref="KinMarkers"/>. </summary>
        /// <param name="markers">A <see cref="Markers"/> instance.</param>
        public KinMarkers(Markers markers) : base(markers)
        {
            _excludedStack = new Stack<bool>();
        }

        /// <summary>Gets a value indicating whether an excluded override is set.</summary>
        public bool IsOverride => _excludedStack.Any();

        /// <summary>Gets the value of the base <see cref="Markers.Excluded"/> property.</summary>
        public bool BaseExcluded => base.Excluded;

        /// <inheritdoc />
        public override bool Excluded => !IsOverride ? BaseExcluded : _excludedStack.Peek();

        /// <summary>Sets the excluded override value.</summary>
        public void SetExcludedOverride(bool excludedOverride)
        {
            // Only one override is allowed through this method; Push can nest further ones.
            if (IsOverride)
            {
                throw new System.InvalidOperationException("Excluded already overridden.");
            }

            _excludedStack.Push(excludedOverride);
        }

        /// <summary>Clears the excluded override.</summary>
        public void ClearExcludedOverride()
        {
            // Removes every pushed value at once, including nested ones, so Excluded falls back to
            // the base value.
            _excludedStack.Clear();
        }

        /// <summary>
        /// Nested override; unlike SetExcludedOverride it does not check whether an override
        /// already exists.
        /// </summary>
        public void PushExcludedOverride(bool excludedOverride)
        {
            _excludedStack.Push(excludedOverride);
        }

        /// <summary>
        /// Throws InvalidOperationException when the stack is empty, so each pop needs a matching
        /// push.
        /// </summary>
        public bool PopExcludedOverride()
        {
            return _excludedStack.Pop();
        }
    }
}
