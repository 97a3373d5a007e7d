/*
 * Derives the GxP lock state of an evaluation or evaluation item from three flags: whether the
 * software runs in GxP mode, whether the evaluation is GxP and whether the item is GxP.
 * Combinations that are not allowed throw ArgumentException. The constructors are private, so
 * instances come only from the three static factories. LockState cannot change after construction,
 * and IsLockable and IsLocked are both read from it.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.HomeBusiness.Models
{
    public class GxPFeature : IGxPFeature
    {
        public static GxPFeature CreateGxPFeatureForEvaluationItem(bool isGxPMode, bool isGxPEvaluation, bool isGxPEvaluationItem)
        {
            return new GxPFeature(isGxPMode, isGxPEvaluation, isGxPEvaluationItem);
        }

        /// <summary>
        /// Decision table in GxP mode: neither flag gives Lockable, a GxP evaluation alone gives
        /// None, both flags give Locked, and a GxP item in a non-GxP evaluation throws. Outside GxP
        /// mode only both flags false is accepted, giving None.
        /// </summary>
        private GxPFeature(bool isGxPMode, bool isGxPEvaluation, bool isGxPEvaluationItem)
        {
            if (isGxPMode)
            {
                if (!isGxPEvaluation && !isGxPEvaluationItem)
                {
                    LockState = GxPLockState.Lockable;
                }
                if (isGxPEvaluation && !isGxPEvaluationItem)
                {
                    LockState = GxPLockState.None;
                }
                if (isGxPEvaluation && isGxPEvaluationItem)
                {
                    LockState = GxPLockState.Locked;
                }
                if (!isGxPEvaluation && isGxPEvaluationItem)
                {
                    throw new ArgumentException("A GxP evaluation item is not allowed in a standard evaluation.");
                }
            }
            else
            {
                if (!isGxPEvaluation && !isGxPEvaluationItem)
                {
                    LockState = GxPLockState.None;
                }
                else
                {
                    throw new ArgumentException("A GxP evaluation or GxP evaluation item is not allowed in the standard evaluation software.");
                }
            }
        }

        public static GxPFeature CreateGxPFeatureForEvaluation(bool isGxPMode, bool isGxPEvaluation)
        {
            return new GxPFeature(isGxPMode, isGxPEvaluation);
        }

        /// <summary>
        /// In GxP mode a GxP evaluation is Locked and a standard one is Lockable. Outside GxP mode
        /// a GxP evaluation throws.
        /// </summary>
        private GxPFeature(bool isGxPMode, bool isGxPEvaluation)
        {
            if (isGxPMode)
            {
                LockState = isGxPEvaluation ? GxPLockState.Locked : GxPLockState.Lockable;
            }
            else
            {
                if (!isGxPEvaluation)
                {
                    LockState = GxPLockState.None;
                }
                else
                {
                    throw new ArgumentException("A GxP evaluation item is not allowed in a the standard evaluation software.");
                }
            }
        }

        /// <summary>
        /// Gives None with no mode checks, so it never throws.
        /// </summary>
        public static GxPFeature CreateNonGxPFeature()
        {
            return new GxPFeature(GxPLockState.None);
        }

        private GxPFeature(GxPLockState lockState)
        {
            LockState = lockState;
        }

        public GxPLockState LockState { get; }

        /// <summary>
        /// True for both Lockable and Locked, so a locked feature still counts as lockable; only
        /// None gives false.
        /// </summary>
        public bool IsLockable
        {
            get { return LockState == GxPLockState.Lockable || LockState == GxPLockState.Locked; }
        }

        public bool IsLocked
        {
            get { return LockState == GxPLockState.Locked; }
        }
    }
}
