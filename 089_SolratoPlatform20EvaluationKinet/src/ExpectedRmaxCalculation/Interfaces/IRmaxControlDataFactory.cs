/*
 * Declares a factory that creates a read-only collection of Rmax control data without any
 * arguments.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.DataStructures;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.Interfaces
{
    internal interface IRmaxControlDataFactory
    {
        IReadOnlyCollection<RmaxControlData> Create();
    }
}
