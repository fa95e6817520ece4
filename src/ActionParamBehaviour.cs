/*
 * Animator state behaviour that, on entering a state, picks the next value for the Animator's
 * integer Action parameter and writes it once the state has played to its end. On entry it resets
 * Action to None. It then picks an id by weight from ArrRandomAction, or, for RandomAction while
 * the role model reports finished, picks 6 or 3. RandomAction also starts a game timer that later
 * arms the switch. OnStateUpdate writes the chosen id when the switch is armed and normalized time
 * has reached 1. It also plays an optional entry sound, and skips random actions while
 * HumanAnimatorController has the shared Constant.IsRoleCombineAnim flag set.
 */
using GameMain.Runtime;
using UnityEngine;

public class ActionParamBehaviour : StateMachineBehaviour
{
    #region 动作随机


    public EActionType m_ActionType;

    /// <summary>
    /// 总权重，所有的权重必须加起来等于这个数
    /// </summary>
    public int MaxWidget;

    /// <summary>
    /// 延迟播放随机动作时间
    /// </summary>
    public uint m_DelayTime;


    public RandomAction[] ArrRandomAction;

    [System.Serializable]
    public struct RandomAction
    {
        public int ActionId;
        public int Weight;
    }
    #endregion

    public enum EActionType
    {
        None,
        RandomIdle,
        RandomAction,
    }

    private int m_NextActionId;
    /// <summary>
    /// Arms the switch in OnStateUpdate: RandomIdle sets it at once, RandomAction sets it from a
    /// timer callback, and it is cleared after one write, so Action is set once per arming.
    /// </summary>
    private bool m_AnimationFinsih;

    
    //定时器
    private int lateTimer = int.MinValue;
    public SoundDefine m_SoundDefine;  

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        m_NextActionId = 0;
     
        switch (m_ActionType)
        {
            case EActionType.None:
                break;

            case EActionType.RandomIdle:
                OnRandomIdle();
                break;

            case EActionType.RandomAction:
                OnRandomAction();
                break;
        }

        // Resets Action to None on every entry; the chosen id is written later by OnStateUpdate.
        animator.SetInteger("Action", (int)EHumanAnim.None);

        //播放动作音效
        if (m_SoundDefine > SoundDefine.None)
        {
            GameEntry.Sound.PlaySound(m_SoundDefine);
        }
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // normalizedTime counts completed loops, so a value of 1 or more means the clip has played
        // through at least once.
        if (m_AnimationFinsih && stateInfo.normalizedTime >= 1f)
        {
            m_AnimationFinsih = false;
            animator.SetInteger("Action", m_NextActionId);
        }
    }

    private void OnRandomIdle()
    {
        m_AnimationFinsih = true;

        //随机idle
        int value = Random.Range(0, MaxWidget);
        // Random.Range(0, MaxWidget) draws from 0 to MaxWidget - 1, and each entry's weight is
        // subtracted until the draw falls below one. With weights 50, 30 and 20 and a draw of 65,
        // 65 is not below 50, so it becomes 15, which is below 30 and picks the second id. If
        // nothing matches, the id stays 0.
        foreach (var item in ArrRandomAction)
        {
            if (value < item.Weight)
            {
                m_NextActionId = item.ActionId;
                break;
            }

            value = value - item.Weight;
        }
    }

    private void OnRandomAction()
    {
        // No new id or timer is set while HumanAnimatorController has the combined show running.
        if (Constant.IsRoleCombineAnim)
            return;

        // m_DelayTime is unsigned, so this returns only when it is 0 or when there are no entries
        // to pick from.
        if (m_DelayTime <= 0 || ArrRandomAction.Length < 1)
            return;

        m_AnimationFinsih = false;
        // When the role model reports finished, the weighted table is skipped and the timer waits
        // a fixed 60000 instead of m_DelayTime.
        if (GameEntry.Model.GetModel<RoleModel>().IsFinish())
        {
            // Random.Range(0, 3999) yields 0 to 3998, so the parity picks 6 or 3 with roughly even
            // odds.
            int value = Random.Range(0, 3999) % 2;
            if (value == 0)
            {
                m_NextActionId = 6;
            }
            else
            {
                m_NextActionId = 3;
            }
            // Cancels the timer started by an earlier entry before its id is replaced, so at most
            // one pending callback belongs to this behaviour.
            CloseTimer();
            lateTimer = GameEntry.Timer.AddTimer(this, 60000, () => { 
                m_AnimationFinsih = true; 
            });
        }
        else
        {
            //随机处理
            int value = Random.Range(0, MaxWidget);
            foreach (var item in ArrRandomAction)
            {
                if (value < item.Weight)
                {
                    m_NextActionId = item.ActionId;
                    break;
                }
                value = value - item.Weight;
            }

            //进入idle状态后，延迟 m_DelayTime 开始播放随机动作
            CloseTimer();
            lateTimer = GameEntry.Timer.AddTimer(this, m_DelayTime, () => { 
                m_AnimationFinsih = true; 
            });
        }
    }

    void CloseTimer()
    {
        if (lateTimer == int.MinValue)
            return;

        GameEntry.Timer.Remove(lateTimer);
    }

    /// <summary>
    /// Inspector context-menu helper that sets MaxWidget to the sum of all weights, so 50, 30 and
    /// 20 give 100, which is the range the weighted draw expects.
    /// </summary>
    [ContextMenu("Calculation Widget")]
    void CalculationWidget()
    {
        MaxWidget = 0;
        for (int i = 0, len = ArrRandomAction.Length; i < len; i++)
        {
            MaxWidget += ArrRandomAction[i].Weight;
        }
    }
}
