namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveInjection
{
    /// <summary>
    /// Marks an assignable injection as a normal injection, the immobilized ligand or none.
    /// </summary>
    public enum SpecialInjectionAssignmentType
    {
        Normal,
        ImmobilizedLigand,
        None
    }
}
