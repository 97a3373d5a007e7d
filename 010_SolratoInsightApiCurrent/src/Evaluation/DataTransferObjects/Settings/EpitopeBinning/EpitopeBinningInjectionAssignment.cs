/*
 * Three strings naming where the first antibody, antigen and second antibody information is taken
 * from.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.EpitopeBinning
{
    public class EpitopeBinningInjectionAssignment
    {
        public string UseFirstAntibodyInfoFrom { get; set; }
        public string UseAntigenInfoFrom { get; set; }
        public string UseSecondAntibodyInfoFrom { get; set; }
    }
}
