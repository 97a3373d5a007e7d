/*
 * Configures Entity Framework for the SqlClient provider, with commits tracked by
 * CommitFailureHandler and the execution strategy chosen from a flag held in the logical call
 * context.
 */
using System;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.SqlServer;
using System.Runtime.Remoting.Messaging;

namespace Solrato.Platform20.DAL.Data
{
    public class DatabaseConfiguration : DbConfiguration
    {
        public DatabaseConfiguration()
        {
            // https://msdn.microsoft.com/en-us/data/dn307226.aspx
            SetTransactionHandler("System.Data.SqlClient", () => new CommitFailureHandler());
            // The factory reads the flag each time a strategy is created; true gives the
            // non-retrying default, otherwise failures are retried up to 3 times with delays
            // capped at 1 second.
            SetExecutionStrategy("System.Data.SqlClient", 
                () => SuspendExecutionStrategy
                    ? new DefaultExecutionStrategy()
                    : new SqlAzureExecutionStrategy(3, TimeSpan.FromSeconds(1)));
        }

        // https://msdn.microsoft.com/en-us/data/dn307226.aspx
        public static bool SuspendExecutionStrategy
        {
            // An unset value reads as null, which is treated as false.
            get { return (bool?)CallContext.LogicalGetData("SuspendExecutionStrategy") ?? false; }
            set { CallContext.LogicalSetData("SuspendExecutionStrategy", value); }
        }
    }
}
