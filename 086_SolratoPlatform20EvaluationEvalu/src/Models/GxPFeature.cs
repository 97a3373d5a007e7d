/*
 * Maps GxP mode flags to an immutable lock state for an evaluation or an evaluation item.
 * Combinations the software does not allow are rejected with an ArgumentException. Each public
 * static factory calls its own private constructor, which sets LockState once. IsLockable and
 * IsLocked are then derived from that state. The non-GxP factory always yields None.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using System;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models
{
    public class GxPFeature : IGxPFeature
    {
        /// <summary>
        /// Creates a new Property for an evaluation Item.
        /// </summary>
        public static GxPFeature CreateGxPFeatureForEvaluationItem(bool isGxPMode, bool isGxPEvaluation, bool isGxPEvaluationItem)
        {
            return new GxPFeature(isGxPMode, isGxPEvaluation, isGxPEvaluationItem);
        }

        /// <summary>
        /// Creates a new  GxP Property for an evaluation Item.
        /// </summary>
        private GxPFeature(bool isGxPMode, bool isGxPEvaluation, bool isGxPEvaluationItem)
        {
            // In GxP mode the evaluation and item flags pick the state. Neither being GxP gives
            // Lockable, a GxP evaluation with a standard item gives None, both GxP gives Locked,
            // and a GxP item in a standard evaluation throws.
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
                // Outside GxP mode only the all-false case is valid, and it gives None; any GxP
                // flag throws.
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

        /// <summary>
        /// Creates a new GxP Property for an Evaluation.
        /// </summary>
        public static GxPFeature CreateGxPFeatureForEvaluation(bool isGxPMode, bool isGxPEvaluation)
        {
            return new GxPFeature(isGxPMode, isGxPEvaluation);
        }

        private GxPFeature(bool isGxPMode, bool isGxPEvaluation)
        {
            if (isGxPMode)
            {
                // For a whole evaluation in GxP mode, a GxP evaluation is Locked and a standard
                // one is Lockable; for example, (true, false) gives Lockable.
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
        /// Creates a new GxP Property which can not be locked.
        /// </summary>
        public static GxPFeature CreateNonGxPFeature()
        {
            return new GxPFeature(GxPLockState.None);
        }

        /// <summary>
        /// Creates a new no GxP Property.
        /// </summary>
        private GxPFeature(GxPLockState lockState)
        {
            LockState = lockState;
        }

        public GxPLockState LockState { get; }

        /// <summary>
        /// Locked also counts as lockable, so IsLockable is false only for None.
        /// </summary>
        public bool IsLockable => LockState == GxPLockState.Lockable || LockState == GxPLockState.Locked;

        public bool IsLocked => LockState == GxPLockState.Locked;
    }
}
