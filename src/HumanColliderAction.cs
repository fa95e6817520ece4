/*
 * Lets a collider on the Actor layer request a body animation: when clicked, it fires
 * PlayHumanAnim for the current role, provided an animation is set and the role is at full level.
 */
using GameMain.Runtime;
using UnityEngine;

public class HumanColliderAction : MonoBehaviour
{
    /// <summary>
    /// 需要控制的人体动作
    /// </summary>
    [SerializeField] private EHumanAnim humanAnim;
    public void PlayHumanAnim()
    {
        if(humanAnim == EHumanAnim.None)
        {
            return;
        }

        var roleData = GameEntry.Model.GetModel<GameModel>().CurrentRole;
        if(roleData == null)
        {
            return;
        }

        if (roleData.IsFullLevel() == false)
        {
            return;
        }

        // FireNow dispatches at once; HumanAnimatorController compares the role id with its own
        // before setting the animation.
        GameEntry.Event.FireNow(this, 
            EventID.PlayHumanAnim,
            roleData.Id,
            (int)humanAnim);
    }
}
