/*
 * Supplies the unit label for concentration parameters by formatting the provider's current
 * concentration unit through ConcentrationFormatter.
 */
using Solrato.Platform20.Control.Common.Formatters;
using Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels;
using Solrato.Platform20.Control.MethodBuilderModel.CommandInterfaces;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandSupport
{
  public sealed class ConcentrationUnitDisplayNameProvider : IUnitDisplayNameProvider
  {
    private readonly IConcentrationUnitProvider _concentrationUnitProvider;

    public ConcentrationUnitDisplayNameProvider(IConcentrationUnitProvider concentrationUnitProvider)
    {
      _concentrationUnitProvider = concentrationUnitProvider;
    }

    /// <summary>
    /// Computed on each read, so the label follows unit changes without caching.
    /// </summary>
    public string UnitDisplayName => ConcentrationFormatter.TypeToString(_concentrationUnitProvider.ConcentrationUnit);
  }
}
