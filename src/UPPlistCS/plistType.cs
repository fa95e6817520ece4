/*
 * Plist formats; Auto is zero, the default for an unset field.
 */
namespace UPPlistCS
{
    public enum plistType {
        Auto,
        Binary,
        Xml
    };
}
