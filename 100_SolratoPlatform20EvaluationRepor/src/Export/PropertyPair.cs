namespace Solrato.Platform20.Evaluation.ReportToolBusiness.Models.Export
{
    /// <summary>
    /// A simple container of a key-value pair.
    /// </summary>
    public class PropertyPair
    {
        /// <summary>
        /// Initialize a key value pair.
        /// </summary>
        /// <param name="name">The key.</param>
        /// <param name="value">The value.</param>
        public PropertyPair(string name, string value)
        {
            // No checks are made; null names or values are passed through unchanged to the
            // exporters.
            Name = name;
            Value = value;
        }

        /// <summary>
        /// Display name for the property. 
        /// Contains the display name of the property, formatted for viewing by end users.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// The value of the property.
        /// </summary>
        public string Value { get; }
    }
}
