/*
 * Holds one user's row in a rights list, fixed at construction. Dates arrive already formatted as
 * text, and UsersViewModel fills the three Allow flags so that each one implies the weaker ones.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Common.GxP.ViewModels
{
    public class UserViewModel : PropertyChangedNotifier
    {
        public string User { get; }
        public string UserName { get; }
        public bool IsAdmin { get; }
        public bool IsDeveloper { get; }
        public bool IsUser { get; }
        public bool AllowCreate { get; }
        public bool AllowDelete { get; }
        /// <summary>
        /// UsersViewModel passes its combined modify value here, which is also true whenever
        /// AllowDelete is true.
        /// </summary>
        public bool AllowMoveRename { get; }
        public string Created { get; }
        public string Modified { get; }

        public UserViewModel(string user, string userName, bool isAdmin, bool isDeveloper, bool isUser, bool allowCreate, bool allowDelete, bool allowMoveRename, string created, string modified)
        {
            User = user;
            UserName = userName;
            IsAdmin = isAdmin;
            IsDeveloper = isDeveloper;
            IsUser = isUser;
            AllowCreate = allowCreate;
            AllowDelete = allowDelete;
            AllowMoveRename = allowMoveRename;
            Created = created;
            Modified = modified;
        }
    }
}
