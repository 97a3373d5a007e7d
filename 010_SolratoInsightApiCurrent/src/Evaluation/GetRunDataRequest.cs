/*
 * Request for run data, giving the run as path segments and an optional id.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Insight.Api.Current.Evaluation
{
  public sealed class GetRunDataRequest
  {
    public IList<string> RunPath { get; set; }

    public Guid? RunId { get; set; }
  }
}
