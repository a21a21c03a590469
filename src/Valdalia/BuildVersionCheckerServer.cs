/*
 * Tells a dedicated server whether its build is current, by comparing Application.version with the
 * server version the meta server reports. A command-line parameter can skip the meta-server
 * request entirely. Every path ends by passing one BuildVersionStateServer value to the caller's
 * callback.
 */
using System;
using Valdalia.Meta;
using UnityEngine;
using Toolset.CommandLine;

namespace Valdalia
{
    public class BuildVersionCheckerServer : IBuildVersionCheckerServer
    {
        /// <summary>
        /// When this parameter is present on the command line, the version check is skipped.
        /// </summary>
        private const string IgnoreBuildVersionUpdateParameterName = "ignoreBuildVersionUpdate";
        private readonly IMetaServer metaServer;
        
        public BuildVersionCheckerServer(IMetaServer metaServer)
        {
            this.metaServer = metaServer;
        }
        
        /// <summary>
        /// A null callback returns at once. With the ignore parameter present, the result is Actual
        /// and no request is sent.
        /// </summary>
        public void CheckBuildVersion(Action<BuildVersionStateServer> checkCallback)
        {
            if (checkCallback != null)
            {
                if (IsIgnoreVersionUpdate())
                {
                    checkCallback.Invoke(BuildVersionStateServer.Actual);
                }
                else
                {
                    AskMetaServerForBuildVersion(checkCallback);
                }
            }
        }

        private bool IsIgnoreVersionUpdate()
        {
            return ComandLineArgumentsParser.HasParameter(IgnoreBuildVersionUpdateParameterName);
        }

        private void AskMetaServerForBuildVersion(Action<BuildVersionStateServer> checkCallback)
        {
            // Both version strings must parse as System.Version, or the constructor throws inside
            // this callback.
            metaServer.CheckBuildVersions(buildVersionData =>
            {
                if (buildVersionData.IsSuccess)
                {
                    Version applicationVersion = new Version(Application.version);
                    Version version = new Version(buildVersionData.ServerVersion);
                
                    // Only a strictly older build is NotActual. For example, 2.0.1 against 2.0.2
                    // is NotActual, while 2.0.2 or 2.1.0 is Actual.
                    if (applicationVersion.CompareTo(version) < 0)
                    {
                        checkCallback.Invoke(BuildVersionStateServer.NotActual);
                    }
                    else
                    {
                        checkCallback.Invoke(BuildVersionStateServer.Actual);
                    }
                }
                else
                {
                    // A failed meta-server response is reported as InvalidResponse instead of
                    // being treated as outdated.
                    checkCallback.Invoke(BuildVersionStateServer.InvalidResponse);
                }
            });
        }
    }
}
