using Solrato.InstrumentCommunication;
using Solrato.Platform20.Control.MethodRun.Exceptions;
using Solrato.Platform20.Control.MethodRun.FlowSystem;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
namespace Solrato.Platform20.Control.MethodRun.Instrument
{
  [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
  internal class MethInit
  {
    /// <summary>
    /// Runs MethInit.seq on the instrument and keeps the parsed setup data and the hotel shelf
    /// count.
    /// </summary>
    private IInstrumentRun _instrumentRun;
    public int HotelShelfCount { get; private set; }
    public IfcData IfcData { get; private set; }

    public MethInit(IInstrumentRun instrumentRun)
    {
      this._instrumentRun = instrumentRun;
      this.HotelShelfCount = 0;
    }
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
    public bool TryFetchInstrumentData(out string errorMessageOnFailure, out ExitCode exitCodeOnFailure)
    {
      errorMessageOnFailure = null;
     
      string output;
      // The sequence is given 35000 ms.
      if (!this._instrumentRun.TryRunCommand("sequence -q MethInit.seq", 35000, out exitCodeOnFailure, out output))
      {
        // An abort is passed through unchanged with no message.
        if (exitCodeOnFailure.IsAborted)
          return false;
        // A timeout is reported as a lost connection.
        if (exitCodeOnFailure.IsTimeout)
        {
          exitCodeOnFailure = ExitCode.ConnectionLostError;
          return false;
        }
        if (exitCodeOnFailure.Equals(Common.SequenceFileMissing))
        {
          exitCodeOnFailure = RunTimeError.Create(MethodRunExitCode.MethInitIsMissing);
          errorMessageOnFailure = string.Format(CultureInfo.InvariantCulture, "The \"{0}\" file is missing in the instrument", "MethInit.seq");
        }
        else
          errorMessageOnFailure = string.Format(CultureInfo.InvariantCulture, "\"{0}\" failure: {1}", "MethInit.seq", exitCodeOnFailure.ToString());
        return false;
      }
      IfcDataReader ifcDataReader = new IfcDataReader();
      MethodRunException exception;
      this.IfcData = ifcDataReader.ReadInstrumentData(output, out exception);
      if (exception != null)
      {
        
        errorMessageOnFailure = exception.Message;
        exitCodeOnFailure = exception.ExitCode;
        return false;
      }
      // -1 marks a missing or unparseable count. A valid count is 0 or more.
      int count = MethInit.FindHotelShelfCount(output, -1);
      if (count < 0)
      {
        exitCodeOnFailure = RunTimeError.Create(MethodRunExitCode.FailedToParseHotelShelfCount);
        return false;
      }
      this.HotelShelfCount = count;
      return true;
    }
    public static string FindDetectionRows(string instrumentOutput)
    {
      return MethInit.FindKeyValue(instrumentOutput, "[Detection]SweepMRows=");
    }
    public static int FindHotelShelfCount(string instrumentOutput, int defaultValue)
    {
      int result;
      // A missing key becomes "", which fails TryParse and yields defaultValue.
      return int.TryParse(MethInit.FindKeyValue(instrumentOutput, "HotelShelfCount") ?? "", NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out result) ? result : defaultValue;
    }
    /// <summary>
    /// Finds the entry of the key (value formatted like "key=value") and gets the value. Returns null if entry isn't
    /// found. 
    /// </summary>
    /// <param name="outputLines"></param>
    /// <param name="key">Key of the entry; a "=" sign (the key=value separator) is appended if missing</param>
    /// <returns>Value that matches key or null if not found</returns>
    public static string FindKeyValue(string[] outputLines, string key)
    {
      if (!key.EndsWith("=", StringComparison.OrdinalIgnoreCase))
        key += "=";
      for (int index = 0; index < outputLines.Length; ++index)
      {
        // The first matching line wins. The match is a prefix match using the current culture.
        if (outputLines[index].StartsWith(key, StringComparison.CurrentCultureIgnoreCase))
          return outputLines[index].Substring(key.Length);
      }
      return null;
    }
    /// <summary>
    /// Finds the entry of the key (value formatted like "key=value") and gets the value. Returns null if entry isn't
    /// found. 
    /// </summary>
    /// <param name="instrumentOutput"></param>
    /// <param name="key">Key of the entry; a "=" sign (the key=value separator) is appended if missing</param>
    /// <returns>Value that matches key or null if not found</returns>
    public static string FindKeyValue(string instrumentOutput, string key)
    {
      // Lines are split on Common.NewLineInCodeArray, so lines ending in other separators keep
      // them inside the value.
      return MethInit.FindKeyValue(instrumentOutput.Split(Common.NewLineInCodeArray), key);
    }
  }
}
