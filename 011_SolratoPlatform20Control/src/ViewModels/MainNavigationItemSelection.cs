/*
 * Main navigation targets, running from instrument control through action history, methods, runs,
 * procedures, GxP pages, settings and service mode settings.
 */
namespace Solrato.Platform20.Control.ViewModels
{
    public enum MainNavigationItemSelection
    {
        InstrumentControlView,
        ActionHistory,
        MethodView,
        RunView,
        RunProcedures,
        ManageProcedures,
        GxPUsers,
        GxPSignatures,
        Settings,
        ServiceModeSettings,        
    }
}
