/*
 * Classifies an injection's solution as a positive, negative or blank control by looking up its
 * name in three sets fixed at construction. ControlType returns None for Predip rows and for
 * unused channels before it looks anything up. Otherwise it checks the sets in the order positive,
 * negative, blank, so a name listed in more than one set takes the first match.
 */
namespace Solrato.Platform20.Control.MdlGeneration.Commands
{
    using System.Collections.Generic;
    using Platform20.Common.MethodBuilderModel.Models;
    using Platform20.Common.Positioning;

    public class ControlSamples
    {
        private HashSet<string> _positive;
        private HashSet<string> _negative;
        private HashSet<string> _blank;

        /// <summary>
        /// Each sequence is copied into a HashSet, so duplicates collapse and later changes to the
        /// source collections have no effect. Matching uses the default string comparer, which is
        /// case-sensitive.
        /// </summary>
        public ControlSamples(IEnumerable<string> positive, IEnumerable<string> negative, IEnumerable<string> blank)
        {
            _positive = new HashSet<string>(positive);
            _negative = new HashSet<string>(negative);
            _blank = new HashSet<string>(blank);
        }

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

        public MethodRunInjectionControlType ControlType(ICommandChannelCycleData channel, PositionRowType rowType)
        {
            var solutionString = channel.SolutionName;

            // For all command except dual command the injection is marked only at the first row type. Therefore, in all the other rows it returns MethodRunInjectionControlType.None
            if (rowType == PositionRowType.Predip)
            {
                return MethodRunInjectionControlType.None;
            }

            if (!channel.IsChannelUsed)
            {
                return MethodRunInjectionControlType.None;
            }

            if (this.IsPositiveControl(solutionString)) // the name should be specific
            {
                return MethodRunInjectionControlType.PositiveControl;
            }

            if (this.IsNegativeControl(solutionString))
            {
                return MethodRunInjectionControlType.NegativeControl;
            }

            if (this.IsBlankControl(solutionString))
            {
                return MethodRunInjectionControlType.BlankControl;
            }

            // A used channel whose solution is in none of the three sets is not treated as a
            // control.
            return MethodRunInjectionControlType.None;
        }
    }
}
