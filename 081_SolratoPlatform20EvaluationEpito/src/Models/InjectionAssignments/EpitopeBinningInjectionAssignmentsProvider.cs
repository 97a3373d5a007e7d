/*
 * Holds the current epitope binning injection assignments for a set of run curves. Construction
 * starts from an empty model and decides validity once, from all curves of the runs: the provider
 * is invalid when any curve has a ligand injection. UpdateInjectionAssignments then rebuilds the
 * model from the included run curves only, and the assignments stay empty until it is called.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.InjectionAssignments
{
    public class EpitopeBinningInjectionAssignmentsProvider : IInjectionAssignmentsProvider
    {
        #region Fields

        private readonly IRunCurvesProvider _runCurvesProvider;

        #endregion


        #region Constructors and Destructors

        public EpitopeBinningInjectionAssignmentsProvider(IRunCurvesProvider runCurvesProvider)
        {
            _runCurvesProvider = runCurvesProvider;
            InjectionAssignments = EpitopeBinningInjectionAssignmentsFactory.CreateEmpty();
            // IsValid has only a getter and is set here alone, so later changes to the runs do not
            // update it.
            IsValid = !AnyLigandInjectionExistsInCurvesFromRuns();
        }

        #endregion


        #region Public Properties

        public InjectionAssignmentsModel InjectionAssignments { get; private set; }

        /// <summary>
        /// The joined model's secondary antibody list serves as the list of every joined injection;
        /// before the first update it is whatever CreateEmpty provides.
        /// </summary>
        public IReadOnlyCollection<InjectionTypeAndIndexAndSubInjectionModel> AllInjectionsJoined =>
            InjectionAssignments.SubInjectionsJoined.SecondaryAntibodyInjections;

        public bool IsValid { get; }

        #endregion


        #region Public Methods and Operators

        public void UpdateInjectionAssignments()
        {
            // Replaces the whole model rather than merging, and reads IncludedRunCurves, whereas
            // validity was judged from CurvesFromRuns.
            InjectionAssignments = EpitopeBinningInjectionAssignmentsFactory.Create(_runCurvesProvider.IncludedRunCurves());
        }

        #endregion

        #region Instance Methods

        private bool AnyLigandInjectionExistsInCurvesFromRuns()
        {
            return _runCurvesProvider.CurvesFromRuns().Any(c => c.InjectionModels.Any(i => i.InjectionType == InjectionDataModelType.Ligand));
        }

        #endregion
    }
}
