/*
 * Names the three immobilization command kinds, numbered 0 to 2 in order.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Immobilization
{
    public enum CommandTypeImmobilization
    {
        Inject, LigandInject, Wash
    }

}
