/*
 * Decides whether two vials form a molecular weight series. Both vials need a molecular weight
 * that is used and not null; different weights make a real candidate, and equal ones a potential
 * double.
 */
using System;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    public class MolecularWeightSeriesIdentifier : ISeriesIdentifier
    {
        public string Name => "MolecularWeightSeriesIdentifier";

        public bool IsCandidate(PositioningVial vial)
        {
            return vial.MolecularWeight.Used && vial.MolecularWeight != default(double?);
        }

        public SeriesCandidateType IsSeriesInVial(PositioningVial vial1, PositioningVial vial2)
        {
            SeriesCandidateType ret;

            if (IsCandidate(vial1) && IsCandidate(vial2))
            {
                // Example: weights 150 and 50 give RealCandidate, and 150 and 150 give
                // PotentialDouble.
                ret = !vial1.MolecularWeight.Equals(vial2.MolecularWeight)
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
