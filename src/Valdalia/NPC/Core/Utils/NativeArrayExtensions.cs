/*
 * Disposes a native array only when it is allocated; passing it by ref lets the check and the
 * dispose act on the caller's own variable.
 */
using Unity.Collections;

namespace Valdalia.NPC.Core.Utils
{
    public static class NativeArrayExtensions
    {
        public static void DisposeNativeContainer<T>(ref this NativeArray<T> nativeContainer) where T : struct
        {
            if (nativeContainer.IsCreated)
            {
                nativeContainer.Dispose();
            }
        }
    }
}
