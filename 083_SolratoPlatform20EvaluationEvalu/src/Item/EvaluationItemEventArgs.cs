/*
 * Event arguments carrying the evaluation item an event concerns. The item is set only by the
 * constructor.
 */
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Item
{
  public class EvaluationItemEventArgs : EventArgs
  {
    public EvaluationItemModel Item { get; private set; }

    public EvaluationItemEventArgs(EvaluationItemModel item)
    {
      Item = item;
    }
  }
}
