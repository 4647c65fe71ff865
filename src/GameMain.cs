/*
 * Drives startup and the per-frame loop. Awake starts logging, the plugin wrapper and platform
 * config. Start initialises configs, data tables, camera, audio, scenes and user data in a fixed
 * order, then switches the state machine to the main state. Update ticks plugins, UI, input and
 * the state machine inside one try block, so an exception is logged as fatal and the rest of that
 * frame's calls are skipped. FixedUpdate, level loads and Exit forward to the UI and scene
 * managers.
 */
using UnityEngine;
using System;

using Utility.Export;
using Client;
using Client.UI;
using Common;
using Client.Data;
using Client.Data.User;
using Client.GameMain;
using Client.Game.LogicMoudle.PeripheralSystem.FreeCoin;
using Client.Scene;

using norleTia.Audio;


using Config;
using norleTia.Platform;
using Utility;
using Game.Data;

public class GameMain : Singleton<GameMain>
{
    private IXLog m_log = XLog.GetLog<GameMain>();
    public void Awake()
    {
        //初始化日志系统
        XLog.Init();

        //初始化插件包
        if (false == PluginToolWrapper.singleton.Init())
        {
            m_log.Error("false == PluginToolWrapper.singleton.Init()");
        }
        else
        {
            m_log.Debug("PluginToolWrapper Init Success!");
        }

        // This runs even when plugin init fails; that failure is only logged.
        PlatformConfig.singleton.Init();
    }

    public void Start()
    {
        Init();
    }

    protected void Init()
    {
        NameConfigMgr.singleton.Init();
        ConfigManager.singleton.Init();
        
        //初始化数据表
        DataManager.singleton.Init();

        //摄像机显示管理器
        CameraManager.singleton.Init();

        AudioManager.singleton.Init();

        
        GameSceneManager.singleton.Init();



        #region 初始化玩家数据信息
        // 初始化玩家登录产生的信息等

        UserDataCenter.singleton.Init();

        FreeCoinManager.singleton.Init();
        #endregion

        // The argument is always true here, so this call never reaches the failure branch.
        OnLoadAllResFinished(true);
    }

    void OnLoadAllResFinished(bool bSuccess)
    {
        // 所有预加载资源加载完毕
        if (bSuccess)
        {
            // 开始进入游戏State
            GameStateMachine.GetInstance().ChangeState(EnumStateType.GameStateMain);
        }
        else
        {
            // 因为某些原因预加载的资源加载失败，可以进入更新界面
            m_log.Error("OnLoadAllResFinished() Error!");
        }
    }

    public void Update()
    {
        try
        {
            PluginToolWrapper.singleton.Update();

            UIManager.singleton.Update();
            
            InputManager.singleton.Update();

            GameStateMachine.GetInstance().Run();
        }
        catch (Exception e)
        {
            m_log.Fatal(e.ToString());
        }
    }

    public void FixedUpdate()
    {
        UIManager.singleton.FixedUpdate();
    }

    public void OnLevelWasLoaded(int level)
    {
        GameSceneManager.singleton.OnLevelWasLoaded(level);
    }

    public void Exit()
    {
        UIManager.singleton.Clear();
    }
}
