/*
 * Checks how GxPFeature.CreateGxPFeatureForEvaluationItem turns the GxP mode, GxP evaluation and
 * GxP item flags into a lock state, and which flag combinations it rejects with an
 * ArgumentException. It also checks that an AuditTrailViewModel raises a change notification for
 * Rows when it is made active.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.AuditTrail;
using Xunit;

namespace Solrato.Tests.EvaluationWorkspace
{
    public class GxPFeatureTests
    {
        /// <summary>
        /// Each row gives the mode, evaluation and item flags, then the expected state and the
        /// IsLockable and IsLocked results. A Locked item also counts as lockable, while a GxP
        /// evaluation with a non-GxP item is None.
        /// </summary>
        [Theory]
        [InlineData(true, false, false, GxPLockState.Lockable, true, false)]
        [InlineData(true, true, false, GxPLockState.None, false, false)]
        [InlineData(true, true, true, GxPLockState.Locked, true, true)]
        [InlineData(false, false, false, GxPLockState.None, false, false)]
        public void EvaluationItemLockState_FollowsModeAndGxPFlags(bool isGxPMode, bool isGxPEvaluation, bool isGxPItem, GxPLockState expected, bool lockable, bool locked)
        {
            var feature = GxPFeature.CreateGxPFeatureForEvaluationItem(isGxPMode, isGxPEvaluation, isGxPItem);

            Assert.Equal(expected, feature.LockState);
            Assert.Equal(lockable, feature.IsLockable);
            Assert.Equal(locked, feature.IsLocked);
        }

        /// <summary>
        /// These combinations are rejected: a GxP item inside a non-GxP evaluation, or a GxP
        /// evaluation outside GxP mode.
        /// </summary>
        [Theory]
        [InlineData(true, false, true)]
        [InlineData(false, true, false)]
        [InlineData(false, false, true)]
        public void GxPItemOrEvaluation_WhereNotAllowed_IsRejected(bool isGxPMode, bool isGxPEvaluation, bool isGxPItem)
        {
            Assert.Throws<ArgumentException>(() => GxPFeature.CreateGxPFeatureForEvaluationItem(isGxPMode, isGxPEvaluation, isGxPItem));
        }

        /// <summary>
        /// Supplies an empty audit trail, so the view model is exercised without any version rows.
        /// </summary>
        private sealed class NoAuditTrail : IAuditTrailProvider
        {
            public IEnumerable<AuditTrailEvaluationVersionModel> AuditTrail => Enumerable.Empty<AuditTrailEvaluationVersionModel>();
        }

        [Fact]
        public void AuditTrail_ActivatedAgain_NotifiesNewRows()
        {
            // All flags are false, which is a valid combination that gives the None state.
            var viewModel = new AuditTrailViewModel(new NoAuditTrail(), GxPFeature.CreateGxPFeatureForEvaluationItem(false, false, false));
            var changed = new List<string>();
            viewModel.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            // Rows must be reported as changed even though the provider yields no versions.
            viewModel.IsActive = true;

            Assert.Contains(nameof(AuditTrailViewModel.Rows), changed);
        }
    }
}
