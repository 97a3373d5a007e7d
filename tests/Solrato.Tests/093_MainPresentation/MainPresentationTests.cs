/*
 * Checks which runs and evaluations a session user may open, by GxP mode and role names. Each case
 * builds a fresh validator for a user holding the given roles and no dialog service. It then calls
 * one validate method and reads the outcome through Allowed: a true return means allowed, while a
 * false return or the NullReferenceException of a refusal that tries to show its message means
 * refused.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Evaluation.MainPresentation.ViewModels;
using Xunit;

namespace Solrato.Tests.MainPresentation
{
    public class MainPresentationTests
    {
        // No dialog service loads under Mono (IDialogService names WPF types), so the validator gets
        // none; a refusal shows up as its attempt to show the refusal message.
        private static OpenItemGxPValidator Validator(bool isGxPMode, params string[] roles) =>
            new OpenItemGxPValidator(new SessionUser("user", "User", roles), null, isGxPMode);

        /// <summary>
        /// Only NullReferenceException is turned into a refusal, so any other exception from the
        /// validator still fails the test.
        /// </summary>
        private static bool Allowed(Func<bool> validate)
        {
            try
            {
                return validate();
            }
            catch (NullReferenceException)
            {
                return false;
            }
        }

        /// <summary>
        /// The flag only decides whether PublishedProcedureId gets a fresh id or stays null.
        /// </summary>
        private static RunBrowseData Run(bool regulated) =>
            new RunBrowseData { PublishedProcedureId = regulated ? Guid.NewGuid() : (Guid?)null };

        [Theory]
        [InlineData(false, new string[0], false, true)]
        [InlineData(false, new string[0], true, false)]
        [InlineData(true, new[] { "SolratoGxPuser" }, false, false)]
        [InlineData(true, new[] { "SolratoGxPuser" }, true, true)]
        [InlineData(true, new[] { "SolratoGxPuser", "SolratoGxPdeveloper" }, false, true)]
        [InlineData(true, new[] { "SolratoGxPuser", "SolratoGxPadministrator" }, false, true)]
        public void OpenRuns_AllowedByGxPModeAndRoles(bool isGxPMode, string[] roles, bool withRegulatedRun, bool expected)
        {
            // The first run always carries a procedure id, and the second carries one only when
            // withRegulatedRun is set.
            var runs = new List<RunBrowseData> { Run(true), Run(withRegulatedRun) };
            // Outside GxP mode the first run is dropped, so the single run left is the one
            // withRegulatedRun decides; for example (false, none, true) keeps a run with a
            // procedure id and expects refusal.
            if (!isGxPMode) runs.RemoveAt(0);

            // The GxP cases keep two runs: a lone SolratoGxPuser is allowed them only when both
            // carry an id, while adding the developer or administrator role allows the mixed pair.
            Assert.Equal(expected, Allowed(() => Validator(isGxPMode, roles).ValidateOpenRunPermissions(runs)));
        }

        [Theory]
        [InlineData(false, new string[0], true, false)]
        [InlineData(false, new string[0], false, true)]
        [InlineData(true, new[] { "SolratoGxPuser" }, false, false)]
        [InlineData(true, new[] { "SolratoGxPuser" }, true, true)]
        [InlineData(true, new string[0], false, true)]
        public void OpenEvaluation_AllowedByGxPModeAndRoles(bool isGxPMode, string[] roles, bool regulated, bool expected)
        {
            // Outside GxP mode a GxP evaluation is refused; in GxP mode a user with no roles may
            // still open a non-GxP one.
            var evaluation = new EvaluationBrowseData { IsGxPEvaluation = regulated };

            Assert.Equal(expected, Allowed(() => Validator(isGxPMode, roles).ValidateOpenEvaluationPermissions(evaluation)));
        }
    }
}
