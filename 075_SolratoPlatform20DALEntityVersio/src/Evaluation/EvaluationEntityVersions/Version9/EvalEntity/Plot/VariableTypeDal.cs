namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.Plot
{
    /// <summary>
    /// These values describe which properties of the data points can drive and be driven by plot interaction.
    /// </summary>
    public enum VariableTypeDal
    {
        /// <summary>Curve ID of a curve.</summary>
        CurveId,
        /// <summary>Run number of a curve.</summary>
        RunNumber,
        /// <summary>Cycle number of a curve.</summary>
        CycleId,
        /// <summary>Ligand name of a curve.</summary>
        Ligand,
        /// <summary>Analysis step purpose.</summary>
        AnalysisStepPurpose,
        /// <summary>Injection type of a curve.</summary>
        InjectionType,
        /// <summary>Control type of a curve.</summary>
        ControlType,
        /// <summary>Inject metadata of a curve.</summary>
        InjectMetadata,
        /// <summary>Flow channel of a curve.</summary>
        Channel,
        /// <summary>Type of a curve.</summary>
        Type,
        /// <summary>Solution.</summary>
        Solution,
        /// <summary>Concentration variable.</summary>
        Concentration,
        /// <summary>Excluded flag.</summary>
        Excluded,
        /// <summary>
        /// Markers. Point specifies this value in it's data.
        /// Sensorgram specifies this value in it's Group.CompositeMarks.Descriptors.Selection and
        /// Group.CompositeMarks.Descriptors.VisibleFlags
        /// </summary>
        Markers,
    }
}
