/*
 * Wraps one blank-definition option for display. The label shows the option's type, plus its
 * solution or concentration where the type uses them. The static overload lets other code build
 * the same label from loose values without a choice model.
 */
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.BlankDefinitionFinding;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.ViewModels
{
    public class BlankDefinitionChoiceViewModel : ValidatingViewModel
    {
        public BlankDefinitionChoiceViewModel(BlankDefinitionChoiceModel model)
        {
            Model = model;
        }

        private BlankDefinitionChoiceModel Model { get; set; }

        public string DisplayName
        {
            get
            {
                return GetDisplayName();
            }
        }

        public BlankDefinitionTypeKey Key
        {
            get
            {
                return Model.BlankDefinitionTypeKey;
            }
        }

        private string GetDisplayName()
        {
            return GetDisplayName(Key.BlankDefinitionTypes, Key.Solution, Key.IsIgnoreSolution, Key.Concentration);
        }

        /// <summary>
        /// Returns an empty string when the type matches none of the three cases. Solution and
        /// concentration are ignored for the zero-concentration sample, and isIgnoreSolution
        /// matters only for blank controls.
        /// </summary>
        public static string GetDisplayName(BlankDefinitionTypes blankDefinitionTypes, string solution, bool isIgnoreSolution, float concentration)
        {
            string displayName = string.Empty;

            if (blankDefinitionTypes == BlankDefinitionTypes.NegativeControl)
            {
                // For example, NegativeControl with solution "S1" and concentration 5 gives
                // "Negative control: S1 [Conc=5]". The concentration is formatted with
                // float.ToString(), which follows the current culture.
                displayName = "Negative control: " + solution + " [Conc=" + concentration.ToString() + "]";
            }

            if (blankDefinitionTypes == BlankDefinitionTypes.BlankControl)
            {
                if (isIgnoreSolution)
                {
                    displayName = "Blank control: All";
                }
                else
                {
                    displayName = "Blank control: " + solution;
                }
            }

            if (blankDefinitionTypes == BlankDefinitionTypes.SampleWithZeroConcentration)
            {
                displayName = "Sample [Conc=0]";
            }

            return displayName;
        }
    }
}
