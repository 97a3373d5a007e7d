/*
 * Routes the signing view's navigation requests to the shared navigator. The two evaluation
 * targets go through StartAnotherApplication with the Evaluation application type and the given
 * item id. Procedure revision history goes through the navigator's Open call with its target and
 * id instead.
 */
using System;
using Solrato.Platform20.Common.SecurityManagement.Navigation;

namespace Solrato.Platform20.Common.GxP.ViewModels.ArtifactSignatures.Signing
{
    public class SigningControlNavigator :  ISigningNavigator
    {
        private readonly INavigator _navigator;
        public SigningControlNavigator(INavigator navigator)
        {
            _navigator = navigator;
        }

        public void NavigateToEvaluation(Guid itemId)
        {
            _navigator.StartAnotherApplication(SolratoInsightApplicationType.Evaluation, NavigationTarget.Evaluation, itemId);
        }

        public void NavigateToEvaluationVersionHistory(Guid itemId)
        {
            _navigator.StartAnotherApplication(SolratoInsightApplicationType.Evaluation, NavigationTarget.EvaluationVersionHistory, itemId);
        }

        public void NavigateToProcedureRevisionHistory(Guid itemId)
        {
            _navigator.Open(NavigationTarget.ProcedureRevisionHistory, itemId);
        }
    }
}
