/*
 * Decides series membership from the first user-defined variable of each vial. Both vials need a
 * first variable with a value; differing first variables make a real candidate, and equal ones a
 * potential double.
 */
using System.Linq;
using System;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    public class UserDefinedVariablesSeriesIdentifier : ISeriesIdentifier
    {
        public string Name => "UserDefinedVariablesSeriesIdentifier";

        public bool IsCandidate(PositioningVial vial)
        {
            if (!vial.Variables.Any())
            {
                return false;
            }

            var variable = vial.Variables.First();
            // A null value, or a value whose ToString returns null, disqualifies the vial.
            if (variable.Value?.ToString() == null)
            {
                return false;
            }

            // Non-text values qualify whatever they print as, while text values need a non-empty
            // string, so an empty text variable is not a candidate.
            return (Commands.VariableValueType) variable.ValueType != Commands.VariableValueType.Text ||
                   !string.IsNullOrEmpty(variable?.Value?.ToString());
        }

        public SeriesCandidateType IsSeriesInVial(PositioningVial vial1, PositioningVial vial2)
        {
            SeriesCandidateType ret;

            if (IsCandidate(vial1) && IsCandidate(vial2))
            {
                // Compares whole variable objects with Equals, so what counts as different depends
                // on that type's Equals and not only on the value.
                ret = !vial1.Variables.First().Equals(vial2.Variables.First())
                    ? SeriesCandidateType.RealCandidate
                    : SeriesCandidateType.PotentialDouble;
            }
            else
            {
                ret = SeriesCandidateType.NoCandidate;
            }

            return ret;
        }
    }
}
