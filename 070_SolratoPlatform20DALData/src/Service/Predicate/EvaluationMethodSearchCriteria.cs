/*
 * Holds the filters for a search over EvaluationTemplate records: name and description substring
 * matches and matches on the modifying user and folder. Each of these is a MultiFilterCriteria
 * over one value type. A hand-built date criterion takes a DoubleDate range as a second parameter.
 * All criteria are created once in the constructor and exposed get-only.
 */
using System;
using System.Linq.Expressions;
using Solrato.Platform20.DAL.Entity.Interfaces;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Service.Predicate
{
    public class EvaluationMethodSearchCriteria
    {
        public MultiFilterCriteria<EvaluationTemplate, string> NameCriteria { get; }
        public MultiFilterCriteria<EvaluationTemplate, string> DescriptionCriteria { get; }
        public MultiFilterCriteria<EvaluationTemplate, Guid> UserCriteria { get; }
        public SingleDataPointFilterCriteria<EvaluationTemplate, DoubleDate> DateCriteria { get; }
        public MultiFilterCriteria<EvaluationTemplate, IFolder> FolderCriteria { get; }

        public EvaluationMethodSearchCriteria()
        {
            // Contains tests for a substring, so a value "abc" matches any Name that includes it
            // anywhere.
            NameCriteria = new MultiFilterCriteria<EvaluationTemplate, string>((r, s) => r.Name.Contains(s));
            DescriptionCriteria =
                new MultiFilterCriteria<EvaluationTemplate, string>((r, s) => r.Description.Contains(s));
            // Matches on the id of the user who last modified the template.
            UserCriteria =
                new MultiFilterCriteria<EvaluationTemplate, Guid>((r, id) => r.ModifiedBySolratoUser.UserId == id, true);
            // Folders are compared by FolderId, not by reference, so different IFolder objects
            // with the same id match.
            FolderCriteria =
                new MultiFilterCriteria<EvaluationTemplate, IFolder>((r, folder) => r.Folder.FolderId == folder.FolderId, true);

            ParameterExpression p1 = Expression.Parameter(typeof(EvaluationTemplate), "r");
            ParameterExpression p2 = Expression.Parameter(typeof(DoubleDate), "date");

            // Tests From.Date <= ModifiedDate. Both sides are DateTimeOffset? because ModifiedDate
            // is nullable, and a lifted comparison with a null ModifiedDate yields false, so
            // templates with no modified date fail the date filter.
            Expression modifiedDateIsGreaterThanFromDate = Expression.LessThanOrEqual(
                Expression.Convert(
                    Expression.Convert(Expression.Property(Expression.Property(p2, typeof(DoubleDate).
                        GetProperty("From")), typeof(DateTimeOffset).GetProperty("Date")), typeof(DateTimeOffset)),
                    typeof(DateTimeOffset?)),
                Expression.Property(p1, typeof(EvaluationTemplate).GetProperty("ModifiedDate")));
            // The upper bound is To.Date at the start of that day, inclusive, with no day added.
            Expression modifiedDateIsLessThanToDate = Expression.LessThanOrEqual(
                Expression.Property(p1, typeof(EvaluationTemplate).GetProperty("ModifiedDate")),
                Expression.Convert(
                    Expression.Convert(Expression.Property(Expression.Property(p2, typeof(DoubleDate).
                        GetProperty("To")), typeof(DateTimeOffset).GetProperty("Date")), typeof(DateTimeOffset)),
                    typeof(DateTimeOffset?)));

            Expression<Func<EvaluationTemplate, DoubleDate, bool>> p1AndP2FilterExpression =
                Expression.Lambda<Func<EvaluationTemplate, DoubleDate, bool>>(
                    Expression.AndAlso(modifiedDateIsGreaterThanFromDate, modifiedDateIsLessThanToDate),
                    p1, p2);

            // The lambda's second parameter is the DoubleDate range the criterion supplies when
            // the filter is applied.
            DateCriteria =
                new SingleDataPointFilterCriteria<EvaluationTemplate, DoubleDate>(p1AndP2FilterExpression, true);
        }
    }
}
