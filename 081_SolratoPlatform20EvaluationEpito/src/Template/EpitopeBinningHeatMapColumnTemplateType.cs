/*
 * Heat map column template kind with a single member.
 */
namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Template
{
    public enum EpitopeBinningHeatMapColumnTemplateType
    {
        None //dummy
    }
}
