/*
 * A named report value that is a double, bool or string. Each constructor boxes the value into
 * Value and records its kind in ValueType, so readers check ValueType before casting back.
 */
namespace Solrato.Platform20.Control.Interfaces
{
    public class ReportValue
    {
        public string Name { get; private set; }

        public object Value { get; private set; }

        public ReportValueType ValueType { get; private set; }

        public ReportValue(string name, double value)
        {
            Name = name;
            Value = value;
            ValueType = ReportValueType.Double;
        }

        public ReportValue(string name, bool value)
        {
            Name = name;
            Value = value;
            ValueType = ReportValueType.Boolean;
        }

        public ReportValue(string name, string value)
        {
            Name = name;
            Value = value;
            ValueType = ReportValueType.String;
        }
    }
}
