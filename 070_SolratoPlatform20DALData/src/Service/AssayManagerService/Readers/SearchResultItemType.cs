/*
 * Internal kinds of search result items, numbered 0 to 11. Run kinds carry different numbers than
 * in RunTypeBrowseDataDal, so casting between the two enums mixes them up.
 */
namespace Solrato.Platform20.DAL.Data.Service.AssayManagerService.Readers
{
    internal enum SearchResultItemType
    {
        AnalysisMethod = 0,
        Evaluation = 1,
        EvaluationMethod = 2,
        ImmobilizationMethod = 3,
        MaintenanceRun = 4,
        Mdl = 5,
        RegulatedEvaluation = 6,
        RegulatedRun = 7,
        AnalysisRun = 8,
        ServiceRun = 9,
        ImmobilizationRun = 10,
        InteractiveRun = 11,
    }
}
