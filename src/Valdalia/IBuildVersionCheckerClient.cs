/*
 * Checks the client build version and reports its state through a callback.
 */
using System;

namespace Valdalia
{
    public interface IBuildVersionCheckerClient
    {
        void CheckCurrentVersionState(Action<BuildVersionStateClient> callback);
    }
}
