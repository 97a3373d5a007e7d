/*
 * Handles the same three navigation requests as SigningControlNavigator. Here every request goes
 * through the navigator's Open call with the matching target and item id, so evaluation pages are
 * opened rather than started through StartAnotherApplication.
 */
using System;
using Solrato.Platform20.Common.SecurityManagement.Navigation;

namespace Solrato.Platform20.Common.GxP.ViewModels.ArtifactSignatures.Signing
{
    public class SigningEvaluationNavigator : ISigningNavigator
    {
        private readonly INavigator _navigator;

        public SigningEvaluationNavigator(INavigator navigator)
        {
            _navigator = navigator;
        }

        public void NavigateToEvaluation(Guid itemId)
        {
            _navigator.Open(NavigationTarget.Evaluation, itemId);
        }

        public void NavigateToEvaluationVersionHistory(Guid itemId)
        {
            _navigator.Open(NavigationTarget.EvaluationVersionHistory, itemId);
        }

        public void NavigateToProcedureRevisionHistory(Guid itemId)
        {
            _navigator.Open(NavigationTarget.ProcedureRevisionHistory, itemId);
        }
    }
}
