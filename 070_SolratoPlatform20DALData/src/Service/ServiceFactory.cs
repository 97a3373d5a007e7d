using System.ComponentModel.Composition;

namespace Solrato.Platform20.DAL.Data.Service
{
    /// <summary>
    /// Service factory
    /// </summary>
    [Export(typeof(IServiceFactory))]
    public class ServiceFactory : IServiceFactory
    {
        /// <summary>
        /// Each service created below gets its own context from this string, so changes saved by
        /// one are not seen as pending by another.
        /// </summary>
        private readonly string _connectionString;

        /// <summary>
        /// Construct an instance of ServiceFactory
        /// </summary>
        /// <param name="connectionString">connectionString</param>
        public ServiceFactory(string connectionString)
        {
            _connectionString = connectionString;
        }

        /// <summary>
        /// Create run service
        /// </summary>
        /// <returns>run service</returns>
        public IRunService CreateRunService()
        {
            // Every call returns a new service that the caller owns and must dispose.
            return new RunService(_connectionString);
        }

        /// <summary>
        /// Create instrument service
        /// </summary>
        /// <returns>instrument service</returns>
        public IInstrumentService CreateInstrumentService()
        {
            return new InstrumentService(_connectionString);
        }

		/// <summary>
		/// Create griffin data access service
		/// </summary>
		/// <returns>griffin data access service</returns>
		public IGriffinDataAccessService CreateGriffinDataAccessService()
		{
			return new GriffinDataAccessService(_connectionString);
		}
				
		/// <summary>
		/// Create control service
		/// </summary>
		/// <returns>control service</returns>
		public IControlService CreateControlService()
        {
            return new ControlService(_connectionString);
        }

		/// <summary>
		/// Create completed activities service
		/// </summary>
		/// <returns>completed activities service</returns>
		public ICompletedActivitiesService CreateCompletedActivitiesService()
		{
			return new CompletedActivitiesService(_connectionString);
		}

		public IImmobilizationCheckpointService CreateImmobilizationCheckpointService() => new ImmobilizationCheckpointService(_connectionString);
	}
}
