/*
 * Registers work requests under rising integer ids and hands out instrument callback commands that
 * carry "@Work" plus the id. When the instrument calls back, TryHandleWorkRequest parses the id
 * and runs the matching request on the thread pool, and TryFinishWorkRequest removes it from the
 * table. Both return false for text without the prefix, so other callback handlers can take it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Control.MethodRun.InstrumentCommands;
namespace Solrato.Platform20.Control.MethodRun.Instrument
{
  internal class InstrumentWorkRequestManager
  {
    private readonly Dictionary<int, IWorkRequest> _workRequests = new Dictionary<int, IWorkRequest>();
    private int _nextWorkRequestId;
    public string PrepareWorkRequest(IWorkRequest request, RunContext context)
    {
      // Ids start at 0 and rise by one per request; for example, the third request gets "@Work2".
      int workRequestId = this._nextWorkRequestId++;
      this._workRequests.Add(workRequestId, request);
      string callbackTextForThisProgram = "@Work" + workRequestId.ToString(NumberFormatInfo.InvariantInfo);
      return InstrumentCallBackCommand.PrepareInternalInstrumentCallback(context, callbackTextForThisProgram);
    }

    private bool TryGetWorkRequestId(string callbackText, out int id)
    {
      id = -1;
      if (!callbackText.StartsWith("@Work"))
        return false;
      string s = callbackText.Substring("@Work".Length);
      // A non-numeric suffix such as "@WorkX" makes int.Parse throw rather than return false.
      id = int.Parse(s, NumberFormatInfo.InvariantInfo);
      return true;
    }

    /// <summary>
    /// Being async void, it gives callers no task to await. An error exit code is stored on the
    /// context, and both error paths log before they call proxy Exit with their own code.
    /// </summary>
    public async void RunDoWorkFromCallBack(CallbackProxy proxy, RunContext context, IWorkRequest request)
    {
      await Task.Run(() =>
      {
        try
        {
          ExitCode exitCode = request.DoWorkFromCallBack(context);
          if (!exitCode.IsError)
            return;
          context.ExitCode = exitCode;
          LogManager.GetLogger<InstrumentWorkRequestManager>().Error(FormattableString.Invariant($"ExitCode {exitCode} while processing work request from instrument"));
          proxy.Exit(65001, 87U);
        }
        catch (Exception ex)
        {
          LogManager.GetLogger<InstrumentWorkRequestManager>().Error(ex);
          proxy.Exit(65001, 86U);
        }
        finally
        {
          proxy.Exit(HowToExit.ExitCommand);
        }
      });
    }

    public bool TryHandleWorkRequest(string callbackText, CallbackProxy proxy, RunContext context)
    {
      int id;
      if (!this.TryGetWorkRequestId(callbackText, out id))
        return false;
      IWorkRequest request;
      if (this._workRequests.TryGetValue(id, out request))
        this.RunDoWorkFromCallBack(proxy, context, request);
      else
        proxy.Exit(HowToExit.ExitCommand);
      return true;
    }

    public bool TryFinishWorkRequest(string callbackText)
    {
      int id;
      if (!this.TryGetWorkRequestId(callbackText, out id))
        return false;
      if (this._workRequests.ContainsKey(id))
        this._workRequests.Remove(id);
      return true;
    }
  }
}
