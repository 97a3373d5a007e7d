/*
 * Wraps one raw curve in an edit layer. Axis, keys, XY values and metadata come unchanged from the
 * raw data model, while step name, purpose and concentration unit are read through the shared
 * EvaluationDataEditsModel. At construction the raw injections are ordered by start time and
 * wrapped as edited inject data. The factory groups them into injection models, and each
 * injection's InjectionEdits is indexed under the type/index/sub-index key its model reports.
 * ApplyEdits, CreateEmptyUserDefinedVariables and ResetVariableEdits act only on injections in
 * that index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.VariableEdit;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
	public class EditableCurveDataModel : ICurveDataModel
	{
		private readonly RawDataCurveDataModel _originalData;
		private readonly EvaluationDataEditsModel _dataEdits;
		private readonly List<IInjectionModel> _injectionModels;
		private readonly Dictionary<InjectionTypeAndIndexAndSubIndexModel, InjectionEdits> _injectionEdits;

		/// <summary>
		/// Builds the raw data model from the parts, taking flow channel and flow cell from spot,
		/// so spot must not be null. When no converter is given, it builds one from the same inject
		/// data.
		/// </summary>
		internal EditableCurveDataModel(ICollection<TimeCorrectionDataModel> timeCorrections, IKey curveKey, SensorgramType sensorgramType, Axis axis, IReadOnlyCollection<OriginalInjectDataDataModel> injectDatas, CycleDataModel cycle, SpotDataModel spot, float[] xValues, double[] yValues, ImmobilizationDataModel immobilizationData, EvaluationDataEditsModel dataEdits, InjectionIndexConverter converter = null)
			: this(new RawDataCurveDataModel(timeCorrections, curveKey, axis, injectDatas, cycle, xValues, yValues, immobilizationData, spot.FlowChannel, spot.FlowCell, sensorgramType), dataEdits, converter ?? new InjectionIndexConverter(injectDatas))
		{
		}

		/// <summary>
		/// Order matters here. The injection models must exist before the edits dictionary, because
		/// its keys come from the models. Step must exist before CurveOrigin and Cycle, which both
		/// take it.
		/// </summary>
		internal EditableCurveDataModel(RawDataCurveDataModel originalData, EvaluationDataEditsModel dataEdits, InjectionIndexConverter injectionIndexConverter)
		{
			_originalData = originalData;
		    _dataEdits = dataEdits;

		    // The same sorted list is passed to the factory and to the dictionary builder, so both
		    // see the injections in start-time order.
		    List<EditedInjectDataDataModel> editedInjectDataDataModels = originalData.Injections
		                                                                              .OrderBy(i=>i.StartTime)
		                                                                              .Select(id => new EditedInjectDataDataModel(id))
		                                                                              .ToList();
		    _injectionModels = InjectionModelFactory.CreateInjectionModels(editedInjectDataDataModels, injectionIndexConverter).ToList();
            _injectionEdits = CreateInjectionEditsDictionary(editedInjectDataDataModels, _injectionModels);

            CycleDataModel cycle = originalData.Cycle;
			Step = new EditableStepDataModel(cycle.RunId, cycle.Step, dataEdits);
            // The sensorgram type is converted into the entity-layer enum with MapByName.
            CurveOrigin = new CurveOrigin(cycle, Step, originalData.FlowChannel, originalData.FlowCell, DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EnumConverter.MapByName<SensorgramType>(originalData.SensorgramType));
		    Cycle = new CycleModel(Step, cycle.Run, cycle.CycleNumber, cycle.CycleKey, cycle.Temperature, cycle.IsLocked);
		}
		
		public EditableStepDataModel Step { get; set; }

		public CycleModel Cycle { get; private set; }

		public CurveOrigin CurveOrigin { get; internal set; }

		public Axis Axis => _originalData.Axis;

		internal ConcentrationUnitDataModelType OriginalConcentrationUnit => _originalData.Cycle.Run.OriginalConcentrationUnit;

		public IKey CurveKey => _originalData.CurveKey;

		public Guid ChipId => _originalData.ChipId;

		public ImmobilizationDataModel ImmobilizationDataModel => _originalData.ImmobilizationDataModel;

		public ICollection<ReportPointDataModel> ReportPoints { get { return _reportPoints; } }

		public string StepName => Step.Name;

		public List<IInjectionModel> InjectionModels => _injectionModels;

		public CycleDataModel.StepPurposeDataModelType StepPurpose => Step.Purpose;

		public XyValues XyValues => _originalData.XyValues;

		public RunMetadataModel RunMetadataModel => _originalData.RunMetadataModel;

        public PublishedVersionModel PublishedVersionModel => _originalData.PublishedVersionModel;

        public ConcentrationUnitDataModelType ConcentrationUnitDataModel => _dataEdits.ConcentrationUnit(CurveOrigin.RunId, _originalData.ConcentrationUnit);

		public ICollection<TimeCorrectionDataModel> TimeCorrections => _originalData.TimeCorrections;

		/// <summary>
		/// The dictionary indexer throws KeyNotFoundException for an unknown key, so check
		/// HaveInject first, as ApplyEdits does.
		/// </summary>
		internal InjectionEdits InjectionEdits(InjectionTypeAndIndexAndSubIndexModel injectionTypeAndIndexAndSubIndex)
		{
			return _injectionEdits[injectionTypeAndIndexAndSubIndex];
		}

		internal bool HaveInject(InjectionTypeAndIndexAndSubIndexModel injectionTypeAndIndexAndSubIndex)
		{
			return _injectionEdits.ContainsKey(injectionTypeAndIndexAndSubIndex);
		}

		/// <summary>
		/// Starts empty, and ReportPoints hands out this same list instance, so callers add to it
		/// directly.
		/// </summary>
		private readonly List<ReportPointDataModel> _reportPoints = new List<ReportPointDataModel>();

		private static Dictionary<InjectionTypeAndIndexAndSubIndexModel, InjectionEdits> CreateInjectionEditsDictionary(IEnumerable<EditedInjectDataDataModel> injectDatas, List<IInjectionModel> injectionModels)
		{
		    Dictionary<InjectionTypeAndIndexAndSubIndexModel, InjectionEdits> res = new Dictionary<InjectionTypeAndIndexAndSubIndexModel, InjectionEdits>();
		    foreach (EditedInjectDataDataModel data in injectDatas)
		    {
		        // First throws InvalidOperationException when no model returns a key for this
		        // data, so every injection must belong to some model. The key is computed twice,
		        // and if two injections yield equal keys, the later one overwrites the earlier.
		        IInjectionModel injectionModel = injectionModels.First(im => im.InjectionTypeAndIndexAndSubIndexOfSubInjection(data) != null);
		        res[injectionModel.InjectionTypeAndIndexAndSubIndexOfSubInjection(data)] = data.InjectionEdits;
		    }
		    return res;
        }

		internal void ApplyEdits(InjectionEditEntity editedInjectionEditEntity)
		{
			// The entity's key is converted to the model key type for lookup, and an edit for an
			// injection this curve lacks is ignored.
			var injectionTypeAndIndexAndSubIndex =
				new InjectionTypeAndIndexAndSubIndexModel(editedInjectionEditEntity.InjectionTypeAndIndexAndSubIndexAndSubIndexEntity);

			if (HaveInject(injectionTypeAndIndexAndSubIndex))
			{
				InjectionEdits(injectionTypeAndIndexAndSubIndex).Apply(editedInjectionEditEntity);
			}
		}

		/// <summary>
		/// Writes into the caller's entity list, not into _injectionEdits. Columns whose injection
		/// this curve lacks are skipped.
		/// </summary>
		public void CreateEmptyUserDefinedVariables(List<UserDefinedVariableColumnEntity> userDefinedVariableColumnEntities, List<InjectionEditEntity> injectionEditEntities)
		{
			foreach (var entity in userDefinedVariableColumnEntities)
			{
				if (HaveInject(new InjectionTypeAndIndexAndSubIndexModel(entity.InjectionTypeAndIndexAndSubIndexEntity)))
				{
					var injectionEditEntity = GetInjectionEditEntity(injectionEditEntities, entity);
					VariableEdit.InjectionEdits.CreateEmptyUserDefinedVariable(entity.VariableName, entity.IsNumeric, injectionEditEntity.InjectionDataEditEntities);
				}
			}
		}

		/// <summary>
		/// A match needs the curve key, compared as a StringKey against CurveKey, and all four
		/// injection fields. When nothing matches, a new entity for this curve is added to the
		/// caller's collection, so a later column for the same injection reuses it instead of
		/// adding a duplicate.
		/// </summary>
		private InjectionEditEntity GetInjectionEditEntity(ICollection<InjectionEditEntity> injectionEditEntities, UserDefinedVariableColumnEntity entity)
		{
			var result = injectionEditEntities
				.FirstOrDefault(e => new StringKey(e.CurveKey).Equals(CurveKey) && InjectionEntityEquals(e.InjectionTypeAndIndexAndSubIndexAndSubIndexEntity, entity.InjectionTypeAndIndexAndSubIndexEntity));

			if (result != null)
			{
				return result;
			}

			result = new InjectionEditEntity
			{
				CurveKey = CurveKey.AsString(),
				InjectionDataEditEntities = new List<InjectionDataEditEntity>(),
				InjectionTypeAndIndexAndSubIndexAndSubIndexEntity = entity.InjectionTypeAndIndexAndSubIndexEntity
			};

			injectionEditEntities.Add(result);

			return result;
		}

		/// <summary>
		/// All four fields must be equal. For example, the same type and index with sub-injection
		/// counts 2 and 3 do not match.
		/// </summary>
		private static bool InjectionEntityEquals(InjectionTypeAndIndexAndSubIndexEntity entity1, InjectionTypeAndIndexAndSubIndexEntity entity2)
		{
			return entity1.InjectionTypeAndIndexEntity.InjectionType.Equals(entity2.InjectionTypeAndIndexEntity.InjectionType)
				&& entity1.InjectionTypeAndIndexEntity.Index.Equals(entity2.InjectionTypeAndIndexEntity.Index)
				&& entity1.SubInjectionIndex.Equals(entity2.SubInjectionIndex)
				&& entity1.SubInjectionCount.Equals(entity2.SubInjectionCount);
		}

		/// <summary>
		/// Resets each indexed InjectionEdits in place, and the dictionary keeps the same
		/// instances.
		/// </summary>
		internal void ResetVariableEdits()
		{
			foreach (var injectionEdit in _injectionEdits)
			{
				injectionEdit.Value.Reset();
			}
		}
	}
}
