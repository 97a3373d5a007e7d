/*
 * Name and value pair that SetChannelData writes into an existing channel custom variable with the
 * same name.
 */
namespace Solrato.Platform20.Control.EpitopeBinning
{
    public class CustomVariableDescriptor
    {
        public string VariableName { get; }
        public object Value { get; }

        public CustomVariableDescriptor(string variableName, object value)
        {
            this.VariableName = variableName;
            this.Value = value;
        }
    }
}
