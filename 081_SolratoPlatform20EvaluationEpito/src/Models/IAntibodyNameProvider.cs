namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models
{
    /// <summary>
    /// Gives the names antibodies are shown with.
    /// </summary>
    public interface IAntibodyNameProvider
    {
        string GetName(AntibodyIdentifier id);
        string GetFullName(AntibodyIdentifier id);
    }
}
