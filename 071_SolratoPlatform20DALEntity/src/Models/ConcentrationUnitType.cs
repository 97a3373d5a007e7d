using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// Concentration unit types.
    /// </summary>
    public enum ConcentrationUnitType
    {
        /// <summary>
        /// Not specified.
        /// </summary>
        None,
        /// <summary>
        /// Micro mol.
        /// </summary>
        uM,
        /// <summary>
        /// Micro gram per millilitre.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Name copied from built in Control Concentration Units.")]
        ug_per_ml,
        /// <summary>
        /// Gram per liter.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Name copied from built in Control Concentration Units.")]
        g_per_l,
        /// <summary>
        /// Nano gram per millilitre.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Name copied from built in Control Concentration Units.")]
        ng_per_ml,
        /// <summary>
        /// Milli mol.
        /// </summary>
        mM,
        /// <summary>
        /// Nano mol.
        /// </summary>
        nM,
        /// <summary>
        /// Milligram per millilitre.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Name copied from built in Control Concentration Units.")]
        mg_per_ml,
        /// <summary>
        /// Mol.
        /// </summary>
        M,
        /// <summary>
        /// Pico mol.
        /// </summary>
        pM,
        /// <summary>
        /// Pico gram per millilitre.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Name copied from built in Control Concentration Units.")]
        pg_per_ml,
        /// <summary>
        /// Dimensionless standard units
        /// </summary>
        Unit,
        /// <summary>
        /// Percentage
        /// </summary>
        Percent
    };
}
