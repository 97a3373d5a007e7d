/*
 * Describes one cycle offered as a subtraction choice, with its number, step purpose and key.
 */
using System;

using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.Models
{
    public class CycleChoiceModel
    {
        public string CycleKey { get; set; }
        public int CycleNumber { get; set; }
        public CycleDataModel.StepPurposeDataModelType StepPurpose { get; set; }

        /// <summary>
        /// Equality uses only the ordinal key. GetHashCode returns a constant, which stays
        /// consistent with this key-only equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is CycleChoiceModel cycleChoice)
            {
                return string.Equals(CycleKey, cycleChoice.CycleKey, StringComparison.Ordinal);
            }

            return false;
        }

        public override int GetHashCode()
        {
            return 0;
        }
    }
}
