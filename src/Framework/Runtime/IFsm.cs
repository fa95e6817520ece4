/*
 * What an FSM's owner can do: start at a state id, change state, and look states up by id.
 */
namespace Framework.Runtime
{
    public interface IFsm<T> where T : class
    {
        FsmState<T> CurrentState { get; }

        FsmState<T> LastState { get; }

        float CurrentStateTime { get; }

        void Start(int stateId, object userData);

        void Change(int stateId, object userData);

        bool HasState(int stateId);

        FsmState<T> GetState(int stateId);
    }
}
