/*
 * Pairs a concentration unit value with its display text for use as a selectable entry in unit
 * lists; the text is computed once by the formatter at construction.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Control.Common.Formatters;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor
{
	public class ConcentrationUnitTypeViewModel : PropertyChangedNotifier
	{
		public ConcentrationUnitTypeViewModel(Solrato.Platform20.Common.Positioning.ConcentrationUnit concentrationUnitType)
		{
			DisplayName = ConcentrationFormatter.TypeToString(concentrationUnitType);
			ConcentrationUnitType = concentrationUnitType;
		}

		public string DisplayName { get; }

		public Solrato.Platform20.Common.Positioning.ConcentrationUnit ConcentrationUnitType { get; }
	}
}
