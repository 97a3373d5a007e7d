/*
 * Serializable entity for a marker with an id, name, description and row version, linked to the
 * MarkerTemplate it belongs to.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
{
    [Serializable]
    public class Marker
    {

        #region Public properties

        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public byte[] RowVersion { get; set; }

        #region navigation properties
        public virtual MarkerTemplate MarkerTemplate { get; set; }
        #endregion
        #endregion
    }
}
