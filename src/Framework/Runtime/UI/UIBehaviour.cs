/*
 * Base for window logic attached to a UGUIBehaviour. Init stores the window and its bridge, then
 * calls the widget and init hooks; Destroy calls the matching teardown hooks in the same order.
 */
using UnityEngine;

namespace Framework.Runtime.UI
{
    public abstract class UIBehaviour
    {
        public UGUIBehaviour baseWindow { get; protected set; }

        public UGUIBridge baseBridge { get; protected set; }

        public void Init(UGUIBehaviour behaviour)
        {
            baseWindow = behaviour;
            baseBridge = behaviour.Bridge;

            // Widgets are set up before OnInit so the init hook can use them.
            InitWidget();
            OnInit();
        }

        public void Destroy()
        {
            DestroyWidget();
            OnDestroy();
        }

        public virtual void OnEnable()
        {
        }

        public virtual void OnDisable()
        {
        }

        protected virtual void InitWidget()
        {
        }

        protected virtual void DestroyWidget()
        {
        }

        protected virtual void OnInit()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        public virtual GameObject GetGuideButton()
        {
            return null;
        }
    }
}
