using System;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    /// <summary>
    /// Caches parameters.
    /// </summary>
    /// <remarks>
    /// This caching is needed if the value extraction is costly, expensive or has side effects.
    /// The cached value is temporarily persisted and reused when needed. To reduce the cache's lifetime, it 
    /// is verified against a parameter model's <see cref="IParameterModel.ContextVersion"/>.
    /// </remarks>
    public sealed class ParameterDataProvider
    {
        #region Fields

        private readonly ParameterKey _key;

        #endregion

        #region Construction

        public ParameterDataProvider(IParameterModel model, ParameterKey key)
        {
            this.Model = model ?? throw new ArgumentNullException(nameof(model));
            this._key = key;
        }

        #endregion

        #region Properties

        private IParameterModel Model { get; }
        private long ExpectedContextVersion { get; set; }
        private ChannelParameterData? CachedData { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the cached data only while the model's context version is unchanged; any version
        /// change forces a fresh read.
        /// </summary>
        public ChannelParameterData GetData()
        {
            var contextVersion = this.Model.ContextVersion;

            var data = this.CachedData;
            // The null check covers the first call, where the default version 0 could otherwise
            // match.
            if (data != null && contextVersion == this.ExpectedContextVersion)
            {
                return data;
            }

            data = this.Model.GetData(in this._key);
            this.CachedData = data;
            this.ExpectedContextVersion = contextVersion;
            return data;
        }

        #endregion
    }
}
