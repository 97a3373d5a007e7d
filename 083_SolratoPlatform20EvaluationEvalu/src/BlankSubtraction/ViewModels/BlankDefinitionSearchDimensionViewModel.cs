/*
 * Pairs a search-dimension enum value with a fixed label for display, mapping two dimensions to
 * readable text.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.BlankDefinitionFinding;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.ViewModels
{
    public class BlankDefinitionSearchDimensionViewModel : PropertyChangedNotifier
    {
        public string DisplayName
        {
            get
            {
                // Any dimension other than the two listed returns a null label.
                switch (BlankDefinitionSearchDimension)
                {
                    case BlankDefinitionSearchDimension.WithinChannel:
                        return "Within channel";
                    case BlankDefinitionSearchDimension.WithinCycle:
                        return "Within cycle";
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// A plain auto-property that raises no change notification itself, so a bound DisplayName
        /// does not refresh when this changes.
        /// </summary>
        public BlankDefinitionSearchDimension BlankDefinitionSearchDimension { get; set; }

        public BlankDefinitionSearchDimensionViewModel(BlankDefinitionSearchDimension blankDefinitionSearchDimension)
        {
            BlankDefinitionSearchDimension = blankDefinitionSearchDimension;
        }
    }
}
