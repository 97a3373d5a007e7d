/*
 * Builds the "Injection assignment" preview section of an epitope binning template. It states
 * which injection supplies the first antibody, the antigen and the second antibody information.
 * Each template selection is turned into text by ToText: a None type shows the enum's display
 * name, and any other type is formatted by the shared injection view model.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveInjection.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Template
{
    public class EpitopeBinningAssignableInjectionsPreviewViewModel : PropertyChangedNotifier
    {
        private EpitopeBinningAssignableInjectionsTemplateModel Model { get; }

        public EpitopeBinningAssignableInjectionsPreviewViewModel(EpitopeBinningAssignableInjectionsTemplateModel model)
        {
            Model = model;
        }

        /// <summary>
        /// The section starts empty and always gets exactly these three rows, in this order.
        /// </summary>
        public PreviewSection CreateSection()
        {
            var section = new PreviewSection("Injection assignment", System.Array.Empty<PreviewRow>());
            section.Add(new PreviewRow("Use first antibody info from", ToText(Model.PrimaryAntibodyInjection)));
            section.Add(new PreviewRow("Use antigen info from", ToText(Model.AntigenInjection)));
            section.Add(new PreviewRow("Use second antibody info from", ToText(Model.SecondaryAntibodyInjection)));
            return section;
        }

        /// <summary>
        /// Only InjectionDataModelType.None is handled separately. Every other type is formatted
        /// with its index and sub-injection, and the injection argument is dereferenced, so it must
        /// not be null.
        /// </summary>
        private static string ToText(InjectionTypeAndIndexAndSubInjectionTemplateModel injection)
        {
            switch (injection.InjectionType)
            {
                case EvaluationManagement.DataModels.InjectionDataModelType.None:
                    return EnumDisplayNames.ToDisplayName(EvaluationManagement.DataModels.InjectionDataModelType.None);
                default:
                    return new InjectionTypeAndIndexAndSubInjectionViewModel(injection.InjectionType, injection.Index, injection.NamedSubInjection).ToString();
            }
        }
    }
}
