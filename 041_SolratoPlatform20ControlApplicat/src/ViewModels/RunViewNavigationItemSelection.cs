/*
 * Run view navigation targets, from Results to UsedMdlMethod; Results comes first, so it is the
 * default.
 */
namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels
{
    public enum RunViewNavigationItemSelection
    {
        Results,
        Sensorgram,
        Properties,
        Configuration,
        StatusSnapshot,
        UsedMdlMethod,
    }
}
