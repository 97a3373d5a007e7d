/*
 * Looks up the latest completed activities for an instrument by building search criteria from its
 * Id, which may be null, and running the resulting expression through a completed-activities
 * service created for that single call.
 */
namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionAddActivity.Business
{
    using System.Collections.Generic;
    using DAL.Data.Service;
    using DAL.Data.Service.Predicate;
    using DAL.Entity.Models;

    public class InstrumentActionDataManager
    {
        private readonly IServiceFactory _serviceFactory;

        public InstrumentActionDataManager(IServiceFactory serviceFactory)
        {
            _serviceFactory = serviceFactory;
        }

        public List<ActivityHistory> GetLatestToolRuns(int? currentInstrumentId)
        {
            var searchCriteria = new LatestToolRunSearchCriteria { InstrumentId = currentInstrumentId };

            return LatestToolRuns(searchCriteria);
        }

        private List<ActivityHistory> LatestToolRuns(LatestToolRunSearchCriteria searchCriteria)
        {
            // A new service is created on each query and disposed by the using block once the list
            // has been returned.
            using (var service = _serviceFactory.CreateCompletedActivitiesService())
            {
                return service.GetLatestActivities(searchCriteria.BuildExpression());
            }
        }
    }
}
