/*
 * Empty serializable types that let the other 2.2 snapshot classes reference these entities by
 * type. Several names repeat the 2.1 set, such as DetectorRead and Instrument. The separate
 * namespaces make them distinct types, so a 2.1 instance cannot stand in for a 2.2 one.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_2.Models
{
    // Entities of the 2.2 database snapshot that the other snapshot classes name as navigation
    // targets. Nothing here reads their columns, so they carry none.
    [Serializable]
    public class Curve
    {
    }

    /// <summary>
    /// This class is named DbVersion, so unlike in the 2.1 set, nothing here hides System.Version.
    /// </summary>
    [Serializable]
    public class DbVersion
    {
    }

    [Serializable]
    public class DetectorRead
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
    public class Instrument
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

    [Serializable]
    public class MethodTemplate
    {
    }

    [Serializable]
    public class MethodTemplateVersion
    {
    }

    [Serializable]
    public class PublishedVersion
    {
    }

    [Serializable]
    public class Run
    {
    }

    [Serializable]
    public class RunType
    {
    }

    [Serializable]
    public class Signature
    {
    }

    [Serializable]
    public class SignatureConfig
    {
    }

    [Serializable]
    public class Spot
    {
    }
}
