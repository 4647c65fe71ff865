/*
 * Shared enums and interfaces for the client, grouped by namespace: local save categories, scenes
 * and scene steps, item-building steps, goods kinds, a state contract, rock-paper-scissors
 * choices, draw results, tip pivots, tween control, dialog type flags, and player states and
 * animations.
 */
namespace Client.Data
{
	public enum EnumLocalSaveType
	{
		Pack	= 0 ,		//　背包
		Task	= 1 ,		//　任务
		Store	= 2 ,		//　商店
	}
}

namespace Client.Skill
{
}

namespace Client.Scene
{
	public enum EnumScene
	{
		StartScene	= 0 ,		//　放着main开头的界面
		BattleLevel1	= 1 ,		//　战斗界面1 - 第一阶段
		BattleLevel2	= 2 ,		//　战斗界面2 - 第二阶段
	}

	enum EnumSceneStepType
	{
		eSceneStepType_Undefined = 0,
		eSceneStepType_EnemyBorn,
		eSceneStepType_GameOver,
	}
}

namespace Client.Item.Builder
{
	/// <summary>
	/// Each build step reports success as a bool; the interface does not enforce the order the
	/// steps are called in.
	/// </summary>
	interface IItemBuilder
	{
		//　初始化配置
		bool InitBuildData();
		//　加载资源
		bool ResLoad();
		//　设置位置
		bool SetPosition();
		//　设置scale
		bool SetScale();
		//　添加相应的组件脚本
		bool AddBehaviour();
	}
}

namespace Client.Pack
{
	enum EnumGoodsTypes	
	{
		eGoodsType_Skin = 1,
		eGoodsType_Golds = 2,
	}
}

namespace Client.StateMachine
{
	/// <summary>
	/// Enter, Run and Exit are the hooks a state exposes; nothing here stops Run from being called
	/// before Enter.
	/// </summary>
	public interface IState
	{
		void Enter();
		void Exit();
		void Run();
	}
}

namespace Client.UI
{
	/// <summary>
	/// UserModelType and AIModelType use the same values, so casting one to the other keeps the
	/// same choice.
	/// </summary>
	enum UserModelType
	{
		Cloth	= 0 ,		//　布
		Clipper	= 1 ,		//　剪刀
		Stone	= 2 ,		//　石头
	}
	enum AIModelType
	{
		Cloth	= 0 ,		//　布
		Clipper	= 1 ,		//　剪刀
		Stone	= 2 ,		//　石头
	}

	public enum PrizeDrawResult
	{
		Success = 0,
		Fail,
		draw,
	}

	/// <summary>
	/// Stone, Clipper and Cloth are numbered 1, 2 and 3 here but 2, 1 and 0 in the model enums, so
	/// they cannot be cast across.
	/// </summary>
	public enum commoditycounter
	{
		All,
		Stone,
		Clipper,
		Cloth,
		FX,
	}

	public enum EnumTipPivot
	{
		eTipPivot_RightUp	= 0,
		eTipPivot_RightDown	= 1,
		eTipPivot_LeftUp		= 2,
		eTipPivot_LeftDown	= 3,
		eTipPivot_Center		= 4,
	}

	public interface ITweenHelper
	{
		//播放序列
		void Play(bool isForward);
		//事件注册
		void RegisterFinishedEventHandler(System.Action onFinishedHandler);
		//重置
		void Reset();
		//设置开关
		void SetEnable(bool isEnable);
		//是否开启
		bool IsEnable();

		bool IsError();
	}
}

namespace Client.UI.UICommon
{
	// UI 类型
	enum EnumDlgType
	{
		/// <summary>
		/// Each dialog type is a single bit so types can be OR-ed into masks; eDlgType_AllState
		/// sets the low 24 bits and so includes all three.
		/// </summary>
		eDlgType_Login		= (1 << 0),
		eDlgType_GameMain	= (1 << 1),
		eDlgType_GameOver	= (1 << 2),
		//　显示
		eDlgType_AllState	= 0xFFFFFF,
	}
}

namespace Client.Player
{
	public enum EnumState
	{
		eState_Run	= 0 ,		//　奔跑
		eState_BeAttack	= 1 ,		//　被攻击
		eState_Dead	= 2 ,		//　死亡	
		eState_Idle	= 3 ,		//　Idle状态
		eState_Attack	= 4 ,		//　攻击
	}
	public enum EnumAnimType
	{
		eAnimType_Run	= 0 ,		//　奔跑
		eAnimType_AddSpeed	= 1 ,		//　加速
		eAnimType_ReduceSpeed	= 2 ,		//　减速
		eAnimType_BeAttacked	= 3 ,		//　被攻击
		eAnimType_Dead	= 4 ,		//　死亡
		eAnimType_Idle	= 5 ,		//　Idle
		eAnimType_Attack	= 6 ,		//　Attack
		eAnimType_SetUp=7 ,//设置
		eAnimType_SWITCH=8,//集换
	}
}
