using System.Numerics;

namespace Solrato.Platform20.Common.CurveMath
{
    /// <summary>
    /// Function used to transform a float array. The input array should only be moved from.
    /// </summary>
    /// <param name="input">float array to transform. Only use move operations on the contents!</param>
    /// <returns>the transformed array</returns>
    public delegate T SingleTransform<T>(T input) where T : struct;

    /// <summary>
    /// Function used to transform a vector. The input vector should only be moved from.
    /// </summary>
    /// <param name="input">vector to transform. Only use move operations on the contents!</param>
    /// <returns>the transformed vector</returns>
    public delegate Vector<T> VectorTransform<T>(Vector<T> input) where T: struct;
}
