/*
 * Creates one controller per type on first request and caches it for later calls. Init runs at
 * creation, while Exit runs only from Clear.
 */
using System;
using System.Collections.Generic;

namespace Framework.Runtime.Modules
{
    public class ControlManager : GameModule
    {
        private Dictionary<Type, ControlBase> controlMap = new();

        public ControlManager()
        {
        }

        public override void Shutdown()
        {
            base.Shutdown();
            // Shutdown drops the controllers without calling Exit, unlike Clear.
            controlMap.Clear();
        }

        public T GetControl<T>() where T : ControlBase
        {
            Type type = typeof(T);
            ControlBase control = null;
            if (!controlMap.TryGetValue(type, out control))
            {
                // Activator.CreateInstance<T> needs a public parameterless constructor on the
                // subclass. Init runs only on this first creation, and Enter is never called from
                // here.
                control = Activator.CreateInstance<T>();
                controlMap.Add(type, control);
                control.Init();
            }

            return control as T;
        }
        
        public void Clear()
        {
            foreach (var kvp in controlMap)
            {
                // Every cached controller gets Exit before the cache is emptied, so the next
                // GetControl creates a fresh instance and runs Init again.
                kvp.Value.Exit();
            }
            controlMap.Clear();
        }
    }
}
