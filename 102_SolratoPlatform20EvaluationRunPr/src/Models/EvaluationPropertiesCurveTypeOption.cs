/*
 * Pairs a CurveTypeOption with a fixed display label chosen once in the constructor. Reference
 * gives "All reference", Active gives "All active", and any other value gives "Unknown".
 */
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Evaluation.RunPropertiesEditor.Models
{
    public class EvaluationPropertiesCurveTypeOption
    {
        public CurveTypeOption CurveType { get; private set; }
        public string DisplayName { get; private set; }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Bad rule, constructor argument.")]
        public EvaluationPropertiesCurveTypeOption(CurveTypeOption curveTypeOption)
        {
            CurveType = curveTypeOption;
            // Both properties have private setters and are assigned only here, so the label always
            // matches the option the object was built with.
            DisplayName = GetDisplayName(curveTypeOption);
        }

        private static string GetDisplayName(CurveTypeOption statusOption)
        {
            switch (statusOption)
            {
                case CurveTypeOption.Reference:
                    return "All reference";
                case CurveTypeOption.Active:
                    return "All active";
                default:
                    return "Unknown";
            }
        }
    }
}
