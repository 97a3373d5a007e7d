/*
 * Empty serializable types that let the other 2.1 snapshot classes reference these entities by
 * type. Because they are empty, each instance serializes with no fields. Only
 * InstrumentTypeMethodTemplate holds data: a single InstrumentType.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_1.Models
{
    // Entities of the 2.1 database snapshot that the other snapshot classes name as navigation
    // targets. Nothing here reads their columns, so they carry none, except the instrument
    // type a method template supports.
    [Serializable]
    public class DetectorRead
    {
    }

    [Serializable]
    public class Dip
    {
    }

    [Serializable]
    public class DipWarning
    {
    }

    [Serializable]
    public class Evaluation
    {
    }

    [Serializable]
    public class EvaluationData
    {
    }

    [Serializable]
    public class EvaluationDataVersion
    {
    }

    [Serializable]
    public class EvaluationTemplate
    {
    }

    [Serializable]
    public class EvaluationTemplateVersion
    {
    }

    [Serializable]
    public class FavoriteFolder
    {
    }

    [Serializable]
    public class FeatureMethodTemplate
    {
    }

    [Serializable]
    public class FeatureMethodTemplateVersion
    {
    }

    [Serializable]
    public class FeatureRun
    {
    }

    [Serializable]
    public class Folder
    {
    }

    [Serializable]
    public class Ifc
    {
    }

    [Serializable]
    public class InjectData
    {
    }

    [Serializable]
    public class Instrument
    {
    }

    [Serializable]
    public class InstrumentTypeMethodTemplate
    {
        /// <summary>
        /// This is the only member among these classes, so this is the one entity here whose
        /// serialized form carries a value.
        /// </summary>
        public InstrumentType InstrumentType { get; set; }
    }

    [Serializable]
    public class InstrumentTypeMethodTemplateVersion
    {
    }

    [Serializable]
    public class InstrumentTypeSolratoUser
    {
    }

    [Serializable]
    public class MarkerTemplateLastUsed
    {
    }

    /// <summary>
    /// Inside this namespace the name Version binds to this class before System.Version from the
    /// using directive, so code here that needs the system type must qualify it.
    /// </summary>
    [Serializable]
    public class Version
    {
    }

    [Serializable]
    public class XDeltaValue
    {
    }
}
