using System.Globalization;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Control.InteractiveRunPresentation.ViewModels
{
    /// <summary>
    /// A data collection rate option; the display text uses the invariant culture, so it looks the
    /// same in every locale.
    /// </summary>
    public class DataCollectionRateViewModel : PropertyChangedNotifier
    {
        // ReSharper disable once UnusedMember.Global - is used in the views
        public string DisplayName { get; }
        public int Rate { get; }
        // ReSharper disable once MemberCanBePrivate.Global - is used in the views
        public DataCollectionRateViewModel(int rate)
        {
            Rate = rate;
            DisplayName = rate.ToString(CultureInfo.InvariantCulture);
        }
    }
}
