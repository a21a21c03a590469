namespace Valdalia
{
    /// <summary>
    /// Updates the build version, taking and returning nothing.
    /// </summary>
    public interface IBuildVersionUpdater
    {
        void UpdateBuildVersion();
    }
}
