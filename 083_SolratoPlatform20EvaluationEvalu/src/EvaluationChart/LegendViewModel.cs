/*
 * Binds a legend title and its list of legend items. Both are replaced as a whole through
 * SetAndRaise, so to change the items, assign a new list; editing the current list in place raises
 * no property change.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.Common.JalviRo.Api.Legend;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart
{
    public class LegendViewModel : PropertyChangedNotifier
    {
        private string _title;
        private List<ILegendItem> _legendItems = new List<ILegendItem>();

        public string Title
        {
            get => _title;
            set => SetAndRaise(value, () => Title, ref _title);
        }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Required by view.")]
        public List<ILegendItem> LegendItems
        {
            get => _legendItems;
            set => SetAndRaise(value, () => LegendItems, ref _legendItems);
        }
    }
}
