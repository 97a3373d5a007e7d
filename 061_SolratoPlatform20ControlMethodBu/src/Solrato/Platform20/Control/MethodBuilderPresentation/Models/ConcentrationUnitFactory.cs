/*
 * Creates unit selector view models that all share one display-name provider. Create adds each new
 * selector to the aggregate refresher, so a single Refresh call updates all of them.
 */
using Solrato.Platform20.Common.Patterns.Refreshable;
using Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels;
using System;


namespace Solrato.Platform20.Control.MethodBuilderPresentation.Models
{
    public sealed class ConcentrationUnitFactory
    {
        public ConcentrationUnitFactory(IUnitDisplayNameProvider concentrationUnitProvider, AggregateRefreshable concentrationUnitRefresher)
        {
            ConcentrationUnitProvider = concentrationUnitProvider ?? throw new ArgumentNullException(nameof(concentrationUnitProvider));
            ConcentrationUnitRefresher = concentrationUnitRefresher ?? throw new ArgumentNullException(nameof(concentrationUnitRefresher));
        }

        IUnitDisplayNameProvider ConcentrationUnitProvider { get; }
        AggregateRefreshable ConcentrationUnitRefresher { get; }

        public UnitViewModel Create()
        {
            var viewModel = new UnitViewModel(ConcentrationUnitProvider);
            // Without this registration, a refresh of concentration units would not reach the new
            // selector.
            ConcentrationUnitRefresher.Add(viewModel);
            return viewModel;
        }
    }
}
