/*
 * Immutable containers for injection assignment results. For each of the three roles, primary
 * antibody, secondary antibody and antigen, a sub-model keeps the assignable injections and the
 * default for that role. The outer model keeps one such sub-model with sub-injections separated
 * and one with them joined. Constructors store the given references without checks or copies.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.InjectionAssignments
{
    /// <summary>
    /// Each role pairs a collection of candidate injections with its default; the constructor does
    /// not check that the default belongs to the collection, and a null argument is stored as null.
    /// </summary>
    public class EpitopeBinningSubInjectionAssignmentsModel
    {
        #region Public Properties

        public IReadOnlyCollection<InjectionTypeAndIndexAndSubInjectionModel> PrimaryAntibodyInjections { get; }
        public EpitopeBinningAssignableInjection DefaultPrimaryAntibodyInjection { get; }
        public IReadOnlyCollection<InjectionTypeAndIndexAndSubInjectionModel> SecondaryAntibodyInjections { get; }
        public EpitopeBinningAssignableInjection DefaultSecondaryAntibodyInjection { get; }
        public IReadOnlyCollection<InjectionTypeAndIndexAndSubInjectionModel> AntigenInjections { get; }
        public EpitopeBinningAssignableInjection DefaultAntigenInjection { get; }

        #endregion


        #region Constructors and Destructors

        public EpitopeBinningSubInjectionAssignmentsModel(
            IReadOnlyCollection<InjectionTypeAndIndexAndSubInjectionModel> primaryAntibodyInjections,
            EpitopeBinningAssignableInjection defaultPrimaryAntibodyInjection,
            IReadOnlyCollection<InjectionTypeAndIndexAndSubInjectionModel> secondaryAntibodyInjections,
            EpitopeBinningAssignableInjection defaultSecondaryAntibodyInjection,
            IReadOnlyCollection<InjectionTypeAndIndexAndSubInjectionModel> antigenInjections,
            EpitopeBinningAssignableInjection defaultAntigenInjection)
        {
            PrimaryAntibodyInjections = primaryAntibodyInjections;
            DefaultPrimaryAntibodyInjection = defaultPrimaryAntibodyInjection;
            SecondaryAntibodyInjections = secondaryAntibodyInjections;
            DefaultSecondaryAntibodyInjection = defaultSecondaryAntibodyInjection;
            AntigenInjections = antigenInjections;
            DefaultAntigenInjection = defaultAntigenInjection;
        }

        #endregion
    }

    /// <summary>
    /// EpitopeBinningInjectionAssignmentsProvider exposes
    /// SubInjectionsJoined.SecondaryAntibodyInjections as its list of all joined injections, so the
    /// joined variant's secondary list must carry every injection for that to hold.
    /// </summary>
    public class InjectionAssignmentsModel
    {
        #region Public Properties

        public EpitopeBinningSubInjectionAssignmentsModel SubInjectionsSeparated { get; }
        public EpitopeBinningSubInjectionAssignmentsModel SubInjectionsJoined { get; }

        #endregion


        #region Constructors and Destructors

        public InjectionAssignmentsModel(EpitopeBinningSubInjectionAssignmentsModel subInjectionsSeparated,
            EpitopeBinningSubInjectionAssignmentsModel subInjectionsJoined)
        {
            SubInjectionsSeparated = subInjectionsSeparated;
            SubInjectionsJoined = subInjectionsJoined;
        }

        #endregion
    }
}
