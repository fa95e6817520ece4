namespace Framework.Runtime.Scene
{
    /// <summary>
    /// A game scene is one state of the scene manager's FSM, made by type name from the scene
    /// component's list.
    /// </summary>
    public abstract class SceneBase : FsmState<SceneManager>
    {
    }
}
