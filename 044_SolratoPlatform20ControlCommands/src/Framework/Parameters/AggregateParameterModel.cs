/*
 * Combines several parameter models behind one IFullParameterModel and treats the first model as
 * primary. Structural edits (adding and removing steps, commands, cycles and custom variables) and
 * refreshes go to every model, while lookups merge the results. TryGetParameter queries all models
 * and caches one AggregateParameter per key, descriptors and keys are deduplicated across models,
 * and validation errors are concatenated. Change notifications from the inner models are buffered
 * and raised again as one event once as many notifications as there are models have arrived. Only
 * the Remove methods evict the parameter cache; Refresh forwards the call and bumps
 * ContextVersion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    public sealed class AggregateParameterModel : IFullParameterModel
    {
        /// <summary>
        /// Requires at least one model, because Models[0] throws on an empty sequence. The sequence
        /// is copied, so later changes to the caller's collection are not seen. Each inner model's
        /// ParametersChanged is wired to ParameterChange here.
        /// </summary>
        public AggregateParameterModel(IEnumerable<IFullParameterModel> models)
        {
            Models = models.ToList() ?? throw new ArgumentNullException(nameof(models));
            PrimaryModel = Models[0];

            foreach (var model in Models)
            {
                model.ParametersChanged += ParameterChange;
            }
        }

        /// <summary>
        /// Counts calls, not distinct senders. With three models, the first two calls only collect
        /// their keys; the third raises ParametersChanged once with the union of all keys (the
        /// HashSet drops duplicates) and this aggregate as sender, then resets. A model that fires
        /// twice counts twice.
        /// </summary>
        private void ParameterChange(IEnumerable<ParameterKey> key, IParameterModel model)
        {
            foreach (var k in key)
            {
                _parameterChangeCache.Add(k);
            }

            _counter++;
            if (_counter >= Models.Count)
            {
                _counter = 0;
                ParametersChanged?.Invoke(_parameterChangeCache.ToList(), this);
                _parameterChangeCache.Clear();
            }
        }

        public string ModelIdentifier => "Aggregate " + string.Join(", ", Models.Select(m => m.ModelIdentifier));

        /// <summary>
        /// Holds the keys collected from inner change notifications until the batch is complete,
        /// and is cleared after each forwarded event.
        /// </summary>
        private readonly HashSet<ParameterKey> _parameterChangeCache = new HashSet<ParameterKey>();

        /// <summary>
        /// Per-key cache of the AggregateParameter instances built by TryGetParameter.
        /// </summary>
        private ParameterCache CachedParameters { get; } = new ParameterCache();

        private List<IFullParameterModel> Models { get; }

        private IFullParameterModel PrimaryModel { get; }

        /// <summary>
        /// Number of inner notifications received in the current batch; it goes back to zero on
        /// reaching Models.Count.
        /// </summary>
        private int _counter;

        public event ParametersChangeHandler ParametersChanged;

        public void AddAssayStep(Guid assayStep)
        {
            foreach (var model in Models)
            {
                model.AddAssayStep(assayStep);
            }
        }

        public void AddCommand(Guid assayStep, Guid command)
        {
            foreach (var model in Models)
            {
                model.AddCommand(assayStep, command);
            }
        }

        public void AddCycle(Guid assayStep, int cycleId)
        {
            foreach (var model in Models)
            {
                model.AddCycle(assayStep, cycleId);
            }
        }

        /// <summary>
        /// Reads channel data from the primary model only; the other models are not consulted.
        /// </summary>
        public ChannelParameterData GetData(in ParameterKey key)
        {
            return PrimaryModel.GetData(key);
        }

        public void RemoveAssayStep(Guid assayStep)
        {
            foreach (var model in Models)
            {
                model.RemoveAssayStep(assayStep);
            }

            CachedParameters.RemoveAllMatching(parameter => parameter.AssayStep == assayStep);
        }

        public void RemoveCommand(Guid assayStep, Guid command)
        {
            foreach (var model in Models)
            {
                model.RemoveCommand(assayStep, command);
            }

            CachedParameters.RemoveAllMatching(parameter => parameter.AssayStep == assayStep && parameter.Command == command);
        }

        public void RemoveCycle(Guid assayStep, int cycleId)
        {
            foreach (var model in Models)
            {
                model.RemoveCycle(assayStep, cycleId);
            }

            CachedParameters.RemoveAllMatching(parameter => parameter.AssayStep == assayStep && parameter.Cycle == cycleId);
        }

        /// <summary>
        /// Does not clear CachedParameters. ContextVersion is incremented after all models have
        /// refreshed, so consumers can detect the refresh by comparing versions.
        /// </summary>
        public void Refresh()
        {
            foreach (var model in Models)
            {
                model.Refresh();
            }

            ContextVersion++;
        }
        public long ContextVersion { get; private set; }

        /// <summary>
        /// A cache hit returns at once; otherwise each model is asked. Returns false only when
        /// every model reports the key as missing. Otherwise the found parameters come first,
        /// because OrderBy on a bool sorts false before true and is stable: models A missing, B
        /// found, C found give the order B, C, A.
        /// </summary>
        public bool TryGetParameter<TType>(ParameterKey<TType> identifier, out IParameter<TType> parameter)
        {
            if (CachedParameters.TryGet(identifier, out parameter))
            {
                return true;
            }

            var parameters = Models.Select(m => GetParameterFromModel(identifier, m)).ToList();
            if (parameters.All(p => p is MissingParameter<TType>))
            {
                return false; // All parameters are missing
            }

            parameter = new AggregateParameter<TType>(parameters.OrderBy(p => p is MissingParameter<TType>));
            CachedParameters.Add(identifier, parameter);
            return true;
        }

        /// <summary>
        /// A found parameter gets its validation errors tagged with the model's identifier. An
        /// unsupported key becomes a MissingParameter carrying a "not supported" error under that
        /// identifier, so every model contributes exactly one entry.
        /// </summary>
        private static IParameter<TType> GetParameterFromModel<TType>(ParameterKey<TType> identifier, IFullParameterModel model)
        {
            if (model.TryGetParameter(identifier, out var parameter))
            {
                return parameter.WithNewValidation(parameter.WithErrorCategory(model.ModelIdentifier));
            }

            return new MissingParameter<TType>(new ValidationError(model.ModelIdentifier, "Parameter is not supported"), identifier);
        }

        /// <summary>
        /// Merges descriptors in model order. When several models describe the same Identifier, the
        /// first model's descriptor is kept and the later ones are dropped.
        /// </summary>
        public IEnumerable<ParameterDescriptor> GetParameterDescriptorsForStep(Guid assayStep)
        {
            var returnValues = new List<ParameterDescriptor>();
            var existingValues = new HashSet<VariableTableColumnKey>();

            var parameters = Models.SelectMany(model => model.GetParameterDescriptorsForStep(assayStep));
            foreach (var parameter in parameters)
            {
                if (!existingValues.Contains(parameter.Identifier))
                {
                    returnValues.Add(parameter);
                    existingValues.Add(parameter.Identifier);
                }
            }

            return returnValues;
        }

        /// <summary>
        /// With more than one model, each model is validated on its own thread-pool task, so filter
        /// must tolerate concurrent calls. The results are concatenated in model order once all
        /// tasks finish, and a failing model surfaces through WaitAll as an AggregateException. A
        /// single model is queried lazily, when the result is enumerated.
        /// </summary>
        public IEnumerable<ValidationError> GetValidationErrors(Func<ParameterKey, bool> filter)
        {
            if (Models.Count > 1)
            {
                var tasks = Models.Select(model => Task.Run(() => model.GetValidationErrors(filter))).ToArray();
                Task.WaitAll(tasks);
                return tasks.SelectMany(t => t.Result);
            }

            return Models.SelectMany(x => x.GetValidationErrors(filter));
        }

        public void RevalidateParameters(Func<ParameterKey, bool> filter)
        {
            foreach (var model in Models)
            {
                model.RevalidateParameters(filter);
            }
        }

        public IEnumerable<ParameterKey> GetParameterKeys(Func<ParameterKey, bool> filter)
        {
            // Returns the union of all models' keys with duplicates removed, materialized to a
            // list.
            return Models.SelectMany(m => m.GetParameterKeys(filter)).Distinct().ToList();
        }

        /// <summary>
        /// The first model assigns the id and the remaining models are told to use the same id, so
        /// all models agree on it. Returns -1 when there are no models.
        /// </summary>
        public int AddCustomVariable(
            Guid assayStep,
            Guid command,
            string variableName,
            VariableValueType type)
        {
            if (!Models.Any())
            {
                return -1;
            }

            var id = Models.First().AddCustomVariable(assayStep, command, variableName, type);
            AddCustomVariable(assayStep, command, id);
            return id;
        }

        /// <summary>
        /// Skips the first model, which is expected to hold the variable already, so calling this
        /// overload directly adds nothing to the first model.
        /// </summary>
        public void AddCustomVariable(
            Guid assayStep,
            Guid command,
            int id)
        {
            foreach (var model in Models.Skip(1))
            {
                model.AddCustomVariable(assayStep, command, id);
            }
        }

        public void RemoveCustomVariable(Guid assayStep, Guid command, int id, string name)
        {
            // Remove Custom variable
            foreach (var model in Models)
            {
                model.RemoveCustomVariable(assayStep, command, id, name);
            }

            // Remove cached parameters for custom variable
            var parameterId = new CustomVariableIdentifier(id, name).ParameterId;
            CachedParameters.RemoveAllMatching(key => key.Command == command && key.Identifier == parameterId);
            Refresh();
        }

        /// <summary>
        /// Explicit interface implementation that forwards to the public GetData, so both routes
        /// read from the primary model.
        /// </summary>
        ChannelParameterData IParameterDataContext.GetData(in ParameterKey key)
        {
            return GetData(key);
        }
    }
}
