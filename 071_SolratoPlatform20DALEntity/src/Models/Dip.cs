using System;
using System.ComponentModel.DataAnnotations.Schema;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.DAL.Entity.Models
{
// ReSharper disable once InconsistentNaming
    [Serializable]
    public class Dip
    {
        /// <summary>
        /// One stored read for a diode row; X positions are worked out from the size of YValues,
        /// not stored.
        /// </summary>
        public int Id { get; set; }

        public bool Normalized { get; set; }

        public short DiodeRow { get; set; }

        public byte[] YValues { get; set; }

// ReSharper disable once InconsistentNaming
        internal Guid? SpotId { get; set; }

        public virtual DetectorRead DetectorRead { get; set; }

        public virtual Spot Spot { get; set; }

        /// <summary>
        /// Not mapped; worked out from YValues on every read.
        /// </summary>
        /// <summary>
        /// The diode values held in YValues, 4 bytes each.
        /// </summary>
        [NotMapped]
        public int[] YValuesInteger
        {
            get
            {
                var yValues = new int[YValues.Length / sizeof(int)];
                Buffer.BlockCopy(YValues, 0, yValues, 0, yValues.Length * sizeof(int));
                return yValues;
            }
            set
            {
                YValues = new byte[value.Length * sizeof(int)];
                Buffer.BlockCopy(value, 0, YValues, 0, YValues.Length);
            }
        }

        [NotMapped]
        public int[] XValuesInteger
        {
            get
            {
                // One X per float held in YValues: 40 bytes give 10 points. Throws if YValues is
                // null.
                var xValues = new int[YValues.Length / sizeof(float)];
                for (var i = 0; i < xValues.Length; i++)
                {
                    // Positions count from 1, so 10 points give X values 1 to 10.
                    xValues[i] = i + 1;
                }
                return xValues;
            }
        }
    }
}
