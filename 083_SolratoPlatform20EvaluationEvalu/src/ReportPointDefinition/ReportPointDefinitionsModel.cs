/*
 * Keeps an ordered, editable list of report point definitions and the links between them, where a
 * definition names another as its relative through RelativeReportPointName. Adding, removing and
 * updating check names first; removing and renaming rewrite the relative name of every definition
 * that pointed at the old name, so the links follow the change. Only used definitions take part in
 * the relative chains from which relative choices are offered.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition
{
  public class ReportPointDefinitionsModel
  {
    /// <summary>
    /// The input is copied into a new list, so later changes to the source sequence do not reach
    /// this model, though the definition objects are shared.
    /// </summary>
    public ReportPointDefinitionsModel(IEnumerable<ReportPointDefinitionModel> reportPointDefinitions)
    {
      ReportPointDefinitionsList = reportPointDefinitions.ToList();
    }

    private List<ReportPointDefinitionModel> ReportPointDefinitionsList { get; set; }
    public IEnumerable<ReportPointDefinitionModel> ReportPointDefinitions => ReportPointDefinitionsList;
    /// <summary>
    /// Filters lazily, so IsUsed is read again each time this is enumerated.
    /// </summary>
    public IEnumerable<ReportPointDefinitionModel> UsedReportPointDefinitions => ReportPointDefinitions.Where(d => d.IsUsed);

    public void AddCustomReportPointDefinition(ReportPointDefinitionModel reportPointDefinition)
    {
      if (reportPointDefinition == null)
      {
        throw new ArgumentNullException(nameof(reportPointDefinition));
      }

      // The duplicate check goes through GetReportPointDefinition, which compares names
      // case-sensitively, so "RP1" and "rp1" can both be added.
      if (GetReportPointDefinition(reportPointDefinition.Name) != null)
      {
        throw new ArgumentException("A report point defintion with the same name does already exist.");
      }

      ReportPointDefinitionsList.Add(reportPointDefinition);
    }

    public void RemoveCustomReportPointDefinition(string reportPointDefinitionName)
    {
      ReportPointDefinitionModel reportPointDefinitionToRemove = GetReportPointDefinition(reportPointDefinitionName);
      if (reportPointDefinitionToRemove == null)
      {
        throw new ArgumentException("The report point defintion with this name does not exist.");
      }

      // Definitions that pointed at the removed one are reset to an empty relative name
      // before the removal, so none keeps a dangling name.
      UpdateRelativeReportPointName(reportPointDefinitionName, string.Empty);
      ReportPointDefinitionsList.Remove(reportPointDefinitionToRemove);
    }

    public void UpdateCustomReportPointDefinition(ReportPointDefinitionModel originalReportPointDefinition,
      ReportPointDefinitionModel updatedReportPointDefinition)
    {
      if (originalReportPointDefinition == null)
      {
        throw new ArgumentNullException(nameof(originalReportPointDefinition));
      }

      if (updatedReportPointDefinition == null)
      {
        throw new ArgumentNullException(nameof(updatedReportPointDefinition));
      }

      // The stored definition is found by name, so the argument need not be the same instance as
      // the one in the list.
      ReportPointDefinitionModel savedReportPointDefinition = GetReportPointDefinition(originalReportPointDefinition.Name);
      if (savedReportPointDefinition == null)
      {
        throw new ArgumentException("The original report point defintion does not exist.");
      }

      // Check if name of report point defintion has been changed
      if (!updatedReportPointDefinition.Name.Equals(originalReportPointDefinition.Name))
      {
        // Check if new name does already exist
        if (NameExists(updatedReportPointDefinition.Name))
        {
          // NameExists ignores case and also sees the definition being renamed, so renaming "RP1"
          // to "rp1" throws here.
          throw new ArgumentException("The new report point defintion name does already exist.");
        }

        // Definitions pointing at the old name are redirected before the swap; the updated
        // definition is not in the list yet and is not touched.
        UpdateRelativeReportPointName(originalReportPointDefinition.Name, updatedReportPointDefinition.Name);
      }

      // Change new definition
      int indexToChange = ReportPointDefinitionsList.IndexOf(savedReportPointDefinition);
      // Replacing in place keeps the definition's position in the list.
      ReportPointDefinitionsList[indexToChange] = updatedReportPointDefinition;
    }

    private void UpdateRelativeReportPointName(string originalDefinitionName, string updatedDefinitionName)
    {
      // Used and unused definitions are redirected alike. A null
      // RelativeReportPointName is simply not matched.
      IEnumerable<ReportPointDefinitionModel> changableRelativeDefinitions = ReportPointDefinitions.Where(d => string.Equals(d.RelativeReportPointName, originalDefinitionName));
      foreach (ReportPointDefinitionModel changableRelativeDefinition in changableRelativeDefinitions)
      {
        changableRelativeDefinition.SetRelativeReportPointName(updatedDefinitionName);
      }
    }

    public bool NameExists(string reportPointDefinitionName)
    {
      // Matches names ordinally, ignoring case, unlike GetReportPointDefinition.
      return ReportPointDefinitions.Any(r => r.Name.Equals(reportPointDefinitionName, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// Leaves out the definition itself and every used definition depending on it directly or
    /// through a chain, so a choice cannot point back into its own chain. Example: with used A, B
    /// relative to A and C relative to B, asking for A excludes A, B and C.
    /// </summary>
    public IEnumerable<ReportPointDefinitionModel> GetPossibleRelativeReportPointDefinitions(ReportPointDefinitionModel reportPointDefinitionModel)
    {
      if (reportPointDefinitionModel == null)
      {
        throw new ArgumentNullException(nameof(reportPointDefinitionModel));
      }

      ReportPointDefinitionModel savedReportPointDefinition = GetReportPointDefinition(reportPointDefinitionModel.Name);
      if (savedReportPointDefinition == null)
      {
        throw new ArgumentException("The report point defintion does not exist.");
      }

      List<ReportPointDefinitionModel> relativeReportPointDefinitions = GetRelativeReportPointDefinitions(reportPointDefinitionModel);
      relativeReportPointDefinitions.Add(savedReportPointDefinition);

      List<ReportPointDefinitionModel> possibleReportPointDefinitions = UsedReportPointDefinitions.ToList();
      // The loop walks a copy, because removing from the list being iterated would throw.
      foreach (ReportPointDefinitionModel possibleReportPointDefinition in possibleReportPointDefinitions.ToList())
      {
        if (relativeReportPointDefinitions.Contains(possibleReportPointDefinition))
        {
          possibleReportPointDefinitions.Remove(possibleReportPointDefinition);
        }
      }

      return possibleReportPointDefinitions;
    }

    /// <summary>
    /// Collects depth-first every used definition whose relative chain leads to the given one: each
    /// direct dependent, then its own dependents. Each used definition needs a non-null
    /// RelativeReportPointName, since Equals is called on it, and the chain must not loop, or the
    /// recursion never ends.
    /// </summary>
    public List<ReportPointDefinitionModel> GetRelativeReportPointDefinitions(ReportPointDefinitionModel reportPointDefinitionModel)
    {
      IEnumerable<ReportPointDefinitionModel> directRelativeReportPointDefinitions =
        UsedReportPointDefinitions.Where(rpd => rpd.RelativeReportPointName.Equals(reportPointDefinitionModel.Name));

      ReportPointDefinitionModel[] models = directRelativeReportPointDefinitions as ReportPointDefinitionModel[] ?? directRelativeReportPointDefinitions.ToArray();
      if (models.Any())
      {
        var indirectRelativeReportPointDefinitions = new List<ReportPointDefinitionModel>();
        // Recursive call for indirect related report point definitions
        foreach (ReportPointDefinitionModel relativeReportPointDefinition in models)
        {
          indirectRelativeReportPointDefinitions.Add(relativeReportPointDefinition);
          indirectRelativeReportPointDefinitions.AddRange(GetRelativeReportPointDefinitions(relativeReportPointDefinition));
        }

        return indirectRelativeReportPointDefinitions;
      }

      return new List<ReportPointDefinitionModel>();
    }

    public ReportPointDefinitionModel GetReportPointDefinition(string reportPointDefinitionName)
    {
      // Exact, case-sensitive name match; null when nothing matches.
      return ReportPointDefinitions.FirstOrDefault(r => r.Name.Equals(reportPointDefinitionName));
    }

    /// <summary>
    /// The copy has its own list but shares the definition objects, so IsUsed or relative name
    /// changes made through one model show in the other.
    /// </summary>
    public ReportPointDefinitionsModel Clone()
    {
      return new ReportPointDefinitionsModel(ReportPointDefinitions);
    }
  }
}
