/*
 * Holds positioning settings and plate definitions as plain classes with no data contract
 * attributes; Groups and PlateDefinitions are null until assigned, since there are no
 * constructors.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.PositioningEntity
{
   public class PlateDefinition
   {
      public string PlateType { get; set; }
      public string PlateName { get; set; }
   }


   public class PositioningSettings
   {
      public FullPlateStrategy FullPlateStrategy { get; set; }
      public List<PositioningGroup> Groups { get; set; }
      public List<PlateDefinition> PlateDefinitions { get; set; }

      public bool PreventSplitOfConcentrationSeries { get; set; }

      public int DefinedNumberOfTrays { get; set; }
   }
}
