/*
 * Immutable outcome of a U-value calculation, holding its status, direction and value. The value
 * can be null, for example when the status is NotCalculated.
 */
using System;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.UValueCalculation.Models
{
    class UValueResults
    {
        public UValueStatus Status { get; }
        public UValueDirection Direction { get; }
        public Double? UValue { get; }

        public UValueResults(UValueStatus status, UValueDirection direction, Double? uValue)
        {
            Status = status;
            Direction = direction;
            UValue = uValue;
        }
    }
}
