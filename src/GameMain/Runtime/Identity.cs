/*
 * Role system categories and sex types, each with None as zero.
 */
namespace GameMain.Runtime
{
    public enum ERoleSystemType
    {
        None,
        Skeleton,
        Armor,
        Arms,
        Power,
    }

    public enum ESexType
    {
        None,
        Male,
        Female,
        Other,
    }
}
