/*
 * Declares a factory that produces, in one call, both the Rmax control data and the positive
 * control groups, returned together as a named tuple.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.DataStructures;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.Interfaces
{
    internal interface IControlFactory
    {
        (
            IReadOnlyCollection<RmaxControlData> rmaxControlData,
            IReadOnlyCollection<PositiveControlGroup> positiveControlGroup
        ) Create();
    }
}
