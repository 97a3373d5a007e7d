/*
 * Decides whether two vials form a dilution series. Both vials need a dilution that is used and
 * not null; differing dilutions make a real candidate, and equal ones a potential double.
 */
using System;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    public class DilutionSeriesIdentifier : ISeriesIdentifier
    {
        public string Name => "DilutionSeriesIdentifier";

        public bool IsCandidate(PositioningVial vial)
        {
            return vial.Dilution.Used && vial.Dilution != default(double?);
        }

        public SeriesCandidateType IsSeriesInVial(PositioningVial vial1, PositioningVial vial2)
        {
            SeriesCandidateType ret;

            if (IsCandidate(vial1) && IsCandidate(vial2))
            {
                // Example: dilutions 2 and 4 give RealCandidate, and 2 and 2 give PotentialDouble.
                ret = !vial1.Dilution.Equals(vial2.Dilution)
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
