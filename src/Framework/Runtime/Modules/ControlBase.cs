/*
 * Base for controllers. The public Init, Enter and Exit methods each just call a protected virtual
 * hook that subclasses override, and every hook is empty by default.
 */
namespace Framework.Runtime.Modules
{
    public abstract class ControlBase
    {
        protected ControlBase()
        {
        }

        public void Init()
        {
            OnInit();
        }

        public void Enter()
        {
            OnEnter();
        }

        public void Exit()
        {
            OnExit();
        }

        protected virtual void OnInit()
        {
        }

        protected virtual void OnEnter()
        {
        }

        protected virtual void OnExit()
        {
        }
    }
}
