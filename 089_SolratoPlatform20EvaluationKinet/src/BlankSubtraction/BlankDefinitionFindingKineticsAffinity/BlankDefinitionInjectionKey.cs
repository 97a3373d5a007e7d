/*
 * Extends the blank definition key with an injection length, so two keys match only when the base
 * key matches and their injection lengths are equal. Hash and equality both combine the base part
 * with the injection length, so equal keys share a hash.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.BlankDefinitionFinding;
using static Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.CycleDataModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using System;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.BlankSubtraction.BlankDefinitionFindingKineticsAffinity
{
    public class BlankDefinitionInjectionKey : BlankDefinitionKey
    {
        /// <summary>
        /// Multiplication binds tighter than XOR, so this is (base hash * 397) ^ injection hash. A
        /// null injection length contributes 0.
        /// </summary>
        public override int GetHashCode() => base.GetHashCode() * 397 ^ (InjectionLengthKey != null ? InjectionLengthKey.GetHashCode() : 0);

        public InjectionLengthKey InjectionLengthKey { get; }

        public BlankDefinitionInjectionKey(
            BlankDefinitionTypeKey blankDefinitionTypeKey, 
            StepPurposeDataModelType stepPurpose, 
            SensorgramType sensorgramType, 
            FlowCellType flowCell, 
            InjectionLengthKey injectionLengthKey)
            : base(blankDefinitionTypeKey, stepPurpose, sensorgramType, flowCell)
        {
            InjectionLengthKey = injectionLengthKey;
        }

        public override bool Equals(object obj)
        {
            var other = (BlankDefinitionInjectionKey)obj;
            return Equals(other);
        }

        public bool Equals(BlankDefinitionInjectionKey blankDefinitionInjectionKey)
        {
            // A mismatch in the inherited key fields returns false before the injection length is
            // looked at.
            if (!base.Equals(blankDefinitionInjectionKey))
            {
                return false;
            }

            if (blankDefinitionInjectionKey == null)
            {
                throw new ArgumentNullException(nameof(blankDefinitionInjectionKey));
            }

            // A null InjectionLengthKey equals only another null InjectionLengthKey.
            if (!object.Equals(InjectionLengthKey, blankDefinitionInjectionKey.InjectionLengthKey))
            {
                return false;
            }

            return true;
        }
    }
}
