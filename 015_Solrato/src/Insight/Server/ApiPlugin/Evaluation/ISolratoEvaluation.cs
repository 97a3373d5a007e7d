namespace Solrato.Insight.Server.ApiPlugin.Evaluation
{
   using Solrato.Automation.Api.Plugin.Assay;
   using Solrato.Insight.Api.Current.Evaluation;

   /// <summary>
   /// Implements the functions exposed to the evaluation environment.
   /// </summary>
   public interface ISolratoEvaluation
   {
      /// <summary>
      /// Returns the evaluated data requested.
      /// </summary>
      Automation.Api.IFunctionInvocator<GetEvaluationDataRequest, GetEvaluationDataResponse> GetEvaluationData {get;}

      /// <summary>
      /// Returns the run data for a specified run.
      /// </summary>
      Automation.Api.IFunctionInvocator<GetRunDataRequest, GetRunDataResponse> GetRunData { get; }

       /// <summary>
      /// The interface for accessing solrato specific api operations
      /// </summary>
      ISolratoAssayManager AssayManager { get; }

      /// <summary>
      /// The interface for security related operations
      /// </summary>
      ISolratoSecurity Security { get; }
   }
}
