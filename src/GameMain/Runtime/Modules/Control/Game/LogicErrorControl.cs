/*
 * Turns logic error events and part unlock events into toast messages. Both handlers log and
 * return when the argument is null or of the wrong type.
 */
using Framework.Runtime;
using Framework.Runtime.Modules;
using Utility;

namespace GameMain.Runtime.Modules.Control.Game;

public class LogicErrorControl:ControlBase
{
    
    protected override void OnEnter()
    {
        base.OnEnter();
        GameEntry.Event.Subscribe(UIEvent.LogicError,OnLogicErrorMessage);
        GameEntry.Event.Subscribe(UIEvent.RefreshPartUnlock,OnPartUnlockMessage);
    }

    protected override void OnExit()
    {
        base.OnExit();
        GameEntry.Event.Unsubscribe(UIEvent.LogicError,OnLogicErrorMessage);
        GameEntry.Event.Unsubscribe(UIEvent.RefreshPartUnlock,OnPartUnlockMessage);
    }
    
    private void OnLogicErrorMessage(object sender,GameEventArgs eventArgs)
    {
        if(eventArgs == null)
        {
            GameEntry.Logger.Error("{0} 事件参数为空",UIEvent.LogicError);
            return;
        }

        if (eventArgs is not EventData<LogicError> errData)
        {
            GameEntry.Logger.Error("{0} 事件参数类型错误",UIEvent.LogicError);
            return;
        }

        // Error texts sit at 20000 plus the enum value; a value of 5 reads language entry 20005.
        var id = 20000 + (int)errData.Data;
        var content = GameEntry.Table.Language.GetString(id);
        // A result equal to the id text is treated as a missing entry, and a generic message
        // carrying the id is shown instead.
        if (content == id.ToString())
        {
            content = TextAPI.Format("逻辑错误 Id {0}", id);
        }
        
        UIManagerExtend.Toast(GameEntry.UI,content);
    }
    
    private void OnPartUnlockMessage(object sender,GameEventArgs eventArgs)
    {
        if (eventArgs == null)
        {
            GameEntry.Logger.Error("{0} 事件参数为空",UIEvent.RefreshPartUnlock);
            return;
        }

        if (eventArgs is not EventData<int,int> data)
        {
            GameEntry.Logger.Error("{0} 事件参数类型错误",UIEvent.RefreshPartUnlock);
            return;
        }

        // Only the second int, the part id, is used here; LimitGiftOpenControl listens to the same
        // event and uses both ints.
        var partData=GameEntry.Model.GetModel<PartsModel>().Get(data.DataK);
        if (partData == null)
        {
            GameEntry.Logger.Error("部件Id: {0} 无效",data.DataK);
            return;
        }
        
        
        var partName = GameEntry.Table.Language.GetString(partData.GetPartName());
        // Language entry 10008 is formatted with the localized part name.
        var content = GameEntry.Table.Language.GetString(10008, partName);
        UIManagerExtend.Toast(GameEntry.UI,content);
    }

}
