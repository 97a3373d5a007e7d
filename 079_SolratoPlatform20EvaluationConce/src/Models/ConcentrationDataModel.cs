/*
 * Wraps a ConcentrationEntity as a business model. Most properties read and write straight through
 * to the entity, and EnumConverter turns each value between the business and DAL enum types.
 * Groups and the selected report point live on the model and are copied into the entity by Assign
 * and by the SelectedReportPoint setter. The curve filter, the injections and IsSingleChannel are
 * fixed when the object is built.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models
{
    public class ConcentrationDataModel : ITableSettings, ISelectedReportPointProvider
    {
        /// <summary>
        /// Backing store for every enum property and mirrored state; setters change this entity in
        /// place, so writes take effect on it immediately.
        /// </summary>
        private readonly ConcentrationEntity _concentrationEntity;
        /// <summary>
        /// Kept separately because the getter returns this model-side key, while the entity holds
        /// only its Entity part.
        /// </summary>
        private ReportPointDataModelKey _selectedReportPoint;

        public CurveFilterModel CurveFilterModel { get; }
        public VariableAndResponseInjectionsModel VariableAndResponseInjections { get; }

        public ConcentrationGroupingMode GroupingMode
        {
            get => EnumConverter.MapByNameFast<ConcentrationGroupingMode>(_concentrationEntity.GroupingMode);
            set => _concentrationEntity.GroupingMode = EnumConverter.MapByNameFast<ConcentrationGroupingModeDal>(value);
        }

        /// <summary>
        /// True when at least one group has at least one channel normalization; an empty Groups
        /// collection gives false.
        /// </summary>
        public bool IsAnyChannelNormalizationAvailable => Groups.Any(g => g.ChannelNormalizations.Any());

        public bool IsSlope => MeasuredValueType == MeasuredValueType.Slope;
        public bool IsSingleChannel { get; }

        public CalibrationCurveType CalibrationCurveType
        {
            get => EnumConverter.MapByName<CalibrationCurveType>(_concentrationEntity.CalibrationCurveType);
            set => _concentrationEntity.CalibrationCurveType = EnumConverter.MapByName<CalibrationCurveTypeDal>(value);
        }

        public CalibrationExpressionType CalibrationExpressionType
        {
            get => EnumConverter.MapByName<CalibrationExpressionType>(_concentrationEntity.CalibrationExpressionType);
            set => _concentrationEntity.CalibrationExpressionType = EnumConverter.MapByName<CalibrationExpressionTypeDal>(value);
        }

        public MeasuredValueType MeasuredValueType
        {
            get => EnumConverter.MapByName<MeasuredValueType>(_concentrationEntity.MeasuredValueType);
            set => _concentrationEntity.MeasuredValueType = EnumConverter.MapByName<MeasuredValueTypeDal>(value);
        }

        public IReadOnlyCollection<ConcentrationGroupModel> Groups { get; private set; }

        /// <summary>
        /// Replaces the group models and the entity's group list together. The method does not
        /// check that both describe the same groups, so the caller must keep them in step.
        /// </summary>
        public void Assign(IReadOnlyCollection<ConcentrationGroupModel> groups, List<ConcentrationGroupEntity> groupEntities)
        {
            Groups = groups;
            _concentrationEntity.ConcentrationGroups = groupEntities;
        }

        public IReadOnlyCollection<ConcentrationThumbnailGroupModel> ThumbnailGroups { get; set; }

        public ReportPointDataModelKey SelectedReportPoint
        {
            get => _selectedReportPoint;
            set
            {
                _selectedReportPoint = value;
                // The null-conditional clears the entity's report point when the key is set to
                // null, instead of throwing.
                _concentrationEntity.SelectedReportPoint = value?.Entity;
            }
        }

        /// <summary>
        /// Unlike the setters, the constructor writes nothing into the entity: selectedReportPoint
        /// and groups are stored only on the model side until SelectedReportPoint or Assign is
        /// used.
        /// </summary>
        public ConcentrationDataModel(
            ConcentrationEntity concentrationEntity,
            CurveFilterModel curveFilterModel,
            VariableAndResponseInjectionsModel variableAndResponseInjections,
            ReportPointDataModelKey selectedReportPoint,
            IReadOnlyCollection<ConcentrationGroupModel> groups,
            bool isSingleChannel)
        {
            _concentrationEntity = concentrationEntity;
            CurveFilterModel = curveFilterModel;
            VariableAndResponseInjections = variableAndResponseInjections;
            _selectedReportPoint = selectedReportPoint;
            Groups = groups;
            IsSingleChannel = isSingleChannel;
        }
    }
}
