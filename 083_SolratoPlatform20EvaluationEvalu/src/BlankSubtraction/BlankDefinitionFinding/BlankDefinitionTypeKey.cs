/*
 * Key describing which blank definition to use: a type, a solution and a concentration, all stored
 * in a backing persistence entity that the properties read and write through. Factories build the
 * common type combinations. Equals is loose: it can treat blank control and zero concentration
 * sample alike, skips the solution when either key ignores it, and allows a concentration
 * tolerance. EqualSettings compares every stored setting strictly.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.BlankSubtraction;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.BlankDefinitionFinding
{
    public class BlankDefinitionTypeKey
    {
        /// <summary>
        /// Largest concentration difference still counted as equal: 1.0 and 1.000005 match, while
        /// 1.0 and 1.00002 do not.
        /// </summary>
        public const float ConcentrationTolerance = 0.00001f;

        /// <summary>
        /// Wraps the given entity without copying, so property setters change that entity directly.
        /// </summary>
        public BlankDefinitionTypeKey(BlankDefinitionTypeKeyEntity entity)
        {
            Entity = entity;
        }
        private BlankDefinitionTypeKeyEntity Entity { get; }

        public BlankDefinitionTypes BlankDefinitionTypes
        {
            // The type is converted between this enum and the DAL enum with MapByName on every get
            // and set; nothing is cached.
            get => Entity.BlankDefinitionType.MapByName<BlankDefinitionTypes>();
            set => Entity.BlankDefinitionType = value.MapByName<BlankDefinitionTypeDal>();
        }

        public string Solution
        {
            get => Entity.Solution;
            set => Entity.Solution = value;
        }

        public float Concentration
        {
            get => Entity.Concentration;
            set => Entity.Concentration = value;
        }
        
        public bool IsIgnoreSolution
        {
            get => Entity.IsIgnoreSolution;
            set => Entity.IsIgnoreSolution = value;
        }

        /// <summary>
        /// Not part of the entity; it only changes how Equals compares types.
        /// </summary>
        public bool IsMatchBlankControlAndSampleWithZeroConcentration { get; set; }
        
        public static BlankDefinitionTypeKeyEntity CreateDefaultEntity()
        {
            return new BlankDefinitionTypeKeyEntity();
        }
        
        /// <summary>
        /// IsIgnoreSolution is not set here; CreateBlankControlIgnoreSolutionKey sets it afterwards
        /// in an initializer.
        /// </summary>
        protected BlankDefinitionTypeKey(BlankDefinitionTypes blankDefinitionTypes, string solution, float concentration)
            : this(new BlankDefinitionTypeKeyEntity
            {
                BlankDefinitionType = blankDefinitionTypes.MapByName<BlankDefinitionTypeDal>(),
                Solution = solution,
                Concentration = concentration
            })
        {
        }

        public static BlankDefinitionTypeKey CreateSampleWithZeroConcentrationKey()
        {
            return new BlankDefinitionTypeKey(BlankDefinitionTypes.SampleWithZeroConcentration, string.Empty, 0f);
        }

        public static BlankDefinitionTypeKey CreateSampleWithZeroConcentrationKey(string solution)
        {
            return new BlankDefinitionTypeKey(BlankDefinitionTypes.SampleWithZeroConcentration, solution, 0f);
        }

        public static BlankDefinitionTypeKey CreateNegativeControlKey(string solution, float concentration)
        {
            return new BlankDefinitionTypeKey(BlankDefinitionTypes.NegativeControl, solution, concentration);
        }

        public static BlankDefinitionTypeKey CreateBlankControlKey(string solution)
        {
            return new BlankDefinitionTypeKey(BlankDefinitionTypes.BlankControl, solution, 0f);
        }

        /// <summary>
        /// The solution stays empty, but Equals never compares it because IsIgnoreSolution makes it
        /// skip the solution.
        /// </summary>
        public static BlankDefinitionTypeKey CreateBlankControlIgnoreSolutionKey()
        {
            return new BlankDefinitionTypeKey(BlankDefinitionTypes.BlankControl, string.Empty, 0f)
            {
                IsIgnoreSolution = true
            };
        }
        
        /// <summary>
        /// The hash follows only the type, with blank control and zero concentration sample sharing
        /// one bucket, because Equals may match those two types, may skip the solution and compares
        /// the concentration with a tolerance.
        /// </summary>
        public override int GetHashCode()
        {
            if (Entity == null)
            {
                return 0;
            }
            var matchableTypes = BlankDefinitionTypes.BlankControl | BlankDefinitionTypes.SampleWithZeroConcentration;
            var type = BlankDefinitionTypes;
            // None (0) also lands in the shared bucket, because HasFlag of zero is always true.
            return matchableTypes.HasFlag(type) ? matchableTypes.GetHashCode() : type.GetHashCode();
        }
        
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            var blankDefinitionTypeKey = (BlankDefinitionTypeKey)obj;
            return Equals(blankDefinitionTypeKey);
        }

        private bool Equals(BlankDefinitionTypeKey blankDefinitionTypeKey)
        {
            // When either key allows it, differing types pass only if both lie within BlankControl
            // | SampleWithZeroConcentration: BlankControl against SampleWithZeroConcentration
            // passes, NegativeControl against BlankControl fails.
            if (IsMatchBlankControlAndSampleWithZeroConcentration || blankDefinitionTypeKey.IsMatchBlankControlAndSampleWithZeroConcentration)
            {
                if (BlankDefinitionTypes != blankDefinitionTypeKey.BlankDefinitionTypes &&
                    (!(BlankDefinitionTypes.BlankControl | BlankDefinitionTypes.SampleWithZeroConcentration).HasFlag(BlankDefinitionTypes) ||
                    !(BlankDefinitionTypes.BlankControl | BlankDefinitionTypes.SampleWithZeroConcentration).HasFlag(blankDefinitionTypeKey.BlankDefinitionTypes)))
                {
                    return false;
                }
            }
            else if (BlankDefinitionTypes != blankDefinitionTypeKey.BlankDefinitionTypes)
            {
                return false;
            }
            // The solution is compared only if neither key ignores it, so one ignoring key matches
            // any solution; the string comparison is ordinal.
            if (!IsIgnoreSolution && !blankDefinitionTypeKey.IsIgnoreSolution && Solution != blankDefinitionTypeKey.Solution)
            {
                return false;
            }
            // The concentration must be within tolerance in either direction; for example, 0 and
            // 0.000008 match.
            if (Math.Abs(Concentration - blankDefinitionTypeKey.Concentration) > ConcentrationTolerance)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Strict counterpart of Equals: it needs the exact type, exact solution, the same
        /// ignore-solution setting and a concentration within tolerance. The match flag plays no
        /// part, so blank control never equals zero concentration sample here.
        /// </summary>
        public bool EqualSettings(BlankDefinitionTypeKey blankDefinitionTypeKey)
        {
            if (BlankDefinitionTypes != blankDefinitionTypeKey.BlankDefinitionTypes)
            {
                return false;
            }
            if (!string.Equals(Solution, blankDefinitionTypeKey.Solution))
            {
                return false;
            }
            if (IsIgnoreSolution != blankDefinitionTypeKey.IsIgnoreSolution)
            {
                return false;
            }
            if (Math.Abs(Concentration - blankDefinitionTypeKey.Concentration) > ConcentrationTolerance)
            {
                return false;
            }

            return true;
        }
    }
}
