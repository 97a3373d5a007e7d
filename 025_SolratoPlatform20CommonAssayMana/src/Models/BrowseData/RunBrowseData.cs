using System;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.AssayManagement.Models.BrowseData
{
    public class RunBrowseData : BrowseDataBase
    {
        #region General

        /// <summary>
        /// Alias for the shared Id; setting either one changes both.
        /// </summary>
        public Guid RunId
        {
            get => Id;
            set => Id = value;
        }

        #endregion

        /// <summary>
        /// Instrument type defines the instrument and procedure type.
        /// Instrument type is the best choice to be displayed in display mode.
        /// Run type is not granular enough because it does not show the difference between 
        /// instrument models.
        /// </summary>
        public InstrumentType InstrumentType { get; set; }

        public int InstrumentId { get; set; }

        public string RunState { get; set; }

        /// <summary>
        /// Is run done and the user has to provice regulatory information.
        /// </summary>
        public bool IsDone { get; set; }

        /// <summary>
        /// A run that is based on a regulated procedure. 
        /// </summary>
        public Guid? PublishedProcedureId { get; set; }

        /// <summary>
        /// Not nullable, unlike PublishedProcedureId; the value is only meaningful when a procedure
        /// id is set.
        /// </summary>
        public int PublishedProcedureVersion { get; set; }

        public RunTypeBrowseData RunType { get; set; }

        public override string TypeDisplayString
        {
            get
            {
                // An unlisted run type throws when the label is read, so a new RunTypeBrowseData
                // member needs a case here.
                switch (RunType)
                {
                    case RunTypeBrowseData.AnalysisRun:
                        return "Analysis run";
                    case RunTypeBrowseData.ImmobilizationRun:
                        return "Immobilization run";
                    case RunTypeBrowseData.RegulatedRun:
                        return "Regulated run";
                    case RunTypeBrowseData.MaintenanceRun:
                        return "Maintenance run";
                    case RunTypeBrowseData.ServiceRun:
                        return "Service run";
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Check to determine if the run is a Regulated run
        /// </summary>
        public bool IsGxPRun => PublishedProcedureId != null;
    }
}
