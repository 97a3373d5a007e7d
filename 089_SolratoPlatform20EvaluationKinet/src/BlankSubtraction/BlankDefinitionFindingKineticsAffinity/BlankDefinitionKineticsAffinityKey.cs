/*
 * Narrows an injection key to one kinetics/affinity context by adding ligand, flanking solution
 * and temperature. The sensorgram type, flow cell and injection length are reused from the given
 * injection key. Equality checks the inherited key first, then ligand and solution unless either
 * key asks to ignore them, then temperature in every case. An ignore flag on either side is
 * enough, so one key with IgnoreLigand set matches keys of any ligand.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.BlankDefinitionFinding;
using static Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.CycleDataModel;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.BlankSubtraction.BlankDefinitionFindingKineticsAffinity
{
    public class BlankDefinitionKineticsAffinityKey : BlankDefinitionInjectionKey
    {
        /// <summary>
        /// The hash uses only the injection settings, never the ligand, solution or temperature, so keys that are
        /// equal while ignoring the ligand or solution still share a hash.
        /// </summary>
        public override int GetHashCode() => base.GetHashCode();

        public string Ligand { get; }

        /// <summary>
        /// Settable after construction, so the set of keys this one equals can change over its
        /// lifetime.
        /// </summary>
        public bool IgnoreLigand { get; set; }

        public string AbaFlankingSolution { get; }

        public float? Temperature { get;  }

        public BlankDefinitionKineticsAffinityKey(
            BlankDefinitionInjectionKey blankDefinitionInjectionKey, 
            StepPurposeDataModelType stepPurpose, 
            string ligand, 
            string abaFlankingSolution,
            float? temperature)
            : base(PassThroughNonNull(blankDefinitionInjectionKey), 
                   stepPurpose, 
                   blankDefinitionInjectionKey.SensorgramType, 
                   blankDefinitionInjectionKey.FlowCell, 
                   blankDefinitionInjectionKey.InjectionLengthKey)
        {
            Ligand = ligand;
            AbaFlankingSolution = abaFlankingSolution;
            Temperature = temperature;
        }

        private static BlankDefinitionInjectionKey PassThroughNonNull(BlankDefinitionInjectionKey blankDefinitionInjectionKey)
        {
            if (blankDefinitionInjectionKey == null)
            {
                throw new ArgumentNullException(nameof(blankDefinitionInjectionKey));
            }

            return blankDefinitionInjectionKey;
        }

        public override bool Equals(object obj)
        {
            var other = (BlankDefinitionKineticsAffinityKey)obj;
            return Equals(other);
        }

        public bool Equals(BlankDefinitionKineticsAffinityKey blankDefinitionKineticsAffinityKey)
        {
            if (blankDefinitionKineticsAffinityKey == null)
            {
                return false;
            }

            if (!base.Equals(blankDefinitionKineticsAffinityKey))
            {
                return false;
            }

            // Ligand "A" against ligand "B" is unequal unless either key has IgnoreLigand true.
            // The strings are compared with object.Equals, so two null ligands are equal.
            if (!IgnoreLigand && !blankDefinitionKineticsAffinityKey.IgnoreLigand &&
                !Equals(Ligand, blankDefinitionKineticsAffinityKey.Ligand))
            {
                return false;
            }

            if (!IsIgnoreSolution && !blankDefinitionKineticsAffinityKey.IsIgnoreSolution &&
                !Equals(AbaFlankingSolution, blankDefinitionKineticsAffinityKey.AbaFlankingSolution))
            {
                return false;
            }

            // Temperature has no ignore flag. Two null temperatures are equal, while a null and a
            // value are not.
            if (!Equals(Temperature, blankDefinitionKineticsAffinityKey.Temperature))
            {
                return false;
            }

            return true;
        }
    }
}
