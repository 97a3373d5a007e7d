using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Immobilization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.PositioningEntity;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity
{
    #region Base classes
    /// <summary>
    /// Baseclass for CycleTemplates. A Cycletemplate can use comands of all sorts.
    /// </summary>
    [DataContract]    
    [KnownType(typeof(ImmobilizationCycleTemplate))]
    public class CycleTemplate
    {
        #region Constants
        /// <summary>
        /// Aprog key
        /// </summary>
        protected const string AprogKey = "Aprog";

        /// <summary>
        /// Default mode row key
        /// </summary>
        protected const string DefaultModeRowKey = "DefaultModeRow";

        /// <summary>
        /// OneHertz mode row key
        /// </summary>
        protected const string ModeOneHertzKey = "ModeOneHertz";

        /// <summary>
        /// TenHertz mode row key
        /// </summary>
        protected const string ModeTenHertzKey = "ModeTenHertz";

        /// <summary>
        /// FortyHertz mode row key
        /// </summary>
        protected const string ModeFortyHertzKey = "ModeFortyHertz";


        #endregion

        #region Properties
        /// <summary>
        /// Property for Command list
        /// </summary>
        [DataMember]
        public List<BaseCommand> CommandList { get; set; }

        #endregion
    }
    #endregion
}
