/*
 * Holds the shared state and logic of a curve analysis. The normalization and relative potency
 * settings live in a data entity and are converted by enum member name on every read and write.
 * Derived classes supply the groups and the result and settings tables. Per-curve queries ask each
 * group in turn and take the first value found. Changing the relative potency type pushes both
 * settings into every group and then refreshes both tables, whose detail flags are computed across
 * all group results. Derived constructors must assign Groups, ResultTable and SettingsTable before
 * any query or update is made, because this class never sets them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurveAnalysis;
using Solrato.Platform20.Evaluation.EvaluationManagement;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.TableColumns;
using JetBrains.Annotations;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis
{
    public abstract class CurveAnalysisModelBase : ICurveAnalysis
    {
        /// <summary>
        /// Backing store for Normalize and RelativePotencyType; the getters read it on each call,
        /// so it holds the only copy of these settings.
        /// </summary>
        private readonly CurveAnalysisModelEntity _entity;

        protected const string DataIsMissingMessage = "Data is missing";

        protected CurveAnalysisModelBase([NotNull] CurveAnalysisModelEntity entity)
        {
            _entity = entity;
            SelectedTableTab = CurveAnalysisTabType.ResultTable; 
        }

        public virtual string Name => nameof(CurveAnalysisMode.None);

        public static CurveAnalysisModelEntity CreateEntity() =>
            new CurveAnalysisModelEntity
            {
                Normalize = NormalizationTypeDal.None
            };

        public NormalizationType Normalize
        {
            get { return EnumConverter.MapByNameFast<NormalizationType>(_entity.Normalize); }
            // Both sides are mapped by enum member name, so the business and data enums must share
            // member names. An unchanged value is skipped. Setting Normalize does not refresh
            // groups or tables; NormalizeAndUpdate follows the change with an update.
            set
            {
                if (EnumConverter.MapByNameFast<NormalizationType>(_entity.Normalize) == value)
                    return;
                _entity.Normalize = EnumConverter.MapByNameFast<NormalizationTypeDal>(value);
            }
        }

        public RelativePotencyType RelativePotencyType
        {
            get { return EnumConverter.MapByNameFast<RelativePotencyType>(_entity.RelativePotencyType); }
            set
            {
                // Unlike Normalize, a real change here calls Update, which pushes both settings
                // into every group and rebuilds the tables.
                if (EnumConverter.MapByNameFast<RelativePotencyType>(_entity.RelativePotencyType) == value)
                    return;
                _entity.RelativePotencyType = EnumConverter.MapByNameFast<RelativePotencyTypeDal>(value);
                Update();
            }
        }

        public void NormalizeAndUpdate(NormalizationType normalize)
        {
            Normalize = normalize;
            // UpdateAfterNewData passes null data to the virtual Update(data). That overload is
            // empty in this class, so any refresh here comes from a derived override.
            UpdateAfterNewData();
        }

        public CurveAnalysisTabType SelectedTableTab { get; set; }

        public virtual void UpdateAfterNewData(IEnumerable<CurveAnalysisGroupData> data = null) =>
            Update(data);

        public void UpdateAfterExcludeChanged() =>
            UpdateAfterNewData();

        /// <summary>
        /// Groups are asked in collection order and the first non-null value wins; the result is
        /// null when no group yields one.
        /// </summary>
        public double? ValueFor(ICurveModel curve) =>
            Groups.Select(g => g.ValueFor(curve)).FirstOrDefault(v => v.HasValue);

        public double? EvaluateFor(ICurveModel curve) =>
            Groups.Select(g => g.EvaluateFor(curve)).FirstOrDefault(v => v.HasValue);

        public double? EvaluateCommonSlopeFor(ICurveModel curve) =>
            Groups.Select(g => g.EvaluateCommonSlopeFor(curve)).FirstOrDefault(v => v.HasValue);

        protected void Update()
        {
            // Groups are updated before the tables because the tables' detail flags are read from
            // the groups' result models.
            foreach (var group in Groups)
                group.Update(Normalize, RelativePotencyType);
            UpdateTables();
        }

        public virtual void Update(IEnumerable<CurveAnalysisGroupData> data)
        {
        }

        /// <summary>
        /// Reports the missing data of the first selected group that has any. It is None when every
        /// selected group is complete or no group is selected.
        /// </summary>
        public CurveAnalysisMissingData FitMessage =>
            Groups.FirstOrDefault(g => g.IsSelected && g.MissingData != CurveAnalysisMissingData.None)?.MissingData ??
            CurveAnalysisMissingData.None;

        public CurveAnalysisTableModel ResultTable { get; protected set; }

        public CurveAnalysisTableModel SettingsTable { get; protected set; }

        public void UpdateTables()
        {
            ResultTable.Update(AnyDetailedFitMessage, AnyDetailedConfidenceInterval);
            SettingsTable.Update(AnyDetailedFitMessage, AnyDetailedConfidenceInterval);
        }

        public virtual bool CommonFit { get; set; }

        public virtual bool IndividualFit { get; set; }

        public IReadOnlyCollection<CurveAnalysisGroupModelBase> Groups { get; protected set; }

        /// <summary>
        /// True when at least one result in any group has a non-empty fit message; both tables
        /// receive this flag.
        /// </summary>
        public bool AnyDetailedFitMessage =>
            Groups.Any(g => g.ResultModels.Any(r => !String.IsNullOrEmpty(r.FitMessage)));

        public bool AnyDetailedConfidenceInterval => 
            Groups.Any(g => g.ResultModels.Any(r => r.AnyConfidenceInterval));

        public IEnumerable<CurveAnalysisResultModelBase> AllResults => 
            Groups.SelectMany(g => g.ResultModels);

        public IEnumerable<ICurveAnalysisColumn> ResultColumns => ResultTable.Columns;

        /// <summary>
        /// Single throws when no group, or more than one, is connected to the given group.
        /// </summary>
        public CurveAnalysisGroupModelBase Group(ICurveGroupModel groupToFind) =>
            Groups.Single(g => g.ConnectedTo(groupToFind));
    }
}
