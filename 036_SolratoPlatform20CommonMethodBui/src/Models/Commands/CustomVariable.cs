using System.Globalization;
using System.Runtime.Serialization;
using Solrato.Platform20.Common.Resources.Attributes;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models.Commands
{
	/// <summary>
	/// A user-defined variable attached to a command; the value type decides how Value is formatted
	/// and which suffix the name gets.
	/// </summary>
	[DataContract(Name = "CustomVariable")]
	public class CustomVariable
	{
		public string       Name            { get; set; }
		public int          Id            { get; set; }
		public VariableValueType ValueType       { get; set; }
		public object Value        { get; set; }
		public bool HasErrors    { get; set; }
        [CompareIgnoreAttribute]
        public string ValueAsStringCurrentCulture
        {
            //Note: This is a hack to get numeric value's currect culture converted as string to be shown in the UI.
            //The reason we do it here and not in the view is because we run many test cases on the ViewModel and we want to ensure
            //the test pass no matter on what computer is running them.
            get
            {
                if (Value == null)
                {
                    return "";
                }
                if (ValueType == VariableValueType.Numeric)
                {
                    // A numeric value must hold a boxed double here, otherwise this cast throws;
                    // an int would not unbox.
                    return ((double)Value).ToString(CultureInfo.CurrentCulture);
                }
                return Value.ToString();
            }
            
        }

        [CompareIgnoreAttribute]
        public string NameWithTypeSuffix
        {
            get
            {
                // Numeric variables get "#" and everything else "$", so a numeric "Conc" becomes
                // "Conc#" wrapped in double quotes.
                var suffix = ValueType== VariableValueType.Numeric ? "#" : "$";
                return "\"" + Name + suffix + "\"";
            }
        }
        
		/// <summary>
		/// Shallow copy: Name and the Value reference are shared with the original, which is fine
		/// for strings and boxed numbers.
		/// </summary>
		public CustomVariable Clone()
		{
			return (CustomVariable) MemberwiseClone();
		}
	}
}
