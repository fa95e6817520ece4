/*
 * Runs a 16-slot reward wheel. On init it builds sixteen item prefabs on a circular layout and
 * pairs each with one of sixteen highlight images; on open it fills the slots from the Turntable
 * table. Buttons only fire EventID.Spin with a spin type. The result comes back as a
 * UIEvent.PlaySpin event holding a 1-based slot, which starts the PlaySpin coroutine. That
 * coroutine turns the center object to the slot, stores it in cur_pos and later fires
 * EventID.GetSpinReward. Event subscriptions last from OnEnable to OnDisable, and the coroutine
 * host lives from OnInit to OnDestroy.
 */
using DG.Tweening;
using Framework.Runtime;
using Framework.Runtime.UI;
using GameMain.Runtime.Table;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Utility;
using GameMain.Runtime.Sound;

namespace GameMain.Runtime.UI
{
    // 由工具生成的代码，请勿手动修改。
    public class UISpinWindow : UIWindow, IPointClick
    {
        protected Text m_LeftText { get; private set; }
        protected Text m_RightText { get; private set; }
        protected Text m_TimeText { get; private set; }
        protected Image m_Item00Image { get; private set; }
        protected Image m_Item01Image { get; private set; }
        protected Image m_Item02Image { get; private set; }
        protected Image m_Item03Image { get; private set; }
        protected Image m_Item04Image { get; private set; }
        protected Image m_Item05Image { get; private set; }
        protected Image m_Item06Image { get; private set; }
        protected Image m_Item07Image { get; private set; }
        protected Image m_Item08Image { get; private set; }
        protected Image m_Item09Image { get; private set; }
        protected Image m_Item10Image { get; private set; }
        protected Image m_Item11Image { get; private set; }
        protected Image m_Item12Image { get; private set; }
        protected Image m_Item13Image { get; private set; }
        protected Image m_Item14Image { get; private set; }
        protected Image m_Item15Image { get; private set; }
        protected Button m_MaskBtn { get; private set; }
        protected Button m_CloseBtn { get; private set; }
        protected Button m_CenterImageBtn { get; private set; }
        protected Button m_LeftBtn { get; private set; }
        protected Button m_RightBtn { get; private set; }
        protected Button m_OpenBtn { get; private set; }
        protected GameObject m_CircleLayoutObj { get; private set; }
        protected GameObject m_CenterObj { get; private set; }
        protected GameObject m_MaskClickObj { get; private set; }
        protected GameObject m_SpinItemObj { get; private set; }
        protected DOTweenAnimation m_PanelTween { get; private set; }
        protected DOTweenAnimation m_SpinTween { get; private set; }
        /// <summary>
        /// Each property is bound to a fixed index in the bridge's lists, so the order of widgets
        /// in the bridge decides which field gets which widget; the sixteen item images take
        /// Images[0] to Images[15] in order.
        /// </summary>
        protected override void InitWidget()
        {
            base.InitWidget();
            m_LeftText = baseBridge.Texts[0];
            m_RightText = baseBridge.Texts[1];
            m_TimeText = baseBridge.Texts[2];
            m_Item00Image = baseBridge.Images[0];
            m_Item01Image = baseBridge.Images[1];
            m_Item02Image = baseBridge.Images[2];
            m_Item03Image = baseBridge.Images[3];
            m_Item04Image = baseBridge.Images[4];
            m_Item05Image = baseBridge.Images[5];
            m_Item06Image = baseBridge.Images[6];
            m_Item07Image = baseBridge.Images[7];
            m_Item08Image = baseBridge.Images[8];
            m_Item09Image = baseBridge.Images[9];
            m_Item10Image = baseBridge.Images[10];
            m_Item11Image = baseBridge.Images[11];
            m_Item12Image = baseBridge.Images[12];
            m_Item13Image = baseBridge.Images[13];
            m_Item14Image = baseBridge.Images[14];
            m_Item15Image = baseBridge.Images[15];
            m_MaskBtn = baseBridge.Buttons[0];
            m_CloseBtn = baseBridge.Buttons[1];
            m_CenterImageBtn = baseBridge.Buttons[2];
            m_LeftBtn = baseBridge.Buttons[3];
            m_RightBtn = baseBridge.Buttons[4];
            m_OpenBtn = baseBridge.Buttons[5];
            m_CircleLayoutObj = baseBridge.ChildObjects[0];
            m_CenterObj = baseBridge.ChildObjects[1];
            m_MaskClickObj = baseBridge.ChildObjects[2];
            m_SpinItemObj = baseBridge.Prefabs[0];
            m_PanelTween = baseBridge.DOTweenAnimations[0];
            m_SpinTween = baseBridge.DOTweenAnimations[1];
        }

        /// <summary>
        /// Drops every widget reference taken in InitWidget, so nothing here may touch a widget
        /// after this runs.
        /// </summary>
        protected override void DestroyWidget()
        {
            base.DestroyWidget();
            m_LeftText = null;
            m_RightText = null;
            m_TimeText = null;
            m_Item00Image = null;
            m_Item01Image = null;
            m_Item02Image = null;
            m_Item03Image = null;
            m_Item04Image = null;
            m_Item05Image = null;
            m_Item06Image = null;
            m_Item07Image = null;
            m_Item08Image = null;
            m_Item09Image = null;
            m_Item10Image = null;
            m_Item11Image = null;
            m_Item12Image = null;
            m_Item13Image = null;
            m_Item14Image = null;
            m_Item15Image = null;
            m_MaskBtn = null;
            m_CloseBtn = null;
            m_CenterImageBtn = null;
            m_LeftBtn = null;
            m_RightBtn = null;
            m_OpenBtn = null;
            m_CircleLayoutObj = null;
            m_CenterObj = null;
            m_MaskClickObj = null;
            m_SpinItemObj = null;
            m_PanelTween = null;
            m_SpinTween = null;
        }

        /// <summary>
        /// Matches the clicked object against each button's GameObject in turn and calls the first
        /// handler that matches; a click from any other object is ignored.
        /// </summary>
        public void OnClick(GameObject button)
        {
            if (button == m_MaskBtn.gameObject)
            {
                OnClickMaskBtn();
                return;
            }
            
            if (button == m_CloseBtn.gameObject)
            {
                OnClickCloseBtn();
                return;
            }
            
            if (button == m_CenterImageBtn.gameObject)
            {
                OnClickCenterImageBtn();
                return;
            }
            
            if (button == m_LeftBtn.gameObject)
            {
                OnClickLeftBtn();
                return;
            }
            
            if (button == m_RightBtn.gameObject)
            {
                OnClickRightBtn();
                return;
            }
            
            if (button == m_OpenBtn.gameObject)
            {
                OnClickOpenBtn();
                return;
            }
            
        }
        
        //@Start 由工具生成的代码，请勿手动修改。

        SpinModel spinModel;
        /// <summary>
        /// Coroutine host taken from GameEntry.Coroutine in OnInit; PlaySpin and Play both run on
        /// it, and OnDestroy hands it back.
        /// </summary>
        private Framework.Runtime.CoroutineBehaviour coroutineBehaviour;
        /// <summary>
        /// One behaviour per wheel slot, filled in OnInit; the array length of 16 sets the slot
        /// count that every angle and index calculation below divides by.
        /// </summary>
        private UISpineItemBehaviour[] items = new UISpineItemBehaviour[16];
        /// <summary>
        /// Index of the slot the wheel last stopped on; PlaySpin sets it to the target slot, Play
        /// advances it one step at a time, and both read it modulo the slot count.
        /// </summary>
        private int cur_pos;
        /// <summary>
        /// Highlight images in slot order, so arrItems[i] belongs to the same slot as items[i].
        /// </summary>
        private Image[] arrItems;
        /// <summary>
        /// Highlight shown after the last spin; the next PlaySpin hides it before turning.
        /// </summary>
        private Image lastImage;

        /// <summary>
        /// The prefabs must be created before CircleLayoutGroup.ResetChildPosition runs, so that
        /// the layout places all sixteen children around the circle in one pass.
        /// </summary>
        protected override void OnInit()
        {
            base.OnInit();
            spinModel = GameEntry.Model.GetModel<SpinModel>();
            for (int i = 0; i < items.Length; i++)
            {
                GameObject go = Utility.UnityAPI.AddChild(m_CircleLayoutObj.transform, m_SpinItemObj);
                UISpineItemBehaviour item = Utility.UnityAPI.GetBehaviour<UISpineItemBehaviour>(go);
                items[i] = item;
            }

            CircleLayoutGroup circleLayoutGroup = m_CircleLayoutObj.GetComponent<CircleLayoutGroup>();
            if(circleLayoutGroup != null)
            {
                circleLayoutGroup.ResetChildPosition();
            }

            coroutineBehaviour = GameEntry.Coroutine.GetCoroutine(this);

            // Gathers the generated image properties into an array so a slot index can pick its
            // highlight directly.
            arrItems = new Image[items.Length];
            arrItems[0] = m_Item00Image;
            arrItems[1] = m_Item01Image;
            arrItems[2] = m_Item02Image;
            arrItems[3] = m_Item03Image;
            arrItems[4] = m_Item04Image;
            arrItems[5] = m_Item05Image;
            arrItems[6] = m_Item06Image;
            arrItems[7] = m_Item07Image;
            arrItems[8] = m_Item08Image;
            arrItems[9] = m_Item09Image;
            arrItems[10] = m_Item10Image;
            arrItems[11] = m_Item11Image;
            arrItems[12] = m_Item12Image;
            arrItems[13] = m_Item13Image;
            arrItems[14] = m_Item14Image;
            arrItems[15] = m_Item15Image;

        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            GameEntry.Coroutine.Release(coroutineBehaviour);
        }

        /// <summary>
        /// Fills each slot from its Turntable row and hides every highlight image. The slot index
        /// is Id − 1, so Ids must lie in 1..16: Id 3 fills items[2]. It then shows the diamond
        /// price and the current free-spin count.
        /// </summary>
        protected override void OnOpen(object context)
        {
            base.OnOpen(context);
            List<Tab_Turntable> tables = GameEntry.Table.Turntable.GetAll();

            foreach (Tab_Turntable item in tables)
            {
                int index = item.Id - 1;
                items[index].Show(item);
            }

            foreach (Image item in arrItems)
            {
                UnityAPI.SetActive(item, false);
            }

            int diamond = GameEntry.Table.Define.GetInt((int)DefineKEY.SpinDiamond);
            Utility.UGUIAPI.SetText(m_RightText, string.Empty + diamond);

            OnRefreshCount(null, null);
        }

        /// <summary>
        /// PlaySpin and RefreshSpinCount are only handled while the window is enabled; OnDisable
        /// removes the same two handlers.
        /// </summary>
        public override void OnEnable()
        {
            base.OnEnable();
            GameEntry.Event.Subscribe(UIEvent.PlaySpin, OnPlay);
            GameEntry.Event.Subscribe(UIEvent.RefreshSpinCount, OnRefreshCount);
        }

        public override void OnDisable()
        {
            base.OnDisable();
            GameEntry.Event.Unsubscribe(UIEvent.PlaySpin, OnPlay);
            GameEntry.Event.Unsubscribe(UIEvent.RefreshSpinCount, OnRefreshCount);
        }

        /// <summary>
        /// The event data is a 1-based slot, turned into a 0-based index for PlaySpin; payloads
        /// that are not EventData&lt;int&gt; are ignored. The free-spin count is refreshed at once
        /// instead of when the spin ends.
        /// </summary>
        private void OnPlay(object sender, GameEventArgs e)
        {
            if (e is EventData<int> ed)
            {
                int pos = ed.Data;
                coroutineBehaviour.StartCoroutine(PlaySpin(pos - 1));

                OnRefreshCount(null, null);
            }
        }

        /// <summary>
        /// Shows the free-open button only while the model reports more than zero spins. A count of
        /// exactly 1 uses the Spin_free2 text and any higher count uses Spin_free, both formatted
        /// with the count; zero or less hides the button and leaves the text as it was.
        /// </summary>
        private void OnRefreshCount(object sender, GameEventArgs e)
        {
            int count = spinModel.GetSpinCount();
            if (count > 0)
            {
                Utility.UnityAPI.SetActive(m_OpenBtn, true);

                if (count == 1)
                {
                    Utility.UGUIAPI.SetLanguage(m_TimeText, (int)LanguageKey.Spin_free2, count);
                }
                else
                {
                    Utility.UGUIAPI.SetLanguage(m_TimeText, (int)LanguageKey.Spin_free, count);
                }
            }
            else
            {
                Utility.UnityAPI.SetActive(m_OpenBtn, false);
            }
        }

        private void OnClickMaskBtn()
        {

        }
        
        private void OnClickCloseBtn()
        {
            GameEntry.UI.CloseWindowInstance(this);
        }
        
        private void OnClickLeftBtn()
        {
            GameEntry.Event.Fire(this, EventID.Spin, (int)Typ.LeftVideo);
        }
        
        private void OnClickRightBtn()
        {
            GameEntry.Event.Fire(this, EventID.Spin, (int)Typ.RightDiamond);
        }
        
        private void OnClickOpenBtn()
        {
            GameEntry.Event.Fire(this, EventID.Spin, (int)Typ.FreeOpen);
        }

        /// <summary>
        /// The center button opens a free spin while the free-open button is active, and otherwise
        /// takes the same path as the left (video) button.
        /// </summary>
        private void OnClickCenterImageBtn()
        {
            if(m_OpenBtn.isActiveAndEnabled)
            {
                OnClickOpenBtn();
            }
            else
            {
                OnClickLeftBtn();
            }
        }

        /// <summary>
        /// Steps the highlight round the wheel frame by frame: two full laps at one step per frame,
        /// then pos steps at one step every two frames, then two 0.1-second blinks on the final
        /// slot. Each step turns the center by 360/16 = 22.5 degrees and plays the spin sound.
        /// </summary>
        private IEnumerator Play(int pos)
        {
            UnityAPI.SetActive(m_MaskClickObj, true);

            int count = items.Length;
            // Converts the 0-based target into a forward step count from the current slot. With
            // cur_pos 5 and target 2 this gives 2 + 16 − 5 = 13 steps. When the target equals the
            // current slot it gives 16, a full extra lap.
            pos = pos + count - cur_pos % count;

            items[cur_pos % count].SetSelected(true);

            Tab_Sound tableData = GameEntry.Table.Sound[(int)SoundPosDefine.Spin_Spin];
            string assetPath = tableData != null ? tableData.AssetPath : string.Empty;

            System.Action next = () =>
            {
                m_CenterObj.transform.localEulerAngles -= Vector3.forward * (360F / count);

                // cur_pos is incremented after its old slot is deselected, so the next line
                // selects the following slot; cur_pos only grows and is always read modulo the
                // slot count.
                items[cur_pos++ % count].SetSelected(false);
                items[cur_pos % count].SetSelected(true);

                GameEntry.Sound.PlaySound(assetPath, "UISound");
                return;
            };

            for (int i = 0; i < count; i++)
            {
                yield return null;
                next();
            }

            for (int i = 0; i < count; i++)
            {
                yield return null;
                next();
            }

            for (int i = 0; i < pos; i++)
            {
                yield return null;
                yield return null;
                next();
            }

            for (int i = 0; i < 2; i++)
            {
                float delay = 0.1f;
                yield return new UnityEngine.WaitForSeconds(delay);
                items[cur_pos % count].SetSelected(false);
                yield return new UnityEngine.WaitForSeconds(delay);
                items[cur_pos % count].SetSelected(true);
                GameEntry.Sound.PlaySound(assetPath, "UISound");
            }

            // One last short pause after the final blink, before the reward event fires and the
            // click mask is taken down.
            yield return new UnityEngine.WaitForSeconds(0.1F);

            GameEntry.Event.Fire(this, EventID.GetSpinReward);
            UnityAPI.SetActive(m_MaskClickObj, false);

        }
        /// <summary>
        /// Set asynchronously by OnPlayCallback once the spin sound has loaded; it stays null until
        /// then, and PlaySpin clears it again when the spin ends.
        /// </summary>
        private SoundAgentHelper soundHelper;

        private void OnPlayCallback(object asset)
        {
            soundHelper = asset as SoundAgentHelper;
        }

        /// <summary>
        /// Turns the center over about four seconds along AnimCurves.SpinCurve and ends on
        /// targetPos. It scales the spin sound's pitch by the rotation speed, shows and animates
        /// the target's highlight, and fires GetSpinReward from a timer callback. m_MaskClickObj
        /// stays active from the start until that callback.
        /// </summary>
        private IEnumerator PlaySpin(int targetPos)
        {
            UnityAPI.SetActive(m_MaskClickObj, true);

            int soundId = GameEntry.Sound.PlaySound(SoundDefine.Spin, OnPlayCallback);
            m_SpinTween.DOPause();
            m_SpinTween.DORestartById("Spin_StartId");

            int max = items.Length;
            // Forward distance in slots from the current slot to the target, from 1 to 16. Adding
            // 1800 degrees adds five full turns. With cur_pos 5 and target 2: 13 slots, 22.5 × 13
            // + 1800 = 2092.5 degrees.
            int pos = targetPos + max - cur_pos % max;
            float maxAngle = 360F / max * pos + 1800F;
            var curAngle = m_CenterObj.transform.localEulerAngles;

            if (lastImage != null)
            {
                UnityAPI.SetActive(lastImage, false);
            }

            // lateAngle holds the previous frame's angle, so each frame's change gives the current
            // speed. normalSpeed is the mean speed in degrees per second over the four-second
            // spin.
            float lateAngle = 0;
            float normalSpeed = maxAngle / 4;

            float time = 0;
            while (time < 1F)
            {
                // Dividing deltaTime by 4 stretches the normalized time to about four seconds;
                // clamping makes the last pass evaluate the curve at exactly 1.
                time += Time.deltaTime / 4;
                time = Mathf.Clamp01(time);
                var angle = AnimCurves.Instance.SpinCurve.Evaluate(time) * maxAngle;

                var curSpeed = (angle - lateAngle) / Time.deltaTime * 4;

                // The speed ratio, clamped to 0..3, becomes the sound pitch. With maxAngle 2092.5
                // (normalSpeed 523.125), a 0.02 s frame moving 1 degree gives 50 × 4 / 523.125 ≈
                // 0.38. A frame moving 20 degrees gives about 7.6, which is clamped to 3.
                curSpeed = Mathf.Clamp(curSpeed / normalSpeed, 0f, 3f);

                if (soundHelper != null)
                {
                    soundHelper.SetPitch(curSpeed);
                }

                lateAngle = angle;

                // Angles are applied relative to the start rotation and subtract, so the wheel
                // turns clockwise. C# % keeps the sign of the dividend, so z can be negative.
                m_CenterObj.transform.localEulerAngles = new Vector3(curAngle.x, curAngle.y, (curAngle.z - angle) % 360F);
                yield return null;
            }

            // The end rotation is set from the full maxAngle rather than the last curve sample, so
            // the wheel rests exactly on the target slot and the next spin starts from there.
            cur_pos = targetPos;

            m_CenterObj.transform.localEulerAngles = new Vector3(curAngle.x, curAngle.y, (curAngle.z - maxAngle) % 360F);
            m_SpinTween.DOPause();
            m_SpinTween.DORestartById("Spin_FinishId");

            lastImage = arrItems[cur_pos];
            UnityAPI.SetActive(lastImage, true);

            if(lastImage != null)
            {
                DOTweenAnimation tween = lastImage.GetComponent<DOTweenAnimation>();
                if(tween != null)
                {
                    tween.DORestart();
                }
            }

            // Puts the pitch back to 1 and drops the helper before the sound is stopped, so the
            // next spin waits for its own callback.
            if(soundHelper != null)
            {
                soundHelper.SetPitch(1);
                soundHelper = null;
            }

            GameEntry.Sound.StopSound(soundId);

            // Clicks stay blocked until this timer fires; only then is the reward event sent and
            // the mask hidden.
            GameEntry.Timer.AddTimer(this, 1000, () =>
            {
                GameEntry.Event.Fire(this, EventID.GetSpinReward);
                UnityAPI.SetActive(m_MaskClickObj, false);
            });
        }

        //@End
    }
}
