/*
 * Carries the arguments of one UI load request (path data, finish delegate, callback and user
 * parameter) until loading completes; Init fills it and Clear empties it for reuse through the
 * reference pool.
 */
namespace Framework.Runtime.UI.Base
{
    public class LoadAssetContext : IReference
    {
        public UIPathData pathData { get; private set; }
        public delegate void LoadUIFinish(UIPathData pathData, UnityEngine.GameObject uiObj, 
          System.Action callback, object param);
        public LoadUIFinish loadUIFinish { get; private set; }
        public System.Action callback { get; private set; }
        public object param { get; private set; }
        
        public void Init(UIPathData pathData, LoadUIFinish loadUIFinish, System.Action callback, object param)
        {
            this.pathData = pathData;
            this.loadUIFinish = loadUIFinish;
            this.callback = callback;
            this.param = param;
        }
        
        /// <summary>
        /// pathData is left set here; only the delegates and the parameter are dropped.
        /// </summary>
        public void Clear()
        {
            loadUIFinish = null;
            callback = null;
            param = null;
        }
    }
}
