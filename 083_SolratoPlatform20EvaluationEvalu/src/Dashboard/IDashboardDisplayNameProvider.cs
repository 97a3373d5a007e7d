using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard
{
    /// <summary>
    /// Maps a dashboard identifier to the name shown for it.
    /// </summary>
    public interface IDashboardDisplayNameProvider
    {
        /// <summary>
        /// Gets display name for given dashboard identifier. 
        /// </summary>
        /// <param name="dashboardIdentifier"></param>
        /// <returns>Display name of the dashboard</returns>
        String GetDisplayName(String dashboardIdentifier);
    }
}
