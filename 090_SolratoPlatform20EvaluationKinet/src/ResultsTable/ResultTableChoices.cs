/*
 * Builds the tree of column choices a user picks result-table columns from, and sorts the model's
 * chosen columns into named groups for display. CollectSelectableGroups puts together root groups
 * for general, quality, optional quality-prediction and injection-variable columns, plus one group
 * per available fit model. Each leaf wraps one IResultTableColumn and yields exactly one
 * ResultTableColumnViewModel. The injection group starts empty and is filled later by
 * UpdateInjectColumns from the curves of the given series. SetChosenColumns writes a selection
 * back to the shared ResultTableModel, and CollectChosenColumns reads it out again, grouped by
 * column type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ColumnCalculator;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.ResultsTable
{
  internal class ResultTableChoices
  {
    private readonly ResultTableModel _model;
    private readonly bool _isQualityPredictionColumnsAvailable;

    /// <summary>
    /// A new column object is built on every get, so callers never share one instance.
    /// </summary>
    public static IResultTableColumn DefaultSortColumn
    {
      get { return new GeneralResultColumn(GeneralColumn.Run); }
    }

    public static IResultTableColumn DefaultSortColumnUnique
    {
      get { return new GeneralResultColumn(GeneralColumn.Channel); }
    }

    public ResultTableChoices(ResultTableModel model, bool isQualityPredictionColumnsAvailable)
    {
      _model = model;
      _isQualityPredictionColumnsAvailable = isQualityPredictionColumnsAvailable;
    }

    public IEnumerable<SelectedColumnsGroup> CollectChosenColumns()
    {
      return CollectColumns(_model.ChosenColumns);
    }

    /// <summary>
    /// Groups appear in the order their first column appears. Example: Run (general), a fit
    /// parameter of model "M" and then Channel (general) give General [Run, Channel] followed by M
    /// [parameter]. Columns that match no group are dropped. Single() cannot fail here, because
    /// ChoiceFor always builds a leaf that yields exactly one column.
    /// </summary>
    public static IEnumerable<SelectedColumnsGroup> CollectColumns(IEnumerable<IResultTableColumn> columns)
    {
      var groups = new List<SelectedColumnsGroup>();
      foreach (IResultTableColumn column in columns)
      {
        SelectedColumnsGroup group = FindGroup(column, groups);
        if (group != null)
        {
          group.Items.Add(ChoiceFor(column).CreateColumns().Single());
        }
      }
      return groups;
    }

    /// <summary>
    /// Finding a group also creates it and appends it to the list the first time, so the list grows
    /// as a side effect. Inject and user-defined variable columns share one group. Fit-parameter
    /// and U-value columns are grouped by model name, which matches the group names that
    /// CreateModelChoices uses. Any other column type returns null.
    /// </summary>
    internal static SelectedColumnsGroup FindGroup(IResultTableColumn column, List<SelectedColumnsGroup> groups)
    {
      if (column is GeneralResultColumn)
      {
        return ColumnGroupFromName("General", groups);
      }
      if (column is QualityResultColumn)
      {
        return ColumnGroupFromName("Quality", groups);
      }
      if (column is MachineLearningResultColumn)
      {
        return ColumnGroupFromName("Quality prediction", groups);
      }
      if (column is InjectColumn)
      {
        return ColumnGroupFromName("Injection variables", groups);
      }
      if (column is UserDefinedVariableColumn)
      {
        return ColumnGroupFromName("Injection variables", groups);
      }
      var fitModelParameterColumn = column as FitModelParameterColumn;
      if (fitModelParameterColumn != null)
      {
        return ColumnGroupFromName(fitModelParameterColumn.ModelName, groups);
      }
      var uValueColumn = column as UValueColumn;
      if (uValueColumn != null)
      {
        return ColumnGroupFromName(uValueColumn.ModelName, groups);
      }
      if (column is FormulaColumn)
      {
        return ColumnGroupFromName("Calculated columns", groups);
      }
      return null;
    }

    private static SelectedColumnsGroup ColumnGroupFromName(string name, List<SelectedColumnsGroup> groups)
    {
      // The name comparison is case-sensitive and scans the list in a linear search.
      SelectedColumnsGroup group = groups.FirstOrDefault(g => g.Name.Equals(name));
      if (group != null)
      {
        return group;
      }
      var newGroup = new SelectedColumnsGroup(name);
      groups.Add(newGroup);
      return newGroup;
    }

    public void SetChosenColumns(IEnumerable<ResultTableColumnViewModel> columns)
    {
      // Distinct uses the columns' own equality, so a column chosen through two view models
      // reaches the model only once.
      _model.SetChosenColumns(columns.Select(c => c.Column).Distinct());
    }

    public bool AnyFormulaDependsOn(IResultTableColumn column)
    {
      return _model.AnyFormulaDependsOn(column);
    }

    /// <summary>
    /// The fixed order is General, Quality, Injection variables. When quality prediction is
    /// available, it is inserted at index 2, between Quality and Injection variables. Fit-model
    /// groups follow in the order the model returns them.
    /// </summary>
    public IEnumerable<ColumnChoicesGroup> CollectSelectableGroups()
    {
      var groups = new List<ColumnChoicesGroup>
      {
        CreateGeneralChoices(),
        CreateQualityChoices(),
        CreateInjectVariableChoices()
      };
      if (_isQualityPredictionColumnsAvailable)
      {
        groups.Insert(2, CreateQualityPredictionChoices());
      }
      groups.AddRange(_model.AvailableFitModels().Select(CreateModelChoices));
      return groups;
    }

    internal static ColumnChoicesGroup CreateGeneralChoices()
    {
      return CreateGeneralChoices(new List<GeneralColumn>());
    }

    /// <summary>
    /// Enum.GetValues returns the values sorted by their underlying value, and that sets the item
    /// order. Any excluded value is skipped, and an empty list keeps every value.
    /// </summary>
    internal static ColumnChoicesGroup CreateGeneralChoices(List<GeneralColumn> excludedColumns)
    {
      var rootChoice = new RootChoiceViewModel("General");
      foreach (GeneralColumn column in (GeneralColumn[])Enum.GetValues(typeof(GeneralColumn)))
      {
        if (excludedColumns.Contains(column))
        {
          continue;
        }
        rootChoice.Items.Add(ChoiceFor(new GeneralResultColumn(column)));
      }
      return rootChoice;
    }

    private static ColumnChoicesGroup CreateQualityChoices()
    {
      var rootChoice = new RootChoiceViewModel("Quality");
      foreach (QualityColumn column in (QualityColumn[])Enum.GetValues(typeof(QualityColumn)))
      {
        rootChoice.Items.Add(ChoiceFor(new QualityResultColumn(column)));
      }
      return rootChoice;
    }

    private static ColumnChoicesGroup CreateQualityPredictionChoices()
    {
      var rootChoice = new RootChoiceViewModel("Quality prediction");
      foreach (MachineLearningColumn column in (MachineLearningColumn[])Enum.GetValues(typeof(MachineLearningColumn)))
      {
        rootChoice.Items.Add(ChoiceFor(new MachineLearningResultColumn(column)));
      }
      return rootChoice;
    }

    /// <summary>
    /// This group is left empty here; UpdateInjectColumns clears it and fills it once series data
    /// is known.
    /// </summary>
    internal static ColumnChoicesGroup CreateInjectVariableChoices()
    {
      var rootChoice = new RootChoiceViewModel("Injection variables");
      return rootChoice;
    }

    /// <summary>
    /// The group is rebuilt from scratch on each call. Injections are gathered from every curve of
    /// every series, duplicates are removed and the rest are ordered. For each injection, the three
    /// fixed variable columns come first, followed by its user-defined variables. Example: two
    /// curves that both carry the same injection produce one set of its columns.
    /// </summary>
    public static void UpdateInjectColumns(ColumnChoicesGroup group, List<SeriesModel> series)
    {
      group.Items.Clear();
      List<ICurveModel> allCurves = series.SelectMany(s => s.Curves).ToList();
      foreach (InjectionTypeAndIndexModel inject in allCurves.SelectMany(c => c.Injections.InjectTypeAndIndexModels).Distinct().OrderByInjectionTypeAndIndex())
      {
        group.Items.Add(ChoiceFor(inject, InjectVariableType.Solution));
        group.Items.Add(ChoiceFor(inject, InjectVariableType.Concentration));
        group.Items.Add(ChoiceFor(inject, InjectVariableType.ContactTime));
        UpdateUserDefinedVariableColumns(group, allCurves, inject);
      }
    }

    private static void UpdateUserDefinedVariableColumns(ColumnChoicesGroup group, IEnumerable<ICurveModel> curveModels, InjectionTypeAndIndexModel inject)
    {
      // The variables are grouped by key across all curves, so each variable name gives one column
      // per injection. The column counts as numeric only when every occurrence is numeric.
      // Example: a key that is numeric on one curve and text on another gives isNumeric false.
      foreach (var variablesWithSameName in curveModels.SelectMany(c => c.Injections.UserDefinedVariableModels(inject))
                                              .Select(m => m.UserDefinedVariable)
                                              .GroupBy(u => u.Key)
                                              .ToList())
      {
        bool isNumeric = variablesWithSameName.All(u => u.IsNumericalValue);
        group.Items.Add(ChoiceFor(inject, variablesWithSameName.Key, isNumeric));
      }
    }

    /// <summary>
    /// Only template parameters whose fit options include a global fit get columns, three per
    /// parameter: value, standard error and t-value. Report parameters get only a value column. The
    /// U-value column is added only when the identifier matches "OneToOne" exactly, case included.
    /// </summary>
    private static ColumnChoicesGroup CreateModelChoices(FitSettingsEntity fitModel)
    {
      var modelGroup = new RootChoiceViewModel(fitModel.Name);
      foreach (var parameter in fitModel.TemplateParameters.Items.Where(parameter => parameter.FitOptions.Fit.Contains(ParameterFitDal.FitGlobal)))
      {
        modelGroup.Items.Add(ChoiceFor(new FitModelParameterColumn(parameter.Name, parameter.Unit, fitModel.Name, FittedParameterType.Value)));
        modelGroup.Items.Add(ChoiceFor(new FitModelParameterColumn(parameter.Name, parameter.Unit, fitModel.Name, FittedParameterType.StandardError)));
        modelGroup.Items.Add(ChoiceFor(new FitModelParameterColumn(parameter.Name, parameter.Unit, fitModel.Name, FittedParameterType.Tvalue)));
      }
      foreach (var report in fitModel.ReportParameters.Items)
      {
        modelGroup.Items.Add(ChoiceFor(new FitModelParameterColumn(report.Name, report.Unit, fitModel.Name, FittedParameterType.Value)));
      }
      if (String.Equals(fitModel.Identifier, "OneToOne", StringComparison.Ordinal))
      {
        modelGroup.Items.Add(ChoiceFor(new UValueColumn(fitModel.Name)));
      }
      return modelGroup;
    }

    private static ColumnChoicesGroup ChoiceFor(InjectionTypeAndIndexModel inject, InjectVariableType variableType)
    {
      return ChoiceFor(new InjectColumn(inject, variableType));
    }

    private static ColumnChoicesGroup ChoiceFor(InjectionTypeAndIndexModel inject, string name, bool isNumeric)
    {
      return ChoiceFor(new UserDefinedVariableColumn(inject, name, isNumeric));
    }

    private static ColumnChoicesGroup ChoiceFor(IResultTableColumn rtv)
    {
      // The display name and description are worked out once, when the choice is created, not each
      // time columns are made.
      return new ResultTableChoiceViewModel(rtv, ResultTableColumnDisplayStrings.ColumnName(rtv), ResultTableColumnDisplayStrings.Description(rtv));
    }

    /// <summary>
    /// Root node: it holds leaf choices, and its column list is all of them, flattened.
    /// </summary>
    private class RootChoiceViewModel : ColumnChoicesGroup
    {
      public RootChoiceViewModel(string name)
        : base(name, true)
      {
      }

      public override IEnumerable<ResultTableColumnViewModel> CreateColumns()
      {
        // The columns are produced lazily, on each enumeration, by asking every child.
        return Items.SelectMany(item => item.CreateColumns());
      }
    }

    /// <summary>
    /// Leaf node: it has no children and yields one view model for its wrapped column.
    /// </summary>
    private class ResultTableChoiceViewModel : ColumnChoicesGroup
    {
      private readonly IResultTableColumn _model;
      private readonly string _name;
      private readonly string _description;

      public ResultTableChoiceViewModel(IResultTableColumn model, string name, string description)
        : base(name, true)
      {
        _model = model;
        _name = name;
        _description = description;
      }

      public override IEnumerable<ResultTableColumnViewModel> CreateColumns()
      {
        yield return new ResultTableColumnViewModel(_name, _description, _model);
      }
    }
  }

  /// <summary>
  /// The items are observable, so bound views update as CollectColumns adds columns.
  /// </summary>
  public class SelectedColumnsGroup
  {
    public string Name { get; private set; }
    public ObservableCollection<ResultTableColumnViewModel> Items { get; private set; }

    public SelectedColumnsGroup(string name)
    {
      Name = name;
      Items = new ObservableCollection<ResultTableColumnViewModel>();
    }
  }

  /// <summary>
  /// A node in the choice tree. Only the subclasses that override CreateColumns can be asked for
  /// their columns.
  /// </summary>
  public class ColumnChoicesGroup : PropertyChangedNotifier
  {
    public string Name { get; private set; }
    public bool IsChoosable { get; private set; }
    public ObservableCollection<ColumnChoicesGroup> Items { get; private set; }

    public ColumnChoicesGroup(string name, bool isChoosable)
    {
      Name = name;
      IsChoosable = isChoosable;
      Items = new ObservableCollection<ColumnChoicesGroup>();
    }

    public virtual IEnumerable<ResultTableColumnViewModel> CreateColumns()
    {
      // Calling this on a plain group, with no override, fails at run time instead of returning an
      // empty list.
      throw new InvalidOperationException("Not supported for " + GetType());
    }
  }
}
