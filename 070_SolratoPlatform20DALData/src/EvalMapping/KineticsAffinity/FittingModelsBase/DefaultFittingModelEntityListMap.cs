/*
 * Reads each direct "Model" child of an XML container into a new FitSettingsEntity and appends it
 * to the list given to the constructor. DefaultFittingModelEntityMap fills each entity before it
 * is added. If one model fails to parse, the models read before it stay in the list.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Data.EvalMapping.KineticsAffinity.FittingModelsBase
{
    /// <summary>
    /// DefaultFittingModelEntityListMap
    /// </summary>
    public class DefaultFittingModelEntityListMap
    {
        #region Variables

        private const string ModelSection = "Model";

        #endregion

        #region Properties

        /// <summary>
        /// The caller owns this list and it is filled in place. Open never clears it, so a second
        /// call appends the same models again.
        /// </summary>
        private List<FitSettingsEntity> Entity { get; set; }

        #endregion

        #region Construction and destruction

        /// <summary>
        /// Initializes a new instance of the DefaultFittingModelEntityListMap class.
        /// </summary>
        /// <param name="entity">Model</param>
        public DefaultFittingModelEntityListMap(List<FitSettingsEntity> entity)
        {
            Entity = entity;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Open
        /// </summary>
        /// <param name="element">XContainer</param>
        /// <returns>flag</returns>
        public bool Open(XContainer element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            // Only children named exactly "Model" are read. If there are none, the list is
            // unchanged and true is still returned.
            foreach (XElement elementModel in element.Elements(ModelSection))
            {
                FitSettingsEntity fitSettingsEntity = new FitSettingsEntity();
                DefaultFittingModelEntityMap defaultModelsEntityMap = new DefaultFittingModelEntityMap(fitSettingsEntity);
                defaultModelsEntityMap.Open(elementModel);
                Entity.Add(fitSettingsEntity);
            }

            // Every path that does not throw returns true.
            return true;
        }

        #endregion
    }
}
