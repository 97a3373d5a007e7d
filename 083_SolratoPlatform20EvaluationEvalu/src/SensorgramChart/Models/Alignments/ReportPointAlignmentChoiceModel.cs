/*
 * Lets curves be aligned on a chosen report point. The choices come from the report points that
 * the preferred-alignments source makes available, and the selection lives in the alignment
 * entity's selected detail, so it survives rebuilding the choice list. Construction and Initialize
 * either pick the preferred report point when nothing is stored, or pick the fresh entity whose
 * key matches the stored one. UpdateChoices rebuilds the list, and UpdateSelectedDetail then
 * repairs the selection against it. The X and Y offsets are the negated time and absolute response
 * of the selected report point on each curve.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JetBrains.Annotations;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments
{
    public class ReportPointAlignmentChoiceModel : AlignmentModel
    {
        /// <summary>
        /// Source of the available report points, the preferred one, and the current curves.
        /// </summary>
        private readonly IPreferredAlignments _avilableAlignments;
        /// <summary>
        /// When true, the first choice is the point the source prefers for normalization, derived
        /// from its plain preferred point.
        /// </summary>
        private readonly bool _normalizeHighLevel;
        /// <summary>
        /// The choice list is built on first use and replaced by UpdateChoices; it stays null until
        /// then.
        /// </summary>
        private List<ReportPointDetailModel> _alignmentDetailModels;
        /// <summary>
        /// Last model found to match the stored selection; it is checked against the entity again
        /// on every read.
        /// </summary>
        private ReportPointDetailModel _cachedSelectedAlignmentDetail;

        public ReportPointAlignmentChoiceModel([NotNull] AlignmentEntity entity, [NotNull] IPreferredAlignments avilableAlignments, bool normalizeHighLevel)
            : base(entity)
        {
            _avilableAlignments = avilableAlignments;
            _normalizeHighLevel = normalizeHighLevel;

            Init();

        }

        /// <summary>
        /// Maps any stored selection onto freshly read report points, or picks the preferred point
        /// when none is stored.
        /// </summary>
        void Init()
        {
            var entitys = CreateReportPointDetailEntities();

            SelectFromEntity(entitys);
        }

        public override void Initialize()
        {
            Init();
        }

        List<ReportPointDetailModel> AllAlignmentDetailModels
        {
            get
            {
                if (_alignmentDetailModels != null)
                    return _alignmentDetailModels;

                var entities = CreateReportPointDetailEntities();

                _alignmentDetailModels = entities.Select(e => new ReportPointDetailModel(e)).ToList();
                return _alignmentDetailModels;
            }
        }

        public override ReadOnlyCollection<AlignmentDetailModel> AlignmentDetailModels
        {
            get { return AllAlignmentDetailModels.Cast<AlignmentDetailModel>().ToList().AsReadOnly(); }
        }

        public override AlignmentDetailModel SelectedAlignmentDetail
        {
            get
            {
                // The setter only writes the entity, so the cache can go stale. A stale or empty
                // cache triggers a scan of the list for the model whose key matches the entity.
                if (_cachedSelectedAlignmentDetail == null || !IsSelected(_cachedSelectedAlignmentDetail))
                    return _cachedSelectedAlignmentDetail = AllAlignmentDetailModels.FirstOrDefault(IsSelected);
                return _cachedSelectedAlignmentDetail;
            }
            set { Entity.SelectedAlignmentDetailEntity = (value?.Entity); }
        }

        /// <summary>
        /// This is only valid while a detail is selected, and the offset methods check that before
        /// using it.
        /// </summary>
        ReportPointDataModelKey SelectedReportPointKey => ((ReportPointDetailModel)SelectedAlignmentDetail).ReportPointKey;

        bool IsSelected(ReportPointDetailModel rpDetail)
        {
            var reportPointDetailEntity = Entity.SelectedAlignmentDetailEntity as ReportPointDetailEntity;

            if (reportPointDetailEntity == null)
                return false;
            return KeysEqual(reportPointDetailEntity.ReportPointKeyEntity, rpDetail.ReportPointKey.Entity);
        }

        List<ReportPointDetailEntity> CreateReportPointDetailEntities()
        {
            return _avilableAlignments.AvailableReportPoints().Select(choice =>
            {
                var entity = new ReportPointDetailEntity(choice.Entity);
                return entity;
            }).ToList();
        }

        /// <summary>
        /// Without a stored selection, the preferred point is chosen through the built choice list.
        /// If that key is not among the choices, the selection stays null.
        /// </summary>
        void SelectFromEntity([NotNull] IEnumerable<ReportPointDetailEntity> entities)
        {
            var entitylist = entities.ToList();
            var oldSelection = Entity.SelectedAlignmentDetailEntity as ReportPointDetailEntity;

            if (oldSelection == null)
            {
                Entity.SelectedAlignmentDetailEntity = null;
                ReportPointDataModelKey selectedKey;
                if (_normalizeHighLevel)
                {
                    selectedKey = _avilableAlignments.PreferredReportPointForNormalize(_avilableAlignments.PreferredReportPoint());
                }
                else
                {
                    selectedKey = _avilableAlignments.PreferredReportPoint();
                }
                    
                SelectReportPoint(selectedKey);
                return;
            }

            // An empty list keeps the stored selection as it is. Otherwise the selection becomes
            // the new entity with a matching key, or null when no entity matches.
            if (entitylist.Any())
            {
                Entity.SelectedAlignmentDetailEntity =
                    entitylist.FirstOrDefault(a =>
                        KeysEqual(a.ReportPointKeyEntity, oldSelection.ReportPointKeyEntity));
            }
        }

        /// <summary>
        /// Carries a selection across rebuilt entities by comparing the named sub-injection, the
        /// report point type, and the injection's type and index. The inner sub-index fields are
        /// not compared.
        /// </summary>
        static bool KeysEqual(ReportPointKeyEntity x, ReportPointKeyEntity y)
            => Equals(x.NamedSubInjection, y.NamedSubInjection) && Equals(x.ReportPointType, y.ReportPointType) && InjectionsWithSubIndexEqual(x.InjectionTypeAndIndexAndSubIndexEntity, y.InjectionTypeAndIndexAndSubIndexEntity);

        static bool InjectionsWithSubIndexEqual(InjectionTypeAndIndexAndSubIndexEntity x, InjectionTypeAndIndexAndSubIndexEntity y)
        {
            bool xIsNull = x == null;
            bool yIsNull = y == null;
            if (xIsNull && yIsNull)
                return true;
            if (xIsNull || yIsNull)
                return false;
            
            return InjectionsEqual(x.InjectionTypeAndIndexEntity, y.InjectionTypeAndIndexEntity);
        }

        static bool InjectionsEqual(InjectionTypeAndIndexEntity x, InjectionTypeAndIndexEntity y)
        {
            bool xIsNull = x == null;
            bool yIsNull = y == null;
            if (xIsNull && yIsNull)
                return true;
            if (xIsNull || yIsNull)
                return false;
            
            return Equals(x.InjectionType, y.InjectionType) && Equals(x.Index, y.Index);
        }

        public void SelectReportPoint(ReportPointDataModelKey reportPointKey)
        {
            // Keys are compared with ReportPointDataModelKey equality here, not KeysEqual. An
            // unknown key leaves the selection unchanged.
            if (AllAlignmentDetailModels.FirstOrDefault(adj => adj.ReportPointKey.Equals(reportPointKey)) is ReportPointDetailModel detail)
            {
                Entity.SelectedAlignmentDetailEntity = detail.Entity;
            }
        }

        public override void UpdateChoices()
        {
            // Old models are dropped, so the cache is recomputed at once against the new list.
            var reportDetails = CreateReportPointDetailEntities().Select(e => new ReportPointDetailModel(e)).ToList();
            _alignmentDetailModels = reportDetails;

            _cachedSelectedAlignmentDetail = AllAlignmentDetailModels.FirstOrDefault(IsSelected);
        }

        public override void UpdateSelectedDetail()
        {
            // Reading the selection builds the choice list if needed, so the field reads below are
            // not null.
            var selectedDetail = SelectedAlignmentDetail;
            if (selectedDetail == null)
            {
                SelectFromEntity(_alignmentDetailModels.Select(a => a.ReportPointEntity));
                selectedDetail = SelectedAlignmentDetail;
            }
            if (selectedDetail != null)
            {
                var previousSelection = _alignmentDetailModels.FirstOrDefault(d => d.Equals(selectedDetail));
                if (previousSelection != null)
                {
                    // Writing the list's own instance makes the entity hold that model's entity.
                    SelectedAlignmentDetail = previousSelection;
                }
                else
                {
                    // When curves are present, a selection not in the list is cleared and the
                    // preferred point is chosen instead. Without curves, the selection is kept.
                    if (_avilableAlignments.CurrentCurves().Any())
                    {
                        Entity.SelectedAlignmentDetailEntity = null;
                        SelectFromEntity(_alignmentDetailModels.Select(a => a.ReportPointEntity));
                    }
                }
            }
        }

        public override void TrySetDetails(AlignmentDetailModel details)
        {
            if (details == null)
            {
                return;
            }

            // Matching uses ReportPointDetailModel equality, so a detail with the same report
            // point type and injection selects the local instance. If nothing matches, nothing
            // changes.
            var detail = AllAlignmentDetailModels.FirstOrDefault(d => d.Equals(details));
            if (detail != null)
            {
                SelectedAlignmentDetail = detail;
            }
        }

        public override float GetXAlignment(ICurveModel curveModel)
        {
            if (curveModel == null)
                throw new ArgumentNullException(nameof(curveModel));

            if (SelectedAlignmentDetail == null)
                return 0;

            // Returns the negated time of the selected report point on this curve; a point at 120
            // gives -120.
            return -(float)curveModel.ReportPoints.Time(SelectedReportPointKey);
        }

        public override float GetYAlignment(ICurveModel curveModel)
        {
            if (curveModel == null)
                throw new ArgumentNullException(nameof(curveModel));

            if (SelectedAlignmentDetail == null)
                return 0;

            var v = curveModel.ReportPoints.AbsoluteResponse(SelectedReportPointKey);

            // If the curve's report point has no absolute response, the result is NaN.
            if (!v.HasValue)
                return float.NaN;

            return -(float)v.Value;
        }
    }
}
