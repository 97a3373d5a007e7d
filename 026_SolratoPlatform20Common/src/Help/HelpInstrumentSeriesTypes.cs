namespace Solrato.Platform20.Common.Help
{
    /// <summary>
    /// <para>Defines the Instrument series types.</para>
    /// <para>Can be used to differentiate between the operation of
    /// two instruments that contains certain operational differences.</para>
    /// </summary>
    public enum HelpInstrumentSeriesTypes
    {
        /// <summary>
        /// The Eight Series type instruments
        /// </summary>
        EightSeries,
        /// <summary>
        /// The One Series type instruments
        /// </summary>
        OneSeries
    }
}
