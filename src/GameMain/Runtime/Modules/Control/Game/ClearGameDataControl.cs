/*
 * Wipes game state when the ClearGameData event arrives; it listens only between OnEnter and
 * OnExit. The coin production control is told to exit before every model is cleared. A null event
 * argument is logged and clears nothing.
 */
using Framework.Runtime;
using Framework.Runtime.Modules;

namespace GameMain.Runtime.Modules.Control.Game;

public class ClearGameDataControl:ControlBase
{
    protected override void OnEnter()
    {
        base.OnEnter();
        GameEntry.Event.Subscribe(EventID.ClearGameData,ClearGameData);
    }

    protected override void OnExit()
    {
        base.OnExit();
        GameEntry.Event.Unsubscribe(EventID.ClearGameData,ClearGameData);
    }


    private void ClearGameData(object sender, GameEventArgs eventArgs)
    {
        if (eventArgs == null)
        {
            GameEntry.Logger.Error("{0} 事件参数为空",EventID.ClearGameData);
            return;
        }
        
        //清理Control
        GameEntry.Control.GetControl<CoinProduceControl>().Exit();
        
        //清理Model
        GameEntry.Model.Clear();

    }
    
}
