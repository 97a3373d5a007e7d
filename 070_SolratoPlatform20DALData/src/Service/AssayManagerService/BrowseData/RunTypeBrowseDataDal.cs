/*
 * Lists the run kinds used when browsing data; AnalysisRun is 0 here but 8 in
 * SearchResultItemType.
 */
namespace Solrato.Platform20.DAL.Data.Service.AssayManagerService.BrowseData
{
    public enum RunTypeBrowseDataDal
    {
        AnalysisRun = 0,
        RegulatedRun = 1,
        MaintenanceRun = 2,
        ServiceRun = 3,
        ImmobilizationRun=4,
        InteractiveRun=5        
    }
}
