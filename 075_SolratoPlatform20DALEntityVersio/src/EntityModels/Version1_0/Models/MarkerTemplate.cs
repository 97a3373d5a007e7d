/*
 * Serializable entity for a named marker template with a description and a row version. Its
 * markers live in a list that the constructor creates empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
{
    [Serializable]
    public class MarkerTemplate
    {

        #region Public properties

        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public byte[] RowVersion { get; set; }

        #region navigation properties
        public virtual ICollection<Marker> Markers { get; private set; }
        #endregion
        #endregion

        #region Constructor

        /// <summary>
        /// Markers has a private setter, so callers add to this list rather than replace it.
        /// </summary>
        public MarkerTemplate()
        {
            Markers = new List<Marker>();
        }
        #endregion
    }
}
