/*
 * One named entry in a curve filter section, with its inclusion, enabled and lock state.
 */
namespace Solrato.Platform20.Common.Resources.Components.CurveFilter
{
    public interface ICurveFilterSectionItemViewModel
    {
        string DisplayName { get; }
        bool IsIncluded { get; set; }
        bool IsEnabled { get; }
        bool IsLocked { get; }
        bool IsLockable { get; }
    }
}
