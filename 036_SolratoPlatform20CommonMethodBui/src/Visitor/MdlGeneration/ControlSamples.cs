/*
 * Classifies a channel's solution as a positive, negative or blank control by looking its name up
 * in three name sets given at construction. ControlType checks the row type and channel use first,
 * so interspot or capture rows and unused channels are never reported as controls.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration
{
    public class ControlSamples
    {
        #region Construction and Destruction

        /// <summary>
        /// The names are copied into sets, so later changes to the passed sequences have no effect
        /// and duplicates collapse. Lookup uses default string equality, which is exact and
        /// case-sensitive.
        /// </summary>
        public ControlSamples(IEnumerable<string> positive, IEnumerable<string> negative, IEnumerable<string> blank)
        {
            _positive = new HashSet<string>(positive);
            _negative = new HashSet<string>(negative);
            _blank = new HashSet<string>(blank);
        }
        #endregion

        #region Private Methods
        private bool IsPositiveControl(string solution)
        {
            return _positive.Contains(solution);
        }

        private bool IsNegativeControl(string solution)
        {
            return _negative.Contains(solution);
        }

        private bool IsBlankControl(string solution)
        {
            return _blank.Contains(solution);
        }
        #endregion

        #region Public Methods

        public MethodRunInjectionControlType ControlType(ICommandChannelCycleData channel, PositionRowType rowType)
        {
            var solutionName = channel.SolutionName;
            if (rowType == PositionRowType.InterspotOrCapture)
                return MethodRunInjectionControlType.None;
            if (!channel.IsChannelUsed)
                return MethodRunInjectionControlType.None;
            // The sets are tried as positive, then negative, then blank, so a name listed in more
            // than one set gets the first match.
            if (IsPositiveControl(solutionName))
                return MethodRunInjectionControlType.PositiveControl;
            if (IsNegativeControl(solutionName))
                return MethodRunInjectionControlType.NegativeControl;
            if (IsBlankControl(solutionName))
                return MethodRunInjectionControlType.BlankControl;
            return MethodRunInjectionControlType.None;
        }
        #endregion

        #region Members

        private readonly HashSet<string> _positive;
        private readonly HashSet<string> _negative;
        private readonly HashSet<string> _blank;

        #endregion
    }
}
