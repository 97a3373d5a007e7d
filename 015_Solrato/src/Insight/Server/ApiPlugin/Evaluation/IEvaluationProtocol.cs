namespace Solrato.Insight.Server.ApiPlugin.Evaluation
{
   /// <summary>
   /// A server protocol that serves the evaluation interface (the server starts it as
   /// ServerProtocol&lt;ISolratoEvaluation&gt;).
   /// </summary>
   public interface IEvaluationProtocol : IServerProtocol<ISolratoEvaluation>
   {
   }
}
