/*
 * Writes and reads a list of notifications of type T.
 */
using System.Collections.Generic;

namespace Valdalia.MobileNotifications
{
    public interface INotificationSerializer<T>
    {
        void Serealize(IList<T> notifications);

        IList<T> Deserealize();
    }
}
