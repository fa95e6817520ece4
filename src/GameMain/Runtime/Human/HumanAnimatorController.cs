/*
 * Drives a role's Animator by writing its integer Action parameter from three sources: the initial
 * action at Start or Init, PlayHumanAnim events whose role id matches, and the start and finish of
 * the advanced show. The advanced show also toggles the shared Constant.IsRoleCombineAnim flag.
 * Every frame it turns a quick left click on the Actor layer into a HumanColliderAction call,
 * which fires PlayHumanAnim back to this class. Event handlers stay subscribed only while the
 * component is enabled.
 */
using Framework.Runtime;
using UnityEngine;

namespace GameMain.Runtime.Human
{
    public class HumanAnimatorController : MonoBehaviour
    {
        [SerializeField] private Transform m_Transform;
        [SerializeField] private Animator m_Animator;
        [SerializeField] private int m_RoleId;
        private int m_InitActionId = 1;
        private int layerMask;
        float downTime;

        private void Awake()
        {
            if (null == m_Transform)
            {
                m_Transform = transform;
            }

            if (null == m_Animator)
            {
                m_Animator = GetComponent<Animator>();
            }

            // Stores a layer index, not a mask; the raycast shifts it into a bit mask.
            layerMask = LayerMask.NameToLayer("Actor");
        }

        private void Start()
        {
            // Applies m_InitActionId, which Init may already have changed if it ran before Start.
            SetAction(m_InitActionId);
        }

        private void OnEnable()
        {
            if (GameEntry.Event != null)
            {
                GameEntry.Event.Subscribe(EventID.PlayHumanAnim, OnPlayHumanAnim);
                GameEntry.Event.Subscribe(EventID.RoleAdvancedShow, RoleAdvancedShow);
                GameEntry.Event.Subscribe(EventID.RoleAdvancedShowFinish, RoleAdvanceShowFinish);
            }
        }

        private void OnDisable()
        {
            if (GameEntry.Event != null)
            {
                GameEntry.Event.Unsubscribe(EventID.PlayHumanAnim, OnPlayHumanAnim);
                GameEntry.Event.Unsubscribe(EventID.RoleAdvancedShow, RoleAdvancedShow);
                GameEntry.Event.Unsubscribe(EventID.RoleAdvancedShowFinish, RoleAdvanceShowFinish);
            }
        }

        void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                // realtimeSinceStartup ignores time scale, so the click window is the same when
                // the game is paused or slowed.
                downTime = Time.realtimeSinceStartup;
            }
            if (Input.GetMouseButtonUp(0))
            {
               CheckClickAnim();
            }
        }

        private void CheckClickAnim()
        {
            // Taps are ignored while a popup shows, and so are presses held longer than 0.2
            // seconds, such as a press down at 5.00 and up at 5.25.
            if (GameEntry.UI.IsShowPop())
                return;

            //是否是单击操作
            if(Time.realtimeSinceStartup - downTime > 0.2f)
            {
                return;
            }

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // Casts up to 100 units against the Actor layer only; a hit without a
            // HumanColliderAction does nothing.
            if (Physics.Raycast(ray, out hit, 100, 1 << layerMask))
            {
                HumanColliderAction action = hit.collider.GetComponent<HumanColliderAction>();
                if (action != null)
                {
                    action.PlayHumanAnim();
                }
            }
        }


        public void Init(int roleId, int actionId)
        {
            this.m_RoleId = roleId;
            m_InitActionId = actionId;
            SetAction(m_InitActionId);
        }

        private void OnPlayHumanAnim(object sender, GameEventArgs eventArgs)
        {
            if (null == eventArgs)
            {
                return;
            }

            var data = eventArgs as EventData<int, int>;
            if (null == data)
            {
                GameEntry.Logger.Error("{0} 事件参数类型错误", EventID.PlayHumanAnim);
                return;
            }

            // Each controller reacts only to events carrying its own role id, so several
            // characters can listen to the same event.
            if (data.DataT != m_RoleId)
            {
                return;
            }

            SetAction(data.DataK);
        }

        private void RoleAdvancedShow(object sender, GameEventArgs eventArgs)
        {
            // Sets the global flag that stops ActionParamBehaviour from scheduling random actions
            // until the finish event clears it.
            Constant.IsRoleCombineAnim = true;
            SetAction(100);
        }

        private void RoleAdvanceShowFinish(object sender, GameEventArgs eventArgs)
        {
            Constant.IsRoleCombineAnim = false;
            SetAction(101);
        }

        private void SetAction(int actionId)
        {
            // With no Animator, every action request does nothing.
            if (null != m_Animator)
            {
                m_Animator.SetInteger("Action", actionId);
            }
        }
    }
}
