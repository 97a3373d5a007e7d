/*
 * Internal enum with three selection states: Primary, Secondary or None.
 */
namespace Solrato.Platform20.Common.Resources.Converters.Automation
{
    internal enum SelectionMode
    {
        Primary,
        Secondary,
        None
    }
}
