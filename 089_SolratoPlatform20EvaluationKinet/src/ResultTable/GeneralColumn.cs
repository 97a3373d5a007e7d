namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable
{
    /// <summary>
    /// Enumerates into
    /// purpose, affinity and kinetics model names, run, table name,
    /// curve markers, immobilized ligand, immobilized ligand level,
    /// temperature, cycle purpose, acceptance state, control rmax,
    /// control molecular weight, flow cell, immobilized ligand
    /// molecular weight
    /// </summary>
    public enum GeneralColumn
    {
        /// <summary>
        /// Member order is part of the type, so inserting a member shifts the implicit numeric
        /// values of every member after it.
        /// </summary>
        Run,
        SeriesName,
        Channel,
        KineticsModelName,
        AffinityModelName,
        CurveMarkers,
        ImmobilizedLigand,
        ImmobilizedLigandLevel,
        Temperature,
        CyclePurpose,
        AcceptState,
        ControlRmax,
        ControlMolecularWeight,
        FlowCell,
        ImmobilizedLigandMolecularWeight
    }
}
