/*
 * Header of a result table section: a fixed title, a highlight flag, and the number of series in
 * one visible acceptance state. Count is asked from the series provider each time it is read, so
 * RefreshCount only raises the change notification that makes bindings read it again.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public sealed class ResultTableHeaderViewModel : PropertyChangedNotifier
    {
        private readonly ISeriesModelProvider _seriesModelProvider;
        private readonly VisibleAcceptanceState _visibleAcceptanceState;
        private bool _isHighlighted;

        public string Title { get; }
        public int Count => _seriesModelProvider.CountWithVisibleAcceptanceState(_visibleAcceptanceState);

        public bool IsHighlighted
        {
            get { return _isHighlighted; }
            set
            {
                // Returns early when the value is unchanged, so notifications are raised only on a
                // real change.
                if (Equals(value, _isHighlighted))
                {
                    return;
                }

                _isHighlighted = value;
                RaisePropertyChanged(() => IsHighlighted);
            }
        }

        public ResultTableHeaderViewModel(ISeriesModelProvider seriesModelProvider, VisibleAcceptanceState visibleAcceptanceState, string title)
        {
            _seriesModelProvider = seriesModelProvider;
            _visibleAcceptanceState = visibleAcceptanceState;
            Title = title;
        }

        public void RefreshCount()
        {
            RaisePropertyChanged(() => Count);
        }
    }
}
