/*
 * Drives one player's scene object on every physics step. FixedUpdate picks a movement mode from
 * the owning PlayerBase's current state: it turns the model toward the requested direction and
 * then either walks along it or drifts toward a stored attack target. Awake caches the transform,
 * the optional Model animation and Shadow renderer, and the physics components. A PlayerBase must
 * be assigned before the first FixedUpdate, which reads it with no null check. Collisions and
 * triggers become fight or change calls on PlayerBase, and the animation methods map animation
 * kinds to named clips.
 */
using System;
using System.Collections;
using Client.UI.UICommon;
using Common;
using Config;
using UnityEngine;
namespace Client.Player
{
    /// <summary>
    /// Within this class, m_player is only ever assigned through the PlayerBase property setter.
    /// </summary>
    internal class PlayerBehaviour : MonoBehaviour
    {
        public PlayerBase PlayerBase
        {
            get
            {
                return m_player;
            }
            set
            {
                m_player = value;
            }
        }

        /// <summary>
        /// Filled in Awake, so this and TransCached are null until Awake has run.
        /// </summary>
        public GameObject GameObjectCached
        {
            get
            {
                return m_gameObjectCached;
            }
        }

        public Transform TransCached
        {
            get
            {
                return m_transformCached;
            }
        }

        /// <summary>
        /// Reads the cached transform, so it works only after Awake.
        /// </summary>
        public Vector3 Pos{
            get{
                return TransCached.position;
            }
        }

        /// <summary>
        /// Returns the requested direction exactly as it was passed to SetDirection, with no
        /// normalization.
        /// </summary>
        public Vector2 GetDirection()
        {
            return m_vec2Direction;
        }

        /// <summary>
        /// Returns the smoothed model direction that UpdateDirection moves toward GetDirection each
        /// step; it is kept normalized.
        /// </summary>
        public Vector2 GetModelDirection()
        {
            return m_vec2ModelShowDir;
        }

        public void EnableCollider(bool bEnable)
        {
            // Protection works by changing the object's layer rather than turning the collider
            // off.
            int layer = bEnable ? LayerMask.NameToLayer("Player") : LayerMask.NameToLayer("ProtectedPlayer");
            gameObject.layer = layer; 
        }

        /// <summary>
        /// 获得玩家攻击目标地点
        /// </summary>
        /// <returns></returns>
        public Vector3 GetAttackTargetPosition(){
            // Set through SetAttackTargetPosition; UpdateAttackPosition moves the player toward
            // this point.
            return attackTargetPosition;
        }

        public void SetTagColor(Color col)
        {
            // The Shadow child is optional. Setting the colour through Renderer.material gives
            // this renderer its own material instance.
            if(m_shadowRender != null)
            m_shadowRender.material.SetColor("_Color", col);
        }

        public void SetColor(Color col)
        {
        }

        /// <summary>
        /// Coroutine, so it must be started with StartCoroutine. After 0.2 seconds it passes white
        /// to SetColor.
        /// </summary>
        public IEnumerator DelaySetColor()
        {
            yield return new WaitForSeconds(0.2f);
            Color col;
            col = new Color(1f, 1f, 1f);
            SetColor(col);
        }

        public void SetName(string strName)
        {
            // When no name label is attached, the name is silently dropped.
            if (null == m_xuiLabelName)
            {
                return;
            }
            m_xuiLabelName.SetText(strName);
        }
         
        /// <summary>
        /// 设置主角前进方向
        /// </summary>
        /// <param name="direction"></param>
        public void SetDirection(Vector2 direction, bool isImmediatelyChange = false)
        {
            // Only the target direction is stored here; UpdateDirection turns the model toward it
            // gradually unless isImmediatelyChange snaps it.
            m_vec2Direction = direction;
            if (isImmediatelyChange)
            {
                m_vec2ModelShowDir = m_vec2Direction.normalized;
                Vector3 vec3Direction = new Vector3(m_vec2ModelShowDir.x, 0.0f, m_vec2ModelShowDir.y);
                // A zero direction normalizes to zero, and LookRotation of zero gives no usable
                // rotation, so the current rotation is kept.
                if (vec3Direction != Vector3.zero)
                    TransCached.rotation = Quaternion.LookRotation(vec3Direction);
            }
        }

        public void SetPosition(Vector3 pos)
        {
            TransCached.position = pos;
        }

        public void SetAttackTargetPosition(Vector3 position){
            attackTargetPosition = position;
        }

        private void UpdateDirection()
        {
            // Lerp factor is deltaTime × π × turn setting; Vector2.Lerp clamps it to 1. With a
            // 0.02 s step and a setting of 2, the factor is about 0.126, so the model covers about
            // 12.6% of the gap each step before renormalizing. The attack state uses its own turn
            // setting.
            if(!PlayerBase.StateManager.CheckIsCurrentState(EnumState.eState_Attack)){
                m_vec2ModelShowDir = Vector2.Lerp(m_vec2ModelShowDir.normalized, m_vec2Direction.normalized, Time.deltaTime * Mathf.PI * Singleton<ConfigManager>.singleton.GetTurnDuration()).normalized;
            }else{
                 m_vec2ModelShowDir = Vector2.Lerp(m_vec2ModelShowDir.normalized, m_vec2Direction.normalized, Time.deltaTime * Mathf.PI * Singleton<ConfigManager>.singleton.GetAttackTurnDuration()).normalized;
            }
            Vector2 vec2Direction = m_vec2ModelShowDir;
            // Looks at a point on the same height, so the model only yaws around the vertical
            // axis.
            TransCached.LookAt(TransCached.position + new Vector3(vec2Direction.x, 0, vec2Direction.y));
        }

        Vector3 targetPos = Vector3.zero;

        /// <summary>
        /// Only stored here; UpdataAI hands it to the NavMeshAgent when one exists.
        /// </summary>
        public void SetAITargetPosition(Vector3 position){
            targetPos = position;
        }

        void UpdataAI(){
            if (agent != null)
            {
                agent.SetDestination(targetPos);
            }
        }

        private void UpdatePositionAndDir()
        {
            // Clears horizontal physics velocity so pushes from collisions do not pile up, while
            // vertical velocity such as falling is kept.
            if(m_rigidBody != null)
            m_rigidBody.velocity = new Vector3(0,m_rigidBody.velocity.y, 0);

            UpdateDirection();

            // Step = model direction × deltaTime × RealSpeed / 100. With RealSpeed 500 and a 0.02
            // s step, that is 0.1 units per step, or 5 units per second. The player moves along
            // the smoothed model direction, so turns trace a curve.
            float fspeed = m_player.RealSpeed;
            float formulaconverint = 100f;
            Vector3 nextposition = TransCached.position;
            Vector2 translation = Vector2.zero;
            //倒转反转
            if (m_player.IsReverseDir)
            {
                translation = -m_vec2ModelShowDir * Time.deltaTime * (fspeed / formulaconverint);
            }
            else
            {
                translation = m_vec2ModelShowDir * Time.deltaTime * (fspeed / formulaconverint);
            }

            nextposition.x += translation.x;
            nextposition.z += translation.y;
            // Writes the transform directly instead of using rigidbody velocity, so physics only
            // takes part through the vertical velocity kept above.
            TransCached.position = nextposition;

        }
       
       
        /// <summary>
        /// Used in the attack state (turning enabled) and the be-attacked state (attack false, no
        /// turning).
        /// </summary>
        private void UpdateAttackPosition(bool attack = true){

            if (attack)
            {
                UpdateDirection();
            }

            if(m_player.IsAllowMove){
                // Moves only while the target is closer than twice FlyDistance. Each step covers
                // deltaTime/FlyDuration of the remaining gap: with FlyDuration 0.5 and a 0.02 s
                // step, that is 4%, so the approach slows as it nears the target.
                if((attackTargetPosition - TransCached.position).magnitude < 2 * m_player.FlyDistance){
                    TransCached.Translate((attackTargetPosition-TransCached.position) * Time.deltaTime/m_player.FlyDuration , Space.World);
                }
            }
        }

        void Awake(){
            m_gameObjectCached = gameObject;
            m_transformCached = transform;

            // Model and Shadow children are optional lookups; the animation methods index m_anim
            // and expect a Model child with an Animation component.
            Transform tModel = transform.Find("Model");
            if (null != tModel)
            {
                m_anim = tModel.GetComponent<Animation>();
            }

            Transform tShadow = transform.Find("Shadow");
            if (null != tShadow)
            {
                m_shadowRender = tShadow.GetComponent<MeshRenderer>();
            }
            // Runs after the shadow lookup so the shadow, if present, starts white.
            SetTagColor(Color.white);

            m_boxCollider = m_transformCached.GetComponent<BoxCollider>();
            m_rigidBody = m_transformCached.GetComponent<Rigidbody>();
            characterController = m_transformCached.GetComponent<CharacterController>();
            agent = m_transformCached.GetComponent<NavMeshAgent>();
        }


        /// <summary>
        /// AI players are moved by the NavMeshAgent with a kinematic rigidbody, and all other
        /// players use a non-kinematic rigidbody. When an agent exists, a Rigidbody is required
        /// because it is used here without a check.
        /// </summary>
        public void InitAgent()
        {
            if (agent == null) return;
            if (PlayerBase is PlayerAI)
            {
                agent.enabled = true;
                m_rigidBody.isKinematic = true;
            }
            else
            {
                agent.enabled = false;
                m_rigidBody.isKinematic = false;
            }
        }

        public void EnableAgent(bool enable)
        {
            if (agent != null)
            {
                agent.enabled = enable;
            }
        }

        void Start(){

        }

        /// <summary>
        /// State priority is attack, then be-attacked, then normal movement. m_player must already
        /// be set.
        /// </summary>
        void FixedUpdate()
        {
            if (m_player.StateManager.CheckIsCurrentState(EnumState.eState_Attack))
            {
                UpdateAttackPosition();
            }
            else if (m_player.StateManager.CheckIsCurrentState(EnumState.eState_BeAttack))
            {
                UpdateAttackPosition(false); 
            }
            else{
                UpdatePositionAndDir();
            }
        }

        /// <summary>
        /// Removes each vector's component along the axis, takes the unsigned angle between the
        /// remainders and signs it by the triple product. Forward to right around up gives cross
        /// (0,1,0), a positive dot product, so the result is +90.
        /// </summary>
        static private float AngleAroundAxis(Vector3 dirA, Vector3 dirB, Vector3 axis)
        {
            dirA -= Vector3.Project(dirA, axis);
            dirB -= Vector3.Project(dirB, axis);
            float angle = Vector3.Angle(dirA, dirB);
            return angle * (Vector3.Dot(axis, Vector3.Cross(dirA, dirB)) < 0 ? -1 : 1);
        }




        /// <summary>
        /// Does nothing for a missing or dead player. It applies the level's AnimationSpeed only to
        /// the three move clips. The Animation indexer returns null for an unknown clip name, hence
        /// the checks.
        /// </summary>
        public void ReSetAnimationSpeed()
        {
            if (m_player == null || m_player.IsDead)
            {
                return;
            }
            float speed = 1f;
            speed *= global::Game.DataLevelManager.Instance.GetDataById(m_player.Level).AnimationSpeed;
            AnimationState state = null;
            state = m_anim["MOVE01"];
            if (state != null)
                state.speed = speed;
            state = m_anim["MOVE02"];
            if (state != null)
                state.speed = speed;
            state = m_anim["MOVE03"];
            if (state != null)
                state.speed = speed;

        }

        /// <summary>
        /// Move clips play at the caller's speed × the level's AnimationSpeed; the other clips are
        /// forced to speed 1. HIT, IDLE01 and DEATH are indexed without a check, so the model must
        /// have them.
        /// </summary>
        public void PlayAnim(EnumAnimType eAnimType, bool bLoop, float speed = 1f)
        {
            try
            {
                AnimationState state = null;
                speed *= global::Game.DataLevelManager.Instance.GetDataById(m_player.Level).AnimationSpeed;
                switch (eAnimType)
                {
                    case EnumAnimType.eAnimType_Run:
                        state = m_anim["MOVE02"];
                        if (state != null)
                            state.speed = speed;
                        m_anim.Play("MOVE02");
                        break;
                    case EnumAnimType.eAnimType_AddSpeed:
                        state = m_anim["MOVE01"];
                        if (state != null)
                            state.speed = speed;
                        m_anim.Play("MOVE01");
                        break;
                    case EnumAnimType.eAnimType_ReduceSpeed:
                        state = m_anim["MOVE03"];
                        if (state != null)
                            state.speed = speed;
                        m_anim.Play("MOVE03");
                        break;
                    case EnumAnimType.eAnimType_BeAttacked:
                        m_anim["HIT"].speed = 1f;
                        m_anim.Play("HIT");
                        break;
                    case EnumAnimType.eAnimType_Idle:
                        m_anim["IDLE01"].speed = 1f;
                        m_anim.Play("IDLE01");
                        break;
                    case EnumAnimType.eAnimType_Dead:
                        m_anim["DEATH"].speed = 1f;
                        m_anim.Play("DEATH");
                        break;
                    case EnumAnimType.eAnimType_Attack:
                        // GetClip returns a Unity object whose implicit bool test is false when
                        // the clip is missing, so in that case nothing plays.
                        if (m_anim.GetClip("SKILL01"))
                        {
                            state = m_anim["SKILL01"];
                            if (state != null)
                                state.speed = 1f;
                            m_anim.Play("SKILL01");
                        }
                        break;
                    case EnumAnimType.eAnimType_SetUp:
                        if (m_anim.GetClip("SKILL02") != null)
                        {
                            state = m_anim["SKILL02"];
                            if (state != null)
                            {
                                // Wrap mode Once makes the setup clip play a single time instead
                                // of using the clip's default wrap mode.
                                state.wrapMode = WrapMode.Once;
                                state.speed = 1f;
                            }
                            m_anim.Play("SKILL02");
                        }
                        break;
					case EnumAnimType.eAnimType_SWITCH:
						if(m_anim.GetClip("SWITCH") != null)
						{
                            state = m_anim["SWITCH"];
                            if (state != null)
							{
								state.wrapMode = WrapMode.Once;
                                state.speed = 1f;
							}
							m_anim.Play("SWITCH");
                            // The switch sound plays only for the role player.
                            if (m_player.IsRole)
                            {
                                Singleton<norleTia.Audio.AudioManager>.singleton.Play("player_change");
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }



        /// <summary>
        /// Same clip and speed mapping as PlayAnim, but each clip is queued behind what is playing.
        /// ReduceSpeed and SetUp have no case here, so those kinds queue nothing.
        /// </summary>
        public void PlayQueueAnim(EnumAnimType eAnimType, bool bLoop, float speed = 1f)
        {
            try
            {
                AnimationState state = null;
                speed *= global::Game.DataLevelManager.Instance.GetDataById(m_player.Level).AnimationSpeed;
                switch (eAnimType)
                {
                    case EnumAnimType.eAnimType_Run:
                        state = m_anim["MOVE02"];
                        if (state != null)
                            state.speed = speed;
                        m_anim.PlayQueued("MOVE02", QueueMode.CompleteOthers);
                        break;
                    case EnumAnimType.eAnimType_AddSpeed:
                        state = m_anim["MOVE01"];
                        if (state != null)
                            state.speed = speed;
                        m_anim.PlayQueued("MOVE01", QueueMode.CompleteOthers);
                        break;
                    case EnumAnimType.eAnimType_BeAttacked:
                        m_anim["HIT"].speed = 1f;
                        m_anim.PlayQueued("HIT");
                        break;
                    case EnumAnimType.eAnimType_Idle:
                        m_anim["IDLE01"].speed = 1f;
                        m_anim.PlayQueued("IDLE01");
                        break;
                    case EnumAnimType.eAnimType_Dead:
                        m_anim["DEATH"].speed = 1f;
                        m_anim.PlayQueued("DEATH");
                        break;
                    case EnumAnimType.eAnimType_Attack:
                        if (m_anim.GetClip("SKILL01"))
                        {
                            state = m_anim["SKILL01"];
                            if (state != null)
                                state.speed = 1f;
                            m_anim.PlayQueued("SKILL01");
                        }
                        break;
					case EnumAnimType.eAnimType_SWITCH:
						if(m_anim.GetClip("SWITCH") != null)
						{
                            state = m_anim["SWITCH"];
                            if (state != null)
							{
								state.wrapMode = WrapMode.Once;
                                state.speed = 1f;
							}
							m_anim.PlayQueued("SWITCH");
						}
						break;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// 显示
        /// </summary>
        public void FadeIn()
        {
            // Only re-enables the main BoxCollider; nothing visual is touched.
            if (null != m_boxCollider)
            {
                m_boxCollider.enabled = true;
            }
        }

        /// <summary>
        /// 隐藏
        /// </summary>
        public void FadeOut()
        {
            if (null != m_boxCollider)
            {
                m_boxCollider.enabled = false;
            }
        }

        BoxCollider trigger = null;
        Vector3 backupSize = Vector3.one;
        /// <summary>
        /// Attack(true) adds a second, trigger BoxCollider copied from the main collider, so
        /// OnTriggerEnter fires while attacking. Attack(false) destroys it. Requires the main
        /// BoxCollider.
        /// </summary>
        public void Attack(bool attack){
            if (attack){
                trigger = GameObjectCached.AddComponent<BoxCollider>();
                trigger.isTrigger = true;
                trigger.center = m_boxCollider.center;
                trigger.size = m_boxCollider.size;
                // X and Z are scaled by TriggerFactor percent and height is kept: size (1,2,1)
                // with TriggerFactor 150 becomes (1.5,2,1.5).
                Vector3 t_size = new Vector3(trigger.size.x * (m_player.TriggerFactor/100f),trigger.size.y,trigger.size.z * (m_player.TriggerFactor/100f));
                trigger.size = t_size;
            }else{
                if (trigger != null){
                    Destroy(trigger);
                    trigger = null;
                }
            }
        }

        void OnTriggerEnter(Collider other)
        {
            // Other players' attack triggers are ignored, so only solid colliders count as hits.
            if (other.isTrigger) return;
            if (!m_player.StateManager.CheckIsCurrentState(EnumState.eState_Attack)) return;

            // Hitting a Block object stops the player and clears IsAllowMove, which also stops
            // UpdateAttackPosition. Sound and effect play only for the role player.
            if (other.gameObject.layer == LayerMask.NameToLayer("Block"))
            {
                m_player.SetSpeed(0);
                m_player.IsAllowMove = false;
                if (PlayerBase.IsRole)
                {
                    m_log.Debug("碰撞到墙体");
                    Singleton<norleTia.Audio.AudioManager>.singleton.Play("hit_block");
                    Singleton<global::Effect.EffectManager>.singleton.PlayEffect(3, PlayerBase, 1.0f);
                }
            }
            else
            {
                PlayerBehaviour playerBehaviour = other.transform.GetComponent<PlayerBehaviour>();
                if (null == playerBehaviour)
                {
                    return;
                }

                PlayerBase targetPlayer = playerBehaviour.PlayerBase;
                if (targetPlayer != null && !targetPlayer.IsDead)
                {
                    if (m_player != null && !m_player.IsDead)
                    {

                        // The fight result is read before OnTriggerPlayer runs, and only result 1
                        // starts a fight; an attack trigger never takes the change path.
                        int nFightResult = m_player.GetFightResult(targetPlayer);
                        m_player.OnTriggerPlayer();
                        if (nFightResult == 1)
                        {
                            m_player.OnTriggerFight(targetPlayer);
                        }
                    }
                }
            }
        }
        //是否在播放撞击动画
        public bool IsPlayCrashAnim = false;
        void OnCollisionEnter(Collision collisionInfo)
        {
            // After an AI hits a Block object, it picks a new target; TargetPlayerId 0 means none
            // was found, and it then reverses in a random direction.
            if (collisionInfo.transform.gameObject.layer == LayerMask.NameToLayer("Block"))
            {
                if(PlayerBase is PlayerAI)
                {
                    //AI碰撞墙后
                    PlayerAI myai = PlayerBase as PlayerAI;
                    myai.AutoSelectTarget();
                    if (myai.TargetPlayerId == 0)
                    {
                        myai.SetRandomReverseDir();
                    }
                }
            }

            // Runs in any state, unlike OnTriggerEnter; colliders without a PlayerBehaviour, such
            // as blocks, end here.
            PlayerBehaviour playerBehaviour = collisionInfo.transform.GetComponent<PlayerBehaviour>();
            if (null == playerBehaviour)
            {
                return;
            }
            PlayerBase targetPlayer = playerBehaviour.PlayerBase;
            OnTriggerPlayer(targetPlayer);
        }
        private void OnTriggerPlayer(PlayerBase targetPlayer)
        {
            if (targetPlayer != null && !targetPlayer.IsDead)
            {
                if (m_player != null && !m_player.IsDead)
                {
                    // Here OnTriggerPlayer runs before GetFightResult, the opposite order to
                    // OnTriggerEnter. Result 0 means change, 1 means fight, and any other value
                    // does nothing.
                    m_player.OnTriggerPlayer();
                    int nFightResult = m_player.GetFightResult(targetPlayer);
                    if (nFightResult == 0)
                    {
                        m_player.OnTriggerChange(targetPlayer);
                    }
                    else if (nFightResult == 1)
                    {
                        m_player.OnTriggerFight(targetPlayer);
                    }
                }
            }
        }


		/// <summary>
        /// 自身显示玩家动画曲线
        /// </summary>
        private Animation m_anim = null;

        private MeshRenderer m_shadowRender = null;
        /// <summary>
        /// 名字
        /// </summary>
        private IXUILabel m_xuiLabelName = null;

        private GameObject m_gameObjectCached = null;
        private Transform m_transformCached = null;

        /// <summary>
        /// Main solid collider; also the template for the attack trigger.
        /// </summary>
        private BoxCollider m_boxCollider = null;
        private Rigidbody m_rigidBody = null;

        private CharacterController characterController = null;
        /// <summary>
        /// Present only on objects that carry a NavMeshAgent; InitAgent and EnableAgent skip it
        /// when absent.
        /// </summary>
        private NavMeshAgent agent = null;

        private Vector3 attackTargetPosition = Vector3.zero;

        private Transform m_overHeadTransform = null;

        private float m_fLastBeAttackedTime = 0.0f;

        /// <summary>
        /// 玩家类
        /// </summary>
        private PlayerBase m_player = null;

        bool m_bShake = false;

        /// <summary>
        /// Requested and shown directions start different (left and up), so a new player turns
        /// toward left over its first steps unless SetDirection snaps it.
        /// </summary>
        protected Vector2 m_vec2Direction = Vector2.left;
        protected Vector2 m_vec2ModelShowDir = Vector2.up;

        Utility.Export.IXLog m_log = XLog.GetLog<PlayerBehaviour>();
    }
}
