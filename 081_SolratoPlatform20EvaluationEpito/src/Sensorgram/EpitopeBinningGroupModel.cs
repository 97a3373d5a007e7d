/*
 * Holds the settings for one curve group used to classify binding responses: a pair of horizontal
 * limits and an integration window on X, all stored in an EpitopeBinningSensorgramGroupEntity. The
 * entity keeps limits in stored units, while the screen limits are converted through
 * INormalizationConversions using the group's first curve. Setting a screen limit converts both
 * limits back and writes them to the entity. CalculateResponse takes the median Y inside the
 * integration window, and CalculateBlockingInfo compares it against the screen limits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.BelbeZo.Statistics;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Sensorgram
{
    public class EpitopeBinningGroupModel
    {
        /// <summary>
        /// Width used both for the default gap between the lower and upper limits and for the
        /// default integration window length.
        /// </summary>
        private const int UpperLimitOffset = 10;
        private readonly INormalizationConversions _alignmentsModel;

        private readonly ICurveGroupModel _groupModel;

        /// <summary>
        /// The defaults are lower 3, upper 13 and an integration window from 0 to 10.
        /// </summary>
        public static EpitopeBinningSensorgramGroupEntity CreateDefaultEntity()
        {
            return new EpitopeBinningSensorgramGroupEntity
            {
                GroupId=string.Empty,
                LowerLimit = 3,
                UpperLimit = 3+UpperLimitOffset,
                LeftIntegrationPos = 0,
                RightIntegrationPos = UpperLimitOffset
            };
        }

        /// <summary>
        /// SetHorizontalLimits must run after _alignmentsModel and _groupModel are assigned,
        /// because it converts the entity limits using the first curve of the group.
        /// </summary>
        public EpitopeBinningGroupModel(EpitopeBinningSensorgramGroupEntity entity, INormalizationConversions alignmentsModel, ICurveGroupModel groupModel)
        {
            Entity = entity;
            GroupId = groupModel.GroupKey;
            _alignmentsModel = alignmentsModel;
            _groupModel = groupModel;
            SetHorizontalLimits();
        }

        /// <summary>
        /// Places the window 5 after the matching injection's stop time, so a stop at 200 gives 205
        /// to 215. It returns with nothing changed if the curve is null, no injection matches type,
        /// index and sub-injection, or the stop time is unknown.
        /// </summary>
        public void CalculateDefaultIntegrationPos(ICurveModel curve, InjectionTypeAndIndexAndSubInjectionModel injection)
        {
            if (curve == null)
            {
                return;
            }
            var subInjectionIndex = injection.NamedSubInjection.ToSubInjection();
            var injectionIndex =
                curve.Injections.InjectionTypeAndIndexAndSubIndexModels.FirstOrDefault(
                    i => Equals(i.InjectionType, injection.InjectionType) && Equals(i.InjectionIndex, injection.Index) &&
                         Equals(i.SubInjectionIndex, subInjectionIndex));
            if (injectionIndex == null)
            {
                return;
            }
            var stop = curve.Injections.InjectionStopTime(injectionIndex);
            if (stop == null)
            {
                return;
            }
            LeftIntegrationPos = (float) stop.Value + 5;
            RightIntegrationPos = LeftIntegrationPos + UpperLimitOffset;
        }


        /// <summary>
        /// Min and Max keep lower below upper even if the conversion reverses the order of the two
        /// values.
        /// </summary>
        private double LowerLimitWithNormalization
        {
            get { return CalculateLimits().Min(); }
        }

        private double UpperLimitWithNormalization
        {
            get { return CalculateLimits().Max(); }
        }

        private List<double> CalculateLimits()
        {
            return new List<double>
            {
                CalculateLimit(Entity.LowerLimit),
                CalculateLimit(Entity.UpperLimit)
            };
        }

        /// <summary>
        /// Uses only the group's first curve. With no curves, the limit passes through unconverted.
        /// </summary>
        private double CalculateLimit(double limit)
        {
            var curve = _groupModel.AllCurves.FirstOrDefault();
            if (curve == null)
            {
                return limit;
            }
            return _alignmentsModel.CalculateNormalizationConversion(curve, limit);
        }

        /// <summary>
        /// Inverse of CalculateLimits: turns the current screen limits back into stored entity
        /// units.
        /// </summary>
        private List<double> DeNormalizedLimits()
        {
            return new List<double>
            {
                CalculateDeNormalizedLimit(LowerScreenLimit),
                CalculateDeNormalizedLimit(UpperScreenLimit)
            };
        }

        private double CalculateDeNormalizedLimit(double limit)
        {
            var curve = _groupModel.AllCurves.FirstOrDefault();
            if (curve == null)
            {
                return limit;
            }
            return _alignmentsModel.CalculateNormalizationDeConversion(curve, limit);
        }

        /// <summary>
        /// Setting lower 2 gives upper 12. Each assignment rewrites the entity limits. The first
        /// assignment uses the old upper limit, so the entity is consistent only after the second.
        /// </summary>
        public void SetDefaultHorizontalBoundaryLines(double lower)
        {
            LowerScreenLimit = lower;
            UpperScreenLimit = lower + UpperLimitOffset;
        }

        public float LeftIntegrationPos
        {
            get { return Entity.LeftIntegrationPos; }
            set
            {
                Entity.LeftIntegrationPos = value;
                UpdateLimits();
            }
        }

        public float RightIntegrationPos
        {
            get { return Entity.RightIntegrationPos; }
            set
            {
                Entity.RightIntegrationPos = value;
                UpdateLimits();
            }
        }

        public string GroupId
        {
            get { return Entity.GroupId; }
            internal set { Entity.GroupId = value; }
        }

        private double _lowerScreenLimit;

        public double LowerScreenLimit
        {
            get
            {
                return _lowerScreenLimit;
            }
            set
            {
                // Writing one screen limit re-derives both entity limits from the two current
                // screen values, taking the smaller as LowerLimit.
                _lowerScreenLimit = value;
                UpdateHorizontalLimits();
            }
        }

        private void UpdateHorizontalLimits()
        {
            var deNormalizedLimits = DeNormalizedLimits();
            Entity.LowerLimit = deNormalizedLimits.Min();
            Entity.UpperLimit = deNormalizedLimits.Max();
            UpdateLimits();
        }

        private double _upperScreenLimit;
        public double UpperScreenLimit
        {
            get
            {
                return _upperScreenLimit;
            }
            set
            {
                _upperScreenLimit = value;
                UpdateHorizontalLimits();
            }
        }

        /// <summary>
        /// Assigns the backing fields directly, so the entity is not rewritten by a round trip
        /// through the setters.
        /// </summary>
        public void SetHorizontalLimits()
        {
            _lowerScreenLimit = LowerLimitWithNormalization;
            _upperScreenLimit = UpperLimitWithNormalization;
        }

        internal static void UpdateLimits()
        {
        }

        /// <summary>
        /// A missing XStart or XEnd compares false, so it does not trigger the early NaN return.
        /// NaN samples are dropped before the median is taken, so 1, NaN, 3, 10 gives 3. If nothing
        /// is left, the result is NaN.
        /// </summary>
        internal double CalculateResponse(XyValues values)
        {
            if ((values.XStart > RightIntegrationPos) || (values.XEnd < LeftIntegrationPos))
            {
                return double.NaN;
            }

            var yValues =
                values.CreateXyValuesFromX(LeftIntegrationPos, RightIntegrationPos)
                    .YValues.Where(v => !double.IsNaN(v))
                    .ToArray();

            return yValues.Length < 1 ? double.NaN : yValues.Median();
        }

        /// <summary>
        /// With screen limits 3 and 13, a response of 2 is Blocking, 13 is NonBlocking and 8 is
        /// Uncertain. A NaN response gives NoData. The Blocking test runs first, so it wins if the
        /// limits overlap.
        /// </summary>
        internal EpitopeBinningBlockResponse CalculateBlockingInfo(XyValues values)
        {
            var response = CalculateResponse(values);
            if (double.IsNaN(response) )
            {
                return EpitopeBinningBlockResponse.NoData;
            }
            if (response <= LowerScreenLimit)
            {
                return EpitopeBinningBlockResponse.Blocking;
            }
            if (response >= UpperScreenLimit)
            {
                return EpitopeBinningBlockResponse.NonBlocking;
            }
            return EpitopeBinningBlockResponse.Uncertain;
        }

        /// <summary>
        /// Set only in the constructor. All limits and integration positions are read from and
        /// written to this instance.
        /// </summary>
        public EpitopeBinningSensorgramGroupEntity Entity { get; }
    }
}
