namespace Solrato.Platform20.DAL.Data.Service
{
    /// <summary>Represents what the return of GxP and/or Normal items found by a service method GetList.</summary>
    public enum GxPItemsModeDal
    {
        /// <summary>Represents that the the list will return both GxP and Normal items.</summary>
        BothNormalAndGxP,

        /// <summary>Represents that the the list will return only Normal items.</summary>
        NormalOnly,

        /// <summary>Represents that the the list will return only GxP items.</summary>
        GxpOnly,

        /// <summary>Represents that the the list will return GxP and all the tools.</summary>
        GxpAndTools
    }
}
