/*
 * Serializable record with an id, a name and a row version, linked to a SolratoUser through its
 * User property.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
{
    [Serializable]
    public class MarkerTemplateLastUsed
    {

        #region Public properties

        public int Id { get; set; }
        public string Name { get; set; }
        public byte[] RowVersion { get; set; }

        #region navigation properties
        public virtual SolratoUser User { get; set; }
        #endregion
        #endregion
    }
}
