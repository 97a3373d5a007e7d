/*
 * Declares a factory that groups a sequence of positive control data into a read-only collection
 * of positive control groups.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.DataStructures;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.Interfaces
{
    internal interface IPositiveControlGroupFactory
    {
        IReadOnlyCollection<PositiveControlGroup> Create(IEnumerable<PositiveControlData> positiveControlDataCollection);
    }
}
