/*
 * Immutable triple binding a point to a concentration group and to the point type it has in that
 * group, all fixed at construction.
 */
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Calculators
{
    public class PointGroupPair
    {
        public PointModel Point { get; }
        public ConcentrationGroupModel Group { get; }
        public ConcentrationPointType PointType { get; }

        public PointGroupPair(PointModel point, ConcentrationGroupModel group, ConcentrationPointType pointType)
        {
            Point = point;
            Group = group;
            PointType = pointType;
        }
    }
}
