/*
 * Collects positioning errors against rows. ErrorReporterFactory clears every row's Error before
 * building an ErrorReporter over the same rows, and it exposes the hotel's global positioning
 * error. ErrorReporter finds rows by PositioningId, passes them to an ErrorHandler and tags each
 * newly added error with that id. IgnoreErrorsReporter accepts reports but keeps none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Control.Instruments.Series1.Positioning
{
  public static class ErrorReporterExtensions
  {
    public static bool ReportErrorAndReturnFalse(this IErrorReporter errorReporter, int positioningId, ErrorType type)
    {
      errorReporter.ReportError(positioningId, type);
      return false;
    }
  }

  public sealed class ErrorReporterFactory
  {
    public ErrorReporterFactory(Hotel hotel, IEnumerable<Platform20.Common.Positioning.PositioningRow> rows)
    {
      Hotel = hotel ?? throw new ArgumentNullException(nameof(hotel));
      // ToList takes a snapshot once, so each Create resets and indexes the same row objects.
      Rows = rows?.ToList() ?? throw new ArgumentNullException(nameof(rows));
    }

    private Hotel Hotel { get; }
    private IEnumerable<Platform20.Common.Positioning.PositioningRow> Rows { get; }

    public ErrorReporter Create()
    {
      foreach (var row in Rows)
      {
        row.Error = null;
      }
      
      return new ErrorReporter(new ErrorHandler(Hotel, ErrorHandler.Series1Errors), Rows);
    }

    public void ClearGlobalPositioningErrors()
    {
      Hotel.GlobalPositioningError = null;
    }

    public ErrorInfo GlobalError
    {
      get => Hotel.GlobalPositioningError;
      set => Hotel.GlobalPositioningError = value;
    }
  }
  
  public sealed class ErrorReporter : IErrorReporter
  {
    public const int NoRowId = int.MinValue;
    
    public ErrorReporter(ErrorHandler handler, IEnumerable<Platform20.Common.Positioning.PositioningRow> rows)
    {
      Handler = handler ?? throw new ArgumentNullException(nameof(handler));
      // Duplicate PositioningId values throw here. A row already using NoRowId also throws,
      // because the sentinel row for row-less errors is added under that key.
      RowById = rows.ToDictionary(row => row.PositioningId);
      RowById.Add(NoRowId, new Platform20.Common.Positioning.PositioningRow(0){ PositioningId = NoRowId});
    }

    private ErrorHandler Handler { get; }
    private Dictionary<int, Platform20.Common.Positioning.PositioningRow> RowById { get; }
    public IEnumerable<ErrorInfo> AllReportedErrors => Handler.ErrorList;
    public bool HasErrors => Handler.ErrorList.Count > 0;

    public void ReportError(int positioningId, ErrorType type)
    {
      // Remembering the list length first means only the errors this call appended get the row id,
      // however many AddError adds.
      var reported = Handler.ErrorList.Count;
      // An id that is neither a known row nor NoRowId throws KeyNotFoundException.
      Handler.AddError(RowById[positioningId], type);
      for (var i = reported; i < Handler.ErrorList.Count; i++)
      {
        Handler.ErrorList[i].SetRowId(positioningId);
      }
    }

    public bool RowHasError(int positioningId)
    {
      return RowById[positioningId].Error != null;
    }

    public void ReportError(ErrorInfo error)
    {
      // The error is added as is, without a row lookup or id tagging.
      Handler.ErrorList.Add(error);
    }
  }
  
  public sealed class IgnoreErrorsReporter : IErrorReporter
  {
    public static IgnoreErrorsReporter NoErrors { get; } = new IgnoreErrorsReporter(false);
    /// <summary>
    /// RowErrors reports every row as having an error while discarding all reports. NoErrors
    /// reports none.
    /// </summary>
    public static IgnoreErrorsReporter RowErrors { get; } = new IgnoreErrorsReporter(true);

    public IEnumerable<ErrorInfo> AllReportedErrors => Enumerable.Empty<ErrorInfo>();
    public bool HasErrors => false;
    private bool RowsHasErrors { get; }
    
    private IgnoreErrorsReporter(bool rowsHasErrors)
    {
      RowsHasErrors = rowsHasErrors;
    }
    
    public void ReportError(int positioningId, ErrorType type)
    {
    }

    public void ReportError(ErrorInfo error)
    {
    }

    public bool RowHasError(int positioningId)
    {
      return RowsHasErrors;
    }
  }
}
