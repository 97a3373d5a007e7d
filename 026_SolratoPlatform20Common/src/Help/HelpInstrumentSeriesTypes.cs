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
        OneSeries,

        /// <summary>
        /// Other names callers use for the two series; every series that is not the One Series
        /// has the Eight Series help.
        /// </summary>
        Series1 = OneSeries,
        Control1Series = OneSeries,
        Series2 = EightSeries,
        Series8 = EightSeries,
        Solrato8000 = EightSeries,
        Control8Series = EightSeries,

        Series1Type = OneSeries,
        Series8Type = EightSeries
    }
}
