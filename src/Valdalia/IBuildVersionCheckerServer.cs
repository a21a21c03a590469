/*
 * Checks the server build version and reports its state through a callback.
 */
using System;

namespace Valdalia
{
    public interface IBuildVersionCheckerServer
    {
        void CheckBuildVersion(Action<BuildVersionStateServer> checkCallback);
    }
}
