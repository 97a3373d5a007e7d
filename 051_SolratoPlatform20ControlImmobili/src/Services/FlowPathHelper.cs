/*
 * Picks the immobilization flow path for a method from its included system configurations by
 * checking instrument types in a fixed priority order: SolratoT100, SolratoT200, Solrato1K,
 * SolratoS200, Solrato8K, Solrato8KPlus, then Solrato1SPlus. The first type that has a
 * configuration whose ImmobilizationFlowPaths collection is not null decides the result, and null
 * is returned when no type qualifies.
 */
using Solrato.Platform20.Control.Interfaces.MultiSystem;
using Solrato.Platform20.Control.MethodBuilderModel;
using Solrato.Platform20.DAL.Entity.Models;

using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Control.Immobilization.Services
{
	public class FlowPathHelper
	{
		public static ImmobilizationFlowPath? GetCurrentImmobilizationFlowPath(IEnumerable<MethodBuilderConfiguration> includedConfigurations)
		{
			IEnumerable<ImmobilizationFlowPath>? paths;

			// Materialized once because the list is scanned again for each instrument type in
			// turn.
			var configurations = includedConfigurations.ToList();
			// For each type only the first matching configuration is considered; if none matches
			// or its path collection is null, the search moves on to the next type. For example,
			// with an 8K configuration holding paths [A, B] and a T200 one with null paths, T200
			// is skipped and A is returned.
			paths = configurations.FirstOrDefault(x => x.SystemConfiguration.InstrumentTypeEnum == InstrumentType.SolratoT100)?.SystemConfiguration.Capabilities.FlowSystemCapabilities.ImmobilizationFlowPaths;
			
			if (paths != null)
			{
				// An empty but non-null collection returns null here without trying the later
				// types.
				return paths.FirstOrDefault();
			}

			paths = configurations.FirstOrDefault(x => x.SystemConfiguration.InstrumentTypeEnum == InstrumentType.SolratoT200)?.SystemConfiguration.Capabilities.FlowSystemCapabilities.ImmobilizationFlowPaths;

			if (paths != null)
			{
				return paths.FirstOrDefault();
			}

			paths = configurations.FirstOrDefault(x => x.SystemConfiguration.InstrumentTypeEnum == InstrumentType.Solrato1K)?.SystemConfiguration.Capabilities.FlowSystemCapabilities.ImmobilizationFlowPaths;

			if (paths != null)
			{
				return paths.FirstOrDefault();
			}

			paths = configurations.FirstOrDefault(x => x.SystemConfiguration.InstrumentTypeEnum == InstrumentType.SolratoS200)?.SystemConfiguration.Capabilities.FlowSystemCapabilities.ImmobilizationFlowPaths;

			if (paths != null)
			{
				return paths.FirstOrDefault();
			}

			paths = configurations.FirstOrDefault(x => x.SystemConfiguration.InstrumentTypeEnum == InstrumentType.Solrato8K)?.SystemConfiguration.Capabilities.FlowSystemCapabilities.ImmobilizationFlowPaths;

			if (paths != null)
			{
				return paths.FirstOrDefault();
			}

			paths = configurations.FirstOrDefault(x => x.SystemConfiguration.InstrumentTypeEnum == InstrumentType.Solrato8KPlus)?.SystemConfiguration.Capabilities.FlowSystemCapabilities.ImmobilizationFlowPaths;

			if (paths != null)
			{
				return paths.FirstOrDefault();
			}

			paths = configurations.FirstOrDefault(x => x.SystemConfiguration.InstrumentTypeEnum == InstrumentType.Solrato1SPlus)?.SystemConfiguration.Capabilities.FlowSystemCapabilities.ImmobilizationFlowPaths;

			if (paths != null)
			{
				return paths.FirstOrDefault();
			}

			return null;
		}
	}
}
