/*
 * Supplies one shared, do-nothing MDL prerunner. Method text passes through unchanged, and
 * prerunning reports no syntax errors and an empty rack tray list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.Mdl;

namespace Solrato.Platform20.Control.MethodBuilderModel
{
    public sealed class NullMdlPrerunner : IMdlPrerunner
    {
        /// <summary>
        /// The constructor is private, so this is the only instance.
        /// </summary>
        public static NullMdlPrerunner Instance { get; } = new NullMdlPrerunner();

        private NullMdlPrerunner()
        {
        }

        public string AdjustMethod( string mdl )
        {
            return mdl;
        }

        public MdlMethodData Prerun( string mdl ) => new MdlMethodData(
            Enumerable.Empty<MdlSyntaxError>(), false, false, TimeSpan.Zero, 0, 0, 0, new List<IRackTray>() );

        /// <summary>
        /// prerunSetup is ignored, so the result matches the one-argument overload.
        /// </summary>
        public MdlMethodData Prerun( string mdl, MdlPrerunSetup prerunSetup ) => Prerun( mdl );
    }
}
