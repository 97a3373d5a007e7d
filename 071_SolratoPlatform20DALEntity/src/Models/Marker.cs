/*
 * A named marker with a description and row version, belonging to one marker template.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Models
{
    [Serializable]
    public class Marker
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public byte[] RowVersion { get; set; }

        public virtual MarkerTemplate MarkerTemplate { get; set; }
    }
}
