namespace Solrato.Platform20.DAL.Data.Service
{
    /// <summary>
    ///     Service factory contract.
    /// </summary>
    public interface IServiceFactory
    {
        /// <summary>
        ///     Creates the run service.
        /// </summary>
        /// <returns>Run Service.</returns>
        IRunService CreateRunService();

        /// <summary>
        /// Creates the instruement service.
        /// </summary>
        /// <returns>Instrument service.</returns>
        IInstrumentService CreateInstrumentService();

        /// <summary>
        /// Creates the griffin data access service.
        /// </summary>
        /// <returns>Griffin Data Access Service.</returns>
        IGriffinDataAccessService CreateGriffinDataAccessService();

        /// <summary>
        /// Creates the control service.
        /// </summary>
        /// <returns>Control Service.</returns>
        IControlService CreateControlService();

        /// <summary>
        /// Creates the Completed Activities service.
        /// </summary>
        /// <returns>Completed Activities Service.</returns>
        ICompletedActivitiesService CreateCompletedActivitiesService();

        IImmobilizationCheckpointService CreateImmobilizationCheckpointService();
    }
}
