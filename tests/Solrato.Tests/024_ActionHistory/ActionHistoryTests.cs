using System.Collections.Generic;
using Solrato.Platform20.Common.ActionHistory.ViewModels;
using Solrato.Platform20.Common.Resources.Components.DataGridFilter;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Data.Service.Predicate;
using Solrato.Platform20.DAL.Entity.Models;
using Xunit;

namespace Solrato.Tests.ActionHistory
{
    /// <summary>
    /// The action history screen: how a row names its run type, which actions a row offers, and how
    /// a filter menu entry drives the queries of every item kind. (The screen itself builds a WPF
    /// pager, so its parts are run here one by one.)
    /// </summary>
    public class ActionHistoryTests
    {
        [Theory]
        [InlineData(RunTypeEnumeration.MethodBuilder, "Analysis run")]
        [InlineData(RunTypeEnumeration.Immobilization, "Immobilization run")]
        [InlineData(RunTypeEnumeration.Mdl, "MDL")]
        [InlineData(RunTypeEnumeration.ToolDriver, "Service run")]
        [InlineData(RunTypeEnumeration.DockChip, "Change chip")]
        [InlineData(RunTypeEnumeration.UndockChip, "Change chip")]
        [InlineData(RunTypeEnumeration.SetTrayTemperature, "Set sample compartment temperature")]
        [InlineData(RunTypeEnumeration.ImmobilizationCheckpoint, "Immobilization checkpoint")]
        [InlineData(RunTypeEnumeration.Griffin, "")]
        public void RunType_IsNamedForTheList(RunTypeEnumeration runType, string shown)
        {
            Assert.Equal(shown, ActionHistoryViewModel.RunTypeToString(new RunType { ApplicationType = runType }));
        }

        // With no role frozen for the process the user is no GxP user, so only the item itself decides.
        [Theory]
        [InlineData(AuditResultItemType.Run, RunState.Ready, true, "GxPusers may not access non-regulated runs")]
        [InlineData(AuditResultItemType.Run, RunState.Running, false, "The selected run is still running and cannot be opened in the Control software")]
        [InlineData(AuditResultItemType.PublishedProcedure, RunState.Ready, false, "Procedure management is only available for GxPdevelopers")]
        public void Row_OffersOpeningInControlOnlyWhenAllowed(AuditResultItemType itemType, RunState state, bool allowed, string tooltip)
        {
            var row = new ActionHistoryRowViewModel(null, null, null, null, true)
            {
                ItemType = itemType,
                RunType = new RunType { ApplicationType = RunTypeEnumeration.MethodBuilder },
                DetailsItems = new List<DetailsViewModel> { new DetailsViewModel("Status", state.ToString(), state) },
            };

            Assert.Equal(allowed, row.AllowOpenInControl());
            Assert.Equal(tooltip, row.GetDisabledActionTooltip());
        }

        [Fact]
        public void ActionFilterEntry_SwitchesTheActionForEveryItemKind()
        {
            var runs = new ActionHistoryRunSearchCriteria();
            var evaluations = new ActionHistoryEvaluationSearchCriteria();
            var folders = new ActionHistoryFolderSearchCriteria();
            var create = new CheckBoxSearchCriteria<ActionHistoryRun>("Create", () => runs.EventCriteriaCreated,
                new List<ISearchCriteria>
                {
                    new CheckBoxSearchCriteria<ActionHistoryEvaluation>("", () => evaluations.EventCriteriaCreated),
                    new CheckBoxSearchCriteria<ActionHistoryFolder>("", () => folders.EventCriteriaCreated),
                });

            create.IsSelected = true;
            Assert.True(runs.EventCriteriaCreated.Selected && evaluations.EventCriteriaCreated.Selected && folders.EventCriteriaCreated.Selected);

            create.IsSelected = false;
            Assert.False(runs.EventCriteriaCreated.Selected || evaluations.EventCriteriaCreated.Selected || folders.EventCriteriaCreated.Selected);

            // The entry shows ticked only while every other item kind it stands for is.
            create.ChildrenList[0].IsSelected = true;
            Assert.False(create.IsSelected);
        }
    }
}
