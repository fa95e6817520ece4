/*
 * Runs tutorial guide steps as an overlay. A GuideStart event pulls the current step from
 * GuideModel. ExecuteGuide then checks that the main window is shown and that no popup blocks the
 * step, picks a hand widget and resolves the target before showing the mask and the guide button.
 * A timer calls FollowTarget, which fits the button over the target and, once the target stops
 * moving, reparents it under m_RootObj. A click on the guide button forwards to the target,
 * completes the step, restores the target and may start the next step.
 */
using Framework.Runtime;
using Framework.Runtime.UI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Utility;

namespace GameMain.Runtime.UI
{
	public partial class UIGuideWindow: UIWindow, IPointClick
    {
        private GuideModel m_GuideModel;
        private GuideData m_CurrentGuideData;
        /// <summary>
        /// Taken from the target's UIBehaviour, ButtonExtend or ToggleExtend. If it stays null
        /// there is no usable target, and the step ends.
        /// </summary>
        private IGuideActionFace m_GuideCallback;
        private RectTransform m_GuideTransf;
        private bool m_IsGuiding = false;
        private GameObject m_Target;
        private RectTransform m_ButtonTranf;
        /// <summary>
        /// Id of the FollowTarget timer, which FinishGuide removes.
        /// </summary>
        private int m_TagetTimer = int.MinValue;
        /// <summary>
        /// The target's world position from the previous FollowTarget call, used to detect that the
        /// target has stopped moving.
        /// </summary>
        private Vector3 m_LastPosition = Vector3.positiveInfinity;
        private UIGuideHandBehaviour m_CurrentHand;
        /// <summary>
        /// One hand widget per hand position, filled once in OnInit.
        /// </summary>
        private Dictionary<EGuideHandPosition, UIGuideHandBehaviour> m_MapHandRight;
        /// <summary>
        /// The guide target that is lifted above the mask, plus its original parent, local position
        /// and sibling index, which FinishGuide uses to restore it. A non-null parent means the
        /// target is currently lifted.
        /// </summary>
        private GameObject m_GuideScoureObj;
        private Vector3 m_GuideScourePosition;
        private Transform m_GuideScoureParent;
        private int m_SiblingIndex;

        protected override void OnInit()
        {
            base.OnInit();

            m_GuideModel = GameEntry.Model.GetModel<GuideModel>();
            m_GuideTransf = m_GuideBtn.GetComponent<RectTransform>();

            m_MapHandRight = new Dictionary<EGuideHandPosition, UIGuideHandBehaviour>();

            // The Left and Right keys, and the two half keys, take the hand object from the
            // opposite side. The bottom keys map to the object of the same name.
            UIGuideHandBehaviour handBehaviour = UnityAPI.GetBehaviour<UIGuideHandBehaviour>(m_GuideRightObj);
            m_MapHandRight.Add(EGuideHandPosition.Left, handBehaviour);

            handBehaviour = UnityAPI.GetBehaviour<UIGuideHandBehaviour>(m_GuideLeftObj);
            m_MapHandRight.Add(EGuideHandPosition.Right, handBehaviour);

            handBehaviour = UnityAPI.GetBehaviour<UIGuideHandBehaviour>(m_GuideBottomObj);
            m_MapHandRight.Add(EGuideHandPosition.Bottom, handBehaviour);

            handBehaviour = UnityAPI.GetBehaviour<UIGuideHandBehaviour>(m_GuideBottomLeftObj);
            m_MapHandRight.Add(EGuideHandPosition.BottomLeft, handBehaviour);

            handBehaviour = UnityAPI.GetBehaviour<UIGuideHandBehaviour>(m_GuideBottomRightObj);
            m_MapHandRight.Add(EGuideHandPosition.BottomRight, handBehaviour);

            handBehaviour = UnityAPI.GetBehaviour<UIGuideHandBehaviour>(m_GuideLeftHalfObj);
            m_MapHandRight.Add(EGuideHandPosition.RightHalf, handBehaviour);

            handBehaviour = UnityAPI.GetBehaviour<UIGuideHandBehaviour>(m_GuideRightHalfObj);
            m_MapHandRight.Add(EGuideHandPosition.LeftHalf, handBehaviour);

            handBehaviour = UnityAPI.GetBehaviour<UIGuideHandBehaviour>(m_GuideBottomHalfObj);
            m_MapHandRight.Add(EGuideHandPosition.BottomHalf, handBehaviour);
        }

        protected override void OnOpen(object context)
        {
            base.OnOpen(context);

            // The window opens idle: FinishGuide hides the background, mask and button and clears
            // any leftover step state.
            FinishGuide();
        }

        public override void OnEnable()
        {
            base.OnEnable();

            // Subscribed here and removed in OnDisable, so guide events reach the window only
            // while it is enabled.
            GameEntry.Event.Subscribe(UIEvent.GuideStart, ShowGuideEvent);
            GameEntry.Event.Subscribe(UIEvent.GuideCloseUI, OnGuideCloseUI);
        }

        public override void OnDisable()
        {
            base.OnDisable();

            GameEntry.Event.Unsubscribe(UIEvent.GuideStart, ShowGuideEvent);
            GameEntry.Event.Unsubscribe(UIEvent.GuideCloseUI, OnGuideCloseUI);
        }


        private void ShowGuideEvent(object sender, GameEventArgs eventArgs)
        {
            if (eventArgs == null)
            {
                GameEntry.Logger.Error("{0} 事件参数为空", UIEvent.GuideStart);
                return;
            }

            StartGuide();
        }

        private void OnGuideCloseUI(object sender, GameEventArgs eventArgs)
        {
            // A closing UI ends only a running weak guide. Other guide types continue.
            if (!m_IsGuiding || m_CurrentGuideData == null)
            {
                return;
            }

            if (m_CurrentGuideData.GetGuideType() != EGuideType.WeakGuide)
            {
                return;
            }

            FinishGuide();
        }

        private void StartGuide()
        {
            // Blocks overlapping steps. FinishGuide clears m_IsGuiding so that the next step can
            // start.
            if (m_IsGuiding)
            {
                return;
            }

            m_CurrentGuideData = m_GuideModel.GetGuideData();
            if (m_CurrentGuideData == null)
            {
                return;
            }

            m_IsGuiding = true;

            // Force guides show the background and keep the mask hidden until a target is found.
            // Other guide types hide the background.
            if (m_CurrentGuideData.GetGuideType() == EGuideType.ForceGuide)
            {
                UnityAPI.SetActive(m_BgObj, true);
                UnityAPI.SetActive(m_MaskObj, false);
            }
            else
            {
                UnityAPI.SetActive(m_BgObj, false);
            }

            // When FinishEvent() returns 2 the step runs at once. Otherwise it is deferred through
            // the timer with 500.
            if (m_CurrentGuideData.FinishEvent() == 2)
            {
                ExecuteGuide();
            }
            else
            {
                GameEntry.Timer.AddTimer(this, 500, ExecuteGuide);
            }
        }

        private void ExecuteGuide()
        {
            if (m_CurrentGuideData == null)
            {
                FinishGuide();
                return;
            }

            // Every early exit calls FinishGuide, so the state and the visuals return to idle.
            if (m_CurrentGuideData.GetUIName() == typeof(UIMainWindow).Name && GameEntry.UI.IsShowPop())
            {
                FinishGuide();
                return;
            }

            if (!GameEntry.UI.IsUIShow(UIInfo.UIMainWindow))
            {
                FinishGuide();
                return;
            }

            if (m_CurrentGuideData.GetGuideType() == EGuideType.WeakGuide)
            {
                if (!m_CurrentGuideData.IsOpen)
                {
                    FinishGuide();
                    return;
                }

                //开启弹窗时停止引导
                if (GameEntry.UI.IsShowPop())
                {
                    FinishGuide();
                    return;
                }
            }

            // The hand must be set before GetGuideById. GuideBehaviour calls FollowTarget at once,
            // and FollowTarget does nothing while m_CurrentHand is null. A null hand is allowed
            // here, but then the target is never followed.
            m_CurrentHand = GetHandObject(m_CurrentGuideData);

            if (m_CurrentHand != null)
            {
                m_CurrentHand.SetGuideData(m_CurrentGuideData);
            }

            GameObject guideObj = GetGuideById(m_CurrentGuideData);
            if (guideObj == null)
            {
                FinishGuide();
                return;
            }

            // The mask and the guide button appear only after a target with a callback has been
            // found.
            UnityAPI.SetActive(m_MaskObj, true);
            UnityAPI.SetActive(m_GuideBtn, true);
        }

        private GameObject GetGuideById(GuideData guideData)
        {
            GameObject guideObj = guideData.GetGuideTarget();

            if (guideObj == null)
            {
                return null;
            }

            // Stored before the type switch so that MoveGuideObj can later lift this object.
            m_GuideScoureObj = guideObj;

            switch (guideData.GetUINormal())
            {
                case EGuideUINormal.Behaviour:
                    GuideBehaviour(guideObj, guideData);
                    break;
                case EGuideUINormal.Button:
                    GuideButton(guideObj, guideData);
                    break;
                case EGuideUINormal.Toggle:
                    GuideToggle(guideObj, guideData);
                    break;
            }

            // The callback stays null for an EGuideUINormal value outside the three cases, or for
            // a target without the expected component. ExecuteGuide then drops the step.
            if (m_GuideCallback == null)
            {
                return null;
            }

            return guideObj;
        }

        private void MoveGuideObj()
        {
            // Runs once per step, because a stored parent means the object is already lifted.
            if (m_GuideScoureObj == null || m_GuideScoureParent != null)
            {
                return;
            }

            m_SiblingIndex = m_GuideScoureObj.transform.GetSiblingIndex();
            m_GuideScoureParent = m_GuideScoureObj.transform.parent;
            m_GuideScourePosition = m_GuideScoureObj.transform.localPosition;
            // The pivot's world position is read before reparenting and converted into m_RootObj's
            // space afterwards. This keeps the object in the same place on screen while it moves
            // above the mask.
            Vector3 position = m_GuideScoureObj.transform.TransformPoint(Vector3.zero);
            UnityAPI.SetParent(m_RootObj.transform, m_GuideScoureObj.transform);
            Vector3 localPosition = m_RootObj.transform.InverseTransformPoint(position);
            UnityAPI.SetLocalPosition(m_GuideScoureObj.transform, localPosition);
        }

        private void GuideBehaviour(GameObject guideObj, GuideData guideData)
        {
            UIBehaviour behaviour = UnityAPI.GetBehaviour<UIBehaviour>(guideObj);

            m_GuideCallback = behaviour as IGuideActionFace;

            GameObject buttonObj = behaviour.GetGuideButton();
            if (buttonObj == null)
            {
                m_GuideCallback = null;
                GameEntry.Logger.Error("引导关联的按钮为空");
                return;
            }
            m_Target = buttonObj.gameObject;
            m_ButtonTranf = null;
            // Only this path also calls FollowTarget at once. The button and toggle paths wait for
            // the first timer tick.
            FollowTarget();
            m_TagetTimer = GameEntry.Timer.AddTimer(this, 100, 0, FollowTarget);
        }

        private void GuideButton(GameObject guideObj, GuideData guideData)
        {
            m_GuideCallback = guideObj.GetComponent<ButtonExtend>();
            m_Target = guideObj;
            m_ButtonTranf = null;
            m_TagetTimer = GameEntry.Timer.AddTimer(this, 100, 0, FollowTarget);
        }

        private void GuideToggle(GameObject guideObj, GuideData guideData)
        {
            m_GuideCallback = guideObj.GetComponent<ToggleExtend>();
            m_Target = guideObj;
            m_ButtonTranf = null;
            m_TagetTimer = GameEntry.Timer.AddTimer(this, 100, 0, FollowTarget);
        }

        /// <summary>
        /// 跟随目标按钮
        /// </summary>
        private void FollowTarget()
        {
            if (m_Target == null || m_CurrentHand == null)
            {
                return;
            }

            // The first call of each step caches the RectTransform, types the hand text and fires
            // GuideMaskStart.
            if (m_ButtonTranf == null)
            {
                m_ButtonTranf = m_Target.GetComponent<RectTransform>();
                m_CurrentHand.ShowUI();
                GameEntry.Event.FireNow(this, UIEvent.GuideMaskStart);
            }

            // Unity's Vector3 equality allows a tiny tolerance. A position unchanged since the
            // last tick means the target has settled, so it is lifted above the mask, and later
            // ticks keep returning here.
            if (m_LastPosition == m_ButtonTranf.position)
            {
                MoveGuideObj();
                return;
            }

            m_LastPosition = m_ButtonTranf.position;

            int offsetX = m_CurrentGuideData.GetOffsetX();

            // Example: a 160×60 target at window-local (120, -40) with offset X 80 gives a 160×60
            // guide button at (120, -40) and the hand at (200, -40).
            m_GuideTransf.sizeDelta = m_ButtonTranf.rect.size;

            Vector3 culPos = m_Target.transform.TransformPoint(Vector3.zero);
            Vector3 localPosition = transform.InverseTransformPoint(culPos);            

            UnityAPI.SetLocalPosition(m_GuideBtn, localPosition);
            
            m_CurrentHand.SetLocalPosition(localPosition + new Vector3(offsetX, 0, 0));
        }

        private void OnClickGuideBtn()
        {
            if (m_GuideCallback != null)
            {
                m_GuideCallback.GuideCallback();
            }

            bool bNextStep = false;

            if (m_CurrentGuideData != null)
            {
                // GetNextStep is read before the step is finished and its reference cleared.
                // FinishGuide then resets m_IsGuiding, so StartGuide is not blocked.
                bNextStep = m_CurrentGuideData.GetNextStep();
                m_CurrentGuideData.FinishGuide();
                m_CurrentGuideData = null;
            }

            FinishGuide();

            if (bNextStep)
            {
                StartGuide();
            }
        }

        private void FinishGuide()
        {
            m_IsGuiding = false;
            m_GuideCallback = null;

            if (m_CurrentHand != null)
            {
                m_CurrentHand.HideUI();
            }
            m_CurrentHand = null;

            // Negative infinity never equals a real position, so the first FollowTarget call of
            // the next step always repositions the button.
            m_LastPosition = Vector3.negativeInfinity;
            UnityAPI.SetActive(m_BgObj, false);
            UnityAPI.SetActive(m_MaskObj, false);
            UnityAPI.SetActive(m_GuideBtn, false);
            GameEntry.Timer.Remove(m_TagetTimer);

            // Only a lifted target is put back under its parent with its local position and
            // sibling index, and only then is GuideMaskEnd fired.
            if (m_GuideScoureParent != null)
            {
                UnityAPI.SetParent(m_GuideScoureParent, m_GuideScoureObj.transform);
                m_GuideScoureObj.transform.localPosition = m_GuideScourePosition;
                m_GuideScoureObj.transform.SetSiblingIndex(m_SiblingIndex);
                m_GuideScoureParent = null;
                GameEntry.Event.FireNow(this, UIEvent.GuideMaskEnd);
            }
        }

        private UIGuideHandBehaviour GetHandObject(GuideData guideData)
        {
            UIGuideHandBehaviour behaviour = null;

            // Returns null when the step's hand position has no entry.
            m_MapHandRight.TryGetValue(guideData.GetGuideHandPosition(), out behaviour);

            return behaviour;
        }

        public void OnClick(GameObject button)
        {
            // Only clicks on the guide button are handled.
            if (button == m_GuideBtn.gameObject)
            {
                OnClickGuideBtn();
                return;
            }
        }
    }
}
