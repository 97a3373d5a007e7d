/*
 * Builds the search filters for Evaluation records. Each filter pairs a lambda, which tests one
 * evaluation against one search value, with a flag passed to the filter type. All filters are
 * created once in the constructor and exposed through get-only properties, so callers cannot
 * replace them. Text filters match substrings and id filters use equality. Several filters walk
 * runs, cycles, curves and inject data, and match when any nested item qualifies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Interfaces;
using Solrato.Platform20.DAL.Data.Service.AssayManagerService;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Service.Predicate
{
  public class EvaluationSearchCriteria
  {
    public MultiFilterCriteria<Evaluation, String> NameCriteria { get; }
    public MultiFilterCriteria<Evaluation, String> DescriptionCriteria { get; }
    public MultiFilterCriteria<Evaluation, String> RegulatedProcedureCriteria { get; }
    public BooleanFilterCriteria<Evaluation> ServiceModeCriteria { get; }
    public MultiChoiceFilterCriteria<GxPItemsModeDal, Evaluation> GxPItemsCriteria { get; }
    public MultiFilterCriteria<Evaluation, String> LigandCriteria { get; }
    public MultiFilterCriteria<Evaluation, String> SolutionCriteria { get; }
    public MultiFilterCriteria<Evaluation, Int32> InstrumentCriteria { get; }
    public MultiFilterCriteria<Evaluation, Guid> UserCriteria { get; }
    public SingleDataPointFilterCriteria<Evaluation, DoubleDate> DateCriteria { get; }
    public MultiFilterCriteria<Evaluation, IFolder> FolderCriteria { get; }
    public BooleanFilterCriteria<Evaluation> SearchAbaCriteria { get; }
    public BooleanFilterCriteria<Evaluation> SearchCaptureCriteria { get; }
    public BooleanFilterCriteria<Evaluation> SearchKineticsCriteria { get; }

    [System.Diagnostics.CodeAnalysis.SuppressMessage(
      "Microsoft.Maintainability",
      "CA1506:AvoidExcessiveClassCoupling",
      Justification = "The evaluation search involves many data types to create the complete criteria.")]
    public EvaluationSearchCriteria()
    {
      NameCriteria = new MultiFilterCriteria<Evaluation, String>((r, s) => r.Name.Contains(s), false);
      DescriptionCriteria = new MultiFilterCriteria<Evaluation, String>((r, s) => r.EvaluationData.Description.Contains(s), false);
      // Matches when at least one run's published procedure name contains the text, so an
      // evaluation with no runs never matches.
      RegulatedProcedureCriteria = new MultiFilterCriteria<Evaluation, String>((e, s) => e.Runs.Any(r => r.PublishedVersion.PublishedProcedure.Name.Contains(s)), false);
      // All over an empty Runs collection is true, so an evaluation with no runs passes this
      // service mode filter.
      ServiceModeCriteria = new BooleanFilterCriteria<Evaluation>(true, e => e.Runs.All(r => r.RunType.ServiceModeRequired == false));

      // Each mode maps to an expression tree. GxpAndTools and GxpOnly test the same IsGxpMode
      // flag, and BothNormalAndGxP accepts every evaluation. Dictionary.Add throws on a duplicate
      // key.
      var gxPItemsCriteria = new Dictionary<GxPItemsModeDal, System.Linq.Expressions.Expression<Func<Evaluation, bool>>>();
      gxPItemsCriteria.Add(GxPItemsModeDal.BothNormalAndGxP, r => true);
      gxPItemsCriteria.Add(GxPItemsModeDal.GxpAndTools, r => r.IsGxpMode);
      gxPItemsCriteria.Add(GxPItemsModeDal.GxpOnly, r => r.IsGxpMode);
      gxPItemsCriteria.Add(GxPItemsModeDal.NormalOnly, r => r.IsGxpMode == false);
      GxPItemsCriteria = new MultiChoiceFilterCriteria<GxPItemsModeDal, Evaluation>(gxPItemsCriteria);

      // The RunId check keeps only chip spots that belong to the same run, so a matching ligand on
      // a spot tied to another run does not count.
      LigandCriteria = new MultiFilterCriteria<Evaluation, String>((e, s) => e.Runs.Any(r => r.Chip.ChipSpots.Any(cs => cs.LigandName.Contains(s) && cs.RunId == r.RunId)), false);
      // Matches if the Solution or the MixSolution text of any inject, in any curve, cycle or run,
      // contains the search text.
      SolutionCriteria = new MultiFilterCriteria<Evaluation, String>((e, s) => e.Runs.Any(r => r.Cycles.Any(c => c.Curves.Any(cc => cc.InjectDataCollection.Any(d => d.Solution.Contains(s) || d.MixSolution.Contains(s))))), false);
      InstrumentCriteria = new MultiFilterCriteria<Evaluation, Int32>((e, id) => e.Runs.Any(r => r.Instrument.InstrumentId == id), true);
      UserCriteria = new MultiFilterCriteria<Evaluation, Guid>((r, id) => r.EvaluationData.SolratoUserModifiedBy.UserId == id, true);
      // Folders are compared by FolderId, so two different IFolder objects with the same id match.
      FolderCriteria = new MultiFilterCriteria<Evaluation, IFolder>((r, folder) => r.Folder.FolderId == folder.FolderId, true);
      // For example, From on day 2 at 14:00 and To on day 5 at 09:00 match modified dates from day
      // 2 at 00:00 up to, but not including, day 6 at 00:00.
      DateCriteria = new SingleDataPointFilterCriteria<Evaluation, DoubleDate>((r, date) => date.From.Date <= r.EvaluationData.ModifiedDate && r.EvaluationData.ModifiedDate < date.To.Date.AddDays(1), true);
      // True when any inject in the evaluation's runs has the Aba type. The next filter does the
      // same for Capture.
      SearchAbaCriteria = new BooleanFilterCriteria<Evaluation>(e => e.Runs.Any(r => r.Cycles.Any(c => c.Curves.Any(cu => cu.InjectDataCollection.Any(i => i.InjectType == InjectionType.Aba)))), false);
      SearchCaptureCriteria = new BooleanFilterCriteria<Evaluation>(e => e.Runs.Any(r => r.Cycles.Any(c => c.Curves.Any(cu => cu.InjectDataCollection.Any(i => i.InjectType == InjectionType.Capture)))), false);
      // Only Analyte or Regeneration injects with a dissociation time strictly above 60 count;
      // exactly 60 does not match.
      SearchKineticsCriteria = new BooleanFilterCriteria<Evaluation>(e => e.Runs.Any(r => r.Cycles.Any(c => c.Curves.Any(cu => cu.InjectDataCollection.Any(i => i.DissociationTime > 60 && (i.InjectType == InjectionType.Analyte || i.InjectType == InjectionType.Regeneration))))), false);
    }
  }
}
