/*
 * Converts the antibody naming choice between the persisted entity value and a business enum, and
 * gives it a display label. It also resolves an antibody identifier to a display name under that
 * choice. The model reads the stored setting once in its constructor, writes changes back through
 * the NameSetting setter and raises a naming-changed trigger. Names are looked up in the results
 * the provider returns at the time of each call.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models
{
    public enum AntibodyNameSetting
    {
        ShortName,
        FullName
    }

    public static class AntibodyNameSettingExtension
    {
        /// <summary>
        /// Gives each setting its display label; any other value, such as an out-of-range integer
        /// cast, throws ArgumentException.
        /// </summary>
        public static string DisplayName(this AntibodyNameSetting setting)
        {
            switch (setting)
            {
            case AntibodyNameSetting.FullName:
                return "Full names";
            case AntibodyNameSetting.ShortName:
                return "Mapped to numbers";
            default:
                throw new ArgumentException("Unknown enum value", nameof(setting));
            }
        }
    }

    public class AntibodyNameModel : IAntibodyNameProvider
    {
        private AntibodyNameSetting _setting;
        private readonly EpitopeBinningEntity _entity;
        private readonly IEpitopeBinningResultsProvider _resultProvider;
        private readonly IUpdateModule _updater;

        public AntibodyNameModel(EpitopeBinningEntity entity, IEpitopeBinningResultsProvider resultProvider, IUpdateModule updater)
        {
            _entity = entity;
            _resultProvider = resultProvider;
            _updater = updater;
            // The conversion matches enum members by name, so both enums need members with the
            // same names.
            _setting = EnumConverter.MapByNameFast<AntibodyNameSetting>(_entity.AntibodyNameSetting);
        }

        public AntibodyNameSetting NameSetting
        {
            get => _setting;
            set
            {
                // Setting the current value again is a no-op: the entity is not written and no
                // trigger fires.
                if (_setting == value)
                {
                    return;
                }
                _setting = value;
                _entity.AntibodyNameSetting = EnumConverter.MapByNameFast<AntibodyNameSettingDal>(value);
                _updater.Trigger(UpdateTriggers.EpitopeBinningAntibodyNamingTypeChanged);
            }
        }

        /// <summary>
        /// Fetches the current results on every call; when no AntibodyData comes back, GetName and
        /// GetFullName return null.
        /// </summary>
        private AntibodyData GetData(AntibodyIdentifier id)
            => _resultProvider.GetResults().GetAntibodyData(id);

        public string GetName(AntibodyIdentifier id)
        {
            // FullName mode goes through GetFullName, ShortName mode returns the short name, and
            // any other value throws NotImplementedException.
            switch (NameSetting)
            {
                case AntibodyNameSetting.FullName:
                    return GetFullName(id);
                case AntibodyNameSetting.ShortName:
                    return GetData(id)?.ShortName;
                default:
                    throw new NotImplementedException();
            }
        }

        public string GetFullName(AntibodyIdentifier id) => GetData(id)?.FullName;
    }
}
