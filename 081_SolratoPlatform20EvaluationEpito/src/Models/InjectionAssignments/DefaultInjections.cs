/*
 * Groups the resolved default injections for the primary antibody, secondary antibody and antigen
 * roles. It stores whatever three values the constructor receives.
 */
namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.InjectionAssignments
{
    internal class DefaultInjections
    {
        public DefaultInjection PrimaryAntibodyInjection { get; }
        public DefaultInjection SecondaryAntibodyInjection { get; }
        public DefaultInjection AntigenInjection { get; }

        /// <summary>
        /// No null checks are made; each argument is stored as passed.
        /// </summary>
        public DefaultInjections(DefaultInjection primaryAntibodyInjection, DefaultInjection secondaryAntibodyInjection, DefaultInjection antigenInjection)
        {
            PrimaryAntibodyInjection = primaryAntibodyInjection;
            SecondaryAntibodyInjection = secondaryAntibodyInjection;
            AntigenInjection = antigenInjection;
        }
    }
}
