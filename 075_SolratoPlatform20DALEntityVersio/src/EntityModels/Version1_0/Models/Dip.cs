/*
 * Serializable entity for one dip: a diode row, a normalized flag and raw Y values as bytes,
 * linked to its detector read and spot.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
{
    [Serializable]
    public class Dip
    {
        #region Public properties

        public int Id { get; set; }
        public bool Normalized { get; set; }
        public Int16 DiodeRow { get; set; }
        public byte[] YValues { get; set; }
        internal Guid? SpotId { get; set; }

        #region navigation properties
        public virtual DetectorRead DetectorRead { get; set; }
        public virtual Spot Spot { get; set; }
        #endregion

        #region calculated properties
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public int[] XValuesInteger
        {
            get
            {
                // Builds 1-based indexes, one per 4 bytes of YValues. For example, 12 bytes give
                // [1, 2, 3], and 10 bytes give [1, 2] because integer division drops the
                // remainder. A null YValues throws.
                int[] x = new int[this.YValues.Length / 4];
                for (int i = 0; i < x.Length; i++) x[i] = i + 1;
                return x;
            }
        }
        #endregion
        #endregion
    }
}
