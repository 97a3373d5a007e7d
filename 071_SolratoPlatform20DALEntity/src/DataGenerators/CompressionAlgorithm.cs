namespace Solrato.Platform20.DAL.Entity.DataGenerators
{
    /// <summary>
    /// Compression algorithm types.
    /// </summary>
    public enum CompressionAlgorithm
    {
        /// <summary>
        /// No compression used.
        /// </summary>
        None,
        /// <summary>
        /// GZIP compression used.
        /// </summary>
        Gzip,
        /// <summary>
        /// LZMA compression used.
        /// </summary>
        Lzma
    } ;
}
