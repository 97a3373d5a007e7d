namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models
{
    /// <summary>
    /// The blocking result of one antibody pair; NoData means the pair was not measured or was excluded.
    /// </summary>
    public enum EpitopeBinningBlockResponse
    {
        Blocking,
        NonBlocking,
        Uncertain,
        Displacement,
        NoData
    }
}
