/*
 * Tests of the standby notification handler and the instrument-action view models. Each test
 * builds its own fakes, and a fake's lambda answers each call by member name, such as
 * "get_Instrument" for a property getter or "add_TemperatureChanged" for an event subscription. No
 * state is shared between the tests.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.Patterns.Provider;
using Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionList.Notifications;
using Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionList.ViewModels;
using Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionRunning.ViewModels;
using Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentStatusPanel.ViewModels;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrument;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Tests.MarkerDefinitionsEditor;
using Xunit;

namespace Solrato.Tests.InstrumentActions
{
    public class StandbyAndQueueItemTests
    {
        [Fact]
        public void ConfirmingTheIdleReminder_AfterTheDisabledAlert_StartsStandby()
        {
            // The lambda returns null for every member, so the handler's calls only get recorded
            // in Calls.
            var software = new Fake<IControlSoftware>((name, args) => null);
            var handler = new StandbyNotificationHandler(software.Instance);

            // The order is what is tested: the idle reminder is prepared after the disabled alert,
            // and confirming it must still start standby.
            handler.PrepareDisabledAlert();
            handler.PrepareIdleReminder();
            handler.HandleNotification(null);

            // Assert.Equal compares the arrays element by element, so exactly one call,
            // StartStandby, must have been recorded.
            Assert.Equal(new[] { "StartStandby" }, software.Calls);
        }

        [Fact]
        public void StandbyTotals_UseTheDailyVolumeWithoutTruncation()
        {
            // 1999 per day is 1.999 ml. Over 10 days that is 19.99 ml, which is expected as 20;
            // truncating would give 19.
            var estimates = new Estimates { BufferVolume = 1999, WaterVolume = 1999, ReagentVolume = 1999 };
            var consumption = new Fake<IRuntimeAndConsumption>((name, args) => estimates);
            var instrument = new Fake<IInstrument>((name, args) => name == "get_RuntimeAndConsumption" ? consumption.Instance : null);
            // The (object) cast gives both branches of the conditional a common type, since
            // IInstrument and TimeSpan have none. It also lets the final null fit.
            var software = new Fake<IControlSoftware>((name, args) =>
                name == "get_Instrument" ? instrument.Instance : name == "get_ActivityRemainingTime" ? (object)TimeSpan.FromDays(10) : null);

            var standby = new InstrumentStatusPanelOngoingActionStandbyViewModel(software.Instance, null);

            // 10 days at 1.999 ml per day.
            Assert.Equal(20, standby.EstimatedTotalBufferConsumptionInMl);
            Assert.Equal(20, standby.EstimatedTotalWaterConsumptionInMl);
            Assert.Equal(20, standby.EstimatedTotalReagentConsumptionInMl);
        }

        [Fact]
        public void QueuedRequestWithABraceInItsName_ShowsTheName()
        {
            var instrument = new Fake<IInstrument>((name, args) => new Instrument { Type = InstrumentType.SolratoEvaluation });
            var software = new Fake<IControlSoftware>((name, args) => name == "get_Instrument" ? instrument.Instance : null);
            // The name contains "{1}" with no argument for index 1, so string.Format on it would
            // throw FormatException. The name must come back unchanged.
            var request = new InstrumentActivityQueuedRequest("Run {1}", RunTypeEnumeration.MethodBuilder);

            var item = new InstrumentActionListItemViewModel(LogManager.Instance, software.Instance, request);

            Assert.Equal("Run {1}", item.RunName);
        }

        [Fact]
        public void RunningOpenMethod_MarksTheInteractiveRunActive()
        {
            // The constructor takes twenty arguments. Only the 16th (the method builder
            // configuration provider) and the 18th (the feature manager) are fakes; the rest are
            // null.
            var view = new InstrumentActionViewModel(null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
                new Fake<IProvider<Platform20.Control.MethodBuilderModel.MethodBuilderConfiguration>>((name, args) => null).Instance, null, new Fake<IFeatureManager>((name, args) => null).Instance, null, null);

            // The request is already Running when it is handed over, as the queue would report it
            // after an update.
            view.HandleInstrumentActionUpdated(new InstrumentActivityQueuedRequest("Open method", RunTypeEnumeration.InteractiveRun) { State = InstrumentActivityRequestState.Running });

            Assert.True(view.InteractiveRunActive);
        }

        [Fact]
        public void SetTemperatureView_FollowsTheInstrumentTemperature()
        {
            EventHandler<TemperatureChangedEventArgs> temperatureChanged = null;
            // The lambda keeps the handler the view model subscribes with, so the test can raise
            // TemperatureChanged itself.
            var software = new Fake<IControlSoftware>((name, args) => { if (name == "add_TemperatureChanged") temperatureChanged = (EventHandler<TemperatureChangedEventArgs>)args[0]; return null; });
            var view = new InstrumentActionRunningSetTemperatureViewModel(LogManager.Instance, software.Instance, new InstrumentActivityQueuedRequest("Set temperature", RunTypeEnumeration.SetAnalysisTemperature));
            var changed = new List<string>();
            view.PropertyChanged += (sender, args) => changed.Add(args.PropertyName);

            // The ?. means nothing is raised if the view model never subscribed, and the assertion
            // below then fails.
            temperatureChanged?.Invoke(software.Instance, null);

            // Only the PropertyChanged notification for CurrentTemperature is checked, not its
            // value.
            Assert.Contains(nameof(view.CurrentTemperature), changed);
        }
    }
}
