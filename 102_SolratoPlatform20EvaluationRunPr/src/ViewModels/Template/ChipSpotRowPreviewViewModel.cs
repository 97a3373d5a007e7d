/*
 * Holds one preview table row as up to nine fixed text columns, taken by position from the
 * collection passed in. Positions past the end of the collection leave their column null, and
 * items after the ninth are dropped.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Evaluation.RunPropertiesEditor.ViewModels.Template
{
    public class ChipSpotRowPreviewViewModel : PropertyChangedNotifier
    {
        public string Column1 { get; }
        public string Column2 { get; }
        public string Column3 { get; }
        public string Column4 { get; }
        public string Column5 { get; }
        public string Column6 { get; }
        public string Column7 { get; }
        public string Column8 { get; }
        public string Column9 { get; }

        public ChipSpotRowPreviewViewModel(IReadOnlyCollection<string> columns)
        {
            // ElementAtOrDefault returns null for a missing position. For example, a header with
            // three channels has four cells, so Column5 to Column9 are null.
            Column1 = columns.ElementAtOrDefault(0);
            Column2 = columns.ElementAtOrDefault(1);
            Column3 = columns.ElementAtOrDefault(2);
            Column4 = columns.ElementAtOrDefault(3);
            Column5 = columns.ElementAtOrDefault(4);
            Column6 = columns.ElementAtOrDefault(5);
            Column7 = columns.ElementAtOrDefault(6);
            Column8 = columns.ElementAtOrDefault(7);
            Column9 = columns.ElementAtOrDefault(8);
        }
    }
}
