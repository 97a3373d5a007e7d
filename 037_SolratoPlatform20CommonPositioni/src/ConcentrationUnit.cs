namespace Solrato.Platform20.Common.Positioning
{
    /// <summary>
    /// Concentration unit
    /// </summary>
    public enum ConcentrationUnit
    {
        /// <summary>
        /// No unit defined
        /// </summary>
        None = 0,

        /// <summary>
        /// Micromolar  (molar mass)
        /// </summary>
        uM = 1,

        /// <summary>
        /// Microgram/ml (ppm)
        /// </summary>
        ug_per_ml = 2,

        /// <summary>
        /// grams/l
        /// </summary>
        g_per_l = 3,

        /// <summary>
        /// nanogram/ml (ppb)
        /// </summary>
        ng_per_ml = 4,

        /// <summary>
        /// milimolar (molar mass)
        /// </summary>
        mM = 5,

        /// <summary>
        /// nanomolar
        /// </summary>
        nM = 6,

        /// <summary>
        /// milligram/ml
        /// </summary>
        mg_per_ml = 7,

        /// <summary>
        /// molar (molar mass)
        /// </summary>
        M = 8,

        /// <summary>
        /// picomolar (molar mass)
        /// </summary>
        pM = 9,

        /// <summary>
        /// picogram/ml
        /// </summary>
        pg_per_ml = 10,

        /// <summary>
        /// Unit
        /// </summary>
        Unit = 11,

        /// <summary>
        /// Percentage
        /// </summary>
        Percent = 12,

        /// <summary>
        /// vp_per_ml
        /// </summary>
        vp_per_ml = 13,

        /// <summary>
        /// cells_per_ml
        /// </summary>
        cells_per_ml =14
    }
}
