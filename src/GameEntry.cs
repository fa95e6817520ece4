/*
 * Keeps every module in a static field behind a property. The first property read or Update call
 * builds all twenty-one modules at once and sorts them by descending Priority. That one list
 * serves both Update and Shutdown. Shutdown walks the list backwards and then drops it, so the
 * next read rebuilds the whole set instead of returning modules that were shut down.
 */
using System.Collections.Generic;
using System.Linq;
using Framework.Runtime;
using Framework.Runtime.Config;
using Framework.Runtime.Download;
using Framework.Runtime.Effect;
using Framework.Runtime.Files;
using Framework.Runtime.Localization;
using Framework.Runtime.Logger;
using Framework.Runtime.Modules;
using Framework.Runtime.Pool;
using Framework.Runtime.Procedure;
using Framework.Runtime.Resource;
using Framework.Runtime.Setting;
using Framework.Runtime.Sound;
using Framework.Runtime.Table;
using Framework.Runtime.Timer;
using Framework.Runtime.UI;

/// <summary>
/// The program's entry: every module of the game, made together on first use so each
/// component's Awake finds them. GameEntryComponent ticks them each frame and shuts them down on
/// quit; the next use after that makes a fresh set.
/// </summary>
public static class GameEntry
{
    /// <summary>
    /// Null means no modules exist. Create builds them only in that case, and Shutdown sets the
    /// list back to null.
    /// </summary>
    private static List<GameModule> s_Modules;
    /// <summary>
    /// True only while Shutdown runs, so a Shutdown call made while modules are still shutting down
    /// returns at once instead of starting over.
    /// </summary>
    private static bool s_ShuttingDown;

    private static EventManager s_Event;
    private static LoggerManager s_Logger;
    private static TimeManager s_Time;
    private static TimerManager s_Timer;
    private static SettingManager s_Setting;
    private static FsmManager s_FSM;
    private static ResourceManager s_Resource;
    private static LocalizationManager s_Localization;
    private static TableManager s_Table;
    private static ModelManager s_Model;
    private static ControlManager s_Control;
    private static ProcedureManager s_Procedure;
    private static Framework.Runtime.Scene.SceneManager s_Scene;
    private static UIManager s_UI;
    private static SoundManager s_Sound;
    private static CoroutineManager s_Coroutine;
    private static PoolManager s_Pool;
    private static EffectManager s_Effect;
    private static DownloadManager s_Download;
    private static ConfigManager s_Config;
    private static FileManager s_File;

    /// <summary>
    /// Every accessor calls Create first, so reading any one of them builds all the modules. After
    /// Shutdown, a read builds a fresh set with fresh state.
    /// </summary>
    public static EventManager Event { get { Create(); return s_Event; } }
    public static LoggerManager Logger { get { Create(); return s_Logger; } }
    public static TimeManager Time { get { Create(); return s_Time; } }
    public static TimerManager Timer { get { Create(); return s_Timer; } }
    public static SettingManager Setting { get { Create(); return s_Setting; } }
    public static FsmManager FSM { get { Create(); return s_FSM; } }
    public static ResourceManager Resource { get { Create(); return s_Resource; } }
    public static LocalizationManager Localization { get { Create(); return s_Localization; } }
    public static TableManager Table { get { Create(); return s_Table; } }
    public static ModelManager Model { get { Create(); return s_Model; } }
    public static ControlManager Control { get { Create(); return s_Control; } }
    public static ProcedureManager Procedure { get { Create(); return s_Procedure; } }
    public static Framework.Runtime.Scene.SceneManager Scene { get { Create(); return s_Scene; } }
    public static UIManager UI { get { Create(); return s_UI; } }
    public static SoundManager Sound { get { Create(); return s_Sound; } }
    public static CoroutineManager Coroutine { get { Create(); return s_Coroutine; } }
    public static PoolManager Pool { get { Create(); return s_Pool; } }
    public static EffectManager Effect { get { Create(); return s_Effect; } }
    public static DownloadManager Download { get { Create(); return s_Download; } }
    public static ConfigManager Config { get { Create(); return s_Config; } }
    public static FileManager File { get { Create(); return s_File; } }

    /// <summary>
    /// Each frame every module updates, the highest Priority first; equal priorities keep the
    /// order they were made in, so Time updates before Timer.
    /// </summary>
    public static void Update(float elapseSeconds, float realElapseSeconds)
    {
        // If no accessor has been read yet, the first frame builds the modules here.
        Create();
        // Runs in list order. For example, if Time and Timer share a priority, they run in
        // creation order, and a module of higher priority made later still runs before both.
        foreach (GameModule module in s_Modules)
        {
            module.Update(elapseSeconds, realElapseSeconds);
        }
    }

    /// <summary>
    /// Shuts the modules down in the reverse of their update order.
    /// </summary>
    public static void Shutdown()
    {
        if (s_Modules == null || s_ShuttingDown)
        {
            return;
        }

        s_ShuttingDown = true;
        // Backwards over the descending-priority list, so the lowest-priority module shuts down
        // first and the highest last.
        for (int i = s_Modules.Count - 1; i >= 0; i--)
        {
            s_Modules[i].Shutdown();
        }

        // Once the list is dropped, the next read or Update rebuilds every module. Until then the
        // s_ fields still hold the old instances, and the rebuild overwrites them.
        s_Modules = null;
        s_ShuttingDown = false;
    }

    private static void Create()
    {
        if (s_Modules != null)
        {
            return;
        }

        // The list is non-null from this point. A module constructor that reads an accessor gets
        // no rebuild, and the modules created after it are still null.
        s_Modules = new List<GameModule>();
        s_Event = Add(new EventManager());
        s_Logger = Add(new LoggerManager());
        s_Time = Add(new TimeManager());
        s_Timer = Add(new TimerManager());
        s_Setting = Add(new SettingManager());
        s_FSM = Add(new FsmManager());
        s_Resource = Add(new ResourceManager());
        s_Localization = Add(new LocalizationManager());
        s_Table = Add(new TableManager());
        s_Model = Add(new ModelManager());
        s_Control = Add(new ControlManager());
        s_Procedure = Add(new ProcedureManager());
        s_Scene = Add(new Framework.Runtime.Scene.SceneManager());
        s_UI = Add(new UIManager());
        s_Sound = Add(new SoundManager());
        s_Coroutine = Add(new CoroutineManager());
        s_Pool = Add(new PoolManager());
        s_Effect = Add(new EffectManager());
        s_Download = Add(new DownloadManager());
        s_Config = Add(new ConfigManager());
        s_File = Add(new FileManager());

        // OrderBy is a stable sort, so modules of one priority keep their order.
        s_Modules = s_Modules.OrderByDescending(m => m.Priority).ToList();
    }

    /// <summary>
    /// Appends the module to s_Modules and returns the same instance typed as T, so each line of
    /// Create fills its field and registers the module in one step.
    /// </summary>
    private static T Add<T>(T module) where T : GameModule
    {
        s_Modules.Add(module);
        return module;
    }
}
