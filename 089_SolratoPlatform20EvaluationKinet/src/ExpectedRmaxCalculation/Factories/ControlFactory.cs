/*
 * Builds both control sets in one call by combining three factories: one supplies Rmax control
 * data, another supplies positive-control data, and the third groups those data. Each Create call
 * runs all three factories again, and nothing is cached.
 */
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.DataStructures;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.Interfaces;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.Factories
{
   internal class ControlFactory : IControlFactory
   {
      private readonly IRmaxControlDataFactory _rmaxControlDataFactory;
      private readonly IPositiveControlDataFactory _positiveControlDataFactory;
      private readonly IPositiveControlGroupFactory _positiveControlGroupFactory;

      public ControlFactory(IRmaxControlDataFactory rmaxControlDataFactory, 
                            IPositiveControlDataFactory positiveControlDataFactory,
                            IPositiveControlGroupFactory positiveControlGroupFactory)
      {
         _rmaxControlDataFactory = rmaxControlDataFactory;
         _positiveControlDataFactory = positiveControlDataFactory;
         _positiveControlGroupFactory = positiveControlGroupFactory;
      }

      public (IReadOnlyCollection<RmaxControlData>, IReadOnlyCollection<PositiveControlGroup>) Create()
      {
         var rmaxControlsData = _rmaxControlDataFactory.Create();
         var positiveControlsData = _positiveControlDataFactory.Create();
         // Groups are built from the positive-control data just created, so that factory must run
         // first; the Rmax data are independent of both.
         var positiveControlGroups = _positiveControlGroupFactory.Create(positiveControlsData);

         return (rmaxControlsData, positiveControlGroups);
      }
   }
}
