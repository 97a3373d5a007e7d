/*
 * Holds three aggregate refreshables, each created once per instance: one for all controls, one
 * for concentration units, and one for flow paths that is generic over FlowPathProvider.
 */
using Solrato.Platform20.Common.Patterns.Refreshable;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.Models
{
	public sealed class CommandFormUpdaters
	{
		public AggregateRefreshable AllControls { get; } = new AggregateRefreshable();

		public AggregateRefreshable ConcentrationUnits { get; } = new AggregateRefreshable();

		public AggregateRefreshable<FlowPathProvider> FlowPaths { get; } = new AggregateRefreshable<FlowPathProvider>();
	}
}
