/*
 * Reads the default fitting model settings. It opens a text source, loads it as XML and takes the
 * PredefinedFittingModels root, then hands that root to DefaultFittingModelEntityListMap, which
 * fills the list that Read returns. OpenXmlSource is virtual so a derived class can supply the
 * text. The protected constructor leaves the file name null, so such a class needs to override it.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Data.EvalMapping.KineticsAffinity.FittingModelsBase
{
    public class DefaultFittingModelEntityReader
    {
        private readonly string _fileName;
        public DefaultFittingModelEntityReader(string fileName)
        {
            _fileName = fileName;
        }

        protected DefaultFittingModelEntityReader()
        {
        }

        public IEnumerable<FitSettingsEntity> Read()
        {
            var entities = new List<FitSettingsEntity>();
            var fileMap = new DefaultFittingModelEntityListMap(entities);
            // The map adds entities to the list given to its constructor. Whatever Open returns is
            // discarded.
            fileMap.Open(GetXml());
            return entities;
        }

        private XElement GetXml()
        {
            using (TextReader source = OpenXmlSource())
            {
                // Disposing the reader here is fine because XDocument.Load consumes the whole
                // input before returning.
                return XDocument.Load(source)
                    .Element("PredefinedFittingModels");
            }
        }

        protected virtual TextReader OpenXmlSource()
        {
            return File.OpenText(_fileName);
        }
    }
}
