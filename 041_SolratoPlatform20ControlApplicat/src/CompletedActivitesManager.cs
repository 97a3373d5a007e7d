/*
 * Records instrument activities as ActivityHistory rows, with at most one open activity at a time.
 * ActivityStarted completes any open activity and opens a new one. Multi-step and immobilization
 * checkpoint requests that arrive while an activity is open are ignored, so later snippets fold
 * into the first. The nested UncompletedActivity owns one run service from creation to completion:
 * Start saves the initial row, and Complete writes the final state, saves, then disposes the
 * service. ActivityCompleted closes only single-run activities, while MultiStepActivityCompleted
 * closes any open one.
 */
using System;
using Solrato.Platform20.Common.ExceptionManagement;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.ApplicationManagement
{
    internal class CompletedActivitesManager
    {
        private readonly IServiceFactory _serviceFactory;
        private readonly SessionUser _user;
        /// <summary>
        /// The activity currently open, or null between activities; it is set only in
        /// ActivityStarted and cleared only by CompleteActivity.
        /// </summary>
        private UncompletedActivity _currentActivity;

        public CompletedActivitesManager(IServiceFactory serviceFactory, SessionUser user)
        {
            _serviceFactory = serviceFactory;
            _user = user;
        }

        public void ActivityStarted(IInstrumentActivityQueuedRequest activityRequest, Instrument instrument, Guid externalId)
        {
            if (IsNonFirstSnippetToolDriverRun(activityRequest))
            {
                return;
            }

            if (IsNonFirstSnippetImmobilizationCheckpoint(activityRequest))
            {
                return;
            }

            // A new activity first completes the previous one, which saves it and disposes its
            // service, so the earlier row is not left without a final state.
            if (_currentActivity != null)
            {
                _currentActivity.Complete();
            }
            _currentActivity = CreateActivity(activityRequest, instrument, externalId);
            _currentActivity.Start();
        }

        /// <summary>
        /// Multi-step Tool Driver activies have several Tool Driver snippets that precede the intial Tool Driver snippet. These 'pre-init' Tool Driver
        /// snippets must be ignore as they represent part of the MC2/HC initialisation process.
        /// </summary>
        private bool IsNonFirstSnippetToolDriverRun(IInstrumentActivityQueuedRequest activityRequest)
        {
            // The check looks at any open activity, of whatever kind, so a multi-step request is
            // skipped whenever _currentActivity is set.
            return activityRequest is InstrumentActivityQueuedRequestMultiStep && _currentActivity != null;
        }

        private bool IsNonFirstSnippetImmobilizationCheckpoint(IInstrumentActivityQueuedRequest activityRequest)
        {
            // Same rule for immobilization checkpoints: only one that arrives with no activity
            // open creates a history row.
            return activityRequest is InstrumentActivityQueuedRequestImmobilizationCheckpoint && _currentActivity != null;
        }

        public void UpdateMethodRunError(string exitCode, string errorDescription)
        {
            // Errors reported with no open activity are dropped; otherwise they are only held on
            // the entity until the save in Complete.
            if (_currentActivity != null)
            {
                _currentActivity.UpdateMethodRunError(exitCode, errorDescription);
            }
        }

        public void ActivityCompleted()
        {
            // A multi-step activity stays open here and is closed only by
            // MultiStepActivityCompleted.
            if (_currentActivity != null && _currentActivity.IsSingleRun())
            {
                CompleteActivity();
            }
        }

        public void MultiStepActivityCompleted()
        {
            CompleteActivity();
        }

        private void CompleteActivity()
        {
            try
            {
                if (_currentActivity != null)
                {
                    _currentActivity.Complete();
                }
            }
            finally
            {
                // Cleared in finally so that a throwing Complete still leaves no reference to an
                // activity whose service is already disposed, and the next ActivityStarted starts
                // fresh.
                _currentActivity = null;
            }
        }

        private UncompletedActivity CreateActivity(IInstrumentActivityQueuedRequest activityRequest, Instrument instrument, Guid externalId)
        {
            // This service is passed to UncompletedActivity, which saves and disposes it. The
            // user, instrument and run type loaded here are therefore saved by the same instance.
            IRunService service = _serviceFactory.CreateRunService();
            SolratoUser user = null;
            // With no session user, the row has no user and is not added to any user's collection.
            if (_user != null)
            {
                user = service.GetUser(_user.UserId);
            }
            // The instrument is re-read through this service by id and version instead of using
            // the passed object directly.
            Instrument instr = service.GetInstrument(instrument.InstrumentId, instrument.Version);

            RunTypeEnumeration type = activityRequest.ActionType;
            RunType runType;

            InstrumentActivityParametersMethodRun instrumentActivityParametersMethodRun = activityRequest.QueueManager.GetInstrumentActivityParametersMethodRun();
            // With method-run parameters, the run type is looked up using the template's name,
            // service-mode flag and description. Otherwise it uses the action type with empty name
            // and description and a false flag.
            if (instrumentActivityParametersMethodRun != null)
            {
                runType = service.GetRunType(type, instrumentActivityParametersMethodRun.MethodTemplate.Name, instrumentActivityParametersMethodRun.MethodTemplate.IsServiceModeRequiredToRun, instrumentActivityParametersMethodRun.MethodTemplate.Description);
            }
            else
            {
                runType = service.GetRunType(type, "", false, "");
            }

            ActivityHistory activityHistory = new ActivityHistory
            {
                Instrument = instr,
                SolratoUser = user,
                // No need to set Activity Id - EF will take care of it.
                RunType = runType,
                ExternalId = externalId,
                Chip = instr.Chip
            };
            if (user != null)
            {
                user.ActivityHistories.Add(activityHistory);
            }

            return new UncompletedActivity(activityRequest, activityHistory, service);
        }

        private class UncompletedActivity
        {
            private readonly IInstrumentActivityQueuedRequest _activityRequest;
            private readonly ActivityHistory _activity;
            private readonly IRunService _service;

            public UncompletedActivity(IInstrumentActivityQueuedRequest activityRequest, ActivityHistory activity, IRunService service)
            {
                _activityRequest = activityRequest;
                _activity = activity;
                _service = service;
            }

            public void Start()
            {
                // Saving at start means the row is stored with its start date and current state
                // before the activity finishes.
                _activity.Name = GetRunName();
                _activity.StartDate = _activityRequest.StartedTimestamp;
                _activity.State = AsSingleStepRunState(_activityRequest.State);
                _service.Save();
            }

            private string GetRunName()
            {
                if (_activityRequest == null)
                {
                    return null;
                }

                InstrumentActivityParametersMethodRun instrumentActivityParameters = _activityRequest.QueueManager.GetInstrumentActivityParametersMethodRun();

                if (instrumentActivityParameters == null)
                {
                    return null;
                }

                // An empty run name is stored as null, the same as a missing one.
                if (string.IsNullOrEmpty(instrumentActivityParameters.RunName))
                {
                    return null;
                }

                return instrumentActivityParameters.RunName;
            }

            public void UpdateMethodRunError(string exitCode, string errorDescription)
            {
                _activity.ExitCode = exitCode;
                _activity.ErrorDescription = errorDescription;
            }

            public void Complete()
            {
                try
                {
                    // Single runs take state from State and the stop date from ReadyTimestamp.
                    // Multi-step requests use MultiStepState and MultiStepActivityReadyTimestamp.
                    // A request of neither kind keeps its start state and gets no stop date.
                    if (IsSingleRun())
                    {
                        _activity.State = AsSingleStepRunState(_activityRequest.State);
                        _activity.StopDate = _activityRequest.ReadyTimestamp;
                    }
                    else
                    {
                        InstrumentActivityQueuedRequestMultiStep multiStepRequest = _activityRequest as InstrumentActivityQueuedRequestMultiStep;
                        if (multiStepRequest != null)
                        {
                            _activity.State = AsMultiStepRunState(multiStepRequest.MultiStepState);
                            _activity.StopDate = multiStepRequest.MultiStepActivityReadyTimestamp;
                        }
                    }
                }
                finally
                {
                    // Save runs even if the mapping above throws. A DatabaseException is logged
                    // and not rethrown, and the service is disposed in every case, so Complete
                    // must be the last call on an instance.
                    try
                    {
                        _service.Save();
                    }
                    catch (DatabaseException dbe)
                    {
                        ExceptionManager.Instance.LogException(dbe);
                    }
                    finally
                    {
                        _service.Dispose();
                    }
                }
            }

            private static RunState AsSingleStepRunState(InstrumentActivityRequestState state)
            {
                // Ready to be sent maps to Unstarted; aborting still counts as Running;
                // Aborted and Failed map to Failed; any other value maps to None.
                switch (state)
                {
                    case InstrumentActivityRequestState.ReadyToBeSent:
                        return RunState.Unstarted;
                    case InstrumentActivityRequestState.Running:
                    case InstrumentActivityRequestState.Aborting:
                        return RunState.Running;
                    // A completed request maps to Ready.
                    case InstrumentActivityRequestState.Completed:
                        return RunState.Ready;
                    case InstrumentActivityRequestState.Aborted:
                    case InstrumentActivityRequestState.Failed:
                        return RunState.Failed;
                    default:
                        return RunState.None;
                }
            }

            private static RunState AsMultiStepRunState(MultiStepActivityState state)
            {
                // The not-yet-started state maps to Unstarted, and only Aborted maps to Failed;
                // any state not listed maps to None.
                switch (state)
                {
                    case MultiStepActivityState.FirstActionNotStarted:
                        return RunState.Unstarted;
                    case MultiStepActivityState.Running:
                    case MultiStepActivityState.Aborting:
                        return RunState.Running;
                    // As for single runs, Completed maps to Ready.
                    case MultiStepActivityState.Completed:
                        return RunState.Ready;
                    case MultiStepActivityState.Aborted:
                        return RunState.Failed;
                    default:
                        return RunState.None;
                }
            }

            public bool IsSingleRun()
            {
                // Only these two request types count as single runs; for any other type,
                // ActivityCompleted leaves the activity open.
                return _activityRequest is InstrumentActivityQueuedRequest || _activityRequest is InstrumentActivityQueuedRequestImmobilizationCheckpoint;
            }
        }
    }
}
