namespace Solrato.Automation.Api.Plugin.Evaluation
{
   using Solrato.Insight.Api.Current.Evaluation;

   /// <summary>
   /// Provides simple access to the typed version of the function identifiers defined
   /// for the assay API.
   /// </summary>
   public sealed class FunctionIdentifiers
   {
      /// <summary>
      /// Function used to retrieve evaluation data.
      /// </summary>
      public static FunctionIdentifier<GetEvaluationDataRequest, GetEvaluationDataResponse> GetEvaluatedData { get; } = (FunctionIdentifier<GetEvaluationDataRequest, GetEvaluationDataResponse>)"Get_Evaluated_Data";

      /// <summary>
      /// Function used to retrieve run data.
      /// </summary>
      public static FunctionIdentifier<GetRunDataRequest, GetRunDataResponse> GetRunData { get; } = (FunctionIdentifier<GetRunDataRequest, GetRunDataResponse>)"Get_Run_Data";
   }
}
