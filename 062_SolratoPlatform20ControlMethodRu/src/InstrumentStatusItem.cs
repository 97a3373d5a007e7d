namespace Solrato.Platform20.Control.MethodRun
{
    /// <summary>
    /// A wrapper class to encapsulates one InstrumentStatus item.
    /// </summary>
    internal class InstrumentStatusItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InstrumentStatusItem"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        public InstrumentStatusItem(string name, string value)
        {
            // Name is fixed at construction, while Value can be replaced later as new status for
            // the same item arrives.
            this.Name = name;
            this.Value = value;
        }

        /// <summary>Gets the name of this status item.
        /// </summary>
        public string Name { get; }

        /// <summary>Gets or sets the value of this status item.
        /// </summary>
        public string Value { get; set; }
    }
}
