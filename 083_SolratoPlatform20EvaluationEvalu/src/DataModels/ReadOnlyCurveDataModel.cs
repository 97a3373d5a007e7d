/*
 * Wraps one raw curve as a read-only curve model. Most properties simply read through to the raw
 * data. The constructor builds its own step, curve origin and cycle model from the raw cycle, and
 * creates the injection models once. The two report-point collections start empty, and other code
 * fills them: for example, the run factory adds RunReportPoints.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
  internal class ReadOnlyCurveDataModel : ICurveDataModel
  {
    /// <summary>
    /// The source for axis, key, chip, XY values, metadata and events. Changes to it show through
    /// these properties.
    /// </summary>
    private readonly RawDataCurveDataModel _originalData;
    private readonly IStepDataModel _step;

    public CycleModel Cycle { get; }

    public CurveOrigin CurveOrigin { get; }

    public Axis Axis => _originalData.Axis;

    public IKey CurveKey => _originalData.CurveKey;

    public Guid ChipId => _originalData.ChipId;

    public ImmobilizationDataModel ImmobilizationDataModel => _originalData.ImmobilizationDataModel;

    /// <summary>
    /// Both collections begin empty, and nothing in this class adds to them.
    /// </summary>
    public ICollection<ReportPointDataModel> GeneratedReportPoints { get; } = new List<ReportPointDataModel>();

    public ICollection<ReportPointDataModel> RunReportPoints { get; } = new List<ReportPointDataModel>();

    public string StepName => _step.Name;

    public List<IInjectionModel> InjectionModels { get; }

    public CycleDataModel.StepPurposeDataModelType StepPurpose => _step.Purpose;

    public XyValues XyValues => _originalData.XyValues;

    public PublishedVersionModel PublishedVersionModel => _originalData.PublishedVersionModel;

    public RunMetadataModel RunMetadataModel => _originalData.RunMetadataModel;

    public CycleEvents CycleEvents => _originalData.CycleEvents;

    internal ReadOnlyCurveDataModel(RawDataCurveDataModel originalData, IInjectDataRelations injectDataRelations, InjectionIndexConverter injectionIndexConverter)
    {
      _originalData = originalData;
      var cycle = originalData.Cycle;
      // The new step is built from the cycle's run id, step name and purpose. It is shared by
      // CurveOrigin, Cycle and the step properties.
      _step = new StepDataModel(cycle.RunId, cycle.Step.Name, cycle.Step.Purpose);
      // The raw sensorgram type is mapped by enum name. The same value is passed for both
      // sensorgram arguments of the curve origin.
      var originalSensorgramType = EnumConverter.MapByName<SensorgramType>(originalData.SensorgramType);
      CurveOrigin = new CurveOrigin(cycle, _step, originalData.FlowChannel, originalData.FlowCell, originalSensorgramType, originalSensorgramType, originalData.CurveName, originalData.CurveType);
      Cycle = new CycleModel(_step, cycle.Run, cycle.CycleNumber, cycle.CycleKey, cycle.Temperature, cycle.IsLocked);
      // Built once from the raw injections, so later changes to the relations do not affect this
      // list.
      InjectionModels = InjectionModelFactory.CreateInjectionModels(_originalData.Injections, injectDataRelations, injectionIndexConverter).ToList();
    }
  }
}
