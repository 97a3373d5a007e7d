/*
 * Decides whether two vials form a concentration series. Both vials must carry a concentration
 * that is used and not null; differing values make a real series candidate, and equal ones a
 * potential double.
 */
using System;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    public class ConcentrationSeriesIdentifier : ISeriesIdentifier
    {
        public string Name => "ConcentrationSeriesIdentifier";

        public bool IsCandidate(PositioningVial vial)
        {
            // Both conditions are needed: a concentration marked as used but holding no value is
            // not a candidate.
            return vial.Concentration.Used && vial.Concentration != default(double?);
        }

        public SeriesCandidateType IsSeriesInVial(PositioningVial vial1, PositioningVial vial2)
        {
            SeriesCandidateType ret;

            if (IsCandidate(vial1) && IsCandidate(vial2))
            {
                // Example: 1.0 against 2.0 gives RealCandidate, and 1.0 against 1.0 gives
                // PotentialDouble.
                ret = !vial1.Concentration.Equals(vial2.Concentration)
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
