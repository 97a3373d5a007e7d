/*
 * Wraps the stored entity of one series of kinetics/affinity sample curves and turns it into a
 * working model: the curve sets, the run, channel and instrument details shared by the curves, the
 * selection of fit models, and whether fits already exist. Create reads the entity and builds the
 * blank subtraction settings, affinity range, sample curves, constant Rmax handler and machine
 * learning model before calling the constructor. The constructor then builds the fit models from
 * the entity's fit collection. The current kinetics and affinity models are looked up again on
 * every access from the identifiers selected in the entity. A fit counts as existing when that
 * model's Results.IsValid is set, so the methods that change settings clear it to discard fits.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.BlankSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.RemoveRanges.Models;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.BlankSubtraction;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Models;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveRelationships;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
	/// <summary>
	/// A series is one curve group. Equality and hashing use only the entity's GroupKey, so two
	/// instances with the same key count as the same series in sets and dictionaries.
	/// </summary>
	public class SeriesModel : ICurveGroupModel, ISeriesModelFilterProperties
	{
		private ISeriesRunMetadataProvider _runMetadataProvider;
		private CurveFilterModel _filterModel;
		private IDespiker _despiker;
		/// <summary>
		/// Holds the same fits as Entity.FitCollection. AddModel and ClearModels change both
		/// together, and the current fit model lookups search this list.
		/// </summary>
		private List<FitModel> _modelCollection;
		private KineticsAffinityBlankSubtractionModel _blankSubtractionModel;
		private RemoveRangesCurveSetModel _removeRangesCurveSetModel;
		private IReferenceCurveProvider _referenceCurveProvider;
		/// <summary>
		/// Read through Entity, never directly, so that EntityOverrideForTest can replace it.
		/// </summary>
		private SeriesEntity _entity;
		private AffinityRangeAllSeriesSettingsModel _affinityRangeAllSeriesSettings;
		private IQualityControlSettings _qualityControlSettings;
		private ConstantRmaxModelHandler _constantRmaxHandler;

		/// <summary>
		/// When the entity has no blank subtraction settings, defaults are created and written into
		/// the entity. The same settings and affinity range instances go to both the sample curve
		/// collection and the new series.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "It is OK to use default parameters.")]
		public static SeriesModel Create(
			ISeriesRunMetadataProvider runMetadataProvider,
			CurveFilterModel filterModel,
			RemoveRangesCurveSetModel removeRangesCurveSetModel,
			KineticsAffinityBlankSubtractionModel blankSubtractionModel,
			AffinityRangeAllSeriesSettingsModel affinityRangeAllSeriesSettings,
			IQualityControlSettings qualityControlSettings,
			IDespiker despiker,
			ICurveTooltipInjectionDataProvider curveTooltipInjectionDataProvider,
			VariableAndResponseInjectionProvider variableAndResponseInjectionProvider,
			SeriesEntity entity,
			IReferenceCurveProvider referenceCurveProvider,
			IKdFittedRmaxDividedByKdConstantRmaxCalculator kdFittedRmaxDividedByKdConstantRmaxCalculator,
			IVisibleClassificationsModifier visibleClassificationsModifier)
		{
			KineticsAffinityBlankSubtractionSettings blankSubtractionSettings;
			if (entity.BlankSubtractionSettings != null)
			{
				blankSubtractionSettings = KineticsAffinityBlankSubtractionSettings.Create(entity.BlankSubtractionSettings);
			}
			else
			{
				blankSubtractionSettings = blankSubtractionModel.CreateDefaultSettings();
				// Points the entity at the default settings' own entity, so the series and its
				// entity share one settings object from here on.
				entity.BlankSubtractionSettings = blankSubtractionSettings.Entity;
			}
			var affinityRange = new AffinityRangeModel(entity.AffinityRange);
			var sampleCurve = new SampleCurveCollection(filterModel, blankSubtractionModel, blankSubtractionSettings, affinityRange, removeRangesCurveSetModel, variableAndResponseInjectionProvider, entity.SampleCurves, despiker);
			var constantRmaxHandler = new ConstantRmaxModelHandler(entity.ConstantRmaxCollection);
			var machineLearning = new SeriesMachineLearningModel(kdFittedRmaxDividedByKdConstantRmaxCalculator, visibleClassificationsModifier, entity.MachineLearning);
			return new SeriesModel(runMetadataProvider, filterModel, removeRangesCurveSetModel, blankSubtractionModel, blankSubtractionSettings, affinityRange, affinityRangeAllSeriesSettings, qualityControlSettings, despiker, referenceCurveProvider, sampleCurve, constantRmaxHandler, curveTooltipInjectionDataProvider, machineLearning, entity);
		}

		public SeriesModel(
			ISeriesRunMetadataProvider runMetadataProvider,
			CurveFilterModel filterModel,
			RemoveRangesCurveSetModel removeRangesCurveSetModel,
			KineticsAffinityBlankSubtractionModel blankSubtractionModel,
			KineticsAffinityBlankSubtractionSettings blankSubtractionSettings,
			AffinityRangeModel affinityRange,
			AffinityRangeAllSeriesSettingsModel affinityRangeAllSeriesSettings,
			IQualityControlSettings qualityControlSettings,
			IDespiker despiker,
			IReferenceCurveProvider referenceCurveProvider,
			SampleCurveCollection sampleCurves,
			ConstantRmaxModelHandler constantRmaxHandler,
			ICurveTooltipInjectionDataProvider curveTooltipInjectionDataProvider,
			SeriesMachineLearningModel machineLearning,
			SeriesEntity entity)
		{
			_entity = entity;
			_runMetadataProvider = runMetadataProvider;
			_filterModel = filterModel;
			_removeRangesCurveSetModel = removeRangesCurveSetModel;
			_blankSubtractionModel = blankSubtractionModel;
			BlankSubtractionSettings = blankSubtractionSettings;
			_affinityRangeAllSeriesSettings = affinityRangeAllSeriesSettings;
			_qualityControlSettings = qualityControlSettings;
			_despiker = despiker;
			_referenceCurveProvider = referenceCurveProvider;
			AffinityRange = affinityRange;

			SampleCurves = sampleCurves;
			CurveTooltipInjectionDataProvider = curveTooltipInjectionDataProvider;
			MachineLearning = machineLearning;
			// Computed once, here and in ShallowClone. Curves added later by AddCurves do not
			// change it. Example: curves on flow channels 1, 1 and 2 give 2.
			FlowChannelCount = SampleCurves.Select(c => c.CurveOrigin.FlowChannel).Distinct().Count();
			_constantRmaxHandler = constantRmaxHandler;

			// Runs last because FitModelCreator receives this series, and by now every other field
			// is assigned.
			_modelCollection = Entity.FitCollection.Select(m => FitModelCreator.CreateFitModel(this, m)).ToList();
		}

		/// <summary>
		/// Used by ShallowClone's object initializer and by subclasses. All fields stay null until
		/// they are assigned.
		/// </summary>
		protected SeriesModel()
		{
		}

		/// <summary>
		/// When set, Entity returns this value instead of the entity passed to the constructor.
		/// </summary>
		protected SeriesEntity EntityOverrideForTest { get; set; }

		internal SeriesEntity Entity
		{
			get { return EntityOverrideForTest ?? _entity; }
		}

		/// <summary>
		/// Gives a number only when every sample curve has the same run number. With no curves, or
		/// runs 3 and 4 mixed, it is null.
		/// </summary>
		public int? RunNumber
		{
			get
			{
				var uniqueRunNumbers = SampleCurves.Select(c => c.CurveOrigin.RunNumber).Distinct().ToList();
				if (uniqueRunNumbers.Count == 1)
				{
					return uniqueRunNumbers.Single();
				}

				return null;
			}
		}

		/// <summary>
		/// Each curve's name comes from the metadata provider by RunId. The result is an empty
		/// string when the curves have no name or more than one distinct name.
		/// </summary>
		public string RunName
		{
			get
			{
				var uniqueRunNames = SampleCurves.Select(GetRunName).Distinct().ToList();
				if (uniqueRunNames.Count == 1)
				{
					return uniqueRunNames[0];
				}

				return "";
			}
		}

		private string GetRunName(KinCurveModel curve)
		{
			return _runMetadataProvider.GetRunName(curve.CurveOrigin.RunId);
		}

		public InstrumentType InstrumentType
		{
			get
			{
				// The instrument type is looked up only for a single run; with none or several
				// runs it is NotSupported.
				var uniqueRunIds = SampleCurves.Select(c => c.CurveOrigin.RunId).Distinct().ToList();
				if (uniqueRunIds.Count != 1)
				{
					return InstrumentType.NotSupported;
				}

				Guid runId = uniqueRunIds[0];
				// A single run can still give NotSupported if the provider returns it.
				return _runMetadataProvider.GetInstrumentType(runId);
			}
		}

		public string GroupKey
		{
			get { return Entity.GroupKey; }
		}

		/// <summary>
		/// Marker names from all sample curves, each listed once and sorted with the default string
		/// comparer.
		/// </summary>
		public IEnumerable<string> AssignedCurveMarkerNames
		{
			get
			{
				return SampleCurves.SelectMany(c => c.Markers.AssignedCurveMarkerNames()).Distinct().OrderBy(n => n);
			}
		}

		public IEnumerable<ICurveModel> Curves
		{
			get
			{
				return SampleCurves;
			}
		}

		/// <summary>
		/// Sample curves followed by the blank curves in use, with each curve appearing once even
		/// when it is in both sets.
		/// </summary>
		public IEnumerable<ICurveModel> AllCurves
		{
			get
			{
				return SampleCurves.Union(BlankList).Distinct();
			}
		}

		/// <summary>
		/// Returns null when there is no provider or no reference curve. Otherwise it builds a new
		/// KinCurveModel on each call. The new model has default remove ranges and a fresh entity
		/// keyed by the reference key, shares the series affinity range and the sample curve's
		/// injection provider, and uses NoDespiker so the reference data is not despiked.
		/// </summary>
		public ICurveModel ReferenceCurve(KinCurveModel curve)
		{
			var referenceResults = _referenceCurveProvider?.GetReferenceCurve(curve);

			if (referenceResults == null)
			{
				return null;
			}

			var referenceRemoveRanges = new RemoveRangesCurveModel(RemoveRangesCurveModel.CreateDefaultEntity(referenceResults.CurveKey));
			var referenceKineticsAffinity = new KinCurveModel(
				referenceResults,
				AffinityRange,
				referenceRemoveRanges,
				curve.VariableAndResponseInjectionProvider,
				new KinCurveEntity {CurveKey = referenceResults.CurveKey.AsString()},
				new NoDespiker());
			return referenceKineticsAffinity;
		}

		public List<ICurveModel> ReferenceCurves
		{
			get
			{
				// Use this when you need to map a curve one to one with its reference
				// curve, when the list of reference curves is missing a card orientation, etc.
				return Curves.Select(c => _referenceCurveProvider?.GetReferenceCurve(c)).ToList();
			}
		}

		/// <summary>
		/// The first sample curve, or null when the series has none.
		/// </summary>
		public ICurveModel CurveToCompare
		{
			get { return SampleCurves.FirstOrDefault(); }
		}

		public SampleCurveCollection SampleCurves { get; private set; }

		public ICurveTooltipInjectionDataProvider CurveTooltipInjectionDataProvider { get; private set; }

		public IEnumerable<KinCurveModel> BlankList
		{
			get { return SampleCurves.UsedBlankCurves; }
		}

		public IEnumerable<KinCurveModel> IncludedBlankList
		{
			get { return SampleCurves.IncludedUsedBlankCurves; }
		}

		public IEnumerable<SubtractionKinCurveSet> BlankCurveSets
		{
			get { return SampleCurves.BlankCurveSets; }
		}

		public IEnumerable<KinCurveModel> AllIncludedSampleCurves
		{
			get { return SampleCurves.Where(c => c.Markers.Included); }
		}

		public IEnumerable<KinCurveModel> AllGloballyIncludedSampleCurves
		{
			get { return SampleCurves.Where(c => !c.Markers.IsCurveGloballyExcluded()); }
		}

		public IEnumerable<KinCurveModel> AllGloballyIncludedButLocallyExcludedSampleCurves
		{
			get { return AllGloballyIncludedSampleCurves.Where(c => !c.Markers.Included); }
		}

		public KinCurveModel AnyIncludedCurve
		{
			get { return SampleCurves.AnyIncludedCurve; }
		}

		public float? MolecularWeight
		{
			get { return SampleCurves.MolecularWeight; }
		}

		/// <summary>
		/// The highest analysis sub-injection count among included curves, read from each curve's
		/// response injection. Example: counts 3 and 5 give 5; with no included curves the result
		/// is 0.
		/// </summary>
		public virtual int MaxNoInjections
		{
			get
			{
				return SampleCurves
					.Where(c => c.Markers.Included)
					.Select(c => c.VariableAndResponseInjectionProvider.ResponseInjection(c.Injections)
						.SubInjectionCount(SubInjectionFilter.ForAnalysis)
					).DefaultIfEmpty(0)
					.Max();
			}
		}

		/// <summary>
		/// True as soon as one sample curve has no control type; false for a series with no curves.
		/// </summary>
		public bool IsNotAControl
		{
			get { return SampleCurves.Any(c => c.ControlType.Equals(ControlDataModelType.None)); }
		}

		/// <summary>
		/// All is true for an empty series.
		/// </summary>
		public bool IsRefSubOrCorr
		{
			get
			{
				return SampleCurves.All(c =>
					c.CurveOrigin.SensorgramType == SensorgramType.RefSub ||
					c.CurveOrigin.SensorgramType == SensorgramType.Corr);
			}
		}

		public int TotalNoIncludedCurves
		{
			get { return SampleCurves.IncludedCurvesCount; }
		}

		public int TotalNoIncludedAndExcludedCurves
		{
			get { return SampleCurves.CurvesCount; }
		}

		public int FlowChannelCount { get; private set; }

		/// <summary>
		/// Stored in the entity as the DAL enum, and converted with MapByName in each direction.
		/// </summary>
		public KineticsAffinityPurpose KineticsAffinityPurpose
		{
			get { return Entity.KineticsAffinityPurpose.MapByName<KineticsAffinityPurpose>(); }
			set { Entity.KineticsAffinityPurpose = value.MapByName<KineticsAffinityPurposeDal>(); }
		}

		public AcceptanceState AcceptanceState
		{
			get { return Entity.AcceptanceState.MapByName<AcceptanceState>(); }
			set { Entity.AcceptanceState = value.MapByName<AcceptanceStateDal>(); }
		}

		public IEnumerable<ClassificationType> Classifications
		{
			get { return MachineLearning.Classifications.AllAssignedTypes; }
		}

		public bool IsAcceptedOrRejected
		{
			get
			{
				var acceptanceState = AcceptanceState;
				return acceptanceState == AcceptanceState.Accepted || acceptanceState == AcceptanceState.Rejected;
			}
		}

		public SeriesMachineLearningModel MachineLearning { get; protected set; }

		public bool IsAnyFitRequired
		{
			get { return IsKineticsFitRequired || IsAffinityFitRequired; }
		}

		/// <summary>
		/// Needs a purpose that includes kinetics, a current kinetics model that allows fitting,
		/// and no valid result yet. Example: purpose KineticsAffinity with an allowed model whose
		/// result is invalid gives true; once the result is valid it gives false.
		/// </summary>
		public bool IsKineticsFitRequired
		{
			get
			{
				return (KineticsAffinityPurpose == KineticsAffinityPurpose.Kinetics ||
				        KineticsAffinityPurpose == KineticsAffinityPurpose.KineticsAffinity) &&
				       IsKineticsFitAllowed && !FitExistsKinetics;
			}
		}

		public bool IsAffinityFitRequired
		{
			get
			{
				return (KineticsAffinityPurpose == KineticsAffinityPurpose.Affinity ||
				        KineticsAffinityPurpose == KineticsAffinityPurpose.KineticsAffinity) &&
				       IsAffinityFitAllowed && !FitExistsAffinity;
			}
		}

		/// <summary>
		/// With no current model, fitting is not allowed.
		/// </summary>
		private static bool GetIsFitAllowed(FitModel fitModel)
		{
			return fitModel != null && fitModel.IsAllowFit;
		}

		internal bool IsKineticsFitAllowed
		{
			get { return GetIsFitAllowed(CurrentFitModelKinetics); }
		}

		internal bool IsAffinityFitAllowed
		{
			get { return GetIsFitAllowed(CurrentFitModelAffinity); }
		}

		/// <summary>
		/// Stored in the current model's Results.IsValid, so changing the selected identifier
		/// changes what this reports. With no current model it reads false.
		/// </summary>
		public bool FitExistsKinetics
		{
			get { return GetFitExists(CurrentFitModelKinetics); }
			set { SetFitExists(CurrentFitModelKinetics, value); }
		}

		public bool FitExistsAffinity
		{
			get { return GetFitExists(CurrentFitModelAffinity); }
			set { SetFitExists(CurrentFitModelAffinity, value); }
		}

		private static bool GetFitExists(FitModel fitModel)
		{
			return fitModel != null && fitModel.Results.IsValid;
		}

		/// <summary>
		/// Marking success needs a current model and throws without one. Marking failure with no
		/// model does nothing.
		/// </summary>
		private static void SetFitExists(FitModel fitModel, bool value)
		{
			if (value)
			{
				if (fitModel == null)
				{
					throw new InvalidOperationException("Fit cannot be set to successful since current fit model " +
					                                    " is null.");
				}

				fitModel.Results.IsValid = true;
			}
			else
			{
				if (fitModel != null)
				{
					fitModel.Results.IsValid = false;
				}
			}
		}

		/// <summary>
		/// Two groups match when their group keys are equal.
		/// </summary>
		public bool MappedTo(ICurveGroupModel curveGroupModel)
		{
			return Entity.GroupKey.Equals(curveGroupModel.GroupKey);
		}

		/// <summary>
		/// Neither fit is deleted. Each current model's result is only marked invalid.
		/// </summary>
		public void DiscardCurrentFits()
		{
			DiscardKineticsFits();
			DiscardAffinityFits();
		}

		public void DiscardAffinityFits()
		{
			FitExistsAffinity = false;
		}

		public void DiscardKineticsFits()
		{
			FitExistsKinetics = false;
		}

		/// <summary>
		/// Stops at the first given curve whose key matches a sample curve or a blank curve in use.
		/// An empty input gives false, and a null input throws.
		/// </summary>
		public bool HasAnyOfCurves(IEnumerable<ICurveModel> curves)
		{
			if (curves == null)
			{
				throw new ArgumentNullException(nameof(curves));
			}

			var found = false;
			foreach (var excludeUpdatedCurve in curves)
			{
				if (SampleCurves.Any(kinCurveModel => kinCurveModel.CurveKey.Equals(excludeUpdatedCurve.CurveKey)))
				{
					found = true;
					break;
				}

				if (BlankList.Any(kinCurveModel => kinCurveModel.CurveKey.Equals(excludeUpdatedCurve.CurveKey)))
				{
					found = true;
					break;
				}
			}

			return found;
		}

		public bool HasCurve(IKey curveKey)
		{
			return SampleCurves.Any(kinCurveModel => kinCurveModel.CurveKey.Equals(curveKey)) ||
			       BlankList.Any(kinCurveModel => kinCurveModel.CurveKey.Equals(curveKey));
		}

		/// <summary>
		/// Written straight into the entity. The current kinetics model follows on its next lookup.
		/// </summary>
		public string SelectedKineticsFittingModelIdentifier
		{
			get { return Entity.SelectedKineticsFittingModelIdentifier; }
			set { Entity.SelectedKineticsFittingModelIdentifier = value; }
		}

		/// <summary>
		/// Single throws when no kinetics model, or more than one, has the selected identifier.
		/// </summary>
		public string SelectedKineticsFitModelName
		{
			get
			{
				var identifier = SelectedKineticsFittingModelIdentifier;
				return KineticsFitModels().Single(m => String.Equals(m.Settings.Identifier, identifier, StringComparison.Ordinal)).Settings.Name;
			}
		}

		/// <summary>
		/// Looked up on every read with an ordinal identifier match. It is null when nothing
		/// matches, for example after ClearModels sets the identifier to empty.
		/// </summary>
		public FitModelKinetics CurrentFitModelKinetics
		{
			get
			{
				return (FitModelKinetics)_modelCollection.FirstOrDefault(
					m => m is FitModelKinetics && m.Settings.Identifier.Equals(SelectedKineticsFittingModelIdentifier, StringComparison.Ordinal));
			}
		}

		/// <summary>
		/// Quality control results count only when the kinetics fit exists and the results
		/// themselves are valid; otherwise this is null.
		/// </summary>
		public QualityControlResults CurrentQualityControlResults
		{
			get { return FitExistsKinetics && CurrentFitModelKinetics.Results.IsValid && CurrentFitModelKinetics.Results.QualityControlResults.IsValid ? CurrentFitModelKinetics.Results.QualityControlResults : null; }
		}

		/// <summary>
		/// None when the quality control symbol is hidden in the settings, or when there are no
		/// current results.
		/// </summary>
		public QualityControlResultStatus CurrentQualityControlSummaryColor
		{
			get
			{
				if (!_qualityControlSettings.IsQualityControlSymbolShown)
				{
					return QualityControlResultStatus.None;
				}
				return CurrentQualityControlResults?.SummaryColor ?? QualityControlResultStatus.None;
			}
		}

		public string SelectedAffinityFittingModelIdentifier
		{
			get { return Entity.SelectedAffinityFittingModelIdentifier; }
			set { Entity.SelectedAffinityFittingModelIdentifier = value; }
		}

		public string SelectedAffinityFitModelName
		{
			get
			{
				var identifier = SelectedAffinityFittingModelIdentifier;
				return AffinityFitModels().Single(m => String.Equals(m.Settings.Identifier, identifier, StringComparison.Ordinal)).Settings.Name;
			}
		}

		public FitModelAffinity CurrentFitModelAffinity
		{
			get
			{
				return (FitModelAffinity)_modelCollection.FirstOrDefault(
					m => m is FitModelAffinity && m.Settings.Identifier.Equals(SelectedAffinityFittingModelIdentifier, StringComparison.Ordinal));
			}
		}

		/// <summary>
		/// The constant Rmax values are kept per affinity model identifier, so switching the
		/// selected model switches these values too.
		/// </summary>
		public double CurrentFitModelAffinityControlRmax
		{
			get
			{
				return _constantRmaxHandler.GetConstantRmaxResponseUnit(SelectedAffinityFittingModelIdentifier);
			}
		}

		public double CurrentFitModelAffinityControlMolecularWeight
		{
			get
			{
				return _constantRmaxHandler.GetConstantRmaxDalton(SelectedAffinityFittingModelIdentifier);
			}
		}

		public bool CurrentFitModelAffinityControlRmaxIsApplied
		{
			get
			{
				return _constantRmaxHandler.GetConstantRmaxIsApplied(SelectedAffinityFittingModelIdentifier);
			}
		}

		/// <summary>
		/// Filtered on each call from the read-only view of the live list.
		/// </summary>
		public IEnumerable<FitModel> AffinityFitModels()
		{
			return ModelCollection.Where(m => m.Settings.FitPurpose == FitPurpose.Affinity);
		}

		public IEnumerable<FitModel> KineticsFitModels()
		{
			return ModelCollection.Where(m => m.Settings.FitPurpose == FitPurpose.Kinetics);
		}

		/// <summary>
		/// Keeps kinetics models whose identifier appears in the given sequence. The sequence is
		/// searched again for each model when the result is enumerated.
		/// </summary>
		public IEnumerable<FitModel> KineticsFitModelsFromIdentifiers(IEnumerable<string> fitModelIdentifiers)
		{
			return ModelCollection.Where(
				m =>
				m.Settings.FitPurpose == FitPurpose.Kinetics &&
				fitModelIdentifiers.Contains(m.Settings.Identifier));
		}

		/// <summary>
		/// A read-only wrapper over the live list, so later AddModel and ClearModels calls show
		/// through it.
		/// </summary>
		public ReadOnlyCollection<FitModel> ModelCollection
		{
			get { return _modelCollection.AsReadOnly(); }
		}

		/// <summary>
		/// Single throws unless exactly one kinetics model has this name, compared ordinally.
		/// </summary>
		public string KineticFitModelIdentifierFromName(string kineticFitModelName)
		{
			return KineticsFitModels().Single(m => String.Equals(m.Settings.Name, kineticFitModelName, StringComparison.Ordinal)).Settings.Identifier;
		}

		public string AffinityFitModelIdentifierFromName(string affinityFitModelName)
		{
			return AffinityFitModels().Single(m => String.Equals(m.Settings.Name, affinityFitModelName, StringComparison.Ordinal)).Settings.Identifier;
		}

		public KineticsAffinityBlankSubtractionSettings BlankSubtractionSettings { get; private set; }
		public AffinityRangeModel AffinityRange { get; private set; }

		/// <summary>
		/// Needs both the global visibility setting and a purpose that includes affinity.
		/// </summary>
		public bool IsAffinityRangeVisible
		{
			get
			{
				return _affinityRangeAllSeriesSettings.IsAffinityRangeVisible &&
				       (KineticsAffinityPurpose == KineticsAffinityPurpose.Affinity ||
				        KineticsAffinityPurpose == KineticsAffinityPurpose.KineticsAffinity);
			}
		}

		/// <summary>
		/// Copies the values into the existing instance, the same one Create passed to
		/// SampleCurveCollection, instead of replacing it.
		/// </summary>
		public void SetBlankSubtractionSettings(KineticsAffinityBlankSubtractionSettings blankSubtractionSettings)
		{
			BlankSubtractionSettings.CopyFrom(blankSubtractionSettings);
		}

		public void SetAffinityRangeSettings(AffinityRangeModel affinityRange)
		{
			AffinityRange.CopyFrom(affinityRange);
		}

		/// <summary>
		/// Compares the given range with the current one using AffinityRange.Equals.
		/// </summary>
		public bool EqualsCurrentAffinityRangeSetting(AffinityRangeModel affinityRange)
		{
			return AffinityRange.Equals(affinityRange);
		}

		/// <summary>
		/// The clone gets a shallow copy of the entity and a new list holding the same FitModel
		/// objects; every other reference is shared. _modelCollection and _entity must be assigned
		/// before the FitExists values, because those setters look up the current model through
		/// them. Because the fit models are shared, those assignments write to the same Results.
		/// IsSelected is not copied and starts false.
		/// </summary>
		public virtual object ShallowClone()
		{
			return new SeriesModel
			{
				_runMetadataProvider = _runMetadataProvider,
				_filterModel = _filterModel,
				_removeRangesCurveSetModel = _removeRangesCurveSetModel,
				_despiker = _despiker,
				_modelCollection = new List<FitModel>(_modelCollection),
				_entity = (SeriesEntity)Entity.ShallowClone(),
				_qualityControlSettings = _qualityControlSettings,
				FlowChannelCount = FlowChannelCount,
				FitExistsAffinity = FitExistsAffinity,
				FitExistsKinetics = FitExistsKinetics,
				SampleCurves = SampleCurves,
				_blankSubtractionModel = _blankSubtractionModel,
				BlankSubtractionSettings = BlankSubtractionSettings,
				_affinityRangeAllSeriesSettings = _affinityRangeAllSeriesSettings,
				_constantRmaxHandler = _constantRmaxHandler,
				AffinityRange = AffinityRange,
				CurveTooltipInjectionDataProvider = CurveTooltipInjectionDataProvider,
				MachineLearning = MachineLearning,
				_referenceCurveProvider = _referenceCurveProvider
			};
		}

		/// <summary>
		/// Blank subtraction settings stay null, so Create fills in defaults the first time a model
		/// is built from this entity.
		/// </summary>
		public static SeriesEntity CreateDefaultEntity(KineticsAffinityPurposeDal kineticsAffinityPurpose)
		{
			return new SeriesEntity
			{
				SampleCurves = SampleCurveCollection.CreateDefaultEntity(),
				BlankSubtractionSettings = null,
				FitCollection = new List<FitEntity>(),
				AffinityRange = AffinityRangeModel.CreateDefaultEntity(),
				KineticsAffinityPurpose = kineticsAffinityPurpose,
				ConstantRmaxCollection = new List<ConstantRmaxEntity>(),
				MachineLearning = SeriesMachineLearningModel.CreateDefaultEntity()
			};
		}

		public void UpdateBlankSubtraction()
		{
			SampleCurves.UpdateBlankSubtraction();
		}

		/// <summary>
		/// Adds the model to the list and, through AddTo, to the entity's fit collection, so both
		/// stay in step.
		/// </summary>
		public void AddModel(FitModel model)
		{
			if (model == null)
			{
				throw new ArgumentNullException("model");
			}

			_modelCollection.Add(model);
			model.AddTo(Entity.FitCollection);
		}

		/// <summary>
		/// Also resets both selected identifiers to empty, so the current fit models resolve to
		/// null afterwards.
		/// </summary>
		public void ClearModels()
		{
			_modelCollection.Clear();
			Entity.FitCollection.Clear();
			SelectedKineticsFittingModelIdentifier = String.Empty;
			SelectedAffinityFittingModelIdentifier = String.Empty;
		}

		/// <summary>
		/// Needs a current kinetics model; the affinity message below likewise needs a current
		/// affinity model.
		/// </summary>
		public FitModelMessage FitMessageKinetics
		{
			get { return CurrentFitModelKinetics.Results.Message; }
		}

		public FitModelMessage FitMessageAffinity
		{
			get { return CurrentFitModelAffinity.Results.Message; }
		}

		/// <summary>
		/// Gives a number only when every sample curve is on the same flow channel; with none or
		/// several it is null.
		/// </summary>
		public int? Channel
		{
			get
			{
				var uniqueChannels = SampleCurves.Select(c => c.CurveOrigin.FlowChannel).Distinct().ToList();
				if (uniqueChannels.Count != 1)
				{
					return null;
				}

				return uniqueChannels.Single();
			}
		}

		/// <summary>
		/// True for a null input. Otherwise it is true when CollectionComparer.NotIntersect gives
		/// any element for AllCurves and the given curves.
		/// </summary>
		public bool AnyCurvesDiffer(IEnumerable<ICurveModel> curves)
		{
			return curves == null ||
				CollectionComparer.NotIntersect(AllCurves, curves).Any();
		}

		internal void AddCurves(IEnumerable<ICurveModel> curves, VariableAndResponseInjectionProvider variableAndResponseInjectionProvider)
		{
			if (curves == null)
			{
				throw new ArgumentNullException("curves");
			}

			// Skips a curve when its response injection has a zero-concentration pattern or no
			// analysis sub-injections. Each curve that is kept gets a default entity, its remove
			// ranges from the set model, and its filtered data from the filter model.
			// FlowChannelCount is not updated.
			foreach (var curve in curves)
			{
				if (variableAndResponseInjectionProvider.ResponseInjection(curve.Injections).IsConcentrationZeroInjectFromTypePatternPreferSubInjectionA())
				{
					continue;
				}

				if (variableAndResponseInjectionProvider.ResponseInjection(curve.Injections).SubInjectionCount(SubInjectionFilter.ForAnalysis) == 0)
				{
					continue;
				}
				var newEntity = KinCurveModel.CreateDefaultEntity(curve.CurveKey);
				var removeRanges = _removeRangesCurveSetModel.GetCurveModel(curve.CurveKey);
				var kineticsAffinity = new KinCurveModel(_filterModel.CurveFor(curve.CurveKey), AffinityRange, removeRanges,
				                                         variableAndResponseInjectionProvider, newEntity, _despiker);
				SampleCurves.Add(kineticsAffinity);
			}
		}

		public bool IsSelected { get; set; }

		public override bool Equals(object obj)
		{
			var seriesModel = obj as SeriesModel;
			return seriesModel != null && Entity.GroupKey.Equals(seriesModel.Entity.GroupKey);
		}

		public override int GetHashCode()
		{
			return Entity.GroupKey.GetHashCode();
		}

		//first need to add curves and after that select settings from old collection if exists.
		public void AddCurvesWithEntity(IEnumerable<ICurveModel> curves, List<KinCurveEntity> oldCollection,
		                                  VariableAndResponseInjectionProvider variableAndResponseInjectionProvider)
		{
			if (curves == null)
			{
				throw new ArgumentNullException("curves");
			}

			foreach (var curve in curves)
			{
				if (variableAndResponseInjectionProvider.ResponseInjection(curve.Injections).IsConcentrationZeroInjectFromTypePatternPreferSubInjectionA())
				{
					continue;
				}

				if (variableAndResponseInjectionProvider.ResponseInjection(curve.Injections).SubInjectionCount(SubInjectionFilter.ForAnalysis) == 0)
				{
					continue;
				}

				// Reuses the stored entity when the old collection has one with this curve key, so
				// earlier per-curve settings carry over.
				var newEntity = GetKinCurveEntity(curve, oldCollection);
				var removeRanges = _removeRangesCurveSetModel.GetCurveModel(curve.CurveKey);
				var kineticsAffinity = new KinCurveModel(_filterModel.CurveFor(curve.CurveKey), AffinityRange, removeRanges,
														 variableAndResponseInjectionProvider, newEntity, _despiker);
				SampleCurves.Add(kineticsAffinity);
			}
		}

		/// <summary>
		/// Returns the first old entity whose CurveKey, read as a StringKey, equals the curve's
		/// key. A null or empty old collection, or no match, gives a new default entity.
		/// </summary>
		private static KinCurveEntity GetKinCurveEntity(ICurveModel curve, IReadOnlyCollection<KinCurveEntity> oldCollection)
		{
			if (oldCollection == null || !oldCollection.Any() || !oldCollection.Select(
				s => new StringKey(s.CurveKey).Equals(curve.CurveKey)).Any())
			{
				return KinCurveModel.CreateDefaultEntity(curve.CurveKey);
			}

			return oldCollection.FirstOrDefault(s => new StringKey(s.CurveKey).Equals(curve.CurveKey))
						   ?? KinCurveModel.CreateDefaultEntity(curve.CurveKey);
		}

		/// <summary>
		/// Affinity alone discards kinetics fits and Kinetics alone discards affinity fits.
		/// KineticsAffinity keeps both.
		/// </summary>
		public void ApplyKineticsAffinityPurpose(KineticsAffinityPurpose kineticsAffinityPurpose)
		{
			KineticsAffinityPurpose = kineticsAffinityPurpose;
			if (KineticsAffinityPurpose == KineticsAffinityPurpose.Affinity)
			{
				DiscardKineticsFits();
			}
			if (KineticsAffinityPurpose == KineticsAffinityPurpose.Kinetics)
			{
				DiscardAffinityFits();
			}
		}

		/// <summary>
		/// Needs a current affinity model.
		/// </summary>
		public bool HasConstantRmaxFitModel()
		{
			return ConstantRmaxModelHandler.CheckIsConstantRmaxFitModel(CurrentFitModelAffinity.Settings.Identifier);
		}

		/// <summary>
		/// Values are stored for the selected affinity identifier, and affinity fits are discarded,
		/// only when the current affinity model reports that its configuration changed.
		/// </summary>
		public void ApplyConstantRmaxControl(double constantRmaxResponseUnit, double constantRmaxDalton, double constantRmaxInResponseUnitPerDalton)
		{
			var constantRmaxConfigurationChanged = CurrentFitModelAffinity.ApplyConstantRmaxControl(constantRmaxInResponseUnitPerDalton);

			if (constantRmaxConfigurationChanged)
			{
				_constantRmaxHandler.SetValues(SelectedAffinityFittingModelIdentifier, constantRmaxResponseUnit, constantRmaxDalton);
				DiscardAffinityFits();
			}
		}

		/// <summary>
		/// When the current model for the given purpose has this name, its fits are discarded and
		/// then the template parameter is replaced. The machine learning update runs even when no
		/// model matched.
		/// </summary>
		public void ApplyInitialValue(FitPurpose fitPurpose, string fitModelName, TemplateParameterItem initialValueParameter)
		{
			var fitModel = GetCurrentFitModel(fitPurpose, fitModelName);
			if (fitModel != null)
			{
				if (fitPurpose == FitPurpose.Kinetics)
				{
					DiscardKineticsFits();
				}

				if (fitPurpose == FitPurpose.Affinity)
				{
					DiscardAffinityFits();
				}

				fitModel.Settings.ReplaceTemplateParameter(initialValueParameter);
			}
			MachineLearning.UpdateKdFittedRmaxDividedByKdConstantRmaxIfRequired(this);
		}

		/// <summary>
		/// The kinetics model is checked first, then the affinity model; it returns null when
		/// neither matches.
		/// </summary>
		private FitModel GetCurrentFitModel(FitPurpose fitPurpose, string fitModelName)
		{
			if (IsMatchingFitModel(CurrentFitModelKinetics, fitPurpose, fitModelName))
			{
				return CurrentFitModelKinetics;
			}

			if (IsMatchingFitModel(CurrentFitModelAffinity, fitPurpose, fitModelName))
			{
				return CurrentFitModelAffinity;
			}

			return null;
		}

		/// <summary>
		/// string.Equals compares the names ordinally and treats two nulls as equal.
		/// </summary>
		private static bool IsMatchingFitModel(FitModel fitModel, FitPurpose fitPurpose, string fitModelName)
		{
			return fitModel != null &&
				   fitModel.Settings.FitPurpose == fitPurpose &&
				   string.Equals(fitModel.Settings.Name, fitModelName);
		}

		/// <summary>
		/// Both series need a current kinetics model; the affinity version below needs current
		/// affinity models in the same way.
		/// </summary>
		public bool IsMatchingFitModelKinetics(SeriesModel seriesModel)
		{
			if (seriesModel == null)
			{
				throw new ArgumentNullException(nameof(seriesModel));
			}
			return seriesModel.CurrentFitModelKinetics.Settings.FitPurpose == CurrentFitModelKinetics.Settings.FitPurpose &&
			       String.Equals(seriesModel.CurrentFitModelKinetics.Settings.Name, CurrentFitModelKinetics.Settings.Name);
		}

		public bool IsMatchingFitModelAffinity(SeriesModel seriesModel)
		{
			if (seriesModel == null)
			{
				throw new ArgumentNullException(nameof(seriesModel));
			}
			return seriesModel.CurrentFitModelAffinity.Settings.FitPurpose == CurrentFitModelAffinity.Settings.FitPurpose &&
				   String.Equals(seriesModel.CurrentFitModelAffinity.Settings.Name, CurrentFitModelAffinity.Settings.Name);
		}

		/// <summary>
		/// Sets IsAllowFit on every fit model in the list, whatever its purpose.
		/// </summary>
		public void AllowAllFits()
		{
			_modelCollection.ForEach(m => m.IsAllowFit = true);
		}

		/// <summary>
		/// Returns the one distinct value of the selector over the sample curves as text. Example:
		/// values "A", "A" give "A"; "A", "B", or no curves, or a single null value give an empty
		/// string.
		/// </summary>
		public string GetDistinctCurveValue(Func<KinCurveModel, Object> valueSelector)
		{
			if (valueSelector == null)
			{
				throw new ArgumentNullException(nameof(valueSelector));
			}

			var distinctProductNames = SampleCurves.Select(valueSelector).Distinct().ToList();

			return distinctProductNames.Count != 1 || distinctProductNames[0] == null ? string.Empty : distinctProductNames.Single().ToString();
		}
	}
}
