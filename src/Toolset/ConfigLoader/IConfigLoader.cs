namespace Toolset.ConfigLoader
{
    /// <summary>
    /// Moves values between a JSON object and the fields marked with TField on assets marked with TAsset.
    /// </summary>
    public interface IConfigLoader
    {
        void SetConfig<TAsset, TField>(string jsonConfig) where TAsset : System.Attribute where TField : BaseConfigAttribute;

        string GetConfig<TAsset, TField>(bool isNeedPrettyFormat = true) where TAsset : System.Attribute where TField : BaseConfigAttribute;
    }
}
