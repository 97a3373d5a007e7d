namespace Solrato.Platform20.Common.Resources.Behaviors
{
    /// <summary>
    /// interface defines interaction with external colortable macro
    /// </summary>
    public interface IClickable
    {
        /// <summary>
        /// notification about a clicked item - action depends on external colortable macro
        /// </summary>
        void OnClick(System.Windows.Point point, System.Windows.Input.MouseButton button, System.Windows.Input.ModifierKeys modifiers);
    }
}
