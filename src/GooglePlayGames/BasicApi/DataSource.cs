namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Source to use when loading data.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Reads from a local cache if the data is present in cache, else reads from the network.
        /// </summary>
        ReadCacheOrNetwork,
        /// <summary>
        /// Forces the API to attempt to fetch the data from the network even if the data is in the cache.
        /// It also updates the local cache with the same data from the network. 
        /// </summary>
        ReadNetworkOnly
    }
}
