/*
 * Describes one antibody slot in a bin of the chart: its short name, a tag index and text, and a
 * tooltip. Construction collects the curve marker names from every interaction that has the
 * antibody on either side. HasMarker is true when any names exist, and they are listed at the end
 * of the tooltip.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Solrato.Platform20.Common.Comparer;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.BinChart.Api;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.BinChart
{
    public class BinChartSectorViewModel : PropertyChangedNotifier, IBinSector
    {
        public string Text { get; }

        public bool HasMarker { get; }

        public string ToolTip { get; }

        public int TagIndex { get; }

        public string TagText { get; }

        public BinChartSectorViewModel(EpitopeBinningResults results, string binName, AntibodyIdentifier antibody,
            IAntibodyNameProvider nameRetriever, int tagIndex, string tagText)
        {
            Text = nameRetriever.GetName(antibody);

            var names = AssignedCurveMarkerNames(results, antibody);

            HasMarker = names.Any();

            ToolTip = CreateToolTip(binName, nameRetriever.GetFullName(antibody), names);

            TagIndex = tagIndex;

            TagText = tagText;
        }

        private static IReadOnlyCollection<string> AssignedCurveMarkerNames(EpitopeBinningResults results,
            AntibodyIdentifier antibody)
        {
            // An interaction counts if the antibody is its First or Second member. Names repeated
            // across interactions are removed before ordering. ToList materialises the result once
            // for both the HasMarker check and the tooltip.
            return results.Interactions
                .Where(i => Equals(i.First, antibody) || Equals(i.Second, antibody))
                .SelectMany(i => i.Markers.AssignedCurveMarkerNames())
                .Distinct()
                .OrderBy(n => n, NaturalSortComparer.Default)
                .ToList();
        }

        private static string CreateToolTip(string binName, string antibodyName,
            IReadOnlyCollection<string> curveMarkerNames)
        {
            var sb = new StringBuilder();

            sb.Append("Bin no\t\t");
            sb.AppendLine(binName);

            sb.Append("Antibody\t\t");
            sb.Append(antibodyName);

            // Without markers the tooltip ends after the antibody name, with no trailing line
            // break. Otherwise a blank line separates the header from the markers, one name per
            // line. Example: bin "2" with markers A and B gives "Bin no\t\t2", "Antibody\t\t" plus
            // the full name, an empty line, "A", "B".
            if (!curveMarkerNames.Any())
            {
                return sb.ToString();
            }

            sb.AppendLine();
            sb.AppendLine();

            sb.Append(string.Join("\n", curveMarkerNames));

            return sb.ToString();
        }
    }
}
