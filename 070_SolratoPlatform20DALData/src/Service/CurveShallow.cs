using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Service
{
    /// <summary>
    /// Shallow implementation of <see cref="Curve"/> to get rid of the recursive data structure 
    /// to avoid a connection timeout on the SQL-Server 
    /// </summary>
    internal sealed class CurveShallow
    {
        /// <summary>
        /// Gets or sets the <see cref="Run"/> to which this <see cref="Curve"/> belongs.
        /// </summary>
        [Required]
        [ForeignKey("RunId")]
        public Guid RunId { get; set; }

        /// <summary>
        /// Gets or sets the ID of the <see cref="Cycle"/> to which the <see cref="Curve"/> belongs.
        /// </summary>
        [Required]
        [ForeignKey("CycleId, RunId")]
        public int CycleId { get; set; }

        /// <summary>
        /// Gets or sets the ID of the curve in the <see cref="Cycle"/> that this <see cref="Curve"/> belongs to.
        /// </summary>
        [Required]
        public int CurveId { get; set; }

        /// <summary>
        /// Gets or sets the type of the X axis of this <see cref="Curve"/>.
        /// </summary>
        [Required]
        [ForeignKey("XAxisType")]
        public Guid XAxisType { get; set; }

        /// <summary>
        /// Gets or sets the type of the Y axis of this <see cref="Curve"/>.
        /// </summary>
        [Required]
        [ForeignKey("YAxisType")]
        public Guid YAxisType { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="Spot"/> that this <see cref="Curve"/> belongs to.
        /// </summary>
        [ForeignKey("SpotId")]
        public Guid? SpotId { get; set; }

        /// <summary>
        /// Gets or sets the type of this <see cref="Curve"/>.
        /// </summary>
        [Required]
        public CurveType CurveType { get; set; }

        /// <summary>
        /// Gets or sets the name of this <see cref="Curve"/>.
        /// </summary>
        [Required]
        [StringLength(64)]
        public string CurveName { get; set; }

        /// <summary>
        /// Gets or sets the id of the diode row, if the acquisition system supports this for the
        /// <see cref="CurveType"/> this <see cref="Curve"/> belongs to.
        /// Defaults to <c>null</c>.
        /// </summary>
        public short? DiodeRow { get; set; }

        /// <summary>
        /// Kept as free text and copied unchanged into the curve.
        /// </summary>
        public string YType { get; set; }

        /// <summary>
        /// Gets or sets the scale of this <see cref="Curve"/>, or <c>null</c> if it does not apply.
        /// </summary>
        public byte? YScale { get; set; }

        /// <summary>
        /// Gets or sets the warning type indicating the kind of saturation on the curve, if any.
        /// </summary>
        public WarningType WarningType { get; set; }

        /// <summary>
        /// Gets or sets a boolean specifying whether this is a used <see cref="Curve"/>.
        /// </summary>
        public bool IsUsed { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="InstrumentDefinition.Axistype"/> of the X axis of this <see cref="Curve"/>.
        /// </summary>
        public Axistype AxisTypeX { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="InstrumentDefinition.Axistype"/> of the Y axis of this <see cref="Curve"/>.
        /// </summary>
        public Axistype AxisTypeY { get; set; }
        
        /// <summary>
        /// Gets or sets the <see cref="Cycle"/> that this <see cref="Curve"/> belongs to
        /// </summary>
        public Cycle Cycle { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="Spot"/> that this <see cref="Curve"/> belongs to
        /// </summary>
        public Spot Spot { get; set; }

        /// <summary>
        /// Creates a <see cref="Curve"/> from this shallow representation.
        /// </summary>
        public Curve CreateCurve()
        {
            // RunId and CycleId are not copied. The curve is linked to its cycle only through the
            // Cycle reference, so Cycle must be set before calling this, or the curve has no
            // owner.
            return new Curve
            {
                CurveId = CurveId,
                XAxisType = XAxisType,
                YAxisType = YAxisType,
                SpotId = SpotId,
                CurveType = CurveType,
                CurveName = CurveName,
                DiodeRow = DiodeRow,
                YType = YType,
                YScale = YScale,
                WarningType = WarningType,
                IsUsed = IsUsed,
                AxisTypeX = AxisTypeX,
                AxisTypeY = AxisTypeY,
                Cycle = Cycle,
                Spot = Spot
            };
        }
    }
}
