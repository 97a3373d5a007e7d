/*
 * A named, saved action history filter belonging to one SolratoUser, keeping its criteria as a
 * string and when it was last used.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Models
{
    [Serializable]
    public class ActionHistoryFilter
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public DateTimeOffset LastUsedDate { get; set; }

        public string FilterData { get; set; }

        public virtual SolratoUser SolratoUser { get; set; }
    }
}
