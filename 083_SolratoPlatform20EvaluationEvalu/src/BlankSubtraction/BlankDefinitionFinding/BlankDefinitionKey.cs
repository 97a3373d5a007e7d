/*
 * Extends a blank definition type key with step purpose, sensorgram type and flow cell, so keys
 * also differ by these. Static factories build the type part through the base class factories of
 * the same name and add the three fields. Equality requires the exact same runtime type. It then
 * requires the base comparison of type, solution and concentration within tolerance, and exact
 * matches of the three added fields.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.BlankSubtraction;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.BlankDefinitionFinding
{
    public class BlankDefinitionKey : BlankDefinitionTypeKey
    {
        public override int GetHashCode()
        {
            // Step purpose is left out, which keeps equal keys at equal hashes because Equals
            // requires every field used here to match; keys differing only in step purpose share a
            // bucket.
            return (((base.GetHashCode()*397) ^ (int) SensorgramType)*397) ^ (int) FlowCell;
        }

        public CycleDataModel.StepPurposeDataModelType StepPurpose { get; }

        public SensorgramType SensorgramType { get; }

        public FlowCellType FlowCell { get; }

        public static BlankDefinitionKey CreateSampleWithZeroConcentrationKey(
            CycleDataModel.StepPurposeDataModelType stepPurpose,
            SensorgramType sensorgramType,
            FlowCellType flowCell)
        {
            // The zero-argument call resolves to the base factory, since no derived overload is
            // applicable; it yields an empty solution and zero concentration.
            return new BlankDefinitionKey(CreateSampleWithZeroConcentrationKey(), stepPurpose, sensorgramType, flowCell);
        }

        public static BlankDefinitionKey CreateSampleWithZeroConcentrationKey(
            CycleDataModel.StepPurposeDataModelType stepPurpose,
            SensorgramType sensorgramType,
            FlowCellType flowCell,
            string solution)
        {
            return new BlankDefinitionKey(CreateSampleWithZeroConcentrationKey(solution), stepPurpose, sensorgramType, flowCell);
        }

        public static BlankDefinitionKey CreateNegativeControlKey(CycleDataModel.StepPurposeDataModelType stepPurpose,
            SensorgramType sensorgramType,
            FlowCellType flowCell,
            string solution,
            float concentration)
        {
            return new BlankDefinitionKey(CreateNegativeControlKey(solution, concentration), stepPurpose, sensorgramType, flowCell);
        }

        public static BlankDefinitionKey CreateBlankControlKey(CycleDataModel.StepPurposeDataModelType stepPurpose,
            SensorgramType sensorgramType,
            FlowCellType flowCell,
            string solution)
        {
            return new BlankDefinitionKey(CreateBlankControlKey(solution), stepPurpose, sensorgramType, flowCell);
        }

        public static BlankDefinitionKey CreateBlankControlIgnoreSolutionKey(CycleDataModel.StepPurposeDataModelType stepPurpose,
            SensorgramType sensorgramType,
            FlowCellType flowCell)
        {
            return new BlankDefinitionKey(CreateBlankControlIgnoreSolutionKey(), stepPurpose, sensorgramType, flowCell);
        }

        /// <summary>
        /// Copies the type key's fields into a new entity, so this key never shares the passed
        /// key's entity; IsMatchBlankControlAndSampleWithZeroConcentration lives outside the entity
        /// and starts false here.
        /// </summary>
        public BlankDefinitionKey(BlankDefinitionTypeKey blankDefinitionTypeKey, 
            CycleDataModel.StepPurposeDataModelType stepPurpose,
            SensorgramType sensorgramType,
            FlowCellType flowCell)
            : base(new BlankDefinitionTypeKeyEntity
            {
                BlankDefinitionType = PassThroughNonNull(blankDefinitionTypeKey).BlankDefinitionTypes.MapByName<BlankDefinitionTypeDal>(),
                Solution = blankDefinitionTypeKey.Solution,
                IsIgnoreSolution = blankDefinitionTypeKey.IsIgnoreSolution,
                Concentration = blankDefinitionTypeKey.Concentration
            })
        {
            StepPurpose = stepPurpose;
            SensorgramType = sensorgramType;
            FlowCell = flowCell;
        }

        /// <summary>
        /// Runs inside the base constructor argument before any other member of the passed key is
        /// read, so a null key throws ArgumentNullException instead of NullReferenceException.
        /// </summary>
        private static BlankDefinitionTypeKey PassThroughNonNull(BlankDefinitionTypeKey blankDefinitionTypeKey)
        {
            if(blankDefinitionTypeKey == null)
            {
                throw new ArgumentNullException("blankDefinitionTypeKey");
            }
            return blankDefinitionTypeKey;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Because of this exact type check, a plain BlankDefinitionTypeKey never equals a
            // BlankDefinitionKey through this override, even when its type fields match.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((BlankDefinitionKey) obj);
        }

        protected bool Equals(BlankDefinitionKey blankDefinitionKey)
        {
            // base.Equals reaches the base public override, which applies the blank control and
            // zero concentration matching rule, the solution skipping and the concentration
            // tolerance.
            return base.Equals(blankDefinitionKey) &&
                   StepPurpose == blankDefinitionKey.StepPurpose &&
                   SensorgramType == blankDefinitionKey.SensorgramType &&
                   FlowCell == blankDefinitionKey.FlowCell;
        }
    }
}
