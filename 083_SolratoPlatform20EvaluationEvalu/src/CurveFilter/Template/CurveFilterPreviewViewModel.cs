/*
 * Builds a read-only preview of a curve filter template. The preview has a "Select sensorgrams"
 * heading, a single "(Default)" row when the template has no filter sections, and otherwise one
 * category row per section followed by one indented row per item that shows the item's included
 * flag.
 */
using System.Linq;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Template
{
    public class CurveFilterPreviewViewModel : PropertyChangedNotifier
    {
        private CurveFilterTemplateModel Model { get; set; }

        public CurveFilterPreviewViewModel(CurveFilterTemplateModel model)
        {
            Model = model;
        }

        public PreviewSection CreateSection()
        {
            var section = new PreviewSection("Select sensorgrams");
            // FilterSections is an IEnumerable. When it comes from
            // CurveFilterTemplateMapper.MapToModel it is a deferred query, so taking one list here
            // avoids running the mapping again for Any and again for the loop.
            var models = Model.FilterSections.ToList();
            if (!models.Any())
            {
                section.Add(new PreviewRow("(Default)"));
                return section;
            }

            foreach (var model in models)
            {
                section.Add(new PreviewRow("Selection category", CurveFilterTemplateTypes.DisplayName(model)));

                foreach (var itemModel in model.FilterSectionItems)
                {
                    // The four leading spaces place each item key visually under its category row.
                    section.Add(new PreviewRow("    " + itemModel.Key, itemModel.IsIncluded));
                }
            }

            return section;
        }
    }
}
