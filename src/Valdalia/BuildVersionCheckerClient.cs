/*
 * Decides whether the running client build may still be played, using version data fetched from
 * the meta server. CheckCurrentVersionState starts the request. The asynchronous response goes to
 * CheckVersionState, which compares Application.version with the server's client version and its
 * list of staged versions. The result always goes back through the caller's callback.
 */
using System;
using Valdalia.Meta;
using UnityEngine;

namespace Valdalia
{
    public class BuildVersionCheckerClient : IBuildVersionCheckerClient
    {
        private readonly IMetaServer metaServer;
        
        public BuildVersionCheckerClient(IMetaServer metaServer)
        {
            this.metaServer = metaServer;
        }
        
        /// <summary>
        /// A null callback returns at once and sends no request to the meta server.
        /// </summary>
        public void CheckCurrentVersionState(Action<BuildVersionStateClient> callback)
        {
            if (callback != null)
            {
                AskMetaServerCurrentVersionState(callback);
            }
        }

        private void AskMetaServerCurrentVersionState(Action<BuildVersionStateClient> callback)
        {
            metaServer.CheckBuildVersions(versionData =>
            {
                if (versionData.IsSuccess)
                {
                    CheckVersionState(versionData, callback);
                }
                else
                {
                    // A failed meta-server response is reported as InvalidResponse, and no version
                    // comparison is made.
                    callback.Invoke(BuildVersionStateClient.InvalidResponse);
                }
            });
        }

        /// <summary>
        /// Both version strings must parse as System.Version, or the constructor throws inside the
        /// meta-server callback. For example, player 1.2.0 against server 1.3.0 is older. If
        /// "1.2.0" is listed in StagedVersions, the state is NotActualButCanBePlayed; otherwise it
        /// is Deprecated. Player 1.3.0 or 1.4.0 is Actual.
        /// </summary>
        private void CheckVersionState(BuildVersionData buildVersionData, Action<BuildVersionStateClient> callback)
        {
            BuildVersionStateClient versionState = BuildVersionStateClient.Deprecated;
            string playerCurrentVersion = Application.version;
            
            Version playerApplicationVersion = new Version(playerCurrentVersion);
            Version buildVersion = new Version(buildVersionData.ClientVersion);

            // A build equal to or newer than the server's client version counts as current.
            if (playerApplicationVersion.CompareTo(buildVersion) >= 0)
            {
                versionState = BuildVersionStateClient.Actual;
            }
            else
            {
                for (int i = 0, iMax = buildVersionData.StagedVersions.Length; i < iMax; i++)
                {
                    // Staged versions match by exact string, so "1.2" does not match a player
                    // version of "1.2.0".
                    if (string.Equals(buildVersionData.StagedVersions[i], playerCurrentVersion))
                    {
                        versionState = BuildVersionStateClient.NotActualButCanBePlayed;
                        break;
                    }
                }
            }

            callback.Invoke(versionState);
        }
    }
}
