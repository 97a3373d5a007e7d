/*
 * Run kinds with explicit int codes from 0 to 12; 6 is unused, so the later block starts again at
 * DockChip, 7.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
{
    public enum RunTypeEnumeration
    {
        NotDefined = 0,
        Mdl = 1,
        Immobilization = 2,
        MethodBuilder = 3,
        ToolDriver = 4,
        Griffin = 5,
        DockChip = 7,
        UndockChip = 8,
        SetAnalysisTemperature = 9,
        SetTrayTemperature = 10,
        Prime = 11,
        SetCurrentRackTray = 12
    }
}
