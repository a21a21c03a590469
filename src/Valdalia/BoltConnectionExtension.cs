/*
 * Gets the ValdaliaPlayer component on the BoltEntity stored in a connection's UserData.
 */
using UnityEngine;


namespace Valdalia
{
    public static class BoltConnectionExtension 
    {
        public static ValdaliaPlayer GetPlayer(this BoltConnection connection)
        {
            // If UserData holds some other type, the cast throws.
            return ObjectExtension.IfNotNull((BoltEntity)connection.UserData)?.GetComponent<ValdaliaPlayer>();
        }
    }
}
