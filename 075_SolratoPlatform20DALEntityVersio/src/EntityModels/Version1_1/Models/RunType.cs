/*
 * Entity for a kind of run, with its Application string also exposed as a typed enum, plus a
 * service-mode flag and a description. It links to its runs and activity histories.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models
{
    [Serializable]
    public class RunType
    {
        public RunType()
        {
            Runs = new List<Run>();
            ActivityHistories = new List<ActivityHistory>();
        }

        public Guid RunTypeId { get; set; }
        public string Application { get; set; }
        [NotMapped]
        public RunTypeEnumeration ApplicationType {
            // The getter parses Application without regard to case, and null or text matching no
            // member gives NotDefined. The setter writes the member name back, so an undefined
            // enum value makes Application null.
            get
            {
                RunTypeEnumeration rt;
                return Enum.TryParse(Application, true, out rt) ? rt : RunTypeEnumeration.NotDefined;
            }
            set { Application = Enum.GetName(typeof (RunTypeEnumeration), value); }
        }
        public string TypeOfRun { get; set; }
        public bool ServiceModeRequired { get; set; }
        public string Description { get; set; }
        public byte[] RowVersion { get; set; }

        public virtual ICollection<Run> Runs { get; private set; }

        public ICollection<ActivityHistory> ActivityHistories { get; private set; }
    }
}
