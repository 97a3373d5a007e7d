/*
 * Collects the filters for querying ActionHistoryUser login and logout rows and builds one
 * predicate from them. The constructor builds each criterion once, and the Is... properties toggle
 * their Selected flags. BuildExpression treats the two event-type filters as alternatives and
 * every other filter as a requirement. It also offers a single-user filter by UserId next to the
 * date and identity-name filters.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Solrato.Platform20.DAL.Data.Service.Predicate
{
    public class ActionHistoryUserSearchCriteria
    {
        public ActionHistoryUserSearchCriteria()
        {
            // Only EnabledCriteria starts selected. Its predicate and that of UserCriteria accept
            // every row.
            EnabledCriteria = new BooleanFilterCriteria<Entity.Models.ActionHistoryUser>(r => true, false) { Selected = true };
            UserCriteria = new BooleanFilterCriteria<Entity.Models.ActionHistoryUser>(r => true, false);
            // This and EventCriteriaLogout each test a single EventType value. BuildExpression ORs
            // them, so selecting both yields both login and logout rows.
            EventCriteriaLogon = new BooleanFilterCriteria<Entity.Models.ActionHistoryUser>(r => r.EventType == Entity.Models.ActionHistoryUserEventType.Login, false);
            EventCriteriaLogout = new BooleanFilterCriteria<Entity.Models.ActionHistoryUser>(r => r.EventType == Entity.Models.ActionHistoryUserEventType.Logout, false);
            // Matches a single user by comparing UserId with one Guid, unlike the list-based
            // identity-name filter.
            ItemIdCriteria = new SingleDataPointFilterCriteria<Entity.Models.ActionHistoryUser, Guid>((r, id) => r.UserId == id, true);
            // TruncateTime strips times on both sides, giving an inclusive range of whole days.
            DateCriteria = new SingleDataPointFilterCriteria<Entity.Models.ActionHistoryUser, DoubleDate>((auditLog, doubleDate) => (System.Data.Entity.DbFunctions.TruncateTime(auditLog.Time) >= System.Data.Entity.DbFunctions.TruncateTime(doubleDate.From)) && (System.Data.Entity.DbFunctions.TruncateTime(auditLog.Time) <= System.Data.Entity.DbFunctions.TruncateTime(doubleDate.To)), true);
            // An empty name list matches no row when this criterion applies.
            IdentityNameCriteria = new SingleDataPointFilterCriteria<Entity.Models.ActionHistoryUser, List<String>>((auditLogUser, identityNameList) => identityNameList.Contains(auditLogUser.IdentityName), true);
        }

        public BooleanFilterCriteria<Entity.Models.ActionHistoryUser> EnabledCriteria { get; }
        public BooleanFilterCriteria<Entity.Models.ActionHistoryUser> UserCriteria { get; }
        public BooleanFilterCriteria<Entity.Models.ActionHistoryUser> EventCriteriaLogon { get; }
        public BooleanFilterCriteria<Entity.Models.ActionHistoryUser> EventCriteriaLogout { get; }
        public SingleDataPointFilterCriteria<Entity.Models.ActionHistoryUser, Guid> ItemIdCriteria { get; }
        public SingleDataPointFilterCriteria<Entity.Models.ActionHistoryUser, DoubleDate> DateCriteria { get; }
        public SingleDataPointFilterCriteria<Entity.Models.ActionHistoryUser, List<String>> IdentityNameCriteria { get; }

        public bool IsEnabled
        {
            get => EnabledCriteria.Selected;
            set => EnabledCriteria.Selected = value;
        }

        public bool IsUserCriteriaIncluded
        {
            get => UserCriteria.Selected;
            set => UserCriteria.Selected = value;
        }

        public bool IsEventCriteriaLogoutIncluded
        {
            get => EventCriteriaLogout.Selected;
            set => EventCriteriaLogout.Selected = value;
        }

        public bool IsEventCriteriaLogonIncluded
        {
            get => EventCriteriaLogon.Selected;
            set => EventCriteriaLogon.Selected = value;
        }

        public bool IsItemIdCriteriaIncluded
        {
            get => ItemIdCriteria.Selected;
            set => ItemIdCriteria.Selected = value;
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

        public PredicateExpression<Entity.Models.ActionHistoryUser> BuildExpression()
        {
            // The parentheses matter because C# gives & higher precedence than |. Without them the
            // chain would parse as (Enabled & User & Logon) | (Logout & ItemId & Date &
            // IdentityName). Logout rows would then skip the first two filters, and login rows
            // would skip the last three.
            return EnabledCriteria
                & UserCriteria
                & (EventCriteriaLogon | EventCriteriaLogout)
                & ItemIdCriteria
                & DateCriteria
                & IdentityNameCriteria;
        }
    }
}
