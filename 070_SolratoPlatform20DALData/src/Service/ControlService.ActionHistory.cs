namespace Solrato.Platform20.DAL.Data.Service
{
    using System;
    using System.Collections.Generic;
    using Solrato.Platform20.DAL.Entity.Models;

    /// <summary>
    /// The chip's immobilization history for control callers that hold a control service; read by
    /// the action history service over this service's context (which stays owned by this service).
    /// </summary>
    public partial class ControlService
    {
        public List<ActivityHistory> GetImmobilizationActivityHistoriesByChipId(Guid chipId)
        {
            return new ActionHistoryService(_context).GetImmobilizationActivityHistoriesByChipId(chipId);
        }
    }
}
