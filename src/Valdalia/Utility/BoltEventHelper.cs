/*
 * Creates a Bolt event of type T by reflection. It calls the event's static Create overload that
 * targets the given connection, or, when the connection is null, the overload taking
 * GlobalTargets.OnlySelf.
 */
using Bolt;
using System;
using System.Reflection;

namespace Valdalia.Utility
{
    public static class BoltEventHelper
    {
        public static T CreateSelfIfConnectionIsNull<T>(BoltConnection connection) where T : Event
        {
            if (connection != null)
            {
                return (T)CreateEvent(typeof(T), new Type[] { typeof(BoltConnection) }, new object[] { connection });
            }

            return (T)CreateEvent(typeof(T), new Type[] { typeof(GlobalTargets) }, new object[] { GlobalTargets.OnlySelf });
        }

        private static object CreateEvent(Type eventType, Type[] types, object[] parameters)
        {
            // Looks up a public static Create with exactly these parameter types; if the event
            // type has no such method, CreateEvent returns null and the caller's cast to T yields
            // null.
            MethodInfo factoryGetter = eventType.GetMethod("Create", types);
            if (factoryGetter != null)
                return factoryGetter.Invoke(null, parameters);

            return null;
        }
    }
}
