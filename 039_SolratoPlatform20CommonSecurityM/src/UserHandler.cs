/*
 * Turns a logged-on account into a stored user: VerifyUser builds a full name from the directory,
 * and GetOrCreateUser updates or inserts the record before reading it back by identity name.
 * SafeTokenHandle wraps a native token handle that is closed when released, and WindowsUser is a
 * plain holder of account details.
 */
using System;
using System.DirectoryServices.AccountManagement;
using System.Security.Principal;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Win32.SafeHandles;
using Solrato.Platform20.Common.SecurityManagement.Authentication;
using Solrato.Platform20.Common.SecurityManagement.Exceptions;
using Solrato.Platform20.Common.SecurityManagement.Models;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.SecurityManagement
{
	public class UserHandler : IUserHandler
	{
		private readonly ISecurityManagementService _securityManagementService;

		public UserHandler(ISecurityManagementService securityManagementService)
		{
			_securityManagementService = securityManagementService;
		}

		/// <summary>
		/// A missing directory account returns null; any exception during the lookup falls back to
		/// the login name as the full name.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Regardless of any exception, the fullName variable should get a value.")]
		public IUser VerifyUser(PrincipalContext pc, string userName)
		{
			string fullName;

			try
			{
				var user = UserPrincipal.FindByIdentity(pc, userName);

				if (user == null)
				{
					return null;
				}

				// Joins the present name parts with single spaces: GivenName "Ann", no middle
				// name, Surname "Lee" gives "Ann Lee". If all parts are empty, the display name is
				// used.
				fullName = user.GivenName;
				fullName += !string.IsNullOrEmpty(user.MiddleName) ? " " + user.MiddleName : string.Empty;
				fullName += !string.IsNullOrEmpty(user.Surname) ? " " + user.Surname : string.Empty;

				if (string.IsNullOrEmpty(fullName))
				{
					fullName = user.DisplayName;
				}
			}
			catch (Exception)
			{
				fullName = userName;
			}

			return GetOrCreateUser(userName, fullName);
		}
		public IUser GetOrCreateUser(string userName, string fullName)
		{
			var userWasFound = CheckOrCreateUser(userName, fullName);
			if(userWasFound)
			{
				return GetExistingUser(userName);
			}

			return null;
		}
		/// <summary>
		/// Throws if no stored user has this name, so callers get either a user or an exception.
		/// </summary>
		public User GetExistingUser(string userName)
		{
			var solratoUser = _securityManagementService.GetSolratoUsersByName(userName);

			if (solratoUser == null)
			{
				throw SecurityManagementDatabaseLogOnException.CreateSolratoUserNotFoundException(userName);
			}

			return new User
			{
				FullName = solratoUser.FullName,
				Name = solratoUser.IdentityName,
				UserId = solratoUser.UserId
			};
		}
		/// <summary>
		/// An empty full name is replaced by the identity name before storing.
		/// </summary>
		public bool CheckOrCreateUser(string identityName, string fullName)
		{
			return GetUpdatedOrCreateNewSolratoUser(identityName, string.IsNullOrEmpty(fullName) ? identityName : fullName) != null;
		}

		private SolratoUser GetUpdatedOrCreateNewSolratoUser(string identityName, string fullName)
		{
			var solratoUser = _securityManagementService.GetSolratoUsersByName(identityName);

			if (solratoUser != null)
			{
				// A full name equal to the stored identity name never overwrites it, so a fallback
				// name (such as in offline logon) keeps an earlier real full name.
				if (solratoUser.FullName != fullName && fullName != solratoUser.IdentityName)
				{
					solratoUser.FullName = fullName;
					_securityManagementService.Save();
				}

				// Each change is saved separately as it is made.
				if (solratoUser.IdentityName != identityName)
				{
					solratoUser.IdentityName = identityName;
					_securityManagementService.Save();
				}

				return solratoUser;
			}

			// No record yet: inserts one with a new sequential id and saves it, so GetExistingUser
			// can read it back.
			solratoUser = new SolratoUser
			{
				UserId = SequentialGuidGenerator.NewSequentialGuid(),
				IdentityName = identityName,
				FullName = fullName
			};

			_securityManagementService.Add(solratoUser);
			_securityManagementService.Save();

			return solratoUser;
		}
	}

	/// <summary>
	/// The private constructor passes true so the handle owns its native token and the runtime
	/// releases it. Zero and -1 count as invalid and are never passed to CloseHandle.
	/// </summary>
	public sealed class SafeTokenHandle : SafeHandleZeroOrMinusOneIsInvalid
	{
		private SafeTokenHandle() : base(true)
		{ }

		protected override bool ReleaseHandle()
		{
			return NativeMethods.CloseHandle(handle);
		}
	}

	public sealed class WindowsUser
	{
		public ContextType ContextType { get; set; }
		public string IdentityName { get; set; }
		public string FullName { get; set; }
		public string EmailAddress { get; set; }
		public string VoiceTelephoneNumber { get; set; }
		public string EmployeeId { get; set; }
		public string CurrentDomain { get; set; }
		public WindowsIdentity CurrentIdentity { get; set; }

		public WindowsUser()
		{

		}
	}
}
