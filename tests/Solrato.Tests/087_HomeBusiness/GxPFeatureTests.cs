/*
 * Checks the lock states that GxPFeature's factory methods give. The item rule is tested over a
 * table of mode, evaluation and item flags, including combinations it must reject with
 * ArgumentException. The evaluation rule is tested over mode and evaluation flags. The non-GxP
 * feature must be neither lockable nor locked.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.HomeBusiness.Models;
using Xunit;

namespace Solrato.Tests.HomeBusiness
{
    public class GxPFeatureTests
    {
        [Fact]
        public void NonGxPFeature_IsNeitherLockableNorLocked()
        {
            var feature = GxPFeature.CreateNonGxPFeature();

            Assert.Equal(GxPLockState.None, feature.LockState);
            Assert.False(feature.IsLockable);
            Assert.False(feature.IsLocked);
        }

        /// <summary>
        /// In GxP mode a non-GxP evaluation makes the item lockable. Under a GxP evaluation the
        /// item is locked only if it is itself GxP, otherwise None. Outside GxP mode nothing locks.
        /// IsLockable is true for both Lockable and Locked.
        /// </summary>
        [Theory]
        [InlineData(true, false, false, GxPLockState.Lockable, true, false)]
        [InlineData(true, true, false, GxPLockState.None, false, false)]
        [InlineData(true, true, true, GxPLockState.Locked, true, true)]
        [InlineData(false, false, false, GxPLockState.None, false, false)]
        public void EvaluationItemRule_GivesLockState(bool gxPMode, bool gxPEvaluation, bool gxPItem, GxPLockState expected, bool lockable, bool locked)
        {
            var feature = GxPFeature.CreateGxPFeatureForEvaluationItem(gxPMode, gxPEvaluation, gxPItem);

            Assert.Equal(expected, feature.LockState);
            Assert.Equal(lockable, feature.IsLockable);
            Assert.Equal(locked, feature.IsLocked);
        }

        /// <summary>
        /// The rejected rows are a GxP item under a non-GxP evaluation, and any GxP evaluation or
        /// GxP item outside GxP mode.
        /// </summary>
        [Theory]
        [InlineData(true, false, true)]
        [InlineData(false, true, false)]
        [InlineData(false, false, true)]
        public void EvaluationItemRule_RejectsInvalidCombination(bool gxPMode, bool gxPEvaluation, bool gxPItem)
        {
            Assert.Throws<ArgumentException>(() => GxPFeature.CreateGxPFeatureForEvaluationItem(gxPMode, gxPEvaluation, gxPItem));
        }

        [Theory]
        [InlineData(true, false, GxPLockState.Lockable)]
        [InlineData(true, true, GxPLockState.Locked)]
        [InlineData(false, false, GxPLockState.None)]
        public void EvaluationRule_GivesLockState(bool gxPMode, bool gxPEvaluation, GxPLockState expected)
        {
            // The same pattern one level up: GxP mode alone makes the evaluation Lockable, and
            // adding a GxP evaluation makes it Locked.
            Assert.Equal(expected, GxPFeature.CreateGxPFeatureForEvaluation(gxPMode, gxPEvaluation).LockState);
        }

        [Fact]
        public void EvaluationRule_RejectsGxPEvaluationOutsideGxPMode()
        {
            Assert.Throws<ArgumentException>(() => GxPFeature.CreateGxPFeatureForEvaluation(false, true));
        }
    }
}
