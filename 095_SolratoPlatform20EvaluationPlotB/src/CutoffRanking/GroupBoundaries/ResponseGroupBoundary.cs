/*
 * Holds a manually entered response cutoff in a boundary entity, with no derived quantities: a
 * response is the only value it reads or writes.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking.GroupBoundaries
{
    public class ResponseGroupBoundary : IGroupBoundary
    {
        private readonly BoundaryEntity _entity;

        public ResponseGroupBoundary(BoundaryEntity entity)
        {
            _entity = entity;
        }

        public double? Response
        {
            get
            {
                var valueType = _entity.ValueType;
                switch (valueType)
                {
                    case BoundaryValueTypeDal.Undefined:
                        return null;
                    case BoundaryValueTypeDal.Response:
                        return _entity.Value;
                    // Any other stored type, such as a binding level or a standard deviation,
                    // reads as no response.
                    default:
                        return null;
                }
            }
            // Null is stored as NaN with type Undefined, so the value itself also marks the
            // boundary as empty.
            set => SetValueFor(BoundaryValueTypeDal.Response, value ?? double.NaN);
        }

        private void SetValueFor(BoundaryValueTypeDal type, double value)
        {
            // Type and value are written together, so a NaN value is always paired with Undefined.
            _entity.ValueType = double.IsNaN(value) ? BoundaryValueTypeDal.Undefined : type;
            _entity.Value = value;
        }
    }
}
