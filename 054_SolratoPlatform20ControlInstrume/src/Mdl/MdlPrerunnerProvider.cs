/*
 * Hands out MDL prerunners built from the full system configurations, which are read from a
 * pipeline stage on every call. AvailableInstrumentKeys lists only keys with no options, excluding
 * one instrument type. GetMdlPrerunner finds a configuration by comparing the string form of its
 * key.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Control.Interfaces.Mdl;
using Solrato.Platform20.Control.Interfaces.MultiSystem;
using Solrato.Platform20.Control.MethodRun;
using Viking.Pipeline;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.InstrumentManagement.Mdl
{
   public class MdlPrerunnerProvider : IMdlPrerunnerProvider
   {
      private readonly IPipelineStage<FullSystemConfigurations> _fullSystemConfigurationsPipelineStage;

      public IEnumerable<string> AvailableInstrumentKeys => _fullSystemConfigurationsPipelineStage.GetValue().AvailableInstrumentKeys
                                                                                                   .Where(k => !k.Options.Any() && k.InstrumentTypeEnum != InstrumentType.SolratoT200 )
                                                                                                   .Select(c => c.ToString());

      public IMdlPrerunner GetMdlPrerunner(string instrumentKey)
      {
         // Matching is exact and case-sensitive. No match returns null, and SingleOrDefault throws
         // if two configurations give the same key string.
         var configuration = _fullSystemConfigurationsPipelineStage.GetValue().AvailableConfigurations.SingleOrDefault(c => string.Equals(c.InstrumentKey.ToString(), instrumentKey));
         if (configuration == null)
         {
            return null;
         }
         return CreateMdlPrerunner(configuration);
      }

      public MdlPrerunnerProvider(IPipelineStage<FullSystemConfigurations> fullSystemConfigurationsPipelineStage)
      {
         _fullSystemConfigurationsPipelineStage = fullSystemConfigurationsPipelineStage;
      }

      /// <summary>
      /// Each call builds a new prerunner, and with it a new prerun cache. It takes the tray limit,
      /// default reagent rack and rack definitions from the chosen configuration.
      /// </summary>
      private static IMdlPrerunner CreateMdlPrerunner(FullSystemConfiguration fullSystemConfiguration)
      {
         return new MdlPrerunner(
                           fullSystemConfiguration.CommandConfiguration.CreateCopy(),
                           fullSystemConfiguration.Capabilities.HotelCapabilities.MaxTraysAllowedInMethod,
                           fullSystemConfiguration.RackConfiguration.DefaultReagentRack,
                           fullSystemConfiguration.RackConfiguration.RackDefinitions);
      }
   }
}
