/// <summary>
/// Holds three tag name strings as public static fields, readable and assignable from anywhere.
/// </summary>
public class GameTags
{
    public static string Item = "Item";
    public static string UICamera = "UICamera";
    public static string PlayerBody = "PlayerBody";
}
