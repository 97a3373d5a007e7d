/*
 * Declares the folder and user data-access contract, which is disposable so that callers release
 * the context behind it, together with two server enums whose numeric values are set explicitly.
 */
using System;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Insight.Server.AssayManagement
{
    public interface IFolderAndUserDataAccess : IDisposable
    {
        Guid GetOrCreateFolder(string folderPath);
        Guid GetFolderId(string folderPath);
        string GetUserName(Guid userId);
        Guid GetUserId(string userNameOrIdentity);
        SolratoUser GetUser(string userName);
        FolderStructure GetFolderTree();
    }
}

namespace Solrato.Insight.Server
{
    public enum ProtocolStatus
    {
        Success = 0,
        OrderlyShutdown = 1,
        InitializationError = 2,
        RuntimeError = 3
    }

    public enum DateRollover
    {
        None = 0,
        Year = 1,
        Month = 2
    }
}
