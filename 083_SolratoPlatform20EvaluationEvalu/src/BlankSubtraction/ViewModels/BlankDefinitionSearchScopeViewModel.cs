/*
 * Pairs a search-scope enum value with a display label. AverageOfNearest has one of two labels,
 * chosen by a flag fixed at construction, and every other listed scope uses its enum name.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.BlankDefinitionFinding;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.ViewModels
{
    public class BlankDefinitionSearchScopeViewModel : PropertyChangedNotifier
    {
        /// <summary>
        /// Set only by the constructor. It affects only the AverageOfNearest label.
        /// </summary>
        private readonly bool _isMedianConsecutivePrecedingAndFollowing;

        public string DisplayName
        {
            get
            {
                switch (BlankDefinitionSearchScope)
                {
                    case BlankDefinitionSearchScope.Preceding:
                        // The first three scopes display their enum member name unchanged, for
                        // example "Preceding".
                        return BlankDefinitionSearchScope.ToString();
                    case BlankDefinitionSearchScope.Following:
                        return BlankDefinitionSearchScope.ToString();
                    case BlankDefinitionSearchScope.Nearest:
                        return BlankDefinitionSearchScope.ToString();
                    case BlankDefinitionSearchScope.AverageOfNearest:
                        // Despite the enum name AverageOfNearest, both labels for this scope say
                        // "Median".
                        if (!_isMedianConsecutivePrecedingAndFollowing)
                        {
                            return "Median of nearest";
                        }
                        return "Median consecutive preceding & following";
                    default:
                        // A scope outside the listed cases has a null label.
                        return null;
                }
            }
        }

        public BlankDefinitionSearchScope BlankDefinitionSearchScope { get; set; }

        public BlankDefinitionSearchScopeViewModel(BlankDefinitionSearchScope blankDefinitionSearchScope, bool isMedianConsecutivePrecedingAndFollowing)
        {
            BlankDefinitionSearchScope = blankDefinitionSearchScope;
            _isMedianConsecutivePrecedingAndFollowing = isMedianConsecutivePrecedingAndFollowing;
        }
    }
}
