/*
 * Keeps an editable copy of one chip spot's settings (included flag, curve type, ligand, ligand
 * weight), read from a DAL entity when the object is built. Each setter ignores a value equal to
 * the current one. Otherwise it stores the value, raises one of two dirty flags and calls the
 * callback's EditPerformed. The entity is read only in the constructor and written only in Apply,
 * so edits stay in this object until Apply copies them back, converting the curve type between the
 * two enum types.
 */
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.RunPropertiesEditor.Models
{
    public class EvaluationPropertiesChipSpotModel
    {
        /// <summary>
        /// Held so that Apply can write the edited values back to the same entity instance.
        /// </summary>
        private readonly EvaluationPropertiesChipSpotEntity _entity;
        /// <summary>
        /// May be null; every setter calls it through the null-conditional operator, so a null
        /// callback only drops notifications.
        /// </summary>
        private readonly IEvaluationPropertiesChipSpotModelCallback _callback;

        /// <summary>
        /// Backing fields are seeded from the entity in the constructor and are the only place
        /// edits live until Apply.
        /// </summary>
        private string _ligand;
        private int? _ligandWeight;
        private CurveTypeOption _curveType;
        private bool _included;
        public ChipSpotDataModel ChipSpotData { get; private set; }
        /// <summary>
        /// Indicates if the channel is eligible to be edited in the Evaluation Properties Editor. Channels that do not have sensorgrams
        /// cannot be edited.
        /// </summary>
        public bool IsChannelEnabled { get; private set; }

        public bool Included
        {
            get
            {
                return _included;
            }
            set
            {
                // Assigning the current value again neither marks the spot dirty nor notifies the
                // callback.
                if (_included == value)
                    return;

                _included = value;
                // Included and CurveType share one flag and Ligand and LigandWeight share the
                // other, so callers can tell which kind of setting changed.
                IsDirtyCurveTypeOrChannelInclude = true;
                _callback?.EditPerformed();
            }
        }

        public CurveTypeOption CurveType
        {
            get
            {
                return _curveType;
            }
            set
            {
                if (_curveType == value)
                    return;

                _curveType = value;
                IsDirtyCurveTypeOrChannelInclude = true;
                _callback?.EditPerformed();
            }
        }

        public string Ligand
        {
            get
            {
                return _ligand;
            }
            set
            {
                // The static object.Equals accepts null on either side, so clearing a ligand to
                // null or setting one from null both count as changes.
                if (Equals(_ligand, value))
                    return;

                _ligand = value;
                IsDirtyLigandOrLigandWeight = true;
                _callback?.EditPerformed();
            }
        }

        public int? LigandWeight
        {
            get
            {
                return _ligandWeight;
            }
            set
            {
                // The nullable ints are boxed for this comparison; null equals null, and 5 equals
                // 5, so neither case counts as an edit.
                if (Equals(_ligandWeight, value))
                    return;

                _ligandWeight = value;
                IsDirtyLigandOrLigandWeight = true;
                _callback?.EditPerformed();
            }
        }

        public bool Dirty
        {
            get
            {
                // True once either kind of edit has happened.
                return IsDirtyCurveTypeOrChannelInclude || IsDirtyLigandOrLigandWeight;
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Solrato.Platform20.Evaluation.EvaluationMethods.Model.EvaluationPropertiesChipSpotModel.ConvertFromEntityCurveType(Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums.SensorgramTypeDal)", Justification = "Is set bellow")]
        internal EvaluationPropertiesChipSpotModel(EvaluationPropertiesChipSpotEntity entity, ChipSpotDataModel chipSpotData, bool isChannelEnabled, IEvaluationPropertiesChipSpotModelCallback callback)
        {
            _callback = callback;
            _entity = entity;
            _included = entity.Included;
            // The DAL enum is mapped to the editor's option here; see ConvertFromEntityCurveType
            // for how unknown values are handled.
            _curveType = ConvertFromEntityCurveType(entity.CurveType);
            _ligand = entity.Ligand;
            _ligandWeight = entity.LigandWeight;

            IsChannelEnabled = isChannelEnabled;
            ChipSpotData = chipSpotData;
        }

        /// <summary>
        /// Act becomes Active and Ref becomes Reference; any other DAL value also becomes Active.
        /// </summary>
        private static CurveTypeOption ConvertFromEntityCurveType(SensorgramTypeDal sensorgramTypeDal)
        {
            switch (sensorgramTypeDal)
            {
                case SensorgramTypeDal.Act:
                    return CurveTypeOption.Active;
                case SensorgramTypeDal.Ref:
                    return CurveTypeOption.Reference;
                default:
                    return CurveTypeOption.Active;
            }
        }

        private static SensorgramTypeDal ConvertToEntityCurveType(CurveTypeOption curveType)
        {
            // Only an option whose underlying value is 0 maps to Ref; every other value maps to
            // Act, so the result depends on the numeric values of the CurveTypeOption members.
            return curveType != 0
                       ? SensorgramTypeDal.Act
                       : SensorgramTypeDal.Ref;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Handled in callers.")]
        public void Apply()
        {
            // All four values are written whether or not they were edited.
            _entity.Included = Included;
            _entity.CurveType = ConvertToEntityCurveType(CurveType);
            _entity.Ligand = Ligand;
            _entity.LigandWeight = _ligandWeight;
        }

        /// <summary>
        /// Both flags are only ever set to true inside this class, so setting a value back to its
        /// original keeps the spot dirty.
        /// </summary>
        public bool IsDirtyCurveTypeOrChannelInclude { get; private set; }
        public bool IsDirtyLigandOrLigandWeight { get; private set; }
    }
}
