/*
 * Wraps an ordered sequence of injection models and a provider of interpolated curve responses,
 * and answers queries about them by injection key. A type-and-index key resolves to the first
 * matching model or to an empty placeholder, and a sub-injection key then picks a window by
 * position. Times come from those windows, and responses come from interpolating the curve at
 * those times. Navigation helpers use a model's position in the sequence to find the next
 * injection or the last capture before it. The sequence is stored as given rather than copied, so
 * copies and time-filtered views share the source and re-read it on every query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic
{
    public class InjectionsModel
    {
        private readonly IEnumerable<IInjectionModel> _injectionModels;
        private readonly IInterpolatedYProvider _interpolatedYProvider;

        public InjectionsModel(IEnumerable<IInjectionModel> injectionModels, IInterpolatedYProvider interpolatedYProvider)
        {
            _injectionModels = injectionModels;
            _interpolatedYProvider = interpolatedYProvider;
        }

        /// <summary>
        /// Restricts the model to injections starting within the range and swaps in a different
        /// response provider. The filter is deferred, so it is re-applied each time the new model
        /// enumerates.
        /// </summary>
        public InjectionsModel(InjectionsModel injectionsModel, IInterpolatedYProvider interpolatedYProvider, float startTimeBegin, float startTimeEnd) :
            this(injectionsModel.GetInjectionModelsWithinStartTimeRange(startTimeBegin, startTimeEnd),
                interpolatedYProvider)
        {
        }

        /// <summary>
        /// Shares the source's sequence and provider rather than copying them.
        /// </summary>
        public InjectionsModel(InjectionsModel injectionsModel) : this( injectionsModel._injectionModels, injectionsModel._interpolatedYProvider)
        {
        }

        public InjectionsModel(InjectionsModel injectionsModel, float startTimeBegin, float startTimeEnd) : this (injectionsModel.GetInjectionModelsWithinStartTimeRange(startTimeBegin, startTimeEnd), injectionsModel._interpolatedYProvider)
        {
        }

        private IEnumerable<IInjectionModel> GetInjectionModelsWithinStartTimeRange(float startTimeBegin, float startTimeEnd)
        {
            // Both bounds are inclusive. The Where is deferred, so the filter runs against the
            // current source each time the result is enumerated.
            return _injectionModels.Where(i => i.StartTime >= startTimeBegin && i.StartTime <= startTimeEnd);
        }

        public IEnumerable<InjectionTypeAndIndexModel> InjectTypeAndIndexModels
        {
            get { return _injectionModels.Select(im => im.InjectionTypeAndIndexModel); }
        }

        public IEnumerable<InjectionTypeAndIndexAndSubIndexModel> InjectionTypeAndIndexAndSubIndexModels
        {
            get
            {
                // A new list is built on every access, holding each injection's sub-index keys in
                // injection order.
                var accumulated = new List<InjectionTypeAndIndexAndSubIndexModel>();
                foreach (var im in _injectionModels)
                {
                    accumulated.AddRange(im.InjectionTypeAndIndexAndSubIndexModels);
                }

                return accumulated;
            }
        }

        public bool HasInjectionModel(InjectionTypeAndIndexModel typeAndIndex)
        {
            return !GetInjectionModel(typeAndIndex).IsEmpty;
        }

        public IInjectionModel GetInjectionModel(InjectionTypeAndIndexModel typeAndIndex)
        {
            var model = _injectionModels.FirstOrDefault(im => im.InjectionTypeAndIndexModel.Equals(typeAndIndex));

            // Never returns null: an unknown key yields an InjectionModelEmpty, whose IsEmpty flag
            // is what HasInjectionModel tests.
            return model ?? new InjectionModelEmpty(typeAndIndex);
        }

        public IInjectWindow GetSubInjection(InjectionTypeAndIndexAndSubIndexModel injectionTypeAndIndexAndSubIndexModel)
        {
            var injectionModel = GetInjectionModel(injectionTypeAndIndexAndSubIndexModel.InjectionTypeAndIndexModel);

            // ElementAtOrDefault gives null instead of throwing when the sub-index is outside the
            // injection's windows, and the time getters below turn that null into NaN or null.
            return injectionModel.SubInjections(SubInjectionFilter.All)
                .ElementAtOrDefault(injectionTypeAndIndexAndSubIndexModel.SubInjectionIndex);
        }

        public IUserDefinedVariable UserDefinedVariable(string userDefinedVariableKey,
            InjectionTypeAndIndexModel injectionTypeAndIndexModel)
        {
            // Matches variables by key on injections equal to the given key. DefaultIfEmpty makes
            // no match return null, while Single still throws if more than one variable matches.
            var usedDefinedVariable =
                _injectionModels
                    .SelectMany(inj => inj.UserDefinedVariables,
                        (inj, userDefinedVariable) => new {inj, userDefinedVariable})
                    .Where(a => a.userDefinedVariable.Key == userDefinedVariableKey &&
                                Equals(a.inj.InjectionTypeAndIndexModel, injectionTypeAndIndexModel))
                    .Select(a => a.userDefinedVariable)
                    .DefaultIfEmpty(null)
                    .Single();

            return usedDefinedVariable;
        }

        public IEnumerable<UserDefinedVariableModel> UserDefinedVariableModels(
            InjectionTypeAndIndexModel inject)
        {
            return GetInjectionModel(inject).UserDefinedVariables
                .Select(m => new UserDefinedVariableModel(inject, m));
        }

        public IEnumerable<UserDefinedVariableModel> AllUserDefinedVariableModels()
        {
            // Flattens every injection's variables into models tagged with the owning injection's
            // key, in injection order.
            return _injectionModels.SelectMany(i => i.UserDefinedVariables,
                    (injectData, userDefinedVariable) =>
                        new {injectData, userDefinedVariable})
                .Select(m => new UserDefinedVariableModel(m.injectData.InjectionTypeAndIndexModel,
                    m.userDefinedVariable));
        }

        public virtual double InjectionStartTime(InjectionTypeAndIndexAndSubIndexModel typeAndIndexAndSubIndex)
        {
            // A missing sub-injection gives NaN rather than null, because the start time is not
            // nullable.
            return GetSubInjection(typeAndIndexAndSubIndex)?.StartTime ?? Double.NaN;
        }

        public virtual double? InjectionStopTime(InjectionTypeAndIndexAndSubIndexModel typeAndIndexAndSubIndex)
        {
            return GetSubInjection(typeAndIndexAndSubIndex)?.StopTime;
        }

        public virtual double? InjectionDissociationEndTime(InjectionTypeAndIndexAndSubIndexModel typeAndIndexAndSubIndex)
        {
            return GetSubInjection(typeAndIndexAndSubIndex)?.DissociationEndTime;
        }

        public double InjectionStartResponse(InjectionTypeAndIndexAndSubIndexModel typeAndIndexAndSubIndex)
        {
            // The NaN start time of a missing sub-injection is still passed to the provider, and a
            // null response is reported as 0.
            return _interpolatedYProvider
                .GetInterpolatedY(InjectionStartTime(typeAndIndexAndSubIndex)) ?? default(double);
        }

        public double? InjectionStopResponse(InjectionTypeAndIndexAndSubIndexModel typeAndIndexAndSubIndex)
        {
            // The stop time may be null when the window has no stop, and it is handed to the
            // provider as is.
            return _interpolatedYProvider.GetInterpolatedY(InjectionStopTime(typeAndIndexAndSubIndex));
        }

        public double? InjectionDissociationEndResponse(InjectionTypeAndIndexAndSubIndexModel typeAndIndexAndSubIndex)
        {
            return _interpolatedYProvider.GetInterpolatedY(InjectionDissociationEndTime(typeAndIndexAndSubIndex));
        }

        public ControlDataModelType InjectionControlType(InjectionTypeAndIndexModel typeAndIndex,
            NamedSubInjectionType namedSubInjection)
        {
            return GetInjectionModel(typeAndIndex).ControlTypeFromTypePattern(namedSubInjection);
        }

        public InjectionTypeAndIndexModel GetLastPrecedingCaptureInjection(InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            if (!_injectionModels.Any())
                return null;

            var currentInjectionModel = GetInjectionModel(injectionTypeAndIndex);
            // An unknown key returns null here instead of searching.
            if (currentInjectionModel.IsEmpty)
                return null;

            var injectionList = _injectionModels.ToList();
            var currentIndex = injectionList.IndexOf(currentInjectionModel);

            // Example: for the sequence Capture A, Sample B, Capture C, Sample D and key D, the
            // index is 3, the range covers A to C and the result is C. With no earlier capture the
            // result is null.
            var precedingCaptureInjectionModel = injectionList
                    .GetRange(0, currentIndex)
                    .LastOrDefault(i => i.InjectionType == InjectionDataModelType.Capture);

            return precedingCaptureInjectionModel?.InjectionTypeAndIndexModel;
        }
        

        public InjectionTypeAndIndexModel GetNextInjection(InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            if (injectionTypeAndIndex == null || !_injectionModels.Any())
                return null;

            var currentInjectionModel = GetInjectionModel(injectionTypeAndIndex);
            if (currentInjectionModel.IsEmpty)
                return null;

            var injectionList = _injectionModels.ToList();
            var currentIndex = injectionList.IndexOf(currentInjectionModel);
            var nextInjectionIndex = currentIndex + 1;
            // The last injection in the sequence has no successor and yields null.
            if (nextInjectionIndex < injectionList.Count)
                return injectionList[nextInjectionIndex].InjectionTypeAndIndexModel;

            return null;
        }
    }
}
