/*
 * Holds a user's selected instrument types in memory and keeps them in step with that user's
 * stored settings. RefreshUserSettingsFromDatabase loads the stored types into memory.
 * UpdateAndSaveInstrumentTypeSettings first applies a new selection in memory and then replaces
 * the stored list with it. Both paths raise the optional callback after memory is updated. Each
 * database access opens and disposes its own UserSettingsService built from the connection string,
 * and GetInstrumentTypesNeededToAdd compares the types in use against the selection for each
 * needle family.
 */
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.Common.Help;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Control.Models
{
    public class UserSettingsModel
    {
        /// <summary>
        /// Evaluated on every AnyOpenMethods read; the result is never cached.
        /// </summary>
        private readonly Func<bool> _anyMethodsOpenFunctionDelegate;
        private readonly string _connectionString;
        private readonly Guid _userId;
        private readonly IInstrumentTypesUpdatedCallBack? _instrumentTypesUpdatedCallBack;

        private InstrumentTypeSettings _instrumentTypeSettings;
        public IInstrumentTypeSettings InstrumentTypeSettings => _instrumentTypeSettings;
        
        public IInstrumentBasedHelpSelection InstrumentBasedHelpSelection => _instrumentTypeSettings;
        public bool AnyInstrumentTypeSelected => _instrumentTypeSettings.AnyInstrumentTypeSelected();

        public UserSettingsModel(Func<bool> anyMethodsOpenFunctionDelegate, string connectionString, Guid userId,
            IInstrumentTypesUpdatedCallBack? instrumentTypesUpdatedCallBack)
        {
            _instrumentTypesUpdatedCallBack = instrumentTypesUpdatedCallBack;
            _anyMethodsOpenFunctionDelegate = anyMethodsOpenFunctionDelegate;
            _connectionString = connectionString;
            _userId = userId;

            // Until RefreshUserSettingsFromDatabase runs, the settings come from this fresh object
            // and not from the database.
            _instrumentTypeSettings = new InstrumentTypeSettings();
        }

        private IEnumerable<InstrumentType> GeInstrumentTypeSettings()
        {
            using var context = new UserSettingsService(_connectionString);
            var user = context.GetUserWithInstrumentTypeSettings(_userId);
            return user.SupportedInstrumentTypes.Select(x => x.InstrumentType);
        }

        public void RefreshUserSettingsFromDatabase()
        {
            UpdateInstrumentTypeSettings(GeInstrumentTypeSettings().ToList());
        }

        public bool AnyOpenMethods => _anyMethodsOpenFunctionDelegate.Invoke();

        public bool AnyChangesPossibleToSave(List<InstrumentType> selectedInstrumentTypes)
        {
            // An empty selection always returns false. Otherwise both lists are sorted and
            // compared element by element. Example: a selection of [B, A] against stored [A, B]
            // sorts both to [A, B], so the result is false. A selection of [A, A] against stored
            // [A] differs in length, so the result is true.
            if (selectedInstrumentTypes.Any())
            {
                // if selected and preferences are equal no need to save 
                return !selectedInstrumentTypes.OrderBy(x => x).SequenceEqual(GetSelectedInstrumentSettings().OrderBy(x => x));
            }

            return false;
        }
        
        public IEnumerable<InstrumentType> GetSelectedInstrumentSettings()
        {

            return _instrumentTypeSettings.GetSelectedInstrumentSettings();
        }
        
        public void UpdateAndSaveInstrumentTypeSettings(List<InstrumentType> selectedInstrumentTypes)
        {
            // Memory must be updated first, because the save step writes
            // InstrumentTypeSettings.SelectedInstrumentTypes and not this argument.
            UpdateInstrumentTypeSettings(selectedInstrumentTypes);
            SaveInstrumentTypeSettings();
        }

        private void UpdateInstrumentTypeSettings(List<InstrumentType> selectedInstrumentTypes)
        {
            _instrumentTypeSettings.UpdateInstrumentTypeSettings(selectedInstrumentTypes);
            // Runs after the in-memory update, so listeners already see the new selection.
            _instrumentTypesUpdatedCallBack?.InstrumentPreferencesUpdated();
        }

        private void SaveInstrumentTypeSettings()
        {
            using var context = new UserSettingsService(_connectionString);
            var user = context.GetUserWithInstrumentTypeSettings(_userId);
            // Existing rows are cleared and one row per selected type is added; nothing is
            // persisted until Save.
            user.SupportedInstrumentTypes.Clear();
            foreach (var instrumentType in InstrumentTypeSettings.SelectedInstrumentTypes)
            {
                user.SupportedInstrumentTypes.Add(new InstrumentTypeSolratoUser
                                                  {
                                                      InstrumentType = instrumentType
                                                  });
            }

            context.Save();
        }

        /// <summary>
        /// Checks the 1-needle family and then the 8-needle family, so at most two types are
        /// returned. A family's needed type is added only when it is not NotSupported and every
        /// type already included for that family ranks below it. An empty inclusion list therefore
        /// adds the type. Example: if Q is needed and only P &lt; Q is included, Q is added; if Q
        /// or any higher type is included, it is not.
        /// </summary>
        public List<InstrumentType> GetInstrumentTypesNeededToAdd(IDictionary<string, List<InstrumentType>> usedInstrumentTypes)
        {
            var instrumentTypesToAdd = new List<InstrumentType>();

            var oneNeedleInstrumentType = GetNeededInstrumentType(usedInstrumentTypes, InstrumentTypeFamily.Solrato1Needle.ToInstrumentTypes().ToList());

            var oneNeedleInstrumentTypes = _instrumentTypeSettings.IncludedInstrumentTypes(InstrumentTypeFamily.Solrato1Needle); 

            if(oneNeedleInstrumentType != InstrumentType.NotSupported && oneNeedleInstrumentTypes.All(x => x < oneNeedleInstrumentType))
            {
                instrumentTypesToAdd.Add(oneNeedleInstrumentType);
            }

            var eightNeedleInstrumentType = GetNeededInstrumentType(usedInstrumentTypes, InstrumentTypeFamily.Solrato8Needle.ToInstrumentTypes().ToList());

            var eightNeedleInstrumentTypes = _instrumentTypeSettings.IncludedInstrumentTypes(InstrumentTypeFamily.Solrato8Needle); 
            
            if (eightNeedleInstrumentType != InstrumentType.NotSupported && eightNeedleInstrumentTypes.All(x => x < eightNeedleInstrumentType))
            {
                instrumentTypesToAdd.Add(eightNeedleInstrumentType);
            }

            return instrumentTypesToAdd;
        }

        private static InstrumentType GetNeededInstrumentType(IDictionary<string, List<InstrumentType>> usedInstrumentTypes, List<InstrumentType> familyInstrumentTypes)
        {
            // Entries count when their list holds at least one type of the family. For each such
            // entry the lowest type in its whole list is taken, and the highest of these minimums
            // wins. Example: with types ranked P < Q < R, entries {P, R} and {Q} give minimums P
            // and Q, so the result is Q. A minimum that does not exceed default(InstrumentType)
            // never replaces it.
            var foundInstrumentTypes = usedInstrumentTypes.Values.Where(x => x.Any(familyInstrumentTypes.Contains)).ToList();
            var minInstrumentType = default(InstrumentType);
            
            foreach (var foundInstrumentType in foundInstrumentTypes.ToList())
            {
                if (foundInstrumentType.Min() > minInstrumentType)
                {
                    minInstrumentType = foundInstrumentType.Min();
                }
            }

            // Returns NotSupported when no entry holds a type of this family, so no type is added for
            // it.
            if (!foundInstrumentTypes.Any())
            {
                return InstrumentType.NotSupported;
            }

            return minInstrumentType;
        }
    }
}
