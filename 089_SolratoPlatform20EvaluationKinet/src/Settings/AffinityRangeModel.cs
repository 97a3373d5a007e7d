/*
 * Wraps an AffinityRangeEntity so that a time window can be placed relative to one of three
 * injection time points: start, stop or dissociation end. Each public property reads or writes the
 * entity directly. RelativePosition is mapped by name between the business enum and the DAL enum.
 * GetTime picks the anchor time for the position and shifts it by the caller's x adjustment, then
 * adds RelativeTime, which is negated for the Before positions. Clone, CopyFrom, the equality
 * members and the static validators let editing code work on a copy and check values before
 * writing them back.
 */
using System;

using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    public class AffinityRangeModel
    {
        /// <summary>
        /// The model keeps no copy of the values; every property reads from and writes to this
        /// entity.
        /// </summary>
        private AffinityRangeEntity Entity { get; set; }

        public double RelativeTime
        {
            get { return Entity.RelativeTime; }
            set { Entity.RelativeTime = value; }
        }

        public int Window
        {
            get { return Entity.Window; }
            set { Entity.Window = value; }
        }

        public RelativePosition RelativePosition
        {
            get { return EnumConverter.MapByName<RelativePosition>(Entity.RelativePosition); }
            set { Entity.RelativePosition = EnumConverter.MapByName<RelativePositionDal>(value); }
        }

        private double RelativeTimeWithSign
        {
            get
            {
                // Before positions give a negative offset, so the time lies ahead of the anchor;
                // for example, BeforeStart with RelativeTime 5 gives -5.
                switch (RelativePosition)
                {
                    case RelativePosition.BeforeStart:
                    case RelativePosition.BeforeEnd:
                    case RelativePosition.BeforeDissociationEnd:
                        return -RelativeTime;
                    // AfterStart, AfterEnd and AfterDissociationEnd add the offset.
                    default:
                        return RelativeTime;
                }
            }
        }

        public AffinityRangeModel(AffinityRangeEntity entity)
        {
            Entity = entity;
        }

        /// <summary>
        /// Returns an entity, not a model; callers wrap it with the constructor. The defaults put
        /// the range RelativeTime 5 before the injection's stop time, with Window 5.
        /// </summary>
        public static AffinityRangeEntity CreateDefaultEntity()
        {
            var entity = new AffinityRangeEntity
            {
                RelativePosition = EnumConverter.MapByName<RelativePositionDal>(RelativePosition.BeforeEnd),
                RelativeTime = 5,
                Window = 5
            };

            return entity;
        }

        /// <summary>
        /// The result is null when the position maps to no anchor or the anchor time is null,
        /// because the lifted additions carry null through both sums.
        /// </summary>
        public double? GetTime(IInjectWindow injection, double xAdjustment)
        {
            double? time = GetTimeAtRelativePosition(injection) + xAdjustment;
            double offset = RelativeTimeWithSign;
            // Example: stop 300, xAdjustment -120, BeforeEnd, RelativeTime 5 gives 175.
            return time + offset;
        }

        /// <summary>
        /// Each Before and After pair shares one anchor, and only the sign from
        /// RelativeTimeWithSign tells them apart; a position outside these six returns null.
        /// </summary>
        private double? GetTimeAtRelativePosition(IInjectWindow injection)
        {
            switch (RelativePosition)
            {
                case RelativePosition.AfterStart:
                case RelativePosition.BeforeStart:
                    return injection.StartTime;
                case RelativePosition.AfterEnd:
                case RelativePosition.BeforeEnd:
                    return injection.StopTime;
                case RelativePosition.AfterDissociationEnd:
                case RelativePosition.BeforeDissociationEnd:
                    return injection.DissociationEndTime;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Copies the stored DAL enum value directly, so no name mapping takes place; the clone
        /// gets its own new entity, so editing it leaves this model unchanged.
        /// </summary>
        public AffinityRangeModel Clone()
        {
            var entity = new AffinityRangeEntity
            {
                RelativePosition = Entity.RelativePosition,
                RelativeTime = Entity.RelativeTime,
                Window = Entity.Window
            };

            return new AffinityRangeModel(entity);
        }

        /// <summary>
        /// Writes through the setters, so the values land in this model's existing entity instead
        /// of replacing it; RelativePosition goes through both enum mappings.
        /// </summary>
        public void CopyFrom(AffinityRangeModel other)
        {
            if (other == null)
                throw new ArgumentNullException("other");

            RelativePosition = other.RelativePosition;
            RelativeTime = other.RelativeTime;
            Window = other.Window;
        }

        public static bool ValidateRelativeTime(double relativeTime)
        {
            // Only infinities and NaN fail; zero and negative values pass.
            return !(Double.IsInfinity(relativeTime) || Double.IsNaN(relativeTime));
        }

        public static bool ValidateWindow(int window)
        {
            // Both bounds are inclusive: 1 and 35 pass, while 0 and 36 fail.
            return window >= 1 && window <= 35;
        }

        protected bool Equals(AffinityRangeModel other)
        {
            // The static object.Equals compares boxed values, so two NaN RelativeTime values count
            // as equal here.
            return other != null
                && Equals(RelativeTime, other.RelativeTime)
                && Equals(Window, other.Window)
                && Equals(RelativePosition, other.RelativePosition);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact same runtime type, so a derived instance never equals a base one.
            if (obj.GetType() != GetType()) return false;
            return Equals((AffinityRangeModel)obj);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiplications wrap on overflow instead of throwing; the hash
            // uses the same three values that Equals compares.
            unchecked
            {
                return ((RelativeTime.GetHashCode() * 397) ^ Window) * 397 ^ (int)RelativePosition;
            }
        }
    }
}
