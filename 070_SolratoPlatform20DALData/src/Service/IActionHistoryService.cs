using Solrato.Platform20.DAL.Data.Service.Predicate;
using Solrato.Platform20.DAL.Entity.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.DAL.Data.Service
{
    /// <summary>
    /// Service layer for Action history.
    /// </summary>
    public interface IActionHistoryService
    {
        /// <summary>
        /// Obtains instrument grouped by instrument type
        /// </summary>
        List<IGrouping<int, Instrument>> AllInstruments();

        /// <summary>
        /// Obtains all chip
        /// </summary>
        List<Chip> AllChips();

        /// <summary>
        /// Obtains immobilization activity histories based on chip identifier.
        /// </summary>
        /// <param name="chipId">Identifier of the chip.</param>
        List<ActivityHistory> GetImmobilizationActivityHistoriesByChipId(Guid chipId);

        /// <summary>
        /// Obtains chip along with chip spots and spots.
        /// </summary>
        /// <param name="chipId">Identifier of the chip.</param>
        /// <param name="chipVersion">Version of the chip</param>
        Chip GetChipWithChipSpotsAndSpots(Guid chipId, int chipVersion);

        /// <summary>
        /// Gets the immobilization check point.
        /// </summary>
        /// <param name="immobilizationCheckpointId">The immobilization checkpoint identifier.</param>
        /// <returns>ImmobilizationCheckpoint.</returns>
        ImmobilizationCheckpoint GetImmobilizationCheckpoint(Guid immobilizationCheckpointId);

        /// <summary>
        /// Obtains all Solrato users
        /// </summary>
        List<SolratoUser> AllSolratoUsers();            

        /// <summary>
        /// Obatins all available filters
        /// </summary>
        List<ActionHistoryFilter> AllActionHistoryFilters(Guid userId);

        /// <summary>
        /// Add new filter
        /// </summary>
        void AddFilter(string name, string xmlData, Guid userId);        

        /// <summary>
        /// Add new user defined action
        /// </summary>
        void AddUserDefinedAction(string details, Guid userId, Instrument instrument, Chip chip);

        /// <summary>
        /// Delete filter
        /// </summary>
        void DeleteFilter(int id);

        /// <summary>
        /// Update filter
        /// </summary>
        void UpdateFilterData(int id, string xmlData);

        /// <summary>
        /// Obtain action history for paged grid
        /// </summary>
        /// <param name="skipItems">start location of rows</param>
        /// <param name="take">number of items/rows per page</param>
        /// <param name="ascendingOrder">ascending or descending order</param>
        /// <param name="runExpression">run expression</param>
        /// <param name="userExpression">user expression</param>
        /// <param name="evaluationExpression">evaluation expression</param>
        /// <param name="allowedClientVersionExpression">allowed clieant versions expression</param>
        /// <param name="folderExpression">folder expression</param>        
        /// <param name="evaluationTemplateExpression">evaluation template expression</param>
        /// <param name="publishedProcedureExpression">published procedure expression</param>
        /// <param name="methodTemplateExpression">method template expression</param>
        /// <param name="userDefinedExpression">user defined</param>
        /// <param name="signaturesConfigExpression">signature settings</param>
        /// <param name="predictionModelExpresion">prediction model</param>
        /// <returns>paged rows</returns>
        PagedList<ActionHistoryResult> GetActionHistoryPagedRows(int skipItems, int take, bool ascendingOrder, PredicateExpression<ActionHistoryRun> runExpression, PredicateExpression<ActionHistoryUser> userExpression, PredicateExpression<ActionHistoryEvaluation> evaluationExpression, PredicateExpression<ActionHistoryAllowedClientVersion> allowedClientVersionExpression, PredicateExpression<ActionHistoryFolder> folderExpression, PredicateExpression<ActionHistoryEvaluationTemplate> evaluationTemplateExpression, PredicateExpression<ActionHistoryPublishedProcedure> publishedProcedureExpression, PredicateExpression<ActionHistoryMethodTemplate> methodTemplateExpression, PredicateExpression<ActionHistoryUserDefined> userDefinedExpression, PredicateExpression<ActionHistorySignaturesConfig> signaturesConfigExpression, PredicateExpression<ActionHistoryPredictionModel> predictionModelExpresion);
    }
}
