/*
 * Pairs a ligand's immobilization level with its molecular weight as an immutable value with full
 * value equality, so that equal ligand data from several curves compare equal and can be reduced
 * to one value.
 */
using System;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.DataStructures
{
   internal readonly struct ImmobilizedLigandData : IEquatable<ImmobilizedLigandData>
   {
      public double ImmobilizationLevel { get; }
      public int MolecularWeight { get; }

      public ImmobilizedLigandData(double immobilizationLevel, int molecularWeight)
      {
         ImmobilizationLevel = immobilizationLevel;
         MolecularWeight = molecularWeight;
      }

      public bool Equals(ImmobilizedLigandData other)
      {
         // double.Equals, unlike ==, treats two NaN levels as equal, which keeps Equals consistent
         // with GetHashCode.
         return ImmobilizationLevel.Equals(other.ImmobilizationLevel) && MolecularWeight == other.MolecularWeight;
      }

      public override bool Equals(object obj)
      {
         return obj is ImmobilizedLigandData d && Equals(d);
      }

      public override int GetHashCode()
      {
         // unchecked lets the multiplication by 397 wrap on overflow instead of throwing in a
         // checked build.
         unchecked
         {
            return (ImmobilizationLevel.GetHashCode() * 397) ^ MolecularWeight;
         }
      }

      public static bool operator ==(ImmobilizedLigandData left, ImmobilizedLigandData right)
      {
         return left.Equals(right);
      }

      public static bool operator !=(ImmobilizedLigandData left, ImmobilizedLigandData right)
      {
         return !left.Equals(right);
      }
   }
}
