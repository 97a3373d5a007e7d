namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    /// <summary>
    /// This is create for wpoc locked, to support ^ symbol
    /// In case of null value, a  <null> string is created
    /// </summary>
    public struct DefinePositionTableValue
    {
        private const string NullValueString = "<null>";
        
        public static DefinePositionTableValue NullValue(bool locked)
        {
            return new DefinePositionTableValue(NullValueString, locked);
        }

        public DefinePositionTableValue(string value, bool gxpLocked)
        {
            // A null value is stored as "<null>". An empty string is kept as it is.
            Value = value ?? NullValueString;
            GxpLocked = gxpLocked;
        }
        
        public string Value { get; set; }

        public bool GxpLocked { get; }

        /// <summary>
        /// A null or empty string becomes "&lt;null&gt;". Any other string is wrapped in double
        /// quotes, so abc becomes "abc".
        /// </summary>
        public static DefinePositionTableValue NullableStringValue(string str, bool isLocked)
        {
            if (string.IsNullOrEmpty(str))
            {
                return new DefinePositionTableValue(NullValueString, isLocked);
            }

            return new DefinePositionTableValue("\"" + str + "\"", isLocked);
        }
    }
}
