/*
 * Describes the data of one curve: its cycle, origin, axis, key and chip id, plus immobilization
 * data and report points. It also gives the step name and purpose, the injection models, the
 * concentration unit and the XY values.
 */
using List = System.Collections.Generic.List<Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.IInjectionModel>;
using Solrato.Platform20.Common.CurveMath;
using System.Collections.Generic;
using JetBrains.Annotations;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public interface ICurveDataModel
    {
        CycleModel Cycle { get; }
        CurveOrigin CurveOrigin { get; }
        Axis Axis { get; }
        IKey CurveKey { get; }
        Guid ChipId { get; }
        ImmobilizationDataModel ImmobilizationDataModel { get; }
        ICollection<ReportPointDataModel> ReportPoints { get; }
        string StepName { get; }
        /// <summary>
        /// List here is the alias declared at the top for List of IInjectionModel, not the open
        /// generic List type.
        /// </summary>
        List InjectionModels { get; }
        ConcentrationUnitDataModelType ConcentrationUnitDataModel { get; }
        CycleDataModel.StepPurposeDataModelType StepPurpose { get; }
        XyValues XyValues { get; }
    }
}
