/*
 * Persistent entry object: Awake creates the shared pool, data, utility and sound components, then
 * registers StartUpController for E_StartUp and sends that event at once. Scene changes go through
 * LoadLevel, which sends E_ExitScenes with the current build index before loading. The sceneLoaded
 * hook then sends E_EnterScenes with the new scene's index, so controllers and views see both
 * sides of every switch.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 游戏入口: 全局数据, 启动MVC, 切换场景
/// </summary>
public class Game : MonoSingleton<Game>
{
    public ObjectPool objectPool;
    public StaticData staticData;
    public MinevexUtility minevexUtility;
    public Sound sound;

    protected override void Awake()
    {
        base.Awake();
        objectPool = new ObjectPool();
        staticData = new StaticData();
        minevexUtility = gameObject.AddComponent<MinevexUtility>();
        sound = gameObject.AddComponent<Sound>();
        SceneManager.sceneLoaded += OnSceneLoaded;

        MVC.RegisterController("E_StartUp", typeof(StartUpController));
        MVC.SendEvent("E_StartUp");
    }

    public void LoadLevel(int level)
    {
        ScenesArgs e = new ScenesArgs();
        e.scenesIndex = SceneManager.GetActiveScene().buildIndex;
        MVC.SendEvent("E_ExitScenes", e);
        SceneManager.LoadScene(level);
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        ScenesArgs e = new ScenesArgs();
        e.scenesIndex = scene.buildIndex;
        MVC.SendEvent("E_EnterScenes", e);
    }
}
