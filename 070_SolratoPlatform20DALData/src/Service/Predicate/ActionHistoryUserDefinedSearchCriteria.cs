/*
 * Collects the filters for querying ActionHistoryUserDefined rows and turns them into one
 * predicate. The constructor builds every criterion once; callers then set the Is... flags and
 * filter values, and BuildExpression joins all nine criteria with &. Besides the date and
 * identity-name filters that the other action-history criteria also have, it can filter by
 * instrument id and chip id. It can also filter by whether a row has an instrument or a chip at
 * all.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.Remoting;

namespace Solrato.Platform20.DAL.Data.Service.Predicate
{
    public class ActionHistoryUserDefinedSearchCriteria
    {
        public ActionHistoryUserDefinedSearchCriteria()
        {
            // Only EnabledCriteria starts selected. EnabledCriteria, UserDefinedCriteria and
            // EventCriteriaCreated all use predicates that accept every row.
            EnabledCriteria = new BooleanFilterCriteria<Entity.Models.ActionHistoryUserDefined>(r => true, false) { Selected = true };
            UserDefinedCriteria = new BooleanFilterCriteria<Entity.Models.ActionHistoryUserDefined>(r => true, false);
            // TruncateTime strips the time on both sides, so this is an inclusive range of whole
            // days.
            DateCriteria = new SingleDataPointFilterCriteria<Entity.Models.ActionHistoryUserDefined, DoubleDate>((auditLog, doubleDate) => (System.Data.Entity.DbFunctions.TruncateTime(auditLog.Time) >= System.Data.Entity.DbFunctions.TruncateTime(doubleDate.From)) && (System.Data.Entity.DbFunctions.TruncateTime(auditLog.Time) <= System.Data.Entity.DbFunctions.TruncateTime(doubleDate.To)), true);
            IdentityNameCriteria = new SingleDataPointFilterCriteria<Entity.Models.ActionHistoryUserDefined, List<String>>((auditLog, identityNameList) => identityNameList.Contains(auditLog.IdentityName), true);
            // A row with no Instrument passes this filter whatever the list holds. With the list
            // {7}, a row with InstrumentId 7 matches and so does a row with no instrument, while
            // InstrumentId 8 does not. To drop rows that lack an instrument, also select
            // HasInstrumentCriteria.
            InstrumentIdCriteria = new SingleDataPointFilterCriteria<Entity.Models.ActionHistoryUserDefined, List<Int32>>((auditLog, instrumentIdList) => auditLog.Instrument == null || instrumentIdList.Contains(auditLog.Instrument.InstrumentId), true);
            // The same rule holds for chips: a row with no Chip passes, so pair this with
            // HasChipCriteria to require a chip.
            ChipIdCriteria = new SingleDataPointFilterCriteria<Entity.Models.ActionHistoryUserDefined, List<Guid>>((auditLog, chipIdList) => auditLog.Chip == null || chipIdList.Contains(auditLog.Chip.ChipId), true);
            // This and HasChipCriteria only test whether the navigation property is present, and
            // they take no filter value.
            HasInstrumentCriteria = new BooleanFilterCriteria<Entity.Models.ActionHistoryUserDefined>(r => r.Instrument != null, true);
            HasChipCriteria = new BooleanFilterCriteria<Entity.Models.ActionHistoryUserDefined>(r => r.Chip != null, true);
            EventCriteriaCreated = new BooleanFilterCriteria<Entity.Models.ActionHistoryUserDefined>(r => true, false);
        }

        public BooleanFilterCriteria<Entity.Models.ActionHistoryUserDefined> EnabledCriteria { get; }
        public BooleanFilterCriteria<Entity.Models.ActionHistoryUserDefined> UserDefinedCriteria { get; }
        public BooleanFilterCriteria<Entity.Models.ActionHistoryUserDefined> EventCriteriaCreated { get; }
        public SingleDataPointFilterCriteria<Entity.Models.ActionHistoryUserDefined, DoubleDate> DateCriteria { get; }
        public SingleDataPointFilterCriteria<Entity.Models.ActionHistoryUserDefined, List<String>> IdentityNameCriteria { get; }
        public SingleDataPointFilterCriteria<Entity.Models.ActionHistoryUserDefined, List<Int32>> InstrumentIdCriteria { get; }
        public SingleDataPointFilterCriteria<Entity.Models.ActionHistoryUserDefined, List<Guid>> ChipIdCriteria { get; }
        public BooleanFilterCriteria<Entity.Models.ActionHistoryUserDefined> HasInstrumentCriteria { get; }
        public BooleanFilterCriteria<Entity.Models.ActionHistoryUserDefined> HasChipCriteria { get; }

        /// <summary>
        /// Like the other Is... properties, this only reads or writes the Selected flag of the
        /// matching criterion.
        /// </summary>
        public bool IsEventCriteriaCreatedIncluded
        {
            get => EventCriteriaCreated.Selected;
            set => EventCriteriaCreated.Selected = value;
        }

        public bool IsEnabled
        {
            get => EnabledCriteria.Selected;
            set => EnabledCriteria.Selected = value;
        }

        public bool IsUserDefinedCriteriaIncluded
        {
            get => UserDefinedCriteria.Selected;
            set => UserDefinedCriteria.Selected = value;
        }

        public bool IsDateCriteriaIncluded
        {
            get => DateCriteria.Selected;
            set => DateCriteria.Selected = value;
        }

        public bool IsIdentityNameCriteriaIncluded
        {
            get => IdentityNameCriteria.Selected;
            set => IdentityNameCriteria.Selected = value;
        }

        public bool IsInstrumentIdCriteriaIncluded
        {
            get => InstrumentIdCriteria.Selected;
            set => InstrumentIdCriteria.Selected = value;
        }

        public bool IsChipIdCriteriaIncluded
        {
            get => ChipIdCriteria.Selected;
            set => ChipIdCriteria.Selected = value;
        }

        public bool IsHasInstrumentCriteriaIncluded
        {
            get => HasInstrumentCriteria.Selected;
            set => HasInstrumentCriteria.Selected = value;
        }

        public bool IsHasChipCriteriaIncluded
        {
            get => HasChipCriteria.Selected;
            set => HasChipCriteria.Selected = value;
        }

        /// <summary>
        /// All nine criteria are joined with &amp;. So when both InstrumentIdCriteria and
        /// HasInstrumentCriteria take part, only rows that have an instrument whose id is in the
        /// list remain; the same pairing works for chips.
        /// </summary>
        public PredicateExpression<Entity.Models.ActionHistoryUserDefined> BuildExpression()
        {
            return EnabledCriteria
                   & UserDefinedCriteria
                   & EventCriteriaCreated
                   & DateCriteria
                   & IdentityNameCriteria
                   & InstrumentIdCriteria
                   & ChipIdCriteria
                   & HasInstrumentCriteria
                   & HasChipCriteria;
        }
    }
}
