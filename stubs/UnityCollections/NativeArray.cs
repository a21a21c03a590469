// Stand-in for Unity.Collections: NativeArray<T> backed by a managed array.
using System;

namespace Unity.Collections
{
    public struct NativeArray<T> : IDisposable where T : struct
    {
        private T[] items;

        public bool IsCreated => items != null;

        public void Dispose()
        {
            items = null;
        }
    }
}
