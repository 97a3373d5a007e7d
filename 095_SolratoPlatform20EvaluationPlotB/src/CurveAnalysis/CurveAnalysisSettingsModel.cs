/*
 * Holds the curve analysis settings entity and the active analysis model, which is one of None,
 * PLA or EC50. Setting the mode writes it into the entity and rebuilds the model. A rebuild
 * collects, for each plot group, a data point for each primary curve from the axis settings, then
 * creates the model through a factory with the matching sub-settings from the entity.
 * InitCurveAnalysis must supply the axis settings before any data is collected; until then the
 * collected data is empty. CurveAnalysisGroupData and CurveAnalysisData carry these inputs to the
 * factories.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurveAnalysis;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Features;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.AxisHandling;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.EC50;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.PLA;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis
{
    public class CurveAnalysisSettingsModel : ICurveAnalysisSettingsModel
    {
         /// <summary>
         /// Starts as CurveAnalysisModelNone and is replaced on every rebuild; in this class it is
         /// never null.
         /// </summary>
         public ICurveAnalysis CurveAnalysisModel { get; private set; }
        /// <summary>
        /// At most one of PlaModel and Ec50Model is non-null after a rebuild, matching the mode;
        /// both are null in mode None.
        /// </summary>
        public PlaModel PlaModel { get; private set; }
        public Ec50Model Ec50Model { get; private set; }

        public bool IsCurveAnalysisActive => CurveAnalysisMode != CurveAnalysisMode.None;

        #region Entity

        /// <summary>
        /// The entity passed to the constructor is kept by reference, so every setter here writes
        /// into the caller's object.
        /// </summary>
        private CurveAnalysisSettingsEntity Entity { get; set; }

        #endregion

        private readonly PlotGroupingModel _groupModel;
        private readonly VariableAndResponseInjectionProvider _variableAndResponseInjectionProvider;
        private PlotChartAxisSettings _axisSettings;
        public CurveAnalysisSettingsModel(CurveAnalysisSettingsEntity entity, PlotGroupingModel groupModel,  VariableAndResponseInjectionProvider variableAndResponseInjectionProvider)
        {
            CurveAnalysisModel =new CurveAnalysisModelNone();
            _groupModel = groupModel;
            _variableAndResponseInjectionProvider = variableAndResponseInjectionProvider;
            Entity = entity;
        }

        public static CurveAnalysisSettingsEntity CreateDefaultEntity()
        {
            return new CurveAnalysisSettingsEntity
            {
                CurveAnalysisMode = default,
                PlaModel = PlaModel.CreateDefaultEntity(),
                Ec50Model=Ec50Model.CreateDefaultEntity()
    };
        }

        public CurveAnalysisMode CurveAnalysisMode
        {
            // Converted by enum member name in both directions, so the DAL enum and the model enum
            // must share member names.
            get => Entity.CurveAnalysisMode.MapByName<CurveAnalysisMode>();
            internal set
            {
                // Setting the current mode again does nothing, so no rebuild happens.
                if (value == CurveAnalysisMode)
                {
                    return;
                }
                Entity.CurveAnalysisMode = value.MapByName<CurveAnalysisModeDal>();
                ChangeCurveAnalysisModel();
            }
        }

        public void UpdateAfterAxisChange(bool injectionChangedAndCurveAnalysisActive)
        {
            if (injectionChangedAndCurveAnalysisActive)
            {
                ResetCurveAnalysisMode();
            }
        }

        /// <summary>
        /// The sub-settings are reset before the mode; if the mode is already None, the setter
        /// returns early and no rebuild runs, but the entity still holds the defaults.
        /// </summary>
        internal void ResetCurveAnalysisMode()
        {
            Entity.PlaModel = PlaModel.CreateDefaultEntity();
            Entity.Ec50Model = Ec50Model.CreateDefaultEntity();
            CurveAnalysisMode = CurveAnalysisMode.None;
        }

        /// <summary>
        /// Stores the axis settings that GetCurveAnalysisData needs, then rebuilds the model.
        /// </summary>
        public void InitCurveAnalysis(PlotChartAxisSettings axisSettings)
        {
            _axisSettings = axisSettings;
            UpdateCurveAnalysisModel();
        }

        /// <summary>
        /// Copies the fields into the held entity instead of replacing it, and writes the mode
        /// directly, bypassing the setter, so exactly one rebuild follows.
        /// </summary>
        public void ApplyEntity(CurveAnalysisSettingsEntity entity)
        {
            Entity.CurveAnalysisMode = entity.CurveAnalysisMode;
            Entity.Ec50Model = entity.Ec50Model;
            Entity.PlaModel = entity.PlaModel;
            UpdateCurveAnalysisModel();
        }

       
        /// <summary>
        /// Clears both typed models, then creates the one that matches the mode; a fresh instance
        /// is assigned even in mode None.
        /// </summary>
        private void UpdateCurveAnalysis(List<CurveAnalysisGroupData> data)
        {
            PlaModel = null;
            Ec50Model = null;
            
            if (CurveAnalysisMode == CurveAnalysisMode.Pla)
            {
                PlaModel = PlaModelFactory.CreatePlaModel(Entity.PlaModel, data);
                CurveAnalysisModel = PlaModel;
            }
            else if (CurveAnalysisMode == CurveAnalysisMode.Ec50)
            {
                Ec50Model = Ec50ModelFactory.CreateEc50Model(Entity.Ec50Model, data);
                CurveAnalysisModel = Ec50Model;
            }
            else
            {
                CurveAnalysisModel = new CurveAnalysisModelNone();
            }
        }

        public void NormalizeCurveAnalysisGroups(NormalizationType normalize)
        {
            CurveAnalysisModel.NormalizeAndUpdate(normalize);
        }

        private void ChangeCurveAnalysisModel()
        {
            UpdateCurveAnalysisModel();
        }

        /// <summary>
        /// Passes null to UpdateAfterNewData, whereas the PLA and EC50 factories receive the
        /// collected data directly when the model is created.
        /// </summary>
        public void UpdateCurveAnalysisModel()
        {
            var data = GetCurveAnalysisData().ToList();
            UpdateCurveAnalysis(data);
            CurveAnalysisModel.UpdateAfterNewData(null);
        }

        /// <summary>
        /// Does nothing when the analysis is inactive; otherwise it keeps the current model
        /// instance and gives it newly collected data.
        /// </summary>
        public void UpdateCurveAnalysisDataAndSetLimits()
        {
            if (IsCurveAnalysisActive == false)
            {
                return;
            }

            var data = GetCurveAnalysisData().ToList();
            CurveAnalysisModel.UpdateAfterNewData(data);
        }

        /// <summary>
        /// Returns one entry per plot group, and a group without usable curves gets an empty list.
        /// Curves with a null coordinate are skipped, and coordinates are converted with the
        /// invariant culture.
        /// </summary>
        private IEnumerable<CurveAnalysisGroupData> GetCurveAnalysisData()
        {
            if (_axisSettings == null)
            {
                return new List<CurveAnalysisGroupData>();
            }

            var groupsData = new List<CurveAnalysisGroupData>();
            foreach (var group in _groupModel.PlotCurveGroups)
            {
                var curvesInGroup = new List<CurveAnalysisData>();
                // A conversion exception ends the loop for this group only: curves added before it
                // are kept, later curves are skipped, and the group is still added. For example,
                // if curve B fails between curves A and C, only A remains.
                try
                {
                    foreach (var curveModel in group.PrimaryCurves)
                    {
                        var point = _axisSettings.LeftBottomPointFor(curveModel);
                        if (point.Item1 != null && point.Item2 != null)
                        {
                            var horizontal = Convert.ToDouble(point.Item1, CultureInfo.InvariantCulture);
                            var vertical = Convert.ToDouble(point.Item2, CultureInfo.InvariantCulture);

                            var dataPoint = new Point(horizontal, vertical);
                            curvesInGroup.Add(new CurveAnalysisData(curveModel, _variableAndResponseInjectionProvider, dataPoint));
                        }
                    }
                }
                catch (FormatException) { }
                catch (InvalidCastException ) { }

                groupsData.Add(new CurveAnalysisGroupData(group, curvesInGroup));
            }

            return groupsData;
        }

        /// <summary>
        /// Reports the curve analysis feature only while a mode other than None is set.
        /// </summary>
        public IEnumerable<Feature> GetUsedFeatures
        {
            get
            {
                var usedFeatures = new List<Feature>();
                if (CurveAnalysisMode != CurveAnalysisMode.None)
                {
                    usedFeatures.Add(new PlotFeature(PlotFeatureValue.CurveAnalysis));
                }

                return usedFeatures;
            }
        }
    }

    /// <summary>
    /// Input for one plot group: the group model and the data for its primary curves.
    /// </summary>
    public class CurveAnalysisGroupData
    {
        public ICurveGroupModel GroupModel { get; }

        public List<CurveAnalysisData> Data { get; }


        public CurveAnalysisGroupData(ICurveGroupModel groupModel, List<CurveAnalysisData> data)
        {
            GroupModel = groupModel;
            Data = data;
        }
    }

    /// <summary>
    /// Input for one curve: its model and its plot point. Solution and ControlType are worked out
    /// again from the response injection on every read.
    /// </summary>
    public class CurveAnalysisData
    {
        private readonly VariableAndResponseInjectionProvider _variableAndResponseInjectionProvider;

        public ICurveModel CurveModel { get; }
        public Point DataPoint { get; }

        /// <summary>
        /// Not set in this class; consumers fill it in.
        /// </summary>
        public double ResponseOut { get; set; }

        public float? Temperature => CurveModel.CurveOrigin.Temperature;

        public string Solution => _variableAndResponseInjectionProvider.ResponseInjection(CurveModel.Injections)
                                                                       .SolutionFromTypePattern(_variableAndResponseInjectionProvider.NamedSubInjectionForSelectedResponseInjection);

        public int RunNumber => CurveModel.CurveOrigin.RunNumber;

        /// <summary>
        /// A null curve model counts as included.
        /// </summary>
        public bool IsIncluded => CurveModel?.Markers.Included ?? true;

        public ControlDataModelType ControlType => _variableAndResponseInjectionProvider.ResponseInjection(CurveModel.Injections)
                                                                                        .ControlTypeFromTypePattern(_variableAndResponseInjectionProvider.NamedSubInjectionForSelectedResponseInjection);

        public CurveAnalysisData(ICurveModel curveModel, VariableAndResponseInjectionProvider variableAndResponseInjectionProvider, Point data)
        {
            _variableAndResponseInjectionProvider = variableAndResponseInjectionProvider;
            CurveModel = curveModel;
            DataPoint = data;
        }
    }
}
