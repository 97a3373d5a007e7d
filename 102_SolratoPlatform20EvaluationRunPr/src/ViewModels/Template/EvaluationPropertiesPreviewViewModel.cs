/*
 * Describes the "Properties" preview item, shown vertically under the heading "Sensorgram type
 * settings". The groups and callback passed in go to the base class unchanged. This item supplies
 * no preview rows of its own.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.RunPropertiesEditor.ViewModels.Template
{
    public class EvaluationPropertiesPreviewViewModel : EvaluationMethodItemViewModel, IPreviewTableViewModel
    {
        /// <summary>
        /// The new modifier hides the base class member of the same name; this value is passed to
        /// the base constructor as the item's name.
        /// </summary>
        public new const string NameConstant = "Properties";

        public override string GroupText
        {
            get
            {
                return "Sensorgram type settings";
            }
        }

        public override bool IsHorizontal
        {
            get
            {
                return false;
            }
        }

        public EvaluationPropertiesPreviewViewModel(IReadOnlyCollection<EvaluationMethodGroupViewModel> groups, IEvaluationMethodItemViewModelCallback callback)
            : base(NameConstant, MethodItemType.Properties, groups, callback)
        {
        }

        public IEnumerable<IPreviewDataGridRow> Rows
        {
            get
            {
                // Returns an empty sequence on every read, so this item never adds rows to the
                // preview table.
                return Enumerable.Empty<IPreviewDataGridRow>();
            }
        }
    }
}
