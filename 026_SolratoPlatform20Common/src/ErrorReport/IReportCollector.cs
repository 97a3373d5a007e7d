namespace Solrato.Platform20.Common.ErrorReport
{
    /// <summary>
    /// Interface for collecting subreports to report
    /// </summary>
    public interface IReportCollector
    {       
        /// <summary>
        /// Adds a new SubReport to the Report
        /// The SubReport object contains the provider to fetch the report result 
        /// </summary>
        /// <param name="report">Report. The API caller is required to pass a reference for Report type and the API collector will add the sub report to this.Report collection</param>
        void Collect(Report report);
    }
}
