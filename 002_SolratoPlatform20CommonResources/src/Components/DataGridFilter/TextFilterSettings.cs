/*
 * Committed text filter: no string, with nulls included by default.
 */
namespace Solrato.Platform20.Common.Resources.Components.DataGridFilter
{
    public class TextFilterSettings
    {
        public string FilterString { get; set; }

        public bool IncludeNull { get; set; } = true;
    }
}
