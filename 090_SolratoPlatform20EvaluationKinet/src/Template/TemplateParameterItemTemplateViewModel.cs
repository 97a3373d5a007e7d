/*
 * Read-only view of one template parameter: name and start value expression come straight from the
 * model, and the fit setting is turned into display text by
 * InitialValueTableRowViewModel.FitOptionName each time Fit is read.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters.Template;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.Template
{
	public class TemplateParameterItemTemplateViewModel : PropertyChangedNotifier
	{
		private TemplateParameterItemTemplateModel Model { get; set; }

		public string Name => Model.Name;

		public string InitialValue => Model.StartValueExpression;

		public string Fit => InitialValueTableRowViewModel.FitOptionName(Model.Fit);

		public TemplateParameterItemTemplateViewModel(TemplateParameterItemTemplateModel model)
		{
			Model = model;
		}
	}
}
