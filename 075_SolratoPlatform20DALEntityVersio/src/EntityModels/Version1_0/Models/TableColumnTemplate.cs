/*
 * A named template string for one table type, owned by a user, with an int id and a row version.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
{
    [Serializable]
    public class TableColumnTemplate
    {
        public int Id { get; set; }
        public TableTypeDal TableTypeDal { get; set; }
        public string Name { get; set; }
        public string Template { get; set; }

        public byte[] RowVersion { get; set; }

        public virtual SolratoUser User { get; set; }
    }
}
