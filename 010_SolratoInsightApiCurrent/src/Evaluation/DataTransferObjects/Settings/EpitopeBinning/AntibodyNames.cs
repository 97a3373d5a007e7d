/*
 * A single flag that chooses between antibody numbers and names.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.EpitopeBinning
{
    public class AntibodyNames
    {
        public bool ShowAntibodyNumbersInsteadOfNames { get; set; }
    }
}
