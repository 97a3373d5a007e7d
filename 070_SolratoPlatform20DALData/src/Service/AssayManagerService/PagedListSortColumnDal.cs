/*
 * Lists the columns that paged list queries can sort by. MachineLearningService accepts only a
 * subset for each query and throws ArgumentException for the rest, for example Description.
 */
namespace Solrato.Platform20.DAL.Data.Service.AssayManagerService
{
    public enum PagedListSortColumnDal
    {
        ModifiedDate = 0,
        Name = 1,
        Description = 2,
        Status = 3,
        ModifiedBy = 4,
        Type = 5,
        CreatedDate = 6,
        CreatedBy = 7,
        CreatedInSoftwareName = 8,
        CreatedInVersion = 9,
        InstrumentType = 10,
        InstrumentId = 11,
        Compatibility = 12,
        MethodTemplateName = 13,
        EvaluationTemplateName = 14,
        EffectiveDate = 15,
        Revision = 16,
        Version = 17,
        /// <summary>
        /// ApplicationVersion has no explicit value, so it takes 18, one after Version.
        /// </summary>
        ApplicationVersion
    }
}
