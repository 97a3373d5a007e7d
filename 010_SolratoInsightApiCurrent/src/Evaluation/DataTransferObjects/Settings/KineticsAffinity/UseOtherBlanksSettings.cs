/*
 * The scope for searching other blanks as EnumData, with a display string stored separately, plus
 * a flag for keeping within the ligand.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.KineticsAffinity
{
    public class UseOtherBlanksSettings
    {
        public EnumData BlankSearchScope { get; set; }
        public string BlankSearchScopeDisplayString { get; set; }
        public bool KeepWithinLigand { get; set; }
    }
}
