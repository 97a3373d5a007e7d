/*
 * Holds the current injection assignments for a set of run curves and rebuilds them on request.
 * The constructor starts from InjectionAssignmentsFactory.CreateEmpty, so AllInjectionsJoined can
 * be read before any update. UpdateInjectionAssignments replaces the whole model from
 * IncludedRunCurves, and the dual-injection flag is passed to the factory in both cases.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments
{
    public class InjectionAssignmentsProvider : IInjectionAssignmentsProvider
    {
        private readonly IRunCurvesProvider _runCurvesProvider;
        private readonly bool _isDualInjectionFeatureAvailable;

        public InjectionAssignmentsModel InjectionAssignments { get; private set; }

        public InjectionAssignmentsProvider(IRunCurvesProvider runCurvesProvider, bool isDualInjectionFeatureAvailable)
        {
            _runCurvesProvider = runCurvesProvider;
            _isDualInjectionFeatureAvailable = isDualInjectionFeatureAvailable;
            InjectionAssignments = InjectionAssignmentsFactory.CreateEmpty(_isDualInjectionFeatureAvailable);
        }

        /// <summary>
        /// Reads from whichever model is current, so it reflects the most recent
        /// UpdateInjectionAssignments call.
        /// </summary>
        public IReadOnlyCollection<InjectionTypeAndIndexAndSubInjectionModel> AllInjectionsJoined => InjectionAssignments.SubInjectionsJoined.ResponseInjections;

        public void UpdateInjectionAssignments()
        {
            InjectionAssignments = InjectionAssignmentsFactory.Create(_runCurvesProvider.IncludedRunCurves(), _isDualInjectionFeatureAvailable);
        }
    }
}
