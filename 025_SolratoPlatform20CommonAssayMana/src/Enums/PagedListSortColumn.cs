using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Common.AssayManagement.Enums
{
    /// <summary>
    /// Define the different columns the paged list panel is able to sort.
    /// </summary>
    public enum PagedListSortColumn
    {
        /// <summary>
        /// Sort by name column.
        /// </summary>
        Name,
        /// <summary>
        /// Sort by column modified date.
        /// </summary>
        ModifiedDate,
        /// <summary>
        /// Sort by description column.
        /// </summary>
        Description,
        /// <summary>
        /// Sort by Status column.
        /// </summary>
        Status,
        /// <summary>
        /// Sort by modified by column.
        /// </summary>
        ModifiedBy,
        /// <summary>
        /// Sort by the type column.
        /// </summary>
        Type,
        /// <summary>
        /// Sort by creation date column.
        /// </summary>
        CreatedDate,
        /// <summary>
        /// Sort by created by column.
        /// </summary>
        CreatedBy,
        /// <summary>
        /// Sort by created in software name column.
        /// </summary>
        CreatedInSoftwareName,

        /// <summary>
        /// Sort by created in software version column.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InVersion", Justification = "Not a single compound word but two different words.")]
        CreatedInVersion,
        /// <summary>
        /// Sort by instrument type column.
        /// </summary>
        InstrumentType,
        /// <summary>
        /// Sort by instrument id column.
        /// </summary>
        InstrumentId,
        /// <summary>
        /// Sort by revision column.
        /// </summary>
        Revision,
        /// <summary>
        /// Sort by effective date column.
        /// </summary>
        EffectiveDate
    }
}
