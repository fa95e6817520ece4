/*
 * Body-part kinds, with None as the zero default value.
 */
namespace GameMain.Runtime
{
    public enum EPartType
    {
        None,
        Arm,
        Buttock,
        Chest,
        Foot,
        Hand,
        Leg,
        Skull,
    }
}
