/*
 * Reads and writes client-version compatibility data in SQL Server through plain ADO.NET commands,
 * opening a new connection on each call from the stored connection string. The current database
 * version is the DBVERSION row with the highest major, then minor, then revision number.
 * AllowedClientVersions and AddAllowedClient both read CurrentDbVersion while their own connection
 * is still open, so each of those calls uses two connections. A separate check reports whether a
 * -1,-1,-1 marker row exists. The connection string is the only state the methods share.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Service
{
    public class ClientVersionVsDbVersionValidationDataServiceImpersonationSecure : IClientVersionVsDbVersionValidationDataService
    {
        private readonly string _connectionString;

        public ClientVersionVsDbVersionValidationDataServiceImpersonationSecure(string connectionString)
        {
            _connectionString = connectionString;
        }

        public DbVersion CurrentDbVersion
        {
            get
            {
                // If the query returns no rows, this freshly constructed DbVersion is returned
                // with none of its fields read from the database.
                var dbVersion = new DbVersion();

                using (var cnn = new SqlConnection(_connectionString))
                {
                    cnn.Open();
                    // The query narrows in three steps: the highest MAJOR overall, then the
                    // highest MINOR among rows with that MAJOR, then the highest REVISION among
                    // rows with that MAJOR and MINOR. For rows 2.5.9, 3.0.4, 3.1.0 and 3.1.2 it
                    // finds MAJOR 3, then MINOR 1, then REVISION 2, and returns 3.1.2.
                    const string readCommand = @"select * from DBVERSION db1
where MAJOR = (select MAX(MAJOR) 
		from DBVERSION db2
		)
      AND MINOR = (select MAX(MINOR)
					from DBVERSION db2
					where MAJOR = 
						(select MAX(MAJOR) 
						from DBVERSION db2))
      AND REVISION=(select MAX(REVISION)
					from (select * from DBVERSION where MAJOR = (select MAX(MAJOR) from DBVERSION db2)) db3
					where MINOR = 
						(select MAX(MINOR)
						from DBVERSION db2
						where MAJOR = 
							(select MAX(MAJOR) 
							from DBVERSION db2)))";

                    var command = new SqlCommand(readCommand, cnn);
                    var dataReader = command.ExecuteReader();

                    // If several rows tie on all three numbers, each pass overwrites the fields,
                    // so the last row read wins. A NULL in any column makes its cast throw.
                    while (dataReader.Read())
                    {
                        dbVersion.Id = (System.Guid)dataReader["ID"];
                        dbVersion.Major = (int)dataReader["MAJOR"];
                        dbVersion.Minor = (int)dataReader["MINOR"];
                        dbVersion.Revision = (int)dataReader["REVISION"];
                    }
                }

                return dbVersion;
            }
        }

        /// <summary>
        /// Checks if the database version is the exclusive client database with version 
        /// -1,-1,-1 that indicate a database with many new changes that are implemented by
        /// another client.
        /// </summary>
        /// <returns></returns>
        public bool IsDevelopmentDatabaseWhereAnExclusiveClientShouldNotDisableOlderClients()
        {
            using (var cnn = new SqlConnection(_connectionString))
            {
                cnn.Open();
                const string readCommand =
                    "select * from DBVERSION WHERE MAJOR=-1 AND MINOR=-1 AND REVISION=-1";

                var command = new SqlCommand(readCommand, cnn);
                var dataReader = command.ExecuteReader();

                // Only the existence of a matching row counts, so no row is read. The result is
                // true when at least one marker row is present.
                return dataReader.HasRows;
            }
        }

        public IEnumerable<AllowedClientVersion> AllowedClientVersions(ClientType clientType)
        {
            using (var cnn = new SqlConnection(_connectionString))
            {
                cnn.Open();
                // Returns only enabled rows (ISDISABLED=0) for the current database version whose
                // type is either the requested one or ClientType.Default, so Default entries apply
                // to every client type. The parameter name @ClinetTypeDefault must be spelled the
                // same here and where it is added below.
                const string readCommand = @"select * from ALLOWEDCLIENTVERSION where DBVERSIONID=@DatabaseId AND (CLIENTTYPE = @ClientType or CLIENTTYPE=@ClinetTypeDefault) AND ISDISABLED=0";
                var command = new SqlCommand(readCommand, cnn);
                // CurrentDbVersion runs its own query on a second connection while this one is
                // open. If DBVERSION is empty, the filter uses whatever Id a new DbVersion holds.
                command.Parameters.Add(new SqlParameter("@DatabaseId", SqlDbType.UniqueIdentifier) {Value = CurrentDbVersion.Id});
                command.Parameters.Add(new SqlParameter("@ClientType", SqlDbType.SmallInt) {Value = clientType});
                command.Parameters.Add(new SqlParameter("@ClinetTypeDefault", SqlDbType.SmallInt) {Value = ClientType.Default});
                var dataReader = command.ExecuteReader();
                List<AllowedClientVersion> alloweClientVersions = new List<AllowedClientVersion>();
            
                while (dataReader.Read())
                {
                    alloweClientVersions.Add(new AllowedClientVersion()
                    {
                        Id = (System.Guid)dataReader["ID"],
                        DbVersionId = (System.Guid)dataReader["DBVERSIONID"],
                        Major = (int)dataReader["MAJOR"],
                        Minor = (int)dataReader["MINOR"],
                        Revision = (int)dataReader["REVISION"],
                        ClientType = (ClientType)dataReader["CLIENTTYPE"]
                    });
                }
            
                // The list is filled completely before it is returned, so the reader and
                // connection can close when the using block ends.
                return alloweClientVersions;
            }
        }

        public void AddAllowedClient(AllowedClientVersion allowedClientVersion)
        {
            using (var cnn = new SqlConnection(_connectionString))
            {
                cnn.Open();
                const string insertCommand = @"INSERT INTO [dbo].[ALLOWEDCLIENTVERSION] ([ID],[DBVERSIONID],[MAJOR],[MINOR],[REVISION],[ISDISABLED],[DISABLEDBYID],[CLIENTTYPE]) VALUES(@Id,@DatabaseId,@Major,@Minor,@Revision,@IsDisabled,@IsDisabledById,@ClientType)";

                var command = new SqlCommand(insertCommand, cnn)
                {
                    Parameters =
                    {
                        new SqlParameter("@Id", SqlDbType.UniqueIdentifier){Value = allowedClientVersion.Id},
                        new SqlParameter("@DatabaseId", SqlDbType.UniqueIdentifier){Value = CurrentDbVersion.Id},
                        new SqlParameter("@Major", SqlDbType.Int){Value = allowedClientVersion.Major},
                        new SqlParameter("@Minor", SqlDbType.Int){Value = allowedClientVersion.Minor},
                        new SqlParameter("@Revision", SqlDbType.Int){Value = allowedClientVersion.Revision},
                        new SqlParameter("@IsDisabled", SqlDbType.Bit){Value = allowedClientVersion.IsDisabled},
                        new SqlParameter("@IsDisabledById", SqlDbType.UniqueIdentifier){Value = allowedClientVersion.DisabledById},
                        new SqlParameter("@ClientType", SqlDbType.SmallInt){Value = allowedClientVersion.ClientType}
                    }
                };
                command.ExecuteNonQuery();
            }
        }
    }
}
