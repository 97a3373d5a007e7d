/*
 * Classifies a queued instrument activity into the action list item type used for display. The run
 * type is checked first; only run types without their own mapping fall through to a lookup by
 * multistep action id, and only ids that match none of the known names fall through to the
 * activity type, which yields ChangeChip or else Unknown.
 */
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.ItemTypeHelpers
{
    public static class ItemTypeHelper
    {
        public static ActionListItemType GetActionListItemType(
            RunTypeEnumeration runType,
            string multistepActionId,
            MultiStepActivityType multiStepActivityType)
        {
            switch (runType)
            {
                case RunTypeEnumeration.Immobilization:
                    return ActionListItemType.Immobilization;
                case RunTypeEnumeration.MethodBuilder:
                    return ActionListItemType.MethodBuilderRun;
                case RunTypeEnumeration.SetAnalysisTemperature:
                    return ActionListItemType.SetAnalysisTemperature;
                case RunTypeEnumeration.SetTrayTemperature:
                    return ActionListItemType.SetTrayTemperature;
                // Docking and undocking are both shown as the same change-chip item.
                case RunTypeEnumeration.DockChip: case RunTypeEnumeration.UndockChip:
                    return ActionListItemType.ChangeChip;
                case RunTypeEnumeration.ImmobilizationCheckpoint:
                    return ActionListItemType.ImmobilizationCheckpoint;
                case RunTypeEnumeration.InteractiveRun:
                    return ActionListItemType.InteractiveRun;
                default:
                    // Run types not listed above are classified by the other two arguments; for
                    // example, an unlisted run type with id Wait returns Wait.
                    return ToolIdToActionListItemType(multistepActionId, multiStepActivityType);
            }
        }

        private static ActionListItemType ToolIdToActionListItemType(
            string multistepActionId,
            MultiStepActivityType multiStepActivityType)
        {
            // The 112 and 114 variants of an id map to the same item type, while Normalize, Wait
            // and BufferConfig have one spelling each; matching is exact and case-sensitive, and a
            // null id falls to the default branch.
            switch (multistepActionId)
            {
                case "ChangeAll112":
                case "ChangeAll114":
                    return ActionListItemType.ChangeSolutions;
                case "Refresh112":
                case "Refresh114":
                    return ActionListItemType.Refresh;
                case "Desorb112":
                case "Desorb114":
                    return ActionListItemType.Desorb;
                case "Sanitize112":
                case "Sanitize114":
                    return ActionListItemType.DesorbAndSanitize;
                case "SystemCheck112":
                case "SystemCheck114":
                    return ActionListItemType.SystemCheck;
                case "Normalize":
                    return ActionListItemType.Normalize;
                case "Shutdown112":
                case "Shutdown114":
                    return ActionListItemType.Shutdown;
                case "Wait":
                    return ActionListItemType.Wait;
                case "BufferConfig":
                    return ActionListItemType.BufferConfiguration;
                default:
                    // An unmatched id defers to the activity type, so an unknown id with activity
                    // type ChangeChip still returns ChangeChip.
                    return MultiStepActionTypeToActionListItemType(multiStepActivityType);
            }
        }

        private static ActionListItemType MultiStepActionTypeToActionListItemType(MultiStepActivityType multiStepActivityType)
        {
            if (multiStepActivityType == MultiStepActivityType.ChangeChip)
            {
                return ActionListItemType.ChangeChip;
            }

            return ActionListItemType.Unknown;
        }
    }
}
