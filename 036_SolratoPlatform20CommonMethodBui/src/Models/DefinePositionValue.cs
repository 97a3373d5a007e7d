/*
 * Holds one cell of a define-positions row: its column header, its text value and a GxP lock flag,
 * all of which can be changed after construction. The constructor stores value exactly as given,
 * and NullValue is the text used for an absent value.
 */
namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    public class DefinePositionValue
    {
        public const string NullValue = "<null>";

        public DefinePositionValue(string value, string header, bool gxpLocked)
        {
            Value = value;
            Header = header;
            GxpLocked = gxpLocked;
        }
        
        public string Value { get; set; }
        
        public bool GxpLocked { get; set; }

        public string Header { get; set; }
    }
}
