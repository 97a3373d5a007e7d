/*
 * Offers one metadata source as a selectable choice with a display name. Equality and hash code
 * use only the source. Two choices with the same source but different display names therefore
 * count as equal and hash alike.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.BinChart
{
    public class BinChartMetadataChoiceViewModel : PropertyChangedNotifier
    {
        public CurveSourceColumnModel CurvePointSource { get; }

        public string DisplayName { get; }

        public BinChartMetadataChoiceViewModel(CurveSourceColumnModel curvePointSource, string displayName)
        {
            CurvePointSource = curvePointSource;

            DisplayName = displayName;
        }

        public override bool Equals(object obj)
        {
            return obj is BinChartMetadataChoiceViewModel other && other.CurvePointSource == CurvePointSource;
        }

        public override int GetHashCode()
        {
            return CurvePointSource.GetHashCode();
        }
    }
}
