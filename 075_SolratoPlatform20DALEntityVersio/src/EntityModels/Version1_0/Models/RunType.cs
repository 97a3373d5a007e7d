/*
 * Model of a run type whose application kind is stored as text in Application and exposed as an
 * enum through the unmapped ApplicationType. The constructor creates the runs and activity history
 * collections empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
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
        public RunTypeEnumeration ApplicationType
        {
            // Parses Application ignoring letter case. Null or text that matches no member name
            // yields NotDefined.
            get => Enum.TryParse(Application, true, out RunTypeEnumeration typeEnum) ? typeEnum : RunTypeEnumeration.NotDefined;
            // Writes the enum member's name. A numeric value with no named member makes
            // Enum.GetName return null, so Application becomes null.
            set => Application = Enum.GetName(typeof(RunTypeEnumeration), value);
        }

        public string TypeOfRun { get; set; }
        public bool ServiceModeRequired { get; set; }
        public string Description { get; set; }
        public byte[] RowVersion { get; set; }

        public virtual ICollection<Run> Runs { get; private set; }
        public ICollection<ActivityHistory> ActivityHistories { get; private set; }
    }
}
