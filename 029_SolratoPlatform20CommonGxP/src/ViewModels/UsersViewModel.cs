/*
 * Loads the user rights table into a list of UserViewModel rows. Cell values equal to 1 become
 * true flags, and each account is resolved to a full name. Loading starts from the constructor and
 * runs asynchronously.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.DAL.Data.Service.AssayManagerService;

namespace Solrato.Platform20.Common.GxP.ViewModels
{
    public class UsersViewModel : PropertyChangedNotifier
    {
        private readonly string _databaseConnectionString;
        private List<UserViewModel> _users;

        public List<UserViewModel> Users
        {
            get => _users;
            set
            {
                _users = value;
                RaisePropertyChanged(() => (Users));
            }
        }

        public UsersViewModel(string databaseConnectionString)
        {
            _databaseConnectionString = databaseConnectionString;
            Refresh();
        }

        /// <summary>
        /// As an async void method started by the constructor without waiting, it may leave Users
        /// null when the constructor returns. The list is replaced only after the whole loop ends.
        /// </summary>
        public async void Refresh()
        {
            var users = new List<UserViewModel>();
            try
            {
                var efficientUsers = await AssayManagerService.GetListOfUserRights();
                foreach (DataRow row in efficientUsers.Rows)
                {
                    var userName = row["userName"].ToString();
                    var user = WindowsImpersonation.GetFullNameFromWindowsAccount(userName) ?? "";
                    var allowDelete = ToBool(row["allowDelete"]);
                    // Rights are cumulative: delete implies move/rename, which implies create. For
                    // example, allowDelete 0, allowMoveRename 1 and allowCreate 0 give delete
                    // false, modify true and create true.
                    var allowModify = allowDelete || ToBool(row["allowMoveRename"]);
                    var allowCreate = allowModify || ToBool(row["allowCreate"]);
                    // The dates are formatted with the current thread's culture at load time.
                    users.Add(new UserViewModel(user, userName, ToBool(row["isAdmin"]), ToBool(row["isDeveloper"]), ToBool(row["isUser"])
                        , allowCreate, allowDelete, allowModify
                        , Convert.ToDateTime(row["createDate"]).ToString(Thread.CurrentThread.CurrentCulture)
                        , Convert.ToDateTime(row["modifyDate"]).ToString(Thread.CurrentThread.CurrentCulture)));
                }
            }
            catch (Exception)
            {
            }
            // If loading fails partway, Users still receives the rows built before the failure,
            // which may be none.
            Users = users;
        }

        private static bool ToBool(object value)
        {
            // Only text exactly equal to 1 gives true; True, 0, and a DBNull cell, whose text is
            // empty, all give false.
            return value.ToString().Equals("1");
        }
    }
}
