/*
 * Holds one antibody's short and full name as a read-only pair for the exported antibody name map.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage
{
    public class AntibodyShortAndFullNameViewModel : PropertyChangedNotifier
    {
        public AntibodyShortAndFullNameViewModel(string shortName, string fullName)
        {
            // Appends a colon so the short name reads as a label, e.g. "X" becomes "X:".
            ShortName = shortName + ":";
            FullName = fullName;
        }

        public string ShortName { get; }
        public string FullName { get; }
    }
}
