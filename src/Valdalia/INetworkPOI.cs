namespace Valdalia
{
    public interface INetworkPOI
    {
        /// <summary>
        /// Shows or hides the object to one connection.
        /// </summary>
        void SetVisible(bool isVisible, BoltConnection connection);
    }
}
