namespace Solrato.Platform20.DAL.Data.Service
{
    /// <summary>
    /// Used to identify the column to sort in the PagedList sorting.
    /// </summary>
    public enum PagedListSortColumnDal
    {
        /// <summary>
        /// The modified date column sort identifier
        /// </summary>
        ModifiedDate = 0,

        /// <summary>
        /// The name column sort identifier.
        /// </summary>
        Name = 1,

        /// <summary>
        /// The description column sort identifier.
        /// </summary>
        Description = 2,

        /// <summary>
        /// The status column sort identifier.
        /// </summary>
        Status = 3,

        /// <summary>
        /// The modified by column sort identifier.
        /// </summary>
        ModifiedBy = 4,

        /// <summary>
        /// The type column sort identifier.
        /// </summary>
        Type = 5,

        /// <summary>
        /// The created date column sort identifier.
        /// </summary>
        CreatedDate = 6,

        /// <summary>
        /// The created by column sort identifier.
        /// </summary>
        CreatedBy = 7,

        /// <summary>
        /// The created in software name column sort identifier.
        /// </summary>
        CreatedInSoftwareName = 8,

        /// <summary>
        /// The created in version column sort identifier.
        /// </summary>
        CreatedInVersion = 9,

        /// <summary>
        /// The instrument type column sort identifier.
        /// </summary>
        InstrumentType = 10,

        /// <summary>
        /// The instrument identifier column sort (or name).
        /// </summary>
        InstrumentId = 11,

        /// <summary>
        /// The method template identifier column sort identifier.
        /// </summary>
        MethodTemplateName = 12,

        /// <summary>
        /// The evaluation template identifier column sort identifier.
        /// </summary>
        EvaluationTemplateName = 13,

        /// <summary>
        /// The effective date column sort identifier (for procedures).
        /// </summary>
        EffectiveDate = 14,

        /// <summary>
        /// The revision column sort identifier(for versions).
        /// </summary>
        Revision = 15,

        /// <summary>
        /// The version read column sort identifier (for versions).
        /// </summary>
        Version = 16 
    }
}
