/*
 * Shows a clickable box that, after a delay, fades in and drifts along a random two-point path
 * inside a rect, then hides and starts again. OnOpen calls Begin, which builds the tween. The
 * tween's play callback makes the box visible, and its complete callback calls Begin again, so the
 * cycle repeats until the box is clicked. A click stops the tween, closes this window and opens
 * the box window with a random package row.
 */
using DG.Tweening;
using Framework.Runtime.UI;
using UnityEngine.UI;
using UnityEngine;

namespace GameMain.Runtime.UI
{
    public class UIBoxFloatWindow : UIWindow,IPointClick
    {
        private RectTransform rectT;

        private Tween tween;
        private float delay;

        protected override void OnInit()
        {
            base.OnInit();

            rectT = m_RectObj.GetComponent<RectTransform>();

            // Falls back to 10 seconds when the table value is zero or negative; Begin applies the
            // delay before every pass, not only the first.
            delay = GameEntry.Table.Define.GetFloat(10);
            delay = delay > 0 ? delay : 10;
        }

        protected override void OnOpen(object context)
        {
            base.OnOpen(context);

            Begin();
        }

        private void Begin()
        {
            // The box stays hidden and unclickable during the delay; OnStart undoes both once the
            // tween starts playing.
            m_RootAlpha.alpha = 0;
            m_RootAlpha.blocksRaycasts = false;

            Vector3[] wps = RandomWPS();
            // Moves the root in a straight line between the two world points over 18 seconds.
            tween = m_RootAlpha.transform.DOPath(wps, 18, PathType.Linear, PathMode.Full3D, 10);
            tween.SetDelay(delay);
            tween.onPlay = OnStart;
            tween.onComplete = OnComplete;
        }

        // 开始
        void OnStart()
        {
            m_RootAlpha.alpha = 1;
            m_RootAlpha.blocksRaycasts = true;
        }

        // 结束
        void OnComplete()
        {
            Begin();
        }

        // 随机路径
        Vector3[] RandomWPS()
        {
            Vector3[] points = new Vector3[2];

            for (int i = 0; i < points.Length; i++)
            {
                Vector3 point = Vector3.one;
                // x falls in [-width/2, width/2] and y in [-height, 0] in the rect's local space;
                // with a 400x300 rect, x lies between -200 and 200 and y between -300 and 0,
                // before TransformPoint turns the point into world space.
                point.x *= rectT.rect.width / 2 * Random.Range(-1.0f, 1.0f);
                point.y *= rectT.rect.height * Random.Range(-1.0f, 0.0f);
                point = m_RectObj.transform.TransformPoint(point);
                points[i] = point;
            }

            return points;
        }

        void OnClickBoxBtn()
        {
            if (tween != null)
            {
                tween.Complete();
                tween.Kill();
            }

            Table.Tab_Package tab = GameEntry.Table.Package.Random();

            GameEntry.UI.CloseWindowInstance(this);
            GameEntry.UI.OpenWindow(UIInfo.UIBoxWindow, tab);

            GameEntry.Sound.PlaySound(SoundDefine.ClickRandomGift);
        }

        protected Button m_BoxBtn { get; private set; }
        protected GameObject m_RectObj { get; private set; }
        protected CanvasGroup m_RootAlpha { get; private set; }

        protected override void InitWidget()
        {
            base.InitWidget();
            m_BoxBtn = baseBridge.Buttons[0];
            m_RectObj = baseBridge.ChildObjects[0];
            m_RootAlpha = baseBridge.CanvasGroups[0];
        }

        protected override void DestroyWidget()
        {
            base.DestroyWidget();
            m_BoxBtn = null;
            m_RectObj = null;
            m_RootAlpha = null;
        }

        public void OnClick(GameObject button)
        {
            if (button == m_BoxBtn.gameObject)
            {
                OnClickBoxBtn();
                return;
            }
        }
    }
}
