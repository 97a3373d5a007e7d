/*
 * Builds the filter set for searching runs and method templates. Each property is a criterion that
 * the caller switches on with Selected and, for list or choice criteria, fills with Data before
 * combining the predicates. The constructor fixes every filter expression and what each one yields
 * when it is not applied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Solrato.Platform20.DAL.Data.Service.AssayManagerService;
using Solrato.Platform20.DAL.Entity.Models;
using MethodTemplate = Solrato.Platform20.DAL.Entity.Models.MethodTemplate;

namespace Solrato.Platform20.DAL.Data.Service.Predicate
{
    public class RunSearchCriteria
    {
        public MultiFilterCriteria<Run, string> NameCriteria { get; }
        public MultiFilterCriteria<Run, string> DescriptionCriteria { get; }
        public MultiFilterCriteria<Run, string> RegulatedProcedureCriteria { get; }
        public BooleanFilterCriteria<Run> ServiceModeCriteria { get; }
        public MultiChoiceFilterCriteria<GxPItemsModeDal, Run> GxPItemsCriteria { get; }
        public MultiFilterCriteria<Run, string> LigandCriteria { get; }
        public MultiFilterCriteria<Run, string> SolutionCriteria { get; }
        public MultiFilterCriteria<Run, int> InstrumentCriteria { get; }
        public MultiFilterCriteria<Run, Guid> UserCriteria { get; }
        public SingleDataPointFilterCriteria<Run, DoubleDate> DateCriteria { get; }
        public MultiFilterCriteria<Run, Entity.Interfaces.IFolder> FolderCriteria { get; }
        public BooleanFilterCriteria<Run> SearchAbaCriteria { get; }
        public BooleanFilterCriteria<Run> SearchCaptureCriteria { get; }
        public BooleanFilterCriteria<Run> SearchKineticsCriteria { get; }

        /// <summary>
        /// These two work over MethodTemplate rather than Run, so their predicates have a different
        /// type and cannot be joined with the run criteria.
        /// </summary>
        public MultiFilterCriteria<MethodTemplate, string> MethodNameCriteria { get; }
        public MultiFilterCriteria<MethodTemplate, string> MethodDescriptionCriteria { get; }      

        public RunSearchCriteria()
        {
            // The text searches call Contains on the named column for each search string. With
            // false as the unused result, an unselected text search drops out of an | group.
            NameCriteria = new MultiFilterCriteria<Run, string>((r, s) => r.Name.Contains(s), false);
            DescriptionCriteria = new MultiFilterCriteria<Run, string>((r, s) => r.Description.Contains(s), false);
            RegulatedProcedureCriteria = new MultiFilterCriteria<Run, string>((r, s) => r.PublishedVersion.PublishedProcedure.Name.Contains(s), false);
            ServiceModeCriteria = new BooleanFilterCriteria<Run>(true, r => !r.RunType.ServiceModeRequired);
            // Data selects the row. BothNormalAndGxP admits every run, GxpOnly admits only runs
            // with a PublishedVersion and NormalOnly only those without one. GxpAndTools also
            // admits runs whose type matches the fixed application and run-type names.
            GxPItemsCriteria = new MultiChoiceFilterCriteria<GxPItemsModeDal, Run>(new Dictionary<GxPItemsModeDal, Expression<Func<Run, bool>>>
            {
                { GxPItemsModeDal.BothNormalAndGxP, r => true},
                { GxPItemsModeDal.GxpAndTools, r => r.PublishedVersion != null || (r.RunType.Application == "ToolDriver" && r.RunType.TypeOfRun == "SystemCheck112") },
                { GxPItemsModeDal.GxpOnly, r => r.PublishedVersion != null},
                { GxPItemsModeDal.NormalOnly, r => r.PublishedVersion == null}
            });
            
            // The RunId check limits the match to chip spots recorded for this run, not those of
            // other runs on the same chip.
            LigandCriteria = new MultiFilterCriteria<Run, string>((r, s) => r.Chip.ChipSpots.Any(cs => cs.LigandName.Contains(s) && cs.RunId == r.RunId), false);
            // A run matches when any inject in any curve of any cycle names the search string in
            // Solution or MixSolution.
            SolutionCriteria = new MultiFilterCriteria<Run, string>((r, s) => r.Cycles.Any(c => c.Curves.Any(cc => cc.InjectDataCollection.Any(d => d.Solution.Contains(s) || d.MixSolution.Contains(s)))), false);
            // Id filters use true as the unused result, so an unselected one leaves an & chain
            // unchanged. Each selected id widens the match through OR.
            InstrumentCriteria = new MultiFilterCriteria<Run, int>((r, id) => r.Instrument.InstrumentId == id, true);
            UserCriteria = new MultiFilterCriteria<Run, Guid>((r, id) => r.ModifiedBySolratoUser.UserId == id, true);
            // Folders are matched by FolderId alone, so two IFolder objects with the same id
            // select the same runs.
            FolderCriteria = new MultiFilterCriteria<Run, Entity.Interfaces.IFolder>((r, folder) => r.Folder.FolderId == folder.FolderId, true);
            // lowerDate is the Run parameter and upperDate the DoubleDate parameter; they are
            // passed to Expression.Lambda in that order to match Func<Run, DoubleDate, bool>.
            var lowerDate = Expression.Parameter(typeof(Run), "r");
            // The tree names the DateTimeOffset comparison operators and the conversion
            // explicitly. Date on a DateTimeOffset yields a DateTime, which op_Implicit turns back
            // into a DateTimeOffset before the comparison with ModifiedDate. The upper bound is
            // To's date plus one day, compared with strict less-than, so From 5 March and To 7
            // March give From.Date <= ModifiedDate < 8 March 00:00.
            var upperDate = Expression.Parameter(typeof(DoubleDate), "date");
            // Both bounds are cut to their calendar date, so From of 5 March 14:00 admits runs
            // from 5 March 00:00, and To of 7 March admits runs up to the end of 7 March.
            DateCriteria = new SingleDataPointFilterCriteria<Run, DoubleDate>(
                Expression.Lambda<Func<Run, DoubleDate, bool>>(
                    Expression.AndAlso(
                        //Dates are equal or greater than lower pointer (can't use time-of-day due to SQL limitation to 24 hours)
                        Expression.LessThanOrEqual(
                            Expression.Convert(
                                Expression.Property(Expression.Property(upperDate, typeof(DoubleDate).GetMethod("get_From")),
                                    typeof(DateTimeOffset).GetMethod("get_Date")), typeof(DateTimeOffset),
                                typeof(DateTimeOffset).GetMethod("op_Implicit", new Type[] { typeof(DateTime) })),
                            Expression.Property(lowerDate, typeof(Run).GetMethod("get_ModifiedDate")),
                            false,
                            typeof(DateTimeOffset).GetMethod("op_LessThanOrEqual", new Type[] { typeof(DateTimeOffset), typeof(DateTimeOffset) })),
                        //Dates are lower than the day after the upper pointer (can't use time-of-day due to SQL limitation to 24 hours)
                        Expression.LessThan(
                            Expression.Property(lowerDate, typeof(Run).GetMethod("get_ModifiedDate")),
                            Expression.Convert(
                                Expression.Call(Expression.Property(Expression.Property(upperDate, typeof(DoubleDate).GetMethod("get_To")),
                                    typeof(DateTimeOffset).GetMethod("get_Date")), typeof(DateTime).GetMethod("AddDays"), Expression.Constant(1d)), typeof(DateTimeOffset),
                                typeof(DateTimeOffset).GetMethod("op_Implicit", new Type[] { typeof(DateTime) })),
                            false,
                            typeof(DateTimeOffset).GetMethod("op_LessThan", new Type[] { typeof(DateTimeOffset), typeof(DateTimeOffset) })
                        )
                    ),
                lowerDate, upperDate), true);
            // The Aba and capture searches match a run when any inject in any curve of any cycle
            // has that injection type. When unselected they yield false and drop out of an |
            // group.
            SearchAbaCriteria =
                new BooleanFilterCriteria<Run>(
                    r =>
                        r.Cycles.Any(
                            c => c.Curves.Any(cu => cu.InjectDataCollection.Any(i => i.InjectType == InjectionType.Aba))), false);
            SearchCaptureCriteria =
                new BooleanFilterCriteria<Run>(
                    r =>
                        r.Cycles.Any(
                            c => c.Curves.Any(cu => cu.InjectDataCollection.Any(i => i.InjectType == InjectionType.Capture))), false);           
            // Counts as kinetics only when an analyte or regeneration inject has a dissociation time
            // above 60.
            SearchKineticsCriteria =
                new BooleanFilterCriteria<Run>(
                    r =>
                        r.Cycles.Any(
                            c => c.Curves.Any(cu => cu.InjectDataCollection.Any(i => i.DissociationTime > 60 &&
                                (i.InjectType == InjectionType.Analyte ||
                                 i.InjectType == InjectionType.Regeneration)))),
                        false);
            MethodNameCriteria = new MultiFilterCriteria<MethodTemplate, string>((r, s) => r.Name.Contains(s), false);
            MethodDescriptionCriteria = new MultiFilterCriteria<MethodTemplate, string>((r, s) => r.Description.Contains(s), false);
        }
    }
}
