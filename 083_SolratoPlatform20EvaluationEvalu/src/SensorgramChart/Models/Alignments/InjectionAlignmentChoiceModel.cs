/*
 * Builds the list of injection events that a sensorgram chart can align curves to, and keeps the
 * alignment entity's selection pointing at one of them. Create stores the injection source and
 * then builds one start entry per available injection, plus end and dissociation-end entries when
 * any current curve records those times. The selection lives on the shared Entity as a detail
 * entity and is resolved back to a list model by value equality on type, event, index and
 * sub-index. UpdateChoices rebuilds the list, and UpdateSelectedDetail re-resolves the selection
 * or falls back to a default. GetXAlignment and GetYAlignment return the negated event time and
 * response, which shift the chosen event to zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Enums = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments
{
    public class InjectionAlignmentChoiceModel : AlignmentModel
    {
        /// <summary>
        /// Supplies the available injections, the current curves and the preferred injection. It is
        /// set only by Initialize(IPreferredAlignments), and the parameterless Initialize reads it,
        /// so it must be assigned first; Create does this.
        /// </summary>
        private IPreferredAlignments _availableInjects;

        /// <summary>
        /// Holds one model per choice, in the order CreateInjectionDetailEntities produces.
        /// Initialize and UpdateChoices replace it as a whole.
        /// </summary>
        private List<InjectionDetailModel> _alignmentDetailModels;

        /// <summary>
        /// When true, the default selection is the end of the preferred injection instead of its
        /// start.
        /// </summary>
        private bool _normalizeHighLevel = false;

        private const InjectionEvent StartEvent = InjectionEvent.Start;

        private const InjectionEvent EndEvent = InjectionEvent.End;

        public override System.Collections.ObjectModel.ReadOnlyCollection<AlignmentDetailModel> AlignmentDetailModels
        {
            get
            {
                // Each call returns a new read-only copy, so callers cannot change the internal
                // list, and a copy fetched earlier does not reflect a later UpdateChoices.
                return _alignmentDetailModels.Cast<AlignmentDetailModel>().ToList().AsReadOnly();
            }
        }

        public override AlignmentDetailModel SelectedAlignmentDetail
        {
            get
            {
                // Only the entity is stored, so the getter rebuilds a temporary model and returns
                // the equal instance from the current list. It returns null if the stored entity
                // is not an InjectionDetailEntity or no equal choice exists.
                var selected = Entity.SelectedAlignmentDetailEntity as InjectionDetailEntity;
                if (selected != null)
                {
                    var model = new InjectionDetailModel(selected, _availableInjects);
                    return _alignmentDetailModels.FirstOrDefault(candidate => IsSelected(candidate, model));
                }
                return null;
            }
            set 
            {
                Entity.SelectedAlignmentDetailEntity = value == null ? null : value.Entity;
            }
        }

        /// <summary>
        /// The constructor is private, so this is the way to build the model; it fixes the order of
        /// setting the injection source before building the choices.
        /// </summary>
        public static InjectionAlignmentChoiceModel Create(AlignmentEntity entity, IPreferredAlignments availableInjects, bool normalizeHighLevel)
        {
            var injectionAlignmentChoiceModel = new InjectionAlignmentChoiceModel(entity, normalizeHighLevel);
            injectionAlignmentChoiceModel.Initialize(availableInjects);
            return injectionAlignmentChoiceModel;
        }

        protected void Initialize(IPreferredAlignments availableInjects)
        {
            _availableInjects = availableInjects;
            Initialize();
        }

        public override void Initialize()
        {
            var injectionDetailEntities = this.CreateInjectionDetailEntities();
            
            // The list must be assigned before SelectFromEntity runs, because its default path,
            // SelectInject, searches AlignmentDetailModels and not the entities passed in.
            _alignmentDetailModels = injectionDetailEntities.Select(e => new InjectionDetailModel(e, _availableInjects)).ToList();
            // The entities passed here are the same instances the new models wrap, so a remapped
            // selection points at an entity that is in the list.
            SelectFromEntity(injectionDetailEntities);
        }


        private InjectionAlignmentChoiceModel(AlignmentEntity entity, bool normalizeHighLevel) : base(entity) 
        {
            _normalizeHighLevel = normalizeHighLevel;
        }

        private static bool IsSelected(InjectionDetailModel detail, InjectionDetailModel selected)
        {
            return detail.Equals(selected);
        }

        //instead of model use entity! It's easier to compare on entity level!
        private List< InjectionDetailEntity> CreateInjectionDetailEntities()
        {
            // Sorting with InjectionOrderComparer puts the choices in injection order, whatever
            // order the source returns.
            var injectionTypeAndIndexModels = _availableInjects.AvailableInjects()
                                              .OrderBy(i => i.InjectionTypeAndIndexModel, InjectionOrderComparer.Default);
            var injectionDetailEntities = new List<InjectionDetailEntity>();

            foreach (var injection in injectionTypeAndIndexModels)
            {
                var lastStopEvent = FindLastInjectEvent(injection);

                // A start choice is always added. For example, if one curve records a stop time
                // and another a dissociation end for this injection, the entries are Start, End
                // and DissociationEnd; if no curve records a stop, only Start is added.
                injectionDetailEntities.Add(CreateInjectionDetailEntity(injection.InjectionType, InjectionEvent.Start, injection.InjectionIndex, injection.SubInjectionIndex));

                if (lastStopEvent != InjectionEvent.Start)
                {
                    injectionDetailEntities.Add(CreateInjectionDetailEntity(injection.InjectionType, InjectionEvent.End, injection.InjectionIndex, injection.SubInjectionIndex));
                }
                if (lastStopEvent == InjectionEvent.DissociationEnd)
                {
                    injectionDetailEntities.Add(CreateInjectionDetailEntity(injection.InjectionType, InjectionEvent.DissociationEnd, injection.InjectionIndex, injection.SubInjectionIndex));
                }
            }

            return injectionDetailEntities;
        }

        private void SelectFromEntity(List<InjectionDetailEntity> entities)
        {
            // An empty list leaves the stored selection untouched.
            if (!entities.Any())
            {
                return;
            }

            //try to align already selected entities
            var selectedEntity = Entity.SelectedAlignmentDetailEntity as InjectionDetailEntity;

            if (selectedEntity != null)
            {
                // Re-points the stored selection at the matching entity in the new list by field
                // values. With no match this writes null, and control falls through to the default
                // choice.
                Entity.SelectedAlignmentDetailEntity = FindEntityIfExisting(entities, selectedEntity.InjectType, selectedEntity.InjectionEvent.MapByNameFast<InjectionEvent>(), selectedEntity.InjectionIndex, selectedEntity.SubInjectionIndex);

                if (Entity.SelectedAlignmentDetailEntity != null)
                {
                    return;
                }

            }

            //no entity was selected, and sensorgrams are available, select one by default
            if (_availableInjects.CurrentCurves().Any())
            {
                if (_normalizeHighLevel)
                {
                    // If no curve records a stop for the preferred injection, there is no End
                    // choice, FindEntityIfExisting returns null and nothing is selected.
                    SelectInject(_availableInjects.PreferredInject(), InjectionEvent.End);
                }
                else
                {
                    //the default case: align to the start of the preferred injection
                    SelectInject(_availableInjects.PreferredInject());
                }
            }
        }

        /// <summary>
        /// A null injection clears the selection. Otherwise the requested event is looked up among
        /// the current choices, and the result is null when that event is not offered.
        /// </summary>
        internal void SelectInject(InjectionTypeAndIndexAndSubIndexModel injection, InjectionEvent injectionEvent = InjectionEvent.Start)
        {
            if (injection == null)
            {
                Entity.SelectedAlignmentDetailEntity = null;
                return;
            }

            // The cast holds because every entry in the list is an InjectionDetailModel wrapping
            // an InjectionDetailEntity.
            Entity.SelectedAlignmentDetailEntity = FindEntityIfExisting(AlignmentDetailModels.Select(m => m.Entity).Cast<InjectionDetailEntity>(), EnumConverter.MapByNameFast<Enums.InjectionTypeDal>(injection.InjectionType), injectionEvent, injection.InjectionIndex, injection.SubInjectionIndex);
        }

        private static InjectionDetailEntity FindEntityIfExisting(IEnumerable<InjectionDetailEntity> entities, Enums.InjectionTypeDal injectionType, InjectionEvent injectionEvent, int injectionIndex, int subInjectionIndex)
        {
            // Returns the first entity whose four keys all match, comparing the entity's event
            // enum after mapping it by name to the local InjectionEvent. Returns null when none
            // matches.
            return entities.FirstOrDefault(
                    e =>
                        e.InjectType == injectionType && e.InjectionEvent.MapByNameFast<InjectionEvent>() == injectionEvent && e.InjectionIndex == injectionIndex && e.SubInjectionIndex == subInjectionIndex);
        }


        /// <summary>
        /// Curves lacking this sub-injection are skipped. The first curve with a dissociation end
        /// returns DissociationEnd at once; otherwise the result is End if any curve has a stop
        /// time, else Start.
        /// </summary>
        private InjectionEvent FindLastInjectEvent(InjectionTypeAndIndexAndSubIndexModel injectionTypeAndIndexAndSubIndex)
        {
            var lastEvent = InjectionEvent.Start;

            foreach (var curve in _availableInjects.CurrentCurves())
            {
                var inject = curve.Injections.GetSubInjection(injectionTypeAndIndexAndSubIndex);
                if (inject == null)
                {
                    continue;
                }
                if (inject.DissociationEndTime.HasValue)
                {
                    return InjectionEvent.DissociationEnd;
                }
                if (inject.StopTime.HasValue)
                {
                    lastEvent = InjectionEvent.End;
                }
            }

            return lastEvent;
        }

        private static InjectionDetailEntity CreateInjectionDetailEntity(DataModels.InjectionDataModelType injectType,
            InjectionEvent injectEvent, int index, int subInjectionIndex)
        {
            // Both enums are converted by member name into their DAL counterparts.
            return new InjectionDetailEntity(EnumConverter.MapByName<Enums.InjectionTypeDal>(injectType),
                injectEvent.MapByName<Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.InjectionEvent>(), index, subInjectionIndex);
        }

        public override void UpdateChoices()
        {
            // An existing model is reused when its entity Equals the new one, so model instances
            // held elsewhere stay in the list. The selection is not touched here;
            // UpdateSelectedDetail re-resolves it.
            var models = CreateInjectionDetailEntities().Select(FindOrCreateModel).ToList();
            _alignmentDetailModels = models;
        }

        public override void UpdateSelectedDetail()
        {
            var selectedDetail = SelectedAlignmentDetail;
            if (selectedDetail == null)
            {
                // When the stored selection resolves to nothing, this tries to remap it against
                // the current list or pick a default.
                SelectFromEntity(_alignmentDetailModels.Select(a => a.InjectionEntity).ToList());
                selectedDetail = SelectedAlignmentDetail;
            }

            if (selectedDetail != null)
            {
                // The getter already returns an instance from the list, so this normally finds
                // that same model. Setting it makes the stored entity the one that instance wraps.
                var match = _alignmentDetailModels.FirstOrDefault(d => d.Equals(selectedDetail));
                if (match != null)
                {
                    SelectedAlignmentDetail = match;
                    return;
                }

                //selected detail no longer available - then select a default from this list  
                if (_availableInjects.CurrentCurves().Any())
                {
                    // Clearing the selection first makes SelectFromEntity skip the remap and go
                    // straight to choosing a default.
                    Entity.SelectedAlignmentDetailEntity = null;
                    var injectionDetailEntities = _alignmentDetailModels.Select(a => a.InjectionEntity);
                    SelectFromEntity(injectionDetailEntities.ToList());
                }
            }
        }

        /// <summary>
        /// Null details, or details equal to no current choice, leave the selection unchanged.
        /// </summary>
        public override void TrySetDetails(AlignmentDetailModel details)
        {
            if (details == null)
            {
                return;
            }

            var match = _alignmentDetailModels.FirstOrDefault(d => d.Equals(details));
            if (match != null)
            {
                SelectedAlignmentDetail = match;
            }
        }

        private InjectionDetailModel FindOrCreateModel(InjectionDetailEntity entity)
        {
            var existingModel = _alignmentDetailModels.FirstOrDefault(e => e.Entity.Equals(entity));
            return existingModel ?? new InjectionDetailModel(entity, _availableInjects);
        }

        public override float GetXAlignment(ICurveModel curveModel)
        {
            var model = SelectedAlignmentDetail as InjectionDetailModel;
            if (model == null)
            {
                // Without a selection there is no shift.
                return 0; 
            }
            // The event time is negated so that adding it moves the event to x = 0. For example,
            // an event at 120 gives -120. A missing stop or dissociation time yields 0.
            return (float)-model.GetInjectionEventTime(curveModel);
        }

        public override float GetYAlignment(ICurveModel curveModel)
        {
            if (curveModel == null)
            {
                // Unlike GetXAlignment, a null curve is rejected here with an exception.
                throw new ArgumentNullException("curveModel");
            }
            
            var model = SelectedAlignmentDetail as InjectionDetailModel;
            if (model == null)
            {
                return 0; 
            }
            // Negating the response moves the event to y = 0; a response of 35.5 gives -35.5.
            return (float)-model.GetInjectionEventResponse(curveModel);
        }

        
    }

    /// <summary>
    /// Wraps one injection detail entity. Its identity for Equals and GetHashCode is the injection
    /// type, event, index and sub-index read from that entity.
    /// </summary>
    class InjectionDetailModel : AlignmentDetailModel
    {
        /// <summary>
        /// Used only by HasMultipleSubInjections to read the current curves.
        /// </summary>
        private readonly IPreferredAlignments _filterModel;

        public InjectionDetailModel(InjectionDetailEntity entity, IPreferredAlignments filterModel) : base(entity)
        {
            InjectionEntity = entity;
            _filterModel = filterModel;
        }

        public InjectionDetailEntity InjectionEntity { get; private set; }

        public DataModels.InjectionDataModelType InjectType
        {
            get { return EnumConverter.MapByNameFast<DataModels.InjectionDataModelType>(InjectionEntity.InjectType); }
            // The setter writes through to the wrapped entity, so it changes this model's equality
            // and hash code.
            set { InjectionEntity.InjectType = EnumConverter.MapByNameFast<Enums.InjectionTypeDal>(value); }
        }
        internal InjectionEvent InjectionEvent { get { return InjectionEntity.InjectionEvent.MapByNameFast<InjectionEvent>(); } }
        public int InjectionIndex { get { return InjectionEntity.InjectionIndex; } }
        public int SubInjectionIndex { get { return InjectionEntity.SubInjectionIndex; } }

        public bool HasMultipleSubInjections
        {
            get
            {
                // True if any current curve has an injection of the same type, at any index, that
                // has multiple sub-injections. The injection index is not compared.
                return _filterModel.CurrentCurves().Any(c => c.Injections.InjectionTypeAndIndexAndSubIndexModels
                                                                .Where(i => i.InjectionType == InjectType)
                                                                .Any(injectionTypeAndIndexAndSubIndexModel => injectionTypeAndIndexAndSubIndexModel.HasMultipleSubInjections));
            }
        }

        public override bool CanXAlignmentBeAppliedToAll(IEnumerable<ICurveModel> curves)
        {
            // All returns true for an empty sequence.
            return curves.All(CanXAlignmentBeAppliedTo);
        }

        public override bool CanYAlignmentBeAppliedToAll(IEnumerable<ICurveModel> curves)
        {
            return curves.All(CanYAlignmentBeAppliedTo);
        }

        public override bool CanXAlignmentBeAppliedTo(ICurveModel curve)
        {
            if (curve == null)
            {
                throw new ArgumentNullException("curve");
            }

            // Presence is checked by type and index only; the sub-index matters only in the End
            // and DissociationEnd cases below.
            if (!curve.Injections.HasInjectionModel(CreateInjectionTypeAndIndexModel()))
            {
                return false;
            }

            switch (InjectionEvent)
            {
                case InjectionEvent.End:
                    var stopSubInjection = curve.Injections.GetSubInjection(CreateInjectionTypeAndIndexAndSubIndexModel());
                    return stopSubInjection != null && stopSubInjection.StopTime.HasValue;
                case InjectionEvent.DissociationEnd:
                    var dissociationSubInjection = curve.Injections.GetSubInjection(CreateInjectionTypeAndIndexAndSubIndexModel());
                    return dissociationSubInjection != null && dissociationSubInjection.DissociationEndTime.HasValue;
                default: //InjectionEvent.Start:
                    // A start is usable whenever the injection exists on the curve.
                    return true;

            }
        }

        public override bool CanYAlignmentBeAppliedTo(ICurveModel curve)
        {
            // The response must also be a number. A missing stop or dissociation response comes
            // back as 0, which is not NaN, so it passes this check.
            return CanXAlignmentBeAppliedTo(curve) && !Single.IsNaN(GetInjectionEventResponse(curve));
        }

        private InjectionTypeAndIndexModel CreateInjectionTypeAndIndexModel() 
        {
            return new InjectionTypeAndIndexModel(InjectType, InjectionIndex);
        }

        private InjectionTypeAndIndexAndSubIndexModel CreateInjectionTypeAndIndexAndSubIndexModel()
        {
            // Includes the sub-index so that single sub-injections can be looked up on a curve.
            return InjectionTypeAndIndexAndSubIndexModel.CreateAsMatchKey(InjectType, InjectionIndex, SubInjectionIndex);
        }

        internal float GetInjectionEventTime(ICurveModel curveModel)
        {
            var injectionTypeAndIndexAndSubIndex = CreateInjectionTypeAndIndexAndSubIndexModel();
            switch (InjectionEvent)
            {
                case InjectionEvent.Start:
                    return (float)curveModel.Injections.InjectionStartTime(injectionTypeAndIndexAndSubIndex);
                case InjectionEvent.End:
                    var stopTime = curveModel.Injections.InjectionStopTime(injectionTypeAndIndexAndSubIndex);
                    if (stopTime != null)
                    {
                        return (float)stopTime.Value;
                    }
                    break;
                case InjectionEvent.DissociationEnd:
                    var dissociationEndTime = curveModel.Injections.InjectionDissociationEndTime(injectionTypeAndIndexAndSubIndex);
                    if (dissociationEndTime != null)
                    {
                        return (float)dissociationEndTime.Value;
                    }
                    break;
            }
            // Missing stop and dissociation-end times also return 0, indistinguishable from a real
            // zero; CanXAlignmentBeAppliedTo is what tells them apart.
            return 0;
        }

        internal float GetInjectionEventResponse(ICurveModel curveModel)
        {
            var injectionTypeAndIndexAndSubIndex = CreateInjectionTypeAndIndexAndSubIndexModel();
            switch (InjectionEvent)
            {
                case InjectionEvent.Start:
                    return (float)curveModel.Injections.InjectionStartResponse(injectionTypeAndIndexAndSubIndex);
                case InjectionEvent.End:
                    var stopResponse = curveModel.Injections.InjectionStopResponse(injectionTypeAndIndexAndSubIndex);
                    if (stopResponse != null)
                    {
                        return (float)stopResponse.Value;
                    }
                    break;
                case InjectionEvent.DissociationEnd:
                    var dissociationEndResponse = curveModel.Injections.InjectionDissociationEndResponse(injectionTypeAndIndexAndSubIndex);
                    if (dissociationEndResponse != null)
                    {
                        return (float)dissociationEndResponse.Value;
                    }
                    break;
            }
            // As with the time, a missing response returns 0.
            return 0;
        }

        protected bool Equals(InjectionDetailModel other)
        {
            // Compares the four key values read from the entities, not the entity references, so
            // separately built models for the same event are equal.
            return other != null && Equals(InjectType, other.InjectType) && Equals(InjectionEvent, other.InjectionEvent) && Equals(InjectionIndex, other.InjectionIndex) && Equals(SubInjectionIndex, other.SubInjectionIndex);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact runtime type must match, so a derived type never equals this type.
            if (obj.GetType() != GetType()) return false;
            return Equals((InjectionDetailModel)obj);
        }

        public override int GetHashCode()
        {
            // Overflow wraps instead of throwing. The fields combined are the same four that
            // Equals compares, so equal models get equal hash codes.
            unchecked
            {
                var hashCode = (int)InjectType;
                hashCode = (hashCode * 397) ^ (int)InjectionEvent;
                hashCode = (hashCode * 397) ^ InjectionIndex;
                hashCode = (hashCode * 397) ^ SubInjectionIndex;
                return hashCode;
            }
        }
    }
}
