namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// Type of sequential GUID, with respect to database packing
    /// </summary>
    public enum SequentialGuidType
    {
        /// <summary>
        /// Packed as string (SQL Server: uniqueidentifier, PostgreSQL: uuid )
        /// </summary>
        SequentialAsString,

        /// <summary>
        /// Packed as binary (SQL Server: binary(16), PostgreSQL: bytea )
        /// </summary>
        SequentialAsBinary,

        /// <summary>
        /// As above but to the right (SQL Server: uniqueidentifier, PostgreSQL: uuid )
        /// </summary>
        SequentialAtEnd
    }
}
