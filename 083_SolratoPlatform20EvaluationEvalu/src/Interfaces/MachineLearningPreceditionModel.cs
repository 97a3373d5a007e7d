using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces
{
  /// <summary>
  /// Constants used for prediction models
  /// </summary>
  public static class MachineLearningConstants
  {
    public const int PredictionModelNameMaxLength = 100;
    public const int PredictionModelDescriptionMaxLength = 300;
    public const int PredictionModelVersionCommentMaxLength = 300;
    public const string PredictionModelExtension = ".BIDpredmodel";
    public const string FileFilter = "Solrato Insight prediction model file (*.BIDpredmodel) |*.BIDpredmodel";

    /// <summary>
    /// A cutoff 1000 days before DateTimeOffset.MaxValue, kept clear of the maximum itself.
    /// </summary>
    public static DateTimeOffset LastValidDateTimeOffset = DateTimeOffset.MaxValue - TimeSpan.FromDays(1000d);
  }

  /// <summary>
  /// PredictionModelResultModel holds the successfully result when retrieving a set of internal C# prediction
  /// model from storage. We do not use the Rest Prediction model as it is not completely mapped with the store entities.
  /// </summary>
  public class PredictionModelResultModel
  {
    /// <summary>
    /// TotalCount is passed in separately, so it may be larger than Rows.Count, for example when
    /// only one page of rows is held.
    /// </summary>
    public int TotalCount { get; }

    public IReadOnlyList<PredictionModelResultRowModel> Rows { get; }

    public PredictionModelResultModel(int totalCount, IReadOnlyList<PredictionModelResultRowModel> rows)
    {
      TotalCount = totalCount;
      Rows = rows;
    }
  }

  /// <summary>
  /// PredictionModelResultRowModel holds a summary of a particular prediction model and extra information to be
  /// displayed invthe open dialog.
  /// </summary>
  public class PredictionModelResultRowModel
  {
    public Guid Id { get;  }

    public string Name { get; private set; }

    public MachineLearningPredictionModelApplicationType ApplicationType { get; }

    public DateTimeOffset ModifiedDate { get; }

    public string ModifiedByUser { get; }

    public DateTimeOffset CreatedDate { get; }

    public int Version { get; }

    public string CreatedByUser { get; }

    public bool IsReadOnly { get; }

    public string Description { get; set; }

    /// <summary>
    /// The name changes only through this method. Description stays publicly settable.
    /// </summary>
    public void Rename(string name)
    {
      Name = name;
    }

    public PredictionModelResultRowModel(Guid id, string name, MachineLearningPredictionModelApplicationType applicationType, DateTimeOffset modifiedDate, string modifiedByUser, int version, DateTimeOffset createdDate,
      string createdByUser, bool isReadOnly, string description)
    {
      Id = id;
      Name = name;
      ApplicationType = applicationType;
      ModifiedDate = modifiedDate;
      ModifiedByUser = modifiedByUser;
      Version = version;
      CreatedDate = createdDate;
      CreatedByUser = createdByUser;
      IsReadOnly = isReadOnly;
      Description = description;
    }
  }

  /// <summary>
  /// PredictionModelVersionResultModel holds a the successful retrieved result for prediction model versions.
  /// </summary>
  public class PredictionModelVersionResultModel
  {
    public int TotalCount { get; }

    public IReadOnlyList<PredictionModelVersionResultRowModel> Rows { get; }

    public PredictionModelVersionResultModel(int totalCount, IReadOnlyList<PredictionModelVersionResultRowModel> rows)
    {
      TotalCount = totalCount;
      Rows = rows;
    }
  }

  /// <summary>
  /// PredictionModelVersionResultRowModel holds a model version extra information to be displayed in the open dialog.
  /// </summary>
  public class PredictionModelVersionResultRowModel
  {
    public Guid PredictionModelId { get;  }

    public int Version { get;  }

    public string CreatedByUser { get;  }

    public DateTimeOffset CreatedDate { get;}

    public string Comment { get; set; }

    public PredictionModelVersionResultRowModel(Guid predictionModelId, int version, string createdByUser,
      DateTimeOffset createdDate, string comment)
    {
      PredictionModelId = predictionModelId;
      Version = version;
      CreatedByUser = createdByUser;
      CreatedDate = createdDate;
      Comment = comment;
    }
  }

  /// <summary>
  /// Class to hold information about a prediction model and its most recent version
  /// </summary>
  public class PredictionModelInfoModel
  {
    public Guid Id { get; }

    public string Name { get; }

    public string Description { get; }

    public PredictionModelInfoModel(Guid id, string name, string description)
    {
      Id = id;
      Name = name;
      Description = description;
    }
  }

  /// <summary>
  /// Class to hold information about a prediction model version
  /// </summary>
  public class PredictionModelVersionInfoModel
  {
    public int Version { get; }

    public DateTimeOffset CreatedDate { get; }

    public string CreatedByUser { get; }

    public string Comment { get; }

    public PredictionModelVersionInfoModel(int version, DateTimeOffset createdDate, string createdByUser, string comment)
    {
      Version = version;
      CreatedDate = createdDate;
      CreatedByUser = createdByUser;
      Comment = comment;
    }
  }
}
