/*
 * Immutable per-antibody record pairing an AntibodyIdentifier with display names and a bin number,
 * where -1 stands for no bin. Shorter constructors chain into the four-argument one, and a bin
 * change yields a new instance.
 */
using System;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models
{
    public class AntibodyData
    {
        public AntibodyData(AntibodyIdentifier antibody)
            : this(antibody, -1)
        {
        }
        /// <summary>
        /// Both names default to the identifier's Name, so a default identifier whose Name is null
        /// fails the null checks below.
        /// </summary>
        public AntibodyData(AntibodyIdentifier antibody, int binId)
            : this(antibody, antibody.Name, antibody.Name, binId)
        {
        }

        public AntibodyData(AntibodyIdentifier antibody, string fullName, string shortName)
            : this(antibody, fullName, shortName, -1)
        {
        }

        public AntibodyData(AntibodyIdentifier antibody, string fullName, string shortName, int binId)
        {
            Antibody = antibody;
            FullName = fullName ?? throw new ArgumentNullException(nameof(fullName));
            ShortName = shortName ?? throw new ArgumentNullException(nameof(shortName));
            BinId = binId;
        }


        public AntibodyIdentifier Antibody { get; }

        public int BinId { get; }

        public string FullName { get; }

        public string ShortName { get; }

        /// <summary>
        /// Copies the names and identifier unchanged, e.g. WithBinId(3) on a record with bin -1
        /// gives an equal-named record in bin 3.
        /// </summary>
        public AntibodyData WithBinId(int binId)
        {
            return new AntibodyData(Antibody, FullName, ShortName, binId);
        }

        /// <summary>
        /// Names are ignored: records with the same identifier and bin compare equal even with
        /// different FullName or ShortName.
        /// </summary>
        public static bool Equals(AntibodyData a, AntibodyData b)
        {
            return a.Antibody == b.Antibody && a.BinId == b.BinId;
        }
    }
}
