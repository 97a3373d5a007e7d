/*
 * Code-behind for the chart settings user control. It registers three boolean dependency
 * properties, all defaulting to true, which a host can set or bind for log-scale on each axis and
 * for the legend. It also defines an axis-setting callback that does nothing.
 */
using System.Windows;
using System.Windows.Controls;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings
{
    /// <summary>
    /// Interaction logic for ChartSettingsView.xaml
    /// </summary>
    public partial class ChartSettingsView : UserControl
    {
        public ChartSettingsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The default is true, so the value stays true until a host sets or binds it to false. The
        /// Y and legend properties below follow the same pattern.
        /// </summary>
        public static readonly DependencyProperty AllowLogarithmicInXProperty = DependencyProperty.Register(
            "AllowLogarithmicInX", typeof(bool), typeof(ChartSettingsView), new PropertyMetadata(true));

        public bool AllowLogarithmicInX
        {
            get => (bool)GetValue(AllowLogarithmicInXProperty);
            set => SetValue(AllowLogarithmicInXProperty, value);
        }

        public static readonly DependencyProperty AllowLogarithmicInYProperty = DependencyProperty.Register(
            "AllowLogarithmicInY", typeof(bool), typeof(ChartSettingsView), new PropertyMetadata(true));

        public bool AllowLogarithmicInY
        {
            get => (bool)GetValue(AllowLogarithmicInYProperty);
            set => SetValue(AllowLogarithmicInYProperty, value);
        }

        public static readonly DependencyProperty IsLegendAllowedProperty = DependencyProperty.Register(
            "IsLegendAllowed", typeof(bool), typeof(ChartSettingsView), new PropertyMetadata(true));

        public bool IsLegendAllowed
        {
            get => (bool)GetValue(IsLegendAllowedProperty);
            set => SetValue(IsLegendAllowedProperty, value);
        }
    }

    /// <summary>
    /// An IAxisSettingCallback for callers that need no reaction when the log-scale setting
    /// changes: LogscaleChanged is empty.
    /// </summary>
    public class NullAxisSettingCallback : IAxisSettingCallback
    {
        public void LogscaleChanged()
        {
        }
    }
}
