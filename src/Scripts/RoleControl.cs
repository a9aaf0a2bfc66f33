/*
 * Drives the player character across three lanes: it keeps movement, jump, attack and death state,
 * turns ROLE_ACTION commands into lane switches, jumps, turns and attacks, and moves the character
 * through a CharacterController. CallUpdate performs one step: gravity and jumping, then a
 * displacement built from MoveDirection, run speed, SpeedManager's multiplier and vertical speed
 * is handed to the current RoleMoveBase, then turn, tutorial, lane-centering and boss auto-attack
 * checks run. Unity's trigger and controller-hit callbacks route obstacles, tricks, rivals and
 * bullets into hurt, death, bounce or speed logic. Awake must run before CallUpdate, and Start
 * before any command, because Start builds actionMap.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameLogicNew.RoleLogicNew;
using GameLogicNew.ItemLogic;

// general controller on the character, remember its state & call specific function besed on the command
public class RoleControl : MonoBehaviour {
		/// <summary>
		/// Assigned in Awake, so it points at the most recently awoken instance. The class reads it
		/// back itself in EndBounce to get the transform's forward vector.
		/// </summary>
		public static RoleControl m_pIns = null;

		/// <summary>
		/// Gates commands. jumpCmd buffers a second jump only while Jumping, attackCmd attacks only
		/// from Running unless attackBoss is set, and Update restarts the run clip when nothing is
		/// playing unless the state is Jumping.
		/// </summary>
		public CharacterState m_characterState = CharacterState.Running;

		public RoleMoveBase RoleMove { get { return _roleMove; } }
		/// <summary>
		/// Created in Awake through ChangeRoleMoveBehavior(RoleMoveType.Foward). CallUpdate and
		/// UpdateIsDead dereference it, so it must exist before the first CallUpdate.
		/// </summary>
		private RoleMoveBase _roleMove;

		private DynamicAnimControl4Hero _animation;
		private CharacterController _controller;
		/// <summary>
		/// Copied from _roleMove.CollisionFlags after each movement step. IsGrounded reads the
		/// Below bit from it, so ApplyGravity and ApplyJumping in the next CallUpdate see the
		/// contact result of the previous move, not the current one.
		/// </summary>
		private CollisionFlags m_collisionFlags = CollisionFlags.None; 
		/// <summary>
		/// radiusBak holds the controller radius that ChangeRadius replaced. isCurveRadius marks
		/// that a shrink is outstanding, so a repeated ChangeRadius cannot overwrite the backup
		/// with the already reduced radius.
		/// </summary>
		private float radiusBak;
		private bool isCurveRadius = false;
		
		/// <summary>
		/// Assigning a non-null component immediately runs refreshAnimation, which calls
		/// ContinueAnim. Every clip that ContinueAnim touches for the current hero must therefore
		/// already exist on the new Animation.
		/// </summary>
		public DynamicAnimControl4Hero m_animation{
				get{
						return _animation;
				}
				set{
						_animation = value;
						if(_animation != null){
								refreshAnimation();		
						}
				}
		}

		/// <summary>
		/// Looks up the CharacterController once and caches it. The first access is usually in
		/// Start, where oriHeight and oriRadius are read.
		/// </summary>
		private CharacterController m_controller{
				get{
						if(null == _controller){
								_controller = (CharacterController)GetComponent(typeof(CharacterController));
						}
						return _controller;
				}
		}

		/// <summary>
		/// Radius used by ChangeRadius while the character rounds a curve.
		/// </summary>
		[SerializeField]
		private float radiusWhenCurve = 0.5f;
		// call it in your state monitoring script if you requre a state controller
		public void ChangeRadius(){
						// While the SkillNew skill is active, the radius belongs to InitPassLogic
						// and passCheck, so curve shrinking is skipped. Example: with radius 0.8,
						// the first call saves 0.8 and sets 0.5, and a second call before
						// RestoreRadius does nothing, so the backup stays 0.8.
						if (RoleRunLogic.m_pIns.CurSkill != null && RoleRunLogic.m_pIns.IsContainSkillType(SkillType.SkillNew)) {
								return;
						}
						if (!isCurveRadius) {
								radiusBak = m_controller.radius;
								m_controller.radius = radiusWhenCurve;
								isCurveRadius = true;
						}
		}

		/// <summary>
		/// Restores the radius only when a ChangeRadius shrink is outstanding. Calling it twice, or
		/// without a prior ChangeRadius, leaves the radius unchanged.
		/// </summary>
		public void RestoreRadius(){
						if (isCurveRadius) {
								isCurveRadius = false;
								m_controller.radius = radiusBak;
						}
		}

		/// <summary>
		/// Chooses the jump clip and the clip names that PauseAnim and ContinueAnim use. It is
		/// refreshed from GameRunningData in Reset and ContinueAnim, or set directly through
		/// SetCurHeroType.
		/// </summary>
		private int curHeroType;
		/// <summary>
		/// Clip playback speeds. The run, slide, hurt and plane clips multiply m_runAnimationSpeed
		/// by a ratio, and Reset overwrites it with the current hero's AnimSpeed.
		/// </summary>
		public float m_runAnimationSpeed = 1.2f;
	    private float m_jumpAnimationSpeed = 1.0f;
	    private float m_attackAnimationSpeed = 1.0f;
	    private float m_dieAnimationSpeed = 1.0f;
	    /// <summary>
	    /// m_animSpeedRatio is changed through SetAnimSpeedRation and put back to 1 by Reset.
	    /// m_animSliderSpeedRatio scales only the lane-switch clips.
	    /// </summary>
	    private float m_animSpeedRatio = 1.0f;
	    private float m_animSliderSpeedRatio = 1.0f;

		/// <summary>
		/// When false, CallUpdate and ApplyGravity return before doing any movement work.
		/// </summary>
		private bool m_bControllable = true;
	    private bool m_bCanJump = true;

        /// <summary>
        /// Two separate flags. m_bHorizontalMove wraps bHorizontalMove, while CanHorizontalMove is
        /// the one EndBounce turns back on.
        /// </summary>
        private bool bHorizontalMove = true;
        public bool CanHorizontalMove = true;

        public bool m_bHorizontalMove {
                get {
                        return bHorizontalMove;
                }
                set {
                        bHorizontalMove = value;
                }
        }

	    /// <summary>
	    /// Forward speed in units per second before SpeedManager's multiplier. Start copies it into
	    /// both oriSpeed and m_iniRunSpeed.
	    /// </summary>
	    [SerializeField]
	    private float _runSpeed = 14.0f;
	    private float oriSpeed;

	    // 提速
        public float m_FlyInSky = 2.5f;
        /// <summary>
        /// Multipliers applied to oriSpeed: TakeOffSpeed uses m_TakeOff and ModifyFlySpeed uses
        /// m_FlyInSky. With a run speed of 14, takeoff gives 140 and flight gives 35.
        /// </summary>
        public float m_TakeOff = 10f;

        public float m_runSpeed {
                get {
                        return _runSpeed;
                }
                set {
                        _runSpeed = value;
                }
        }

	    /// <summary>
	    /// m_horizontalSpeed is exposed only through HorizontalSpeed.
	    /// </summary>
	    private float m_horizontalSpeed = 30.0f;
	    /// <summary>
	    /// Signed vertical speed, with positive meaning upward. Jumps, bounces and slider hops set
	    /// it through Common.CalculateJumpVerticalSpeed, and ApplyGravity lowers it each airborne
	    /// step.
	    /// </summary>
	    private float m_verticalSpeed;
	    /// <summary>
	    /// ActiveJumpItem replaces this height while the jump-shoe item lasts, and RestoreJump puts
	    /// normalJumpHeight back.
	    /// </summary>
	    private float m_jumpHeight = normalJumpHeight; // for normal jump height
	    private static readonly float normalJumpHeight = 2.8f;
	    /// <summary>
	    /// Small hop height used by the lane-switch hop in ApplyJumping.
	    /// </summary>
	    private static readonly float m_jumpHeightSlider = 0.3f;

	    /// <summary>
	    /// Current effective speed divided by the run speed captured in Start. Example: run speed
	    /// 14 with a SpeedManager speed of 1.5, against an initial 14, gives 1.5. Before Start,
	    /// m_iniRunSpeed is 0 and float division yields infinity or NaN.
	    /// </summary>
	    public float SpeedRate {
	            get {
	                    return getRoleSpeed() / m_iniRunSpeed;
	            }
	    }

	    /// <summary>
	    /// Saves the current speed as oriSpeed first, so ModifyFlySpeed and RestoreSpeed both work
	    /// from the pre-takeoff value. A second TakeOffSpeed call without RestoreSpeed in between
	    /// would save the boosted speed as oriSpeed.
	    /// </summary>
	    public void TakeOffSpeed() {
	            oriSpeed = m_runSpeed;
	            m_runSpeed = oriSpeed * m_TakeOff;
	    }

        /// <summary>
        /// Reads oriSpeed, so it expects TakeOffSpeed or Start to have set it.
        /// </summary>
        public void ModifyFlySpeed() {
                 m_runSpeed = oriSpeed * m_FlyInSky;
        }

        public void RestoreSpeed() {
                m_runSpeed = oriSpeed;
        }

	    public float HorizontalSpeed {
	            get {
	                    return m_horizontalSpeed;
	            }
	    }

	    public float VerticalSpeed {
	            get {
	                    return m_verticalSpeed;
	            }
	    }

	    /// <summary>
	    /// ApplyJumping skips the whole step while fewer than m_fJumpRepeatTime seconds have passed
	    /// since m_fLastJumpTime. The starting value of -1 lets the first check pass.
	    /// </summary>
	    private float m_fLastJumpTime = -1f;
	    private float m_fJumpRepeatTime = 0.01f;

	    /// <summary>
	    /// Default 30. ApplyJumping sets 20 when a jump lands, acceDownCmd sets 100 for a fast
	    /// drop, ChangeRoleGravity sets any value, and Reset puts 30 back.
	    /// </summary>
	    private float m_gravity = 30f;
        /// <summary>
        /// m_bIsJumping is set only by DidJump. Bounces and slider hops clear it, so acceDownCmd
        /// and the apex detection react only to commanded jumps.
        /// </summary>
        public bool m_bIsJumping = false;
	    private bool m_bIsJumpingReachApex;
	    /// <summary>
	    /// Set by jumpCmd and consumed by DidJump. A request that ApplyJumping refuses stays set
	    /// and is retried on later steps.
	    /// </summary>
	    private bool m_bCommandJump = false;
        private bool m_bCommandJumpSlider = false;

        private Vector3 m_moveDirection = Vector3.zero;
        public bool m_bDash = false;
        public bool m_bDead = false;
        /// <summary>
        /// m_turnAction is written by turnCmd and by ReachTurnPoint, and cleared after a ground
        /// turn. m_nextAction buffers one attack or jump issued while busy, and EnableLastCommand
        /// replays it.
        /// </summary>
        private ROLE_ACTION m_turnAction = ROLE_ACTION.ACTION_NONE;
        public ROLE_ACTION m_nextAction = ROLE_ACTION.ACTION_NONE;
        private Transform m_MyTransform;
        /// <summary>
        /// Lane switch in progress. MoveCmd sets it and clears it again on rejection. Its public
        /// MoveAction accessor lets other code read and clear it.
        /// </summary>
        private ROLE_ACTION m_moveAction = ROLE_ACTION.ACTION_NONE;

        // row
        public Vector3 MoveDirection {
                get {
                        return m_moveDirection;
                }
                set {
                        m_moveDirection = value;
                }
        }

        /// <summary>
        /// m_rowType is the lane the character counts as being in; correct() centres x on it.
        /// m_TargetRowType is the lane a switch is heading for.
        /// </summary>
        private ROW_TYPE m_rowType = ROW_TYPE.MIDDLE;
        private ROW_TYPE m_TargetRowType = ROW_TYPE.MIDDLE;
        public ROLE_ACTION MoveAction {
                get {
                        return m_moveAction;
                }
                set {
                        m_moveAction = value;
                }
        }

        public ROW_TYPE CurRowType {
                get {
                        return m_rowType;
                }
                set {
                        m_rowType = value;
                }
        }

        public ROW_TYPE TargetRowType {
                get {
                        return m_TargetRowType;
                }
                set {
                        m_TargetRowType = value;
                }
        }


        // change gravity under water
        public void ChangeRoleGravity(float _gra) {
                // The value holds until a jump lands (20), acceDownCmd runs (100) or Reset runs
                // (30).
                m_gravity = _gra;
        }

        /// <summary>
        /// m_bFlyToScreen is raised by a lethal car hit. Update then runs flyToScreen, which hands
        /// over to slideFromScreen once the character reaches the camera.
        /// </summary>
        private bool m_bFlyToScreen = false;
        private bool m_bSlideFromScreen = false;

        /// <summary>
        /// BeInAir marks the paper-plane phase. While it holds, gravity and jumping are skipped
        /// until BeLanding is set.
        /// </summary>
        public bool BeInAir = false;
        public bool beFlying = false;
        public bool BeFlying {
                get {
                        return beFlying;
                }
                set {
                        beFlying = value;
                        // Entering flight forces Running and zero vertical speed, so an unfinished
                        // jump does not carry into the plane phase.
                        if (beFlying) {
                                m_characterState = CharacterState.Running;
                                m_verticalSpeed = 0;
                        }
                }
        }

        /// <summary>
        /// bPlayLandEffect ensures playLandEffect runs once per landing phase. CallUpdate clears it
        /// when the character touches ground while landing.
        /// </summary>
        public bool BeLanding = false;
        private bool bPlayLandEffect = false;
		public bool NPCIsDead = false;

        /// <summary>
        /// Cooldown for the boss auto-attack in CallUpdate. attackCDTimer grows only while it is
        /// below attackCD and is zeroed each time attackCmd gets through to an attack.
        /// </summary>
        [SerializeField]
        private readonly float attackCD = 0.5f;
        private float attackCDTimer = 0.0f;
		public bool attackBoss = false;
        private float attackTimer = 0;

        /// <summary>
        /// jumpCount counts jumps since the last ground contact. With the default jumpLimit of 2, a
        /// second air jump is allowed and a third is refused.
        /// </summary>
        private int jumpCount;
        [SerializeField]
        private int jumpLimit = 2;
        /// <summary>
        /// beInBounceState lasts from didBounce until a landing more than 0.25 s of bounce time
        /// later. bounceFlag and bounceHieght form a pending bounce request set by GetTimeLength
        /// and ActiveJump.
        /// </summary>
        private bool beInBounceState;
        private bool bounceFlag;
        private float bounceHieght;
        private float m_iniRunSpeed;

        /// <summary>
        /// Static, so tutorial completion survives Reset and holds for every instance.
        /// </summary>
        public static bool AtkTutorialFinishFlag = false;
        public static bool JumpTutorialFinishFlag = false;
        public static bool MoveLeftTutorialFinishFlag = false;
        public static bool MoveRightTutorialFinishFlag = false;

        public bool HaveWeaponInHand;
        /// <summary>
        /// Set by enterDeath on every path that does not end in a revive skill, so UpdateIsDead
        /// does not call enterDeath again. Reset and Revive clear it.
        /// </summary>
        private bool IBDash;
        private Transform effTrans;
        /// <summary>
        /// Controller size captured in Start before any pass-skill resizing. InitPassLogic and
        /// passCheck fall back to these values.
        /// </summary>
        private float oriRadius;
        private float oriHeight;

        /// <summary>
        /// The order of steps matters: gravity comes before jumping so a landing zeroes vertical
        /// speed before a new jump sets it, and the move happens before the turn check so
        /// ReachTurnPoint sees the segment this step travelled.
        /// </summary>
        public void CallUpdate() {
	            // While paused, nothing advances, not even the titan client.
	            if (GameUIController.m_pIns.m_PauseGame) {
	                    return;
	            }
	            // The titan client still updates when the NPC is dead or the character is not
	            // controllable.
	            curTitanLogicClient.CallUpdate();
	            if (NPCIsDead) {
	                    return;
	            }
	            // May call enterDeath. The m_bDead check just below then stops the rest of the
	            // step.
	            UpdateIsDead();
	            if (!m_bControllable) {
	                return;
	            }
	            if (m_bDead) {
	                return;
	            }

	            // During the plane phase, vertical motion is left to the flight logic; gravity
	            // applies again once BeLanding is set.
	            if (BeLanding || !BeInAir) {
	                    ApplyGravity();
	            }

	            if (!BeInAir) {
	                    ApplyJumping();
	            }

	            // Landing ends at the first grounded step while BeLanding holds: the flight is
	            // finished, the plane is put away and the landing effect may play again next time.
	            if (IsGrounded() && BeLanding) {
	                    FlyControl.m_pIns.LandFinish();
	                    destroyPaperPlane();
	                    bPlayLandEffect = false;
	            }
	            if (!bPlayLandEffect && BeLanding) {
	                    bPlayLandEffect = true;
	                    playLandEffect();
	            }

	            // Pre-move position, used by both turn checks and the tutorial distance check.
	            Vector3 lastPos = m_MyTransform.position;
			
	            // In Air  and No plane 
	            if (BeInAir && !BeFlying && !BeLanding) {
	                    // Without the plane and before landing, any vertical component is dropped
	                    // so height stays constant.
	                    MoveDirection = new Vector3(MoveDirection.x, 0, MoveDirection.z);
	                    m_verticalSpeed = 0;
	            }

                // cal rotation
                _roleMove.CalRotateLogic();

	            // cal horizontal movement
	            Vector3 deltaPos = MoveDirection * m_runSpeed * SpeedManager.m_pIns.speed + new Vector3(0, m_verticalSpeed, 0);
	            // Velocity times frame time. Example: MoveDirection (0,0,1), run speed 14,
	            // SpeedManager speed 1, vertical speed 5 and a 0.02 s frame give (0, 0.1, 0.28).
	            deltaPos *= Time.deltaTime;

                // Foward and FollowPoint behaviours may reshape the displacement; other move types
                // use it as built.
                if (_roleMove.RoleMoveType == RoleMoveType.Foward) {
                        deltaPos = _roleMove.UpdateHorizontalMove(deltaPos);
                } else if (_roleMove.RoleMoveType == RoleMoveType.FollowPoint) {
                        deltaPos = _roleMove.UpdateHorizontalMove(deltaPos);
                }

	            // cal max speed
	            Vector3 tempDelta = deltaPos;
	            // Travel distance ignores height. In the example above, 0.28 is added to Length.
	            tempDelta.y = 0;
	            RoleRunLogic.m_pIns.CurStatisticsInfo.Length += tempDelta.magnitude;
	            // Mirrors dash state onto the PK progress bar and switches it back to Running only
	            // when the bar shows Dashing after the dash has ended.
	            if (PKRunningLogic.m_pIns.BeInPKModel) {
	                    PKProgressbar.m_pIns.UpdateRolePos(transform.position);
	                    if (m_bDash) {
	                            PKProgressbar.m_pIns.UpdateRoleState(PKStatus.Dashing);
	                    }
	                    if (PKProgressbar.m_pIns.RoleInfo.CurStatus == PKStatus.Dashing && !m_bDash) {
	                            PKProgressbar.m_pIns.UpdateRoleState(PKStatus.Running);
	                    }
	            }
	            if (!BeInAir) {
	                    // Boss and chest-monster distance advance only on foot, and only outside
	                    // PK mode or inside level mode.
	                    if (!PKRunningLogic.m_pIns.BeInPKModel || Singleton<LevelTargetManager>.Instance.IsInLevelModel) {
	                            BossLogicManager.m_pIns.UpdateDistanceShow(tempDelta.magnitude);
	                            ChestMonsterLogicManager.m_pIns.DriveUpdateDistance(tempDelta.magnitude);
	                    }
	            }
	            // Air time and air distance accumulate only during the unpowered glide.
	            // ResetDataInAir clears them.
	            if (BeInAir && !BeFlying && !BeLanding) {
	                    TimeCounterInAir += Time.deltaTime;
	                    DistanceInAir += tempDelta.magnitude;
	            }
	            // distance show
	            GameUIController.m_pIns.UpdateGameNumberDisplay();

	            // update
	            _roleMove.Update(deltaPos);
	            // Stores the move's collision flags for IsGrounded and correct() on the next step.
	            m_collisionFlags = _roleMove.CollisionFlags;

	            // Taken before ReachTurnPoint may snap the position, so the plane check receives
	            // the raw post-move point.
	            Vector3 tmp = m_MyTransform.position;
	            // cal turn
	            ReachTurnPoint(lastPos);
	            if (BeInAir && !BeLanding) {
	                    ReachTurnPoint4Plane(lastPos, tmp);
	            }

	            // tutorial check
	            CheckTutorialEvent(lastPos);

	            // correct role postion
	            if (_roleMove.RoleMoveType == RoleMoveType.Foward && !beInBounceState) {
	                    // Lane centring runs only in forward mode and never during a bounce,
	                    // because a bounce carries the character sideways towards another lane.
	                    correct();
	            }


				// Auto-attack needs a living level boss, or a BossLogic boss in NormalAppear while
				// the character is Running or Attacking. Once the cooldown is reached, it fires if
				// that level boss is running and is type 2 or in the same lane, or, with no level
				// boss, if the lane equals DeathControl's CurRunWay.
				if((LevelBossManager.Instance.CurLevelBoss!=null && !LevelBossManager.Instance.CurLevelBoss.IsDie) ||
					(BossLogicManager.m_pIns.CurBossLogic != null && BossLogicManager.m_pIns.CurBossLogic.BStatus==BossLogic.BossStatus.NormalAppear 
					&&(m_characterState == CharacterState.Running ||m_characterState == CharacterState.Attacking))){
						if(attackCDTimer>=attackCD){
								if((LevelBossManager.Instance.CurLevelBoss != null &&
										((LevelBossManager.Instance.CurLevelBoss.LevelBossData.LevelBossType == 2
											||m_rowType== LevelBossManager.Instance.CurLevelBoss.MoveBehavior.RowType) 
										&& LevelBossManager.Instance.CurLevelBoss.MoveBehavior.CurMoveState.MoveStateType == MoveStateType.MoveStateRunning))
								    ||(LevelBossManager.Instance.CurLevelBoss==null
								    &&m_rowType== DeathControl.m_pIns.CurRunWay)){
										// A boss attack swings once (attactNumber 1) instead of
										// twice. The command still passes through
										// DispatchCommand's filters; if attackCmd returns early,
										// the timer stays at the cooldown and the attack is
										// retried next step.
										attactNumber = 1;
										attackBoss = true;
										DispatchCommand(ROLE_ACTION.ACTION_ATTACK);
								}
					
						}else{
								// The timer advances only below the cooldown; at or above it, the
								// timer waits for attackCmd to reset it.
								attackCDTimer+=Time.deltaTime;
						}

				}

		}

		/// <summary>
		/// Three settle effects on layer 13: two parented to the main camera and one to the
		/// character. Each is destroyed after 2 s.
		/// </summary>
		private void playSpecialEffect() {
				GameObject leftEffect = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_SETTLE, false);
				leftEffect.layer = 13;
				leftEffect.transform.parent = CameraController.m_pIns.MainCamera.gameObject.transform;
				leftEffect.transform.localPosition = new Vector3(-0.5f, 2f, 1f);
				Destroy(leftEffect, 2f);
				GameObject rightEffect = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_SETTLE, false);
				rightEffect.layer = 13;
				rightEffect.transform.parent = transform;
				rightEffect.transform.localPosition = new Vector3(0.5f, 2f, 1f);
				Destroy(rightEffect, 2f);
				GameObject centerEffect = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_SETTLE, false);
				centerEffect.layer = 13;
				centerEffect.transform.parent = CameraController.m_pIns.MainCamera.gameObject.transform;
				centerEffect.transform.localPosition = new Vector3(0f, 0f, 1f);
				Destroy(centerEffect, 2f);
				SoundController.m_pIns.PlaySoundByName("FireWork");
		}

		/// <summary>
		/// Plane counterpart of ReachTurnPoint, using PlaneSceneBuilder's current road. Crossing
		/// the turn area between the two points, or ending inside it, both lead to MoveToDirection.
		/// There is no snapping and no dead check. It passes the m_turnAction left by turnCmd;
		/// ReachTurnPoint, which runs just before, clears it whenever it turns.
		/// </summary>
		private bool ReachTurnPoint4Plane(Vector3 lastPos, Vector3 oriPos) {
			if (null == SceneBuilder.m_pIns) {
				return false;
			}
			Transform roadTrans = SceneBuilder.m_pIns.PlaneSceneBuilder.m_CurrentRoad.m_Obj.transform;

			// Both points are converted to road-local space, because RoadInfo describes turn areas
			// relative to the road object.
			Vector3 position = roadTrans.InverseTransformPoint(oriPos);
			Vector3 lastPosition = roadTrans.InverseTransformPoint(lastPos);

			RoadInfo roadInfo = RoadInfoManager.GetSingleton ().GetRoadInfo (SceneBuilder.m_pIns.PlaneSceneBuilder.m_CurrentRoad.m_ID);


			if (roadInfo == null) {
				return false;
			}
			if (roadInfo.BPassTurnArea (lastPosition, position)) {
			}
			else if (!roadInfo.BInTurnArea(position)) {
				return false;
			}
			
			SceneBuilder.m_pIns.PlaneSceneBuilder.MoveToDirection(m_turnAction);
			
			return true;
	        }

        /// <summary>
        /// MainPanelLogic.m_pIns must already exist, because HardAnim is taken from it here.
        /// Creating the forward move behaviour here makes _roleMove available before the first
        /// CallUpdate.
        /// </summary>
        private void Awake() {
                m_pIns = this;
                m_MyTransform = transform;
                MoveDirection = m_MyTransform.TransformDirection(Vector3.forward);
                HardAnim = MainPanelLogic.m_pIns.HardAnim;
                ChangeRoleMoveBehavior(RoleMoveType.Foward);
        }

        /// <summary>
        /// Reached from the m_animation setter; reapplies clip speeds for the current hero through
        /// ContinueAnim.
        /// </summary>
        private void refreshAnimation() {
                if (null == m_animation) {
                        Debug.LogWarning("Missing the Animtion on the Character");
                }
                ContinueAnim();
        }

        /// <summary>
        /// Clears the plane-phase flags. Setting BeFlying to false does not change the character
        /// state.
        /// </summary>
        private void reset() {
                BeInAir = false;
                BeFlying = false;
                BeLanding = false;
                bPlayLandEffect = false;
        }

        /// <summary>
        /// Runs every frame and is separate from CallUpdate. It ticks server time and ranking,
        /// drives the death fly-off, handles the pre-start animation and advances attackTimer.
        /// </summary>
        private void Update() {
                Singleton<ServerTimeManager>.Instance.Tick();
                Singleton<ClientRankLogic>.Instance.CallUpdate();
                if (m_bFlyToScreen) {
                        flyToScreen();
                } else if (m_bSlideFromScreen) {
                        slideFromScreen();
                }
                // A dash during the fly-off cancels it, because resetPlayerEulerAngles clears both
                // flags and the rotation.
                if (m_bFlyToScreen || m_bSlideFromScreen) {
                        if (m_bDash) {
                                resetPlayerEulerAngles();
                        }
                }
                doUpdate();
                // Once a play-once clip ends and nothing else plays, the run loop restarts. This
                // is skipped during a jump or the slide-off.
                if (m_animation != null && !m_animation.isPlaying && m_characterState != CharacterState.Jumping && !m_bSlideFromScreen) {
                        playRunAnim();
                }
                // attackTimer is compared against AttackSpace in continueAtt and zeroed there
                // after each continued swing.
                if (IsContinueAttack) {
                        attackTimer += Time.deltaTime;
                }
        }

        private void FixedUpdate() {
        }

        /// <summary>
        /// Only on the main panel. Before the true start it plays the idle joke clip each frame; on
        /// the first frame after the start it plays run and spawns start coins once, until Reset
        /// sets beforeGameStart again.
        /// </summary>
        private void doUpdate() {
                if (UILogic.m_pIns.CurPanelName == PANEL_NAME.MAIN_PANEL) {
                        if (!CameraFocus.GameStartTruly) {
                                playAnimBeforeStart();
                        } else if (beforeGameStart) {
                                playRunAnim();
                                // Coin flag: true in PK mode and in level mode when the major goal
                                // is an NPC goal; false otherwise, including when the level config
                                // is missing.
                                if (PKRunningLogic.m_pIns.BeInPKModel) {
                                        Singleton<ScenStartController>.Instance.CurSceneStartObj.CreateStartCoins(true);
                                } else if (Singleton<LevelTargetManager>.Instance.IsInLevelModel) {
                                        LevelConfig levelInfo = Singleton<BoxContentManager>.Instance.GetLevelInfo(Singleton<LevelRoadConfigManager>.Instance.CurLevelId);
                                        if (levelInfo != null && ExLevelGoalType.IsNpc(levelInfo.MajorGoal)) {
                                                Singleton<ScenStartController>.Instance.CurSceneStartObj.CreateStartCoins(true);
                                        } else {
                                                Singleton<ScenStartController>.Instance.CurSceneStartObj.CreateStartCoins(false);
                                        }
                                } else {
                                        Singleton<ScenStartController>.Instance.CurSceneStartObj.CreateStartCoins(false);
                                }
                                beforeGameStart = false;
                        }
                }
        }

        /// <summary>
        /// Example: run speed 14 with a SpeedManager speed of 1.5 gives 21.
        /// </summary>
        public float getRoleSpeed() {
                return m_runSpeed * SpeedManager.m_pIns.speed;
        }

        /// <summary>
        /// Detects the apex first, then either clears vertical speed and the jump counter on
        /// ground, or integrates gravity. Example: vertical speed 10, gravity 30 and a 0.02 s frame
        /// leave 9.4.
        /// </summary>
        private void ApplyGravity() {
                if (!m_bControllable) {
                        return;
                }
                // The apex is the first step of a commanded jump on which vertical speed is no
                // longer positive, and it is reported once per jump.
                if (m_bIsJumping && !m_bIsJumpingReachApex && m_verticalSpeed <= 0) {
                        m_bIsJumpingReachApex = true;
                        DidJumpReachApex();
                }
                if (IsGrounded()) {
                        m_verticalSpeed = 0;
                        jumpCount = 0;
                } else {
                        m_verticalSpeed -= m_gravity * Time.deltaTime;
                }
        }

        /// <summary>
        /// The order within a step is bounce timing, repeat guard, ground handling (landing, bounce
        /// end, slider hop), commanded jump, then bounce launch.
        /// </summary>
        private void ApplyJumping() {
                if (beInBounceState) {
                        // Bounce time is kept in the shared GameRunningData. Ground contact within
                        // the first 0.25 s of bounce time does not end the bounce.
                        GameRunningData.m_pIns.BounceTiming += Time.deltaTime;
                }
                // This early return also postpones a pending bounce launch to a later step.
                if (m_fLastJumpTime + m_fJumpRepeatTime > Time.time) {
                        return;
                }
                if (IsGrounded()) {
                        // Refreshed on every grounded step so GetRoleHeight can report ground
                        // height during a jump.
                        heightWhenJump = transform.position.y;
                        // Landing from any Jumping state (jump, bounce or slider hop): the
                        // character returns to run, gets a landing effect placed 0.2 behind it,
                        // and the shoe effect is hidden.
                        if (m_characterState == CharacterState.Jumping) {
                                m_verticalSpeed = 0;
                                m_bIsJumping = false;
                                InitAnim();
                                jumpCount = 0;
                                GameObject landEffect = PrefabInterface.m_pIns.PlayEffectOneShot(1, m_MyTransform.position);
                                landEffect.transform.parent = m_MyTransform;
                                landEffect.transform.localPosition -= new Vector3(0, 0, 0.2f);
                                if (IsJumpShoeTime) {
                                        if (shoeEffect == null) {
                                                Debug.LogError("jumpShoeEffect is null !!!");
                                        } else {
                                                shoeEffect.SetActive(false);
                                        }
                                }
                                // Gravity after a landing is 20 regardless of its earlier value,
                                // including the 100 set by acceDownCmd.
                                m_gravity = 20f;
                        }
                        // EndBounce runs only when a target lane is pending, which means
                        // BounceRowType is not OLD.
                        if (beInBounceState && GameRunningData.m_pIns.BounceTiming > 0.25f) {
                                if (GameRunningData.m_pIns.BounceRowType != ROW_TYPE.OLD) {
                                        EndBounce();
                                }
                                GameRunningData.m_pIns.BounceTiming = 0;
                                beInBounceState = false;
                        }
                        // Lane-switch hop, set up by the slider animation methods. didJumpSlider
                        // does not set m_bIsJumping, so the apex logic ignores the hop.
                        if (m_bCommandJumpSlider) {
                                m_verticalSpeed = Common.CalculateJumpVerticalSpeed(m_jumpHeightSlider, m_gravity);
                                didJumpSlider();
                        }
                }
                // A refused request leaves m_bCommandJump set. Example with jumpLimit 2: jumps one
                // and two raise jumpCount to 2, a third request waits, and on landing ApplyGravity
                // resets the count so the waiting jump fires.
                if (m_bCanJump && m_bCommandJump && !m_bCommandJumpSlider && !beInBounceState) {
                        // An automatic follow point keeps jump requests pending; this early return
                        // also skips the bounce launch for this step.
                        if (Singleton<RoadFollowPointManager>.Instance.CurFollowPoint4Role != null && Singleton<RoadFollowPointManager>.Instance.CurFollowPoint4Role.CurFollowType == FOLLOW_TYPE.AUTO) {
                                return;
                        }
                        if (jumpCount >= jumpLimit) {
                                return;
                        }
                        jumpCount++;
                        m_verticalSpeed = Common.CalculateJumpVerticalSpeed(m_jumpHeight, m_gravity);
                        DidJump();
                        LevelStatistic.m_pIns.UpdateCurLevelTarget(LEVEL_GOAL_TYPE.TRIGGER_ACT_JUMP, 1);
                        // A jump after the first in the air gets the double-jump effect for 1 s.
                        if (jumpCount > 1) {
                                GameObject twoJumpEffect = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.TWOJUMP, false);
                                twoJumpEffect.transform.parent = transform;
                                twoJumpEffect.transform.localPosition = Vector3.zero;
                                Destroy(twoJumpEffect, 1f);
                        }
                }
                // Launches a bounce requested through GetTimeLength and ActiveJump. It is
                // independent of m_bCommandJump, so both may set vertical speed in the same step,
                // and the bounce wins.
                if (bounceFlag) {
                        m_verticalSpeed = Common.CalculateJumpVerticalSpeed(bounceHieght, m_gravity);
                        didBounce();
                }
        }

        /// <summary>
        /// ROW_TYPE.OLD means no lane is pending. Copying the pending lane into both current and
        /// target and then resetting it to OLD makes a second call do nothing.
        /// </summary>
        public void EndBounce() {
                if (GameRunningData.m_pIns.BounceRowType != ROW_TYPE.OLD) {
                        MoveDirection = m_pIns.transform.forward;
                        m_rowType = GameRunningData.m_pIns.BounceRowType;
                        m_TargetRowType = GameRunningData.m_pIns.BounceRowType;
                        CanHorizontalMove = true;
                        GameRunningData.m_pIns.BounceRowType = ROW_TYPE.OLD;
                }
        }

        public void SetJumpTimes(int _jumpTimes) {
                jumpLimit = _jumpTimes;
        }

        /// <summary>
        /// Stores the height for the next ActiveJump and returns launch speed divided by gravity,
        /// which is the time to the apex under constant gravity. It must be called before
        /// ActiveJump, and it uses the gravity in effect at the time of the call.
        /// </summary>
        public float GetTimeLength(float _height) {
                bounceHieght = _height;
                return Common.CalculateJumpVerticalSpeed(_height, m_gravity) / m_gravity;
        }

        /// <summary>
        /// Resetting jumpCount gives the full number of air jumps back after the bounce.
        /// </summary>
        public void ActiveJump() {
                bounceFlag = true;
                jumpCount = 0;
        }

        public bool BeInBounceState {
                get {
                        return beInBounceState;
                }
                set {
                        beInBounceState = value;
                }
        }

        /// <summary>
        /// Turns a pending bounce into the Jumping state with the jump clip, and clears all jump
        /// requests so none fires during the bounce. m_fLastJumpTime is not updated here.
        /// </summary>
        private void didBounce() {
                InSlider = false;
                beInBounceState = true;
                if (IsJumpShoeTime) {
                        if (shoeEffect == null) {
                                Debug.LogError("jumpShoeEffect is null !!!");
                        } else {
                                shoeEffect.SetActive(true);
                        }
                }
                m_bIsJumping = false;
                m_bIsJumpingReachApex = false;
                m_bCommandJump = false;
                m_bCommandJumpSlider = false;
                m_characterState = CharacterState.Jumping;
                ImmeCollectWeapon();
                string jumpAnim = HeroManager.Instance.GetHeroInfo(curHeroType).GetJumpAnimName();
                m_animation[jumpAnim].speed = m_jumpAnimationSpeed * m_animSpeedRatio;
                m_animation[jumpAnim].wrapMode = WrapMode.Once;
                m_animation.CrossFade(jumpAnim);
                RoleLogic.m_pIns.m_CurrentAnimEvent.m_bKilling = false;
                bounceFlag = false;
                bounceHieght = 0f;
        }

        /// <summary>
        /// Marks the slider hop as a jump for landing purposes without playing a clip; the slide
        /// clip was started by playLeftSliderAnim or playRightSliderAnim.
        /// </summary>
        private void didJumpSlider() {
                m_bIsJumping = false;
                m_bIsJumpingReachApex = false;
                m_fLastJumpTime = Time.time;
                m_bCommandJump = false;
                m_bCommandJumpSlider = false;
                m_characterState = CharacterState.Jumping;
                RoleLogic.m_pIns.m_CurrentAnimEvent.m_bKilling = false;
        }

        private void DidJumpReachApex() {
        }

        /// <summary>
        /// Records the jump time for the repeat guard, puts the weapon away and restarts the hero's
        /// jump clip. Stop before CrossFade makes a second air jump restart the clip from the
        /// beginning.
        /// </summary>
        private void DidJump() {
                if (IsJumpShoeTime) {
                        if (shoeEffect == null) {
                                Debug.LogError("jumpShoeEffect is null !!!");
                        } else {
                                shoeEffect.SetActive(true);
                        }
                }
                m_bIsJumping = true;
                m_bIsJumpingReachApex = false;
                m_fLastJumpTime = Time.time;
                m_bCommandJump = false;
                m_bCommandJumpSlider = false;
                m_characterState = CharacterState.Jumping;
                ImmeCollectWeapon();
                string jumpAnim = HeroManager.Instance.GetHeroInfo(curHeroType).GetJumpAnimName();
                m_animation[jumpAnim].speed = m_jumpAnimationSpeed * m_animSpeedRatio;
                m_animation[jumpAnim].wrapMode = WrapMode.Once;
                m_animation.Stop();
                m_animation.CrossFade(jumpAnim);
                RoleLogic.m_pIns.m_CurrentAnimEvent.m_bKilling = false;
        }

        /// <summary>
        /// True when the last movement reported contact below.
        /// </summary>
        public bool IsGrounded() {
                return (m_collisionFlags & CollisionFlags.Below) != 0;
        }

        /// <summary>
        /// While not Running, it returns the height recorded at takeoff or on the last grounded
        /// step instead of the current height.
        /// </summary>
        public float GetRoleHeight() {
                if (m_characterState == CharacterState.Running) {
                        return transform.position.y;
                }
                return heightWhenJump;
        }

        private float heightWhenJump;


        /// <summary>
        /// Detects reaching a road turn and performs it. Crossing the turn area between two steps
        /// counts as reaching it and snaps the point to the area centre, so a fast step cannot skip
        /// a turn.
        /// </summary>
        private bool ReachTurnPoint(Vector3 lastPos) {
                if (m_bDead) {
                        return false;
                }
                if (null == SceneBuilder.m_pIns) {
                        return false;
                }
                Transform roadTrans = SceneBuilder.m_pIns.m_CurrentRoad.m_Obj.transform;

                // Both points are converted to road-local space, where RoadInfo defines its turn
                // areas.
                Vector3 position = roadTrans.InverseTransformPoint(m_MyTransform.position);
                Vector3 lastPosition = roadTrans.InverseTransformPoint(lastPos);

                RoadInfo roadInfo = RoadInfoManager.GetSingleton().GetRoadInfo(SceneBuilder.m_pIns.m_CurrentRoad.m_ID);

 

                if (roadInfo == null) {
                        return false;
                }
                // A point already inside the area keeps its position; only a crossed area is
                // re-centred.
                if (roadInfo.BPassTurnArea(lastPosition, position)) {
                        //try to recorrect the odd position
                        position = roadInfo.GetTurnAreaCenter(position);
                } else if (!roadInfo.BInTurnArea(position)) {
                        return false;
                }

                //// fix turn error
                m_MyTransform.position = roadTrans.TransformPoint(position);

                // start to turn
                if (roadInfo.m_type == RoadType.ROAD_LEFT) {
                        // The turn direction comes from the road type and overrides whatever
                        // turnCmd stored.
                        m_turnAction = ROLE_ACTION.ACTION_TURN_LEFT;
                } else if (roadInfo.m_type == RoadType.ROAD_RIGHT) {
                    m_turnAction = ROLE_ACTION.ACTION_TURN_RIGHT;
                } else if (roadInfo.m_type == RoadType.ROAD_BOTH_TURN) {
                    // Random.Range with int bounds excludes the upper bound, so 0 and 1 are
                    // equally likely on a road that turns both ways.
                    int turnspeed = UnityEngine.Random.Range(0, 2);
                        if (turnspeed == 0) {
                        m_turnAction = ROLE_ACTION.ACTION_TURN_LEFT;
                        } else {
                                m_turnAction = ROLE_ACTION.ACTION_TURN_RIGHT;
                        }
                } else {
                   m_turnAction = ROLE_ACTION.ACTION_TURN_LEFT;
                }

                // The death-sync turning flag is raised only for ground turns.
                if (!BeInAir) {
                        DeathControl.m_pIns.m_HeroSyncDeathTurning = true;
                }
                float fRotation = 0.0f;

                SceneBuilder.m_pIns.MoveToDirection(m_turnAction);
                Quaternion deltaQuaternion = Quaternion.AngleAxis(fRotation, Vector3.up);
		        gameObject.transform.localRotation *= deltaQuaternion;
                MoveDirection = m_MyTransform.forward;

                // Cleared so ReachTurnPoint4Plane does not reuse this turn.
                m_turnAction = ROLE_ACTION.ACTION_NONE;

                return true;
        }

        /// <summary>
        /// Rotates MoveDirection by -90 degrees about the up axis (LDir) or +90 degrees (RDir).
        /// Example: forward (0,0,1) gives LDir (-1,0,0) and RDir (1,0,0).
        /// </summary>
        public Vector3 LDir {
                get {
                        return (Quaternion.Euler(new Vector3(0, -90.0f, 0))  * MoveDirection).normalized;
                }
        }

        public Vector3 RDir {
                get {
                        return (Quaternion.Euler(new Vector3(0, 90.0f, 0))  * MoveDirection).normalized;
                }
        }

        // send command
        public void DispatchCommand(ROLE_ACTION act) {
                // Filters run in order: an automatic follow point drops everything, death drops
                // everything, titan state drops attack and jump, mud erasing drops everything,
                // lightning or titan state swaps left and right, and a jump-only follow point
                // passes only jumps.
                if (Singleton<RoadFollowPointManager>.Instance.CurFollowPoint4Role != null && Singleton<RoadFollowPointManager>.Instance.CurFollowPoint4Role.CurFollowType == FOLLOW_TYPE.AUTO) {
                        return;
                }
                if (m_bDead) {
                        return;
                }
                if (Singleton<TitanRunningData>.Instance.BeInTitanState) {
                    if (act == ROLE_ACTION.ACTION_ATTACK || act == ROLE_ACTION.ACTION_JUMP) {
                            return;
                    }
                }

                if (MudTrpLogic.m_pIns != null) {
                        if (MudTrpLogic.m_pIns.StartEraseMud) {
                                // can not send command
                                return;
                        }
                }

                // Example: MOVE_LEFT during lightning becomes MOVE_RIGHT before it reaches
                // MoveCmd.
                if (beInLightningState || Singleton<TitanRunningData>.Instance.BeInTitanState) {
                        if (act == ROLE_ACTION.ACTION_MOVE_LEFT) {
                                act = ROLE_ACTION.ACTION_MOVE_RIGHT;
                        } else if (act == ROLE_ACTION.ACTION_MOVE_RIGHT) {
                                act = ROLE_ACTION.ACTION_MOVE_LEFT;
                        }
                }

                if (Singleton<RoadFollowPointManager>.Instance.CurFollowPoint4Role != null && Singleton<RoadFollowPointManager>.Instance.CurFollowPoint4Role.CurFollowType == FOLLOW_TYPE.JUMP_ONLY) {
                        if (act != ROLE_ACTION.ACTION_JUMP) {
                                return;
                        }
                }

                // The handler returned for act is invoked with act; the empty lambda is the second
                // argument to that lookup. actionMap exists only after Start.
                actionMap.GetValueByKey (act, _act => { })(act);
	    }




		/// <summary>
		/// Maps each command to its handler. Both turns share turnCmd and both moves share MoveCmd,
		/// which read the action to tell the directions apart.
		/// </summary>
		private IDictionary<ROLE_ACTION , Action<ROLE_ACTION>> actionMap ;


		
		private ServerLogicClient _curServerLogicClient;
		private TitanLogicClient _curTitanLogicClient;
		public float IniRunSpeed{
			get{
				return m_iniRunSpeed;
			}
		}
		/// <summary>
		/// Captures the serialized run speed as both the takeoff base and the initial speed, builds
		/// the command table, saves the controller size before InitPassLogic may change it, and
		/// initialises the server client.
		/// </summary>
		void Start(){
				oriSpeed = m_runSpeed;

				m_iniRunSpeed = m_runSpeed;
		
				actionMap = new Dictionary<ROLE_ACTION, Action<ROLE_ACTION>> {
							{ROLE_ACTION.ACTION_JUMP,act => jumpCmd (act)},
							{ROLE_ACTION.ACTION_TURN_LEFT,act => turnCmd (act)},
							{ROLE_ACTION.ACTION_TURN_RIGHT,act => turnCmd (act)},
							{ROLE_ACTION.ACTION_ATTACK,act => attackCmd (act)},
							{ROLE_ACTION.ACTION_MOVE_LEFT,act => MoveCmd (act)},
							{ROLE_ACTION.ACTION_MOVE_RIGHT,act => MoveCmd (act)},
							{ROLE_ACTION.ACTION_DOWN,act => acceDownCmd (act)},
					};
		
				oriHeight = m_controller.height;
				oriRadius = m_controller.radius;
				InitPassLogic();
				curServerLogicClient.Init ();
		}


		/// <summary>
		/// Created on first access; Start calls Init on it.
		/// </summary>
		private ServerLogicClient curServerLogicClient {
				get {
						if (_curServerLogicClient == null) {
							_curServerLogicClient = new ServerLogicClient();
						}
						return _curServerLogicClient;
				}
		}

		/// <summary>
		/// Created and initialised with this controller on first access. OnEnable reads it to
		/// subscribe its handler, and OnEnable runs before Start.
		/// </summary>
		private TitanLogicClient curTitanLogicClient{
				get{
						if(_curTitanLogicClient == null){
								_curTitanLogicClient = new TitanLogicClient();
								_curTitanLogicClient.Init(this);
						}
						return _curTitanLogicClient;
				}
		}

		public void ResetSlip(){
				curTitanLogicClient.ResetSlip ();
		}

		public void SetCurHeroType(int _curHeroType){
				curHeroType = _curHeroType;
		}


		/// <summary>
		/// Clears HaveWeaponInHand after CurHero puts the weapon away. CurHero is set only by the
		/// model-change handler.
		/// </summary>
		public void ImmeCollectWeapon(){
				if(HaveWeaponInHand){
						CurHero.immediatelyCollect();
						HaveWeaponInHand = false;
				}
		}



		/// <summary>
		/// True while a lane-switch clip started on the ground is running. correct() stops centring
		/// while it is set, and playRunAnim clears it.
		/// </summary>
		public bool InSlider;

		/// <summary>
		/// Prefix checks on the tag for cars, bridges and flower cars, plus a substring check for
		/// road.
		/// </summary>
		public bool CanSlider(string _tag){
				return _tag.StartsWith(CommonStr.Instance.CarStr) 
						|| _tag.StartsWith(CommonStr.Instance.BridgeStr) 
						|| _tag.StartsWith(CommonStr.Instance.FlowerCarStr)
						|| _tag.Contains(CommonStr.Instance.Road);
		}

		/// <summary>
		/// Returns true when a blocking object is within 2 units in the given direction, and
		/// MoveCmd switches lanes only when this is false. With a follow point active it returns
		/// false without casting.
		/// </summary>
		private bool canSlider(Vector3 _direction){
				if(Singleton<RoadFollowPointManager>.Instance.CurFollowPoint4Role != null){
						return false;
				}
				// The ray starts 0.4 above and 0.5 along world z from the character, an offset
				// that is not rotated with the character.
				Ray ray = new Ray(m_MyTransform.position + new Vector3(0,0.4f,0.5f),_direction); 
				RaycastHit[] hits  = Physics.RaycastAll(ray,2); 
				for(int j=0;j<hits.Length;j++){
						string _tag = hits[j].collider.gameObject.tag;
						if(CanSlider(_tag)){
								return true;
						}
				}
				return false;
		}

		/// <summary>
		/// Starts a lane switch. It sets the target lane and plays the slide clip, while the slide
		/// hop and the lane change itself happen elsewhere.
		/// </summary>
		private void MoveCmd(ROLE_ACTION action){

				// Level-1 tutorial gating: during the left step only MOVE_LEFT is accepted and
				// completes it; during the right step only MOVE_RIGHT is accepted, completes it
				// and ends the tutorial; the jump step blocks moves. A direction whose step is
				// unfinished stays refused afterwards.
				if (Singleton<TutorialControl>.Instance.IsTutorialEnable)
				{
						if (Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_1)
						{
								if (TutorialSwitchRoad.LeftTutorialFlag && !MoveLeftTutorialFinishFlag)
								{
										if (action == ROLE_ACTION.ACTION_MOVE_LEFT)
										{
												TutorialSwitchRoad.LeftTutorialFlag = false;
												MoveLeftTutorialFinishFlag = true;
												restoreRunSpeed();
										}
										else
										{
												return;
										}
								}
								else if (TutorialSwitchRoad.RightTutorialFlag && !MoveRightTutorialFinishFlag)
								{
										if (action == ROLE_ACTION.ACTION_MOVE_RIGHT)
										{
												TutorialSwitchRoad.RightTutorialFlag = false;
												MoveRightTutorialFinishFlag = true;
												restoreRunSpeed();
												TutorialManager.m_pIns.EndTutorial();
										}
										else
										{
												return;
										}
								}
								else if (TutorialJump.JumpTutorialFlag && !JumpTutorialFinishFlag)
								{
										return;
								}
								if (Singleton<TutorialControl>.Instance.IsTutorialEnable && !MoveLeftTutorialFinishFlag)
								{
										if (action == ROLE_ACTION.ACTION_MOVE_LEFT)
										{
												return;
										}
								}
								if (Singleton<TutorialControl>.Instance.IsTutorialEnable && !MoveRightTutorialFinishFlag)
								{
										if (action == ROLE_ACTION.ACTION_MOVE_RIGHT)
										{
												return;
										}
								}
						}

				}

                // A second move while one is pending cancels both: the pending move is cleared and
                // this one is dropped.
                if (m_moveAction != ROLE_ACTION.ACTION_NONE) {
                        Debug.Log("wait\t" + m_moveAction + "\t" + m_rowType);
                        m_moveAction = ROLE_ACTION.ACTION_NONE;
                        return;
                }
                m_moveAction = action;

                // end the targeter
                ImmeCollectWeapon();
		    

                // invalid
                if (ROW_TYPE.LEFT == m_rowType && ROLE_ACTION.ACTION_MOVE_LEFT == action
                        || m_rowType == ROW_TYPE.RIGHT && action == ROLE_ACTION.ACTION_MOVE_RIGHT) {
                        // Already in the outer lane on that side, so there is nowhere to move.
                        m_moveAction = ROLE_ACTION.ACTION_NONE;
                        return;
                }
                // possible collide
                switch (m_rowType) {
                // From an outer lane, the only remaining direction leads to the middle. When
                // canSlider reports a blocker, the target lane stays unchanged but m_moveAction
                // keeps the request.
                case ROW_TYPE.LEFT:
				        if (!canSlider(RDir)) {
				                m_TargetRowType = ROW_TYPE.MIDDLE;
				                playRightSliderAnim();
				        }
				        break;
                case ROW_TYPE.RIGHT:
				        if (!canSlider(LDir)) {
				                m_TargetRowType = ROW_TYPE.MIDDLE;
				                playLeftSliderAnim();
				        }
				        break;
                case ROW_TYPE.MIDDLE:
				        if (m_moveAction == ROLE_ACTION.ACTION_MOVE_LEFT) {
				                if (!canSlider(LDir)) {
				                        m_TargetRowType = ROW_TYPE.LEFT;
				                        playLeftSliderAnim();
				                }
				        } else {
				                if (!canSlider(RDir)) {
				                        m_TargetRowType = ROW_TYPE.RIGHT;
				                        playRightSliderAnim();
				                }
				        }
				        break;
                }
                // Keeps the reported height at ground level for callers of GetRoleHeight.
                if (IsGrounded() && m_characterState != CharacterState.Jumping) {
                        heightWhenJump = base.transform.position.y;
                }
		}

        /// <summary>
        /// Fast drop, allowed only during a commanded jump outside a bounce and outside the
        /// tutorial. Example: from zero vertical speed, after 0.1 s the fall speed is 10 at gravity
        /// 100, versus 3 at 30. Landing sets gravity to 20.
        /// </summary>
        private void acceDownCmd(ROLE_ACTION action) {
	            if (!(m_bIsJumping && !BeInBounceState && !Singleton<TutorialControl>.Instance.IsTutorialEnable)) {
	                    return;
	            }
	            m_verticalSpeed = 0;
	            m_gravity = 100.0f;
	    }

		/// <summary>
		/// Ignored during the plane phase, and mid-jump unless a slide is already running.
		/// </summary>
		private void playLeftSliderAnim(){
				if(PlaneAnimFlag){
						return;
				}
				if (m_bIsJumping && !InSlider) {
						return;
				}

                // A slide that starts on foot also requests the small hop that ApplyJumping
                // performs.
                if (m_characterState != CharacterState.Jumping) {
                        m_bCommandJumpSlider = true;
                }

                // A slide clip already playing is replaced: playRunAnim switches to run and clears
                // InSlider and m_bIsJumping, then the call repeats with a fresh slide.
                if (m_animation.IsPlaying("Jump2RightAnim") || m_animation.IsPlaying("Jump2LeftAnim")) {
                    playRunAnim();
                    playLeftSliderAnim();
                    return;
                }

                if (IsGrounded()) {
                        InSlider = true;
                }
                m_animation["Jump2LeftAnim"].speed = m_runAnimationSpeed * m_animSliderSpeedRatio;
                m_animation["Jump2LeftAnim"].wrapMode = WrapMode.Once;
                m_animation.Play("Jump2LeftAnim");
		    SoundController.m_pIns.PlaySoundByName("JumpToOtherRoad");
                // In the air, the run loop is scheduled for when the slide clip ends at its
                // playback speed. Example: a 0.5 s clip at speed 1.2 schedules run after about
                // 0.42 s.
                if (BeInAir) {
                        Invoke("playRunAnim", m_animation["Jump2LeftAnim"].length / (m_runAnimationSpeed * m_animSliderSpeedRatio));
                }
		        LevelStatistic.m_pIns.UpdateCurLevelTarget(LEVEL_GOAL_TYPE.TRIGGER_ACT_LSLIDER, 1);

		}

		/// <summary>
		/// Mirror of playLeftSliderAnim, using the right slide clip and the right-slide level
		/// statistic.
		/// </summary>
		private void playRightSliderAnim(){
				if(PlaneAnimFlag){
						return;
				}
				if (m_bIsJumping && !InSlider) {
						return;
				}
                if (m_characterState != CharacterState.Jumping) {
                        m_bCommandJumpSlider = true;
                }
                if (m_animation.IsPlaying("Jump2LeftAnim") || m_animation.IsPlaying("Jump2RightAnim")) {
				    playRunAnim();
				    playRightSliderAnim();
                        return;
                }
                if (IsGrounded()) {
				    InSlider = true;
                }
                m_animation["Jump2RightAnim"].speed = m_runAnimationSpeed * m_animSliderSpeedRatio;
                m_animation["Jump2RightAnim"].wrapMode = WrapMode.Once;
                m_animation.Play("Jump2RightAnim");
				SoundController.m_pIns.PlaySoundByName("JumpToOtherRoad");
			    if (BeInAir) {
				        Invoke("playRunAnim", m_animation["Jump2RightAnim"].length / (m_runAnimationSpeed * m_animSliderSpeedRatio));
			    }
		        LevelStatistic.m_pIns.UpdateCurLevelTarget(LEVEL_GOAL_TYPE.TRIGGER_ACT_RSLIDER, 1);

		}


		/// <summary>
		/// Besides playing the run loop, it clears InSlider and m_bIsJumping, stops the touch timer
		/// and ends continuous attack, so every delayed call to it (after hurt or slide clips) also
		/// resets these flags.
		/// </summary>
		public void playRunAnim(){
				if(PlaneAnimFlag){
						return;
				}

				checkMother(true);
				setRnuAnimConfig();
				m_animation.Play("run");
				InSlider = false; 

				m_bIsJumping = false;

				TouchScreenInput.m_pIns.StartTimer = false;
				IsContinueAttack = false;
		}

		/// <summary>
		/// Eases x towards the lane centre: -2 for LEFT, 2 for RIGHT and 0 for MIDDLE, in world x.
		/// It does nothing during a slide or when the last move's flags equal exactly Sides.
		/// </summary>
		private void correct(){
				if(InSlider){
						return;
				}
				if(m_collisionFlags == CollisionFlags.Sides){
						return;
				}



				if(ROW_TYPE.LEFT ==m_rowType){
						if(Mathf.Abs(transform.position.x+2)>deltaCondition){
								smothMove(-2);
						}else{
								transform.position = transform.position.SetX(-2);
						}
						
				}else if(m_rowType == ROW_TYPE.RIGHT ){

						if(Mathf.Abs(transform.position.x-2)>deltaCondition){
								smothMove(2);
						}else{
								transform.position = transform.position.SetX(2);
						}
				}else{
						if(Mathf.Abs(transform.position.x)>deltaCondition){
								smothMove(0);
						}else{
								transform.position = transform.position.SetX(0);
						}
				}
		}
		/// <summary>
		/// Within this distance of the centre, x is set exactly instead of eased.
		/// </summary>
		private float deltaCondition = 0.00001f;
		/// <summary>
		/// Closes the fraction deltaTime×5 of the remaining gap each call. Example: x = -1 towards
		/// -2 with a 0.02 s frame moves to -1.1. Lerp clamps its fraction, so a frame of 0.2 s or
		/// longer lands exactly on the centre.
		/// </summary>
		private void smothMove(float _x){
				float smothFactor = 5.0f;
				Vector3 curLocation  = new Vector3 (_x, transform.position.y, transform.position.z);
				transform.position = Vector3.Lerp(transform.position, curLocation, Time.deltaTime * smothFactor);
		}
         
		private void crossFadeRunAnim(){
				if(PlaneAnimFlag){
						return;
				}
				setRnuAnimConfig();
				m_animation.CrossFade("run");
		}
		/// <summary>
		/// Sets the Running state and a looping run clip at the hero's run speed times the current
		/// ratio.
		/// </summary>
		private void setRnuAnimConfig(){
				checkMother(true);
				m_characterState = CharacterState.Running;
				m_animation["run"].speed = m_runAnimationSpeed * m_animSpeedRatio;
				m_animation["run"].wrapMode = WrapMode.Loop;
		}


        private GameObject paperPlaneObj;
	    /// <summary>
	    /// When the field is empty, ScenStartController's Init is called; the getter then returns
	    /// the field as it stands, and only the setter assigns it here.
	    /// </summary>
	    public GameObject PaperPlaneObj {
	        get {
	            if (null == paperPlaneObj) {
	                Singleton<ScenStartController>.Instance.Init();
	            }
	            return paperPlaneObj;
	        }
	        set {
                paperPlaneObj = value;
            }
	    }
        [HideInInspector]
        public Animation PaperPlaneAnim;
        [HideInInspector]
        public Animation PaperStartAnim;
		[HideInInspector]
		public GameObject PlaneParentObj;

        private GameObject effectObj;
		/// <summary>
		/// Seats the character on the paper plane for the start sequence. The seat is (1.4, 1.8,
		/// -0.6) in PK mode or NPC-goal levels and (1.6, 1.8, 0) otherwise.
		/// </summary>
		public void PlayStartPaperAnim() {
				transform.parent = PaperPlaneObj.transform;
				if (PKRunningLogic.m_pIns.BeInPKModel) {
						transform.localPosition = new Vector3(1.4f, 1.8f, -0.6f);
				} else if (Singleton<LevelTargetManager>.Instance.IsInLevelModel) {
						 LevelConfig tmpLevelInfo = Singleton<BoxContentManager>.Instance.GetLevelInfo(Singleton<LevelRoadConfigManager>.Instance.CurLevelId);
				if (ExLevelGoalType.IsNpc(tmpLevelInfo.MajorGoal)) {
						transform.localPosition = new Vector3(1.4f, 1.8f, -0.6f);
				} else{
						transform.localPosition = new Vector3(1.6f, 1.8f, 0f);
				}
			} else {
			    transform.localPosition = new Vector3(1.6f, 1.8f, 0f);
			}
				transform.localEulerAngles = new Vector3(0f, -90f, 0f);
				PaperPlaneAnim.Play("run");
                string animName = "start";
                if (Singleton<LevelTargetManager>.Instance.IsInLevelModel)
                {
                    LevelConfig tmp = Singleton<BoxContentManager>.Instance.GetLevelInfo(
                        Singleton<LevelRoadConfigManager>.Instance.CurLevelId);
                    // In level mode the start clip name comes from the level config, with
                    // surrounding newline and carriage-return characters trimmed; otherwise it is
                    // "start".
                    animName = tmp.PaperStartAnim.Trim('\n', '\r');
                }
				PaperStartAnim.Play(animName);
                // playIdle runs when the start clip ends, so the character stays parented to the
                // plane until then.
                Invoke("playIdle", PaperStartAnim[animName].clip.length);
		}

        /// <summary>
        /// Unparents the character and leaves the plane idling at a fixed angle.
        /// </summary>
        private void playIdle() {
				transform.parent = null;
				transform.localEulerAngles = Vector3.zero;
				PaperPlaneObj.transform.localEulerAngles = new Vector3(0f, 90f, 6f);
				PaperPlaneAnim.Play("idle");
		}

        /// <summary>
        /// Puts the animation-event object back under RoleLogic, then either parks the plane under
        /// PlaneParentObj at a fixed pose for reuse or destroys it when there is no parent. The
        /// copy plane is destroyed as well.
        /// </summary>
        private void destroyPaperPlane() {
                resetHeroFormPlane();
				if (PlaneParentObj != null) {
						PaperPlaneObj.transform.parent = PlaneParentObj.transform;
						PaperPlaneObj.transform.localPosition = new Vector3(105.5f, 33.9f, -90.5f);
						PaperPlaneObj.transform.localEulerAngles = new Vector3(0f, 90f, 6f);
						PaperPlaneObj.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
						PaperPlaneAnim.Play("idle");
				} else {
						Destroy(PaperPlaneObj);
				}
                if (cpPlaneObj != null) {
                    Destroy(CpPlaneObj);
                }
        }

        private void destroyCpPlane() {
                resetHeroFormPlane();
                if (cpPlaneObj != null) {
                        Destroy(CpPlaneObj);
                }
        }

        /// <summary>
        /// Reattaches the animation-event object under RoleLogic with zero local position and
        /// rotation, undoing the reparenting done by PlaneAnim and PlaneAnim_Paper.
        /// </summary>
        private void resetHeroFormPlane() {
                RoleLogic.m_pIns.m_CurrentAnimEvent.transform.parent = RoleLogic.m_pIns.transform;
                RoleLogic.m_pIns.m_CurrentAnimEvent.transform.localPosition = Vector3.zero;
                RoleLogic.m_pIns.m_CurrentAnimEvent.transform.localRotation = Quaternion.identity;
        }

        /// <summary>
        /// While set, playRunAnim, the slide clips and crossFadeRunAnim return at once, so the
        /// plane clip keeps playing.
        /// </summary>
        public bool PlaneAnimFlag = false;
        /// <summary>
        /// Only one landing effect exists at a time. Parenting it to the plane's first child,
        /// setting a local offset and then unparenting places it 1.2 below that child in world
        /// space, so it stays put as the plane moves away; it is destroyed after 0.8 s.
        /// </summary>
        private void playLandEffect() {
                if (effectObj != null) {
                    Destroy(effectObj);
                }
                effectObj = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_PAPERPLANE_LAND, false);
                effectObj.transform.parent = PaperPlaneObj.transform.GetChild(0);
                effectObj.transform.localPosition = new Vector3(0, -1.2f, 0);
                effectObj.transform.parent = null;
                Destroy(effectObj, 0.8f);
		}

        /// <summary>
        /// With true, attaches the paper plane to RoleLogic at the hero's PlanePos, moves the
        /// animation-event object onto the plane's first child, adds the in-air effect and loops
        /// the Plane clip. With false, it returns to the run clip.
        /// </summary>
        public void PlaneAnim(bool _state) {
                // The flag is set before the null check and before InitAnim, so turning the plane
                // off lets InitAnim play the run clip.
                PlaneAnimFlag = _state;
                if (m_animation == null) {
                        return;
                }
                if (_state) {
                        MainPanelLogic.m_pIns.PlayStartFlyAnim();
                        PaperPlaneObj.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
                        PaperPlaneObj.transform.localEulerAngles = new Vector3(0f, 90f, 0f);
                        PaperPlaneObj.transform.parent = RoleLogic.m_pIns.transform;
                        PaperPlaneObj.transform.localPosition = HeroManager.Instance.GetHeroInfo(GameRunningData.m_pIns.CurHeroType).PlanePos;
                        RoleLogic.m_pIns.m_CurrentAnimEvent.transform.parent = PaperPlaneObj.transform.GetChild(0);
                        PaperPlaneAnim.Play("run");

                        effectObj = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_PAPERPLANE_INAIR, false);
                        effectObj.transform.parent = PaperPlaneObj.transform.GetChild(0);
                        effectObj.transform.localPosition = new Vector3(0, 0, -0.55f);
                        m_animation["Plane"].speed = m_runAnimationSpeed * m_animSpeedRatio;
                        m_animation["Plane"].wrapMode = WrapMode.Loop;
                        m_animation.Play("Plane");
                } else {
                        InitAnim();
                }
        }


        private GameObject cpPlaneObj;
		/// <summary>
		/// On first access, instantiates the paper-plane prefab from Resources at the origin.
		/// </summary>
		public GameObject CpPlaneObj {
			get {
				if (null == cpPlaneObj) {
						UnityEngine.Object gameobj = Resources.Load<GameObject>("Prefabs/Plane/PaperPlane");
						cpPlaneObj = (GameObject)Instantiate(gameobj, Vector3.zero, Quaternion.identity);
						gameobj = null;
				}
				return cpPlaneObj;
			}
            set {
                cpPlaneObj = value;
            }
        }

        /// <summary>
        /// Same as PlaneAnim but for the copy plane, with zero rotation, the hero's PaPerPlanePos
        /// and no plane run clip.
        /// </summary>
        public void PlaneAnim_Paper(bool _state) {
                PlaneAnimFlag = _state;
                if (m_animation == null) {
                        return;
                }
				if (_state) {
						MainPanelLogic.m_pIns.PlayStartFlyAnim();
						CpPlaneObj.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
						CpPlaneObj.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
						CpPlaneObj.transform.parent = RoleLogic.m_pIns.transform;
						CpPlaneObj.transform.localPosition = HeroManager.Instance.GetHeroInfo(GameRunningData.m_pIns.CurHeroType).PaPerPlanePos;
						RoleLogic.m_pIns.m_CurrentAnimEvent.transform.parent = CpPlaneObj.transform.GetChild(0);
						effectObj = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_PAPERPLANE_INAIR, false);
						effectObj.transform.parent = CpPlaneObj.transform.GetChild(0);
						effectObj.transform.localPosition = new Vector3(0, 0, -0.55f);
						m_animation["Plane"].speed = m_runAnimationSpeed * m_animSpeedRatio;
						m_animation["Plane"].wrapMode = WrapMode.Loop;
						m_animation.Play("Plane");
                } else {
                        InitAnim();
                }
        }

		/// <summary>
		/// Accepts a turn only where the road allows a commanded turn and not during a dash. The
		/// stored action is read by ReachTurnPoint4Plane; ReachTurnPoint chooses its own direction
		/// from the road type.
		/// </summary>
		private void turnCmd(ROLE_ACTION action){
				if(null == SceneBuilder.m_pIns || m_bDash){
						return;
				}
				Transform roadTrans = SceneBuilder.m_pIns.m_CurrentRoad.m_Obj.transform;
				Vector3 position = roadTrans.InverseTransformPoint(m_MyTransform.position);
				RoadInfo roadInfo = RoadInfoManager.GetSingleton().GetRoadInfo(SceneBuilder.m_pIns.m_CurrentRoad.m_ID);
				if(roadInfo == null){
						return;
				}
				if(!roadInfo.BCanCommanTurn(position)){
						return; 
				}

				m_turnAction = action;
		}

        /// <summary>
        /// Level-1 tutorial gating: during the jump step only a jump is accepted, which unpauses
        /// the game and ends the tutorial, and jumps stay blocked until that step is done.
        /// </summary>
        private void jumpCmd(ROLE_ACTION action) {
            // 教学调用
            if (Singleton<TutorialControl>.Instance.IsTutorialEnable)
            {
                if (Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_1)
                {
                    if (TutorialJump.JumpTutorialFlag && !JumpTutorialFinishFlag)
                    {
                        if (action == ROLE_ACTION.ACTION_JUMP)
                        {
                            TutorialJump.JumpTutorialFlag = false;
                            GameUIController.m_pIns.PauseGame(false);
                            JumpTutorialFinishFlag = true;
                            TutorialManager.m_pIns.EndTutorial();
                        }
                        else
                        {
                            return;
                        }
                    }
                    if (Singleton<TutorialControl>.Instance.IsTutorialEnable && !JumpTutorialFinishFlag)
                    {
                        return;
                    }
                }
            }
		    
                // While already Jumping, a bounce or an exhausted jump count drops the request.
                // Otherwise the jump is both buffered in m_nextAction and requested through
                // m_bCommandJump.
                if(m_characterState == CharacterState.Jumping){
                        if (BeInBounceState) {
                                return;
                        }

                        if (jumpCount >= jumpLimit) {
                                return;
                        }
                        if (ROLE_ACTION.ACTION_NONE == m_nextAction) { 
                                m_nextAction = ROLE_ACTION.ACTION_JUMP;
                        }
                }
                // The actual launch happens in ApplyJumping on a later step, which applies the
                // jump limit and the follow-point check again.
                m_bCommandJump = true;
                SoundController.m_pIns.PlaySoundByName("Jump");
		    // player sound
		    if(UnityEngine.Random.Range(0,4) == 0){
			    // Random.Range(0,4) returns 0 to 3, so the hero voice plays on about one jump in
			    // four.
			    RoleRunLogic.m_pIns.PlayHeroSound(HeroManager.Instance.GetHeroInfo(GameRunningData.m_pIns.CurHeroType).GetJumpSoundName());		    // common jump heroSound
		    }
                heightWhenJump = transform.position.y;

		}

	    /// <summary>
	    /// Starts an attack. Follow points and unfinished level-1 tutorial steps block it, and in
	    /// level 2 only the attack step may proceed until it is complete.
	    /// </summary>
	    private void attackCmd(ROLE_ACTION action) {
                if (Singleton<RoadFollowPointManager>.Instance.CurFollowPoint4Role != null) {
                        return;
                }
				if (TutorialSwitchRoad.LeftTutorialFlag && !MoveLeftTutorialFinishFlag ||
						TutorialSwitchRoad.RightTutorialFlag && !MoveRightTutorialFinishFlag ||
						TutorialJump.JumpTutorialFlag && !JumpTutorialFinishFlag) {
						return;
				}

				// 教学阶段调用
				if (Singleton<TutorialControl>.Instance.IsTutorialEnable
						&& Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_1) {
						return;
				} else {
						if (Singleton<TutorialControl>.Instance.IsTutorialEnable
								&& Singleton<TutorialControl>.Instance.TutorialProgress == TUTORIAL_STAGE.LV_2) {
								if (TutorialAttack.AtkTutorialFlag && !AtkTutorialFinishFlag) {
										if (action == ROLE_ACTION.ACTION_ATTACK) {
												TutorialAttack.AtkTutorialFlag = false;
												AtkTutorialFinishFlag = true;
												DialogManager.m_pIns.ResetForceClick();
												TutorialManager.m_pIns.EndTutorial();
												GameUIController.m_pIns.PauseGame(false);
										} else {
												return;
										}
								}
								if (!AtkTutorialFinishFlag) {
										return;
								}
						}
				}
	        // No attacks during the plane phase.
	        if (BeInAir) {
			    return;
	        }
	        // Busy in another state and not a boss attack: the attack is buffered once and
	        // replayed later by EnableLastCommand.
	        if (CharacterState.Running != m_characterState && !attackBoss) {
		            if (ROLE_ACTION.ACTION_NONE == m_nextAction) {
		                    m_nextAction = ROLE_ACTION.ACTION_ATTACK;
		            }
		            return;
	        }
		// Resets the boss auto-attack cooldown on every attack that gets this far.
		attackCDTimer = 0;
	        string anim = RoleLogic.m_pIns.GetAttackAnim();
	        // An attack already in progress keeps its clip; only the hero's Attack call repeats.
	        if (CharacterState.Attacking != m_characterState) {
		            m_animation[anim].speed = m_attackAnimationSpeed;
		            m_animation[anim].wrapMode = WrapMode.Once;
		            m_animation.CrossFade(anim, 0.1f);
	        }
		if(!attackBoss){
			CurAttackNum = 0;
		}
		checkMother(false);
	        CurHero.Attack(RoleRunLogic.m_pIns.CurHeroPropertyLevelMap.GetValueByKey(RolePropertyType.Attack, 1f), false);
	        HaveWeaponInHand = true;
	        m_characterState = CharacterState.Attacking;
		        LevelStatistic.m_pIns.UpdateCurLevelTarget(LEVEL_GOAL_TYPE.TRIGGER_ACT_ATK, 1);

	    }
		/// <summary>
		/// Swings per attack sequence: 2 normally, 1 when CallUpdate starts a boss attack.
		/// ContinueAttack2 puts it back to 2 after a normal sequence.
		/// </summary>
		private int attactNumber = 2;

        /// <summary>
        /// Continuous-attack inputs: continueAtt fires again only when NeedAttack is set and more
        /// than AttackSpace seconds have passed on attackTimer.
        /// </summary>
        public bool NeedAttack;
        public int CurAttackNum;
        public float AttackSpace = 0.8f;
        public bool IsContinueAttack;

	    /// <summary>
	    /// Advances the swing count. Example for a normal attack: attackCmd sets 0, the first call
	    /// reaches 1, which is below 2, so a second swing is made; the next call reaches 2 and ends
	    /// the sequence through continueAtt.
	    /// </summary>
	    public void ContinueAttack2() {
	            CurAttackNum++;
	            if (CurAttackNum < attactNumber) {
	                    CurHero.Attack(RoleRunLogic.m_pIns.CurHeroPropertyLevelMap.GetValueByKey(RolePropertyType.Attack, 1f), false);
	                    HaveWeaponInHand = true;
	            } else {
			if(!attackBoss){
				CurAttackNum = 0;
				attactNumber =2;
			}
	                    continueAtt();
	            }
	    }

	    /// <summary>
	    /// With continuous attack held, it swings when NeedAttack is set and attackTimer exceeds
	    /// AttackSpace, otherwise it polls again every 0.1 s of scaled time. Without it, a normal
	    /// attack returns to run and a boss attack clears attackBoss.
	    /// </summary>
	    private void continueAtt() {
	            if (IsContinueAttack) {
	                    if (NeedAttack && attackTimer > AttackSpace) {
	                            CurAttackNum++;
	                            CurHero.Attack(RoleRunLogic.m_pIns.CurHeroPropertyLevelMap.GetValueByKey(RolePropertyType.Attack, 1f), false);
	                            HaveWeaponInHand = true;
	                            NeedAttack = false;
	                            attackTimer = 0.0f;
	                    } else {
	                            Invoke("continueAtt", 0.1f);
	                    }
	            } else {
	                    CurAttackNum = 0;
	                    if (CharacterState.Attacking == m_characterState&&!attackBoss) {
	                            m_characterState = CharacterState.Running;
	                            playRunAnim();
	                    }
				if(attackBoss){
					CurAttackNum++;
					attackBoss = false;
				}
	            }
	    }
	    /// <summary>
	    /// Hands the buffered command to TouchScreenInput and clears the buffer, so each buffered
	    /// command is replayed at most once.
	    /// </summary>
	    private void EnableLastCommand() {

                if (ROLE_ACTION.ACTION_NONE == m_nextAction) {
                        return;
                }
                TouchScreenInput.m_pIns.SetLastCommand(m_nextAction);
                m_nextAction = ROLE_ACTION.ACTION_NONE;
		}

		/// <summary>
		/// Ignored while Jumping, so a buffered jump or attack waits until the character is out of
		/// the jump.
		/// </summary>
		public void _event_Animation_End(){
             if(CharacterState.Jumping == m_characterState){
                    return;
             }
				m_characterState = CharacterState.Running;
				PlayRunAnim();

                EnableLastCommand();
		}
	    // this function will generate blood effect
	    public void PlayHurtAnim(int _hitHP = 1) {
	            // Dash, death, invincibility and titan state ignore hits. A shield absorbs exactly
	            // one hit and is used up by it.
	            if (m_bDash || (m_bDead) || RoleRunLogic.m_pIns.BeInvincible || Singleton<TitanRunningData>.Instance.BeInTitanState) {
	                    return;
	            }
	            if (RoleRunLogic.m_pIns.BeInShield) {
	                    RoleRunLogic.m_pIns.BeInShield = false;
	                    return;
	            }
	            playHurtAnim(_hitHP);
	    }

	    /// <summary>
	    /// Plays sound, the hurt clip and blood, and schedules the run clip when the hurt clip ends
	    /// at its playback speed. Example: a 0.6 s clip at speed 1.2 returns to run after 0.5 s.
	    /// Damage is applied inside playBloodEffect.
	    /// </summary>
	    private void playHurtAnim(int _hitHP = 1, bool _isLight = false) {
                SoundController.m_pIns.PlaySoundByName("HitBarrier");
		    m_animation["hurt"].speed = m_runAnimationSpeed * m_animSpeedRatio;
		    m_animation["hurt"].wrapMode = WrapMode.Once;
		    m_animation.CrossFade("hurt");
		    Invoke("playRunAnim", m_animation["hurt"].length / (m_runAnimationSpeed * m_animSpeedRatio));


		        playBloodEffect(_hitHP);
		    Invoke("ChangeState", 1f);

		    if (Singleton<LevelTargetManager>.Instance.IsInLevelModel) {
		            MainPanelLogic.m_pIns.LevelProgressHurtAnim(true, _isLight);
		    }
	    }

	    /// <summary>
	    /// Same guards as PlayHurtAnim but without sound or blood, and the damage is recorded as
	    /// DEATH_TYPE.MONSTER.
	    /// </summary>
	    public void PlayHurtAnimWithoutSoundAnim(int _hitHP = 1) {
	            if (m_bDash || m_bDead || RoleRunLogic.m_pIns.BeInvincible || Singleton<TitanRunningData>.Instance.BeInTitanState) {
	                    return;
	            }
	            if (RoleRunLogic.m_pIns.BeInShield) {
	                    RoleRunLogic.m_pIns.BeInShield = false;
	                    return;
	            }
	            m_animation["hurt"].speed = m_runAnimationSpeed * m_animSpeedRatio;
	            m_animation["hurt"].wrapMode = WrapMode.Once;
	            m_animation.CrossFade("hurt");
	            Invoke("playRunAnim", m_animation["hurt"].length / (m_runAnimationSpeed * m_animSpeedRatio));

	            RoleLogic.m_pIns.BeAttack(DEATH_TYPE.MONSTER, _hitHP);
	            Invoke("ChangeState", 1f);
	    }

	    /// <summary>
	    /// Damage from this path is recorded as DEATH_TYPE.BLOCK, which covers both obstacle hits
	    /// and lightning.
	    /// </summary>
	    private void playBloodEffect(int _hitHP = 1) {
	            GameObject blood = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_BLOOD, true);
	            blood.transform.position = m_MyTransform.position + new Vector3(0, 0, 0.8f);
	            blood.transform.parent = m_MyTransform;
	            RoleLogic.m_pIns.BeAttack(DEATH_TYPE.BLOCK, _hitHP);
	    }

        private void ChangeState() {
        }

	    // play anim
	    public void PlayRunAnim() {
		    // Unlike playRunAnim, it also forces the Running state before playing the run clip.
		    InitAnim();
	    }

        public CharacterState getCharacterState() {
            return m_characterState;
        }

		public void SetAnimSpeedRation(float ratio){
				m_animSpeedRatio = ratio;
		}

	    /// <summary>
	    /// PK start positions: the NPC rival is placed at pkNPCStartPos and the player at
	    /// pkRoleStartPos.
	    /// </summary>
	    private Vector3 pkNPCStartPos = new Vector3(-18, 15, -85.6f);
	    private Vector3 pkRoleStartPos = new Vector3(-1, 15, -76.5f);

	    /// <summary>
	    /// Restores a fresh run: effects and planes are removed, speed, flags and rotation reset,
	    /// and the start position and lane chosen by mode.
	    /// </summary>
	    public void Reset() {
                // Runs before the initial speed is applied below, so a tutorial slowdown backup
                // cannot survive the reset.
                restoreRunSpeed();

                bounceFlag = false;
                bounceHieght = 0f;
                if (shoeEffect != null) {
                        Destroy(shoeEffect);
                }
                if (shoeEffect2 != null) {
                        Destroy(shoeEffect2);
                }
                if (paperPlaneObj != null) {
                        destroyPaperPlane();
                }
                if (cpPlaneObj != null) {
                        destroyCpPlane();
                }
                if (effectObj != null) {
                        Destroy(effectObj);
                }
                m_runSpeed = m_iniRunSpeed;
                m_verticalSpeed = 0f;
                reset();
                RoleRunLogic.m_pIns.SetEnableSorbCoin(false);
                resetPlayerEulerAngles();
                IBDash = false;
                beforeGameStart = true;
                curHeroType = GameRunningData.m_pIns.CurHeroType;
                m_runAnimationSpeed = HeroManager.Instance.GetHeroInfo(curHeroType).AnimSpeed;
						// PK mode and NPC-goal levels start on the left lane at pkRoleStartPos;
						// every other run starts in the middle lane at Common.START_POS.
						if (PKRunningLogic.m_pIns.BeInPKModel 
								|| (Singleton<LevelTargetManager>.Instance.IsInLevelModel && ExLevelGoalType.IsNpc (Singleton<BoxContentManager>.Instance.GetLevelInfo (Singleton<LevelRoadConfigManager>.Instance.CurLevelId).MajorGoal))) {
                        m_MyTransform.position = pkRoleStartPos;
                        m_rowType = ROW_TYPE.LEFT;
                        m_TargetRowType = ROW_TYPE.LEFT;
                } else {
                        m_MyTransform.position = Common.START_POS;
                        m_rowType = ROW_TYPE.MIDDLE;
                        m_TargetRowType = ROW_TYPE.MIDDLE;
                }
		        m_MyTransform.localRotation = Quaternion.identity;
		        MoveDirection = m_MyTransform.TransformDirection(Vector3.forward);
		        m_bDead = false;
		        m_bDash = false;
		        m_bCommandJump = false;
		        Shadow.m_pIns.SetRenderEnable(true);
				InitAnim();
				m_turnAction = ROLE_ACTION.ACTION_NONE;
				m_nextAction = ROLE_ACTION.ACTION_NONE;
				HideAcceEff();
	            BossViewLogic.m_pIns.RunAwayTipAnimObj.SetActive(false);

				NPCIsDead = false;

				curTitanLogicClient.Reset();

				// fx
				m_gravity = 30;

                SuitSkillLogic.m_pIns.Reset();

				//current settings
				SetAnimSpeedRation(1.0f);

				if (MudTrpLogic.m_pIns != null) {
						MudTrpLogic.m_pIns.ResetMud();
				}
	            // Written directly, so the weapon-position setter is not called here.
	            _motherWeaponRun = false;

		}

		/// <summary>
		/// Size precedence: the pass size while SkillNew is active, then the hero's height and
		/// centre from map, then the original size. map is empty until the first model change, and
		/// the map branch leaves the radius as it is.
		/// </summary>
		public void InitPassLogic(){
				if (RoleRunLogic.m_pIns.CurSkill != null && RoleRunLogic.m_pIns.IsContainSkillType(SkillType.SkillNew))
				{
						m_controller.height = passFactorHeight;
						m_controller.radius = passFactorRadius;
				} else if (map != null && map.ContainsKey(CurHero.HeroType)) {
						m_controller.height = map[CurHero.HeroType].Height;
						m_controller.center = map[CurHero.HeroType].Center;
				} else {
						m_controller.height = oriHeight;
						m_controller.radius = oriRadius;
				}
		}

		public void InitAnim(){
			m_characterState = CharacterState.Running;
			playRunAnim();
		}



		/// <summary>
		/// Controller size while the SkillNew pass skill is active; passCheck and delayRestore
		/// switch between this and the hero size.
		/// </summary>
		[SerializeField]
		private float passFactorRadius = 0.5f;
		[SerializeField]
		private float passFactorHeight = 2f;
      
        /// <summary>
        /// Places the character back near the recorded death point on solid road, repairs the lane
        /// and boss state, and leaves the animations paused.
        /// </summary>
        public void Revive(float _rate = 1f, bool _reviveSkill = false) {
                bool reviveSkill = _reviveSkill;
                resetPlayerEulerAngles();
                IBDash = false;
                RoleLogic.m_pIns.LogicInfoInit();
                RoleRunLogic.m_pIns.Revive(_rate, reviveSkill);
				curTitanLogicClient.ResetSlip();

                // The road captured here supplies the height correction applied after probing.
                CreateRoadInfo curCreateRoadInfo = SceneBuilder.m_pIns.GetCurrentRoad();
                Vector3 deadPosCp = deadPos;
                // Starting point 10 units behind the death spot; the probe below replaces it when
                // it finds road.
                m_MyTransform.position = deadPos + new Vector3(0, 0, -10);
                m_MyTransform.rotation = deadRot;
				m_moveAction = ROLE_ACTION.ACTION_NONE;
                // The probe point is kept short of the finish: 50 before EndPointDis in PK mode,
                // 10 before FinishDis in level mode. Example: a death at z 300 with FinishDis 305
                // probes from z 295.
                if (PKRunningLogic.m_pIns.BeInPKModel && deadPosCp.z >= PKRunningLogic.m_pIns.EndPointDis) {
                        deadPosCp = new Vector3(deadPosCp.x, deadPosCp.y, PKRunningLogic.m_pIns.EndPointDis - 50);
                } else if (Singleton<LevelTargetManager>.Instance.IsInLevelModel && deadPosCp.z
                        >= Singleton<BoxContentManager>.Instance.GetLevelInfo(
                                Singleton<LevelRoadConfigManager>.Instance.CurLevelId).FinishDis) {
						deadPosCp = new Vector3(deadPosCp.x, deadPosCp.y,
								Singleton<BoxContentManager>.Instance.GetLevelInfo(Singleton<LevelRoadConfigManager>.Instance.CurLevelId).FinishDis - 10);
                }

		    // Up to 20 downward rays from height 50 with length 65, moving 6 units forward after
		    // each miss. From z 295 the last probe is at z 409.
		    Ray groundRay = new Ray(new Vector3(deadPosCp.x, 50, deadPosCp.z), new Vector3(0, -1, 0));
		    RaycastHit hit;
		    int tryCount = 20;
		    bool onTheGround = false;
		    while (!onTheGround && tryCount > 0) {
			        groundRay = new Ray(new Vector3(deadPosCp.x, 50, deadPosCp.z), new Vector3(0, -1, 0));
		        onTheGround = Physics.Raycast(groundRay, out hit, 65);
		        string tagString = onTheGround ? hit.collider.gameObject.tag : string.Empty;

				// Tags starting with RoadTrans, RoadHighStraight, SnowRoad or BeachRoad also set
				// the matching environment condition. The snow and beach tags count as ground even
				// though they do not start with Road, because they are tested before the final
				// check.
				if (tagString.StartsWith("RoadTrans")) {
						ConditionController.m_pIns.SetPortalCondition();
				} else if (tagString.StartsWith("RoadHighStraight")) {
						ConditionController.m_pIns.SetSeaCondition();
				} else if (tagString.StartsWith("SnowRoad")) {
						ConditionController.m_pIns.SetSnowCondition();
				} else if (tagString.StartsWith("BeachRoad")) {
						ConditionController.m_pIns.SetBeachCondition();
			    } else if (!tagString.StartsWith("Road")) {
		            // A hit on anything whose tag does not start with Road is treated as no
		            // ground, and probing continues.
		            onTheGround = false;
		        }
		        if (onTheGround) {
		            m_MyTransform.position = new Vector3(deadPosCp.x, hit.point.y, deadPosCp.z);
		        } else if(tryCount == 0){
                        m_MyTransform.position = new Vector3(deadPosCp.x, hit.point.y, deadPosCp.z);
		        }
		        tryCount -= 1;
				deadPosCp += new Vector3(0, 0, 6);
		    }

                RoadID roadId = curCreateRoadInfo.m_ID;
                RoadInfo roadInfo = RoadInfoManager.GetSingleton().GetRoadInfo(roadId);

                // Only the target lane is restored; the current lane is corrected below only when
                // x has left the road.
                m_TargetRowType = deadRowType;

                // Adds the road-shape height offset for the road captured at the start of revive.
                m_MyTransform.position += new Vector3(0, Common.CorrectHeight(roadInfo.m_shapeType), 0);
                m_bDead = (false);
                m_bDash = (false);
                m_bCommandJump = (false);
                m_verticalSpeed = 0;
                m_bIsJumping = false;
                Shadow.m_pIns.SetRenderEnable(true);
                m_characterState = CharacterState.Running;
                m_animation.Play("run");
                m_turnAction = ROLE_ACTION.ACTION_NONE;
                m_nextAction = ROLE_ACTION.ACTION_NONE;
                // Freezes the clips after the run clip starts; ContinueAnim is needed afterwards
                // to resume movement animation.
                PauseAnim();
                // A living, non-dismissed boss is placed 60 ahead of and 1.2 above the revived
                // character.
                if(BossLogicManager.m_pIns.CurBossLogic != null){
                        BossLogicManager.m_pIns.CurBossLogic.Revive();
				if(BossLogicManager.m_pIns.CurBossLogic.BStatus != BossLogic.BossStatus.Dead && BossLogicManager.m_pIns.CurBossLogic.BStatus != BossLogic.BossStatus.Dismiss){
						BossLogicManager.m_pIns.transform.position = m_MyTransform.position+new Vector3(0,1.2f,60);
				}
		    }

                // A chest monster that is still active is switched to running away.
                if (ChestMonsterLogicManager.m_pIns.CurChestMonsterLogic != null) {
                        if (ChestMonsterLogicManager.m_pIns.CurChestMonsterLogic.CurState != ChestMonsterState.Dead &&
                                ChestMonsterLogicManager.m_pIns.CurChestMonsterLogic.CurState !=
                                ChestMonsterState.Dismiss) {
                                ChestMonsterLogicManager.m_pIns.CurChestMonsterLogic.CurState =
                                        ChestMonsterState.StartRunAway;
                        }
                }

				// In forward mode without a follow point, an x outside -2 to 2 is snapped to the
				// middle lane.
				if(RoleMove.RoleMoveType == RoleMoveType.Foward && Singleton<RoadFollowPointManager>.Instance.CurFollowPoint4Role == null){
						if(m_MyTransform.position.x <-2 || m_MyTransform.position.x >2){
								m_MyTransform.position = m_MyTransform.position.SetX(0);
								CurRowType  =  TargetRowType = ROW_TYPE.MIDDLE;
						}

				}
	    }

		/// <summary>
		/// Sets the speeds of the hero's jump, run and two attack clips to zero. BHSon uses jump1
		/// and jump2, other heroes use jump; every named clip must exist on the Animation
		/// component.
		/// </summary>
		public void PauseAnim(){
				if (curHeroType == HeroType.BHSon) {
						m_animation ["jump1"].speed = 0;
						m_animation ["jump2"].speed = 0;
				} else {
						m_animation ["jump"].speed = 0;
				}

				m_animation ["run"].speed = 0;
				m_animation ["attack1"].speed = 0;
				m_animation ["attack2"].speed = 0;
		}

		/// <summary>
		/// Inverse of PauseAnim for the same clip set. It refreshes curHeroType first, and the
		/// attack clips use m_attackAnimationSpeed without the ratio.
		/// </summary>
		public void ContinueAnim(){
				if (curHeroType != GameRunningData.m_pIns.CurHeroType) {
						curHeroType = GameRunningData.m_pIns.CurHeroType;
				}
				if (curHeroType == HeroType.BHSon) {
						m_animation["jump1"].speed = m_jumpAnimationSpeed * m_animSpeedRatio;
						m_animation["jump2"].speed = m_jumpAnimationSpeed * m_animSpeedRatio;
				} else {
						m_animation["jump"].speed = m_jumpAnimationSpeed * m_animSpeedRatio;
				}
				m_animation["run"].speed = m_runAnimationSpeed * m_animSpeedRatio;
				m_animation["attack1"].speed = m_attackAnimationSpeed;
				m_animation["attack2"].speed = m_attackAnimationSpeed;
		}

        /// <summary>
        /// Reports the death, then tries to avoid it, first with the ReviveHp skill and then with
        /// the IBDash item, before calling EnterRealDeath. Both non-revive paths set IBDash, which
        /// stops UpdateIsDead from calling this again.
        /// </summary>
        public void enterDeath(DEATH_TYPE inDeathType) {
                if (PKRunningLogic.m_pIns.BeInPKModel) {
                        PKProgressbar.m_pIns.UpdateRoleState (PKStatus.Dead);
                }
		        // reset mud trip logic
				if (MudTrpLogic.m_pIns != null) {
						MudTrpLogic.m_pIns.ResetMud();
				}

		        // collect info - block or boss bomb
                if (inDeathType.Equals(DEATH_TYPE.BLOCK)) {
                        // Analytics label by death cause; other death types send no cause label.
                        CollectInfoManager.instance.DeadWays("BLOCK");
                } else if (inDeathType.Equals(DEATH_TYPE.MONSTER)) {
                        CollectInfoManager.instance.DeadWays("BOSS_BOMB");
                }

		        // collect info - road shape type
		        RoadShapeType type = RoadInfoManager.GetSingleton ().GetRoadInfo (SceneBuilder.m_pIns.m_CurrentRoad.m_ID).m_shapeType;
				// Analytics scene label: ROAD_HIGH gives Sea, the wall-to-high and high-to-wall
				// shapes give Rainbow, and anything else gives Road.
				string stype = "Road";
				if (type.Equals(RoadShapeType.ROAD_HIGH)) {
						stype = "Sea";
				} else if (type.Equals(RoadShapeType.ROAD_WALL_TO_HIGH) || type.Equals(RoadShapeType.ROAD_HIGH_TO_WALL)) {
						stype = "Rainbow";
				}
				CollectInfoManager.instance.DeadScene(stype);

				if(RoleRunLogic.m_pIns.IsContainSkillType(SkillType.ReviveHp)){
						// Recorded first because a successful UseReviveSkill revives from deadPos.
						recordDeadInfo();	//record position before calling UseReviveSkill.
						if(((SkillReviveHP)RoleRunLogic.m_pIns.GetRoleSkill(SkillType.ReviveHp)).UseReviveSkill()){
								return;
						}
				}

				// A held IBDash is spent and added back as an item instead of dying.
				if(RoleRunLogic.m_pIns.IBDash){
						RoleRunLogic.m_pIns.IBDash = false;
						RoleRunLogic.m_pIns.AddItem(ItemType.IBDash);
						IBDash = true;
				}else{
						IBDash = true;
						if(!m_bDead){
								EnterRealDeath(inDeathType);
					}
		    }
	    }

		/// <summary>
		/// Revive reads all three values to restore position, lane and rotation.
		/// </summary>
		private void recordDeadInfo() {
				deadPos = m_MyTransform.position;  
				deadRowType = m_rowType;
				deadRot = m_MyTransform.rotation;
		}

        private Vector3 deadPos = Vector3.zero;
        private ROW_TYPE deadRowType = ROW_TYPE.MIDDLE;
        private Quaternion deadRot = Quaternion.identity;
		/// <summary>
		/// Commits the death: level and chest-monster logic are notified, the death point is
		/// recorded, input state is cleared and the character is removed from play.
		/// </summary>
		public void EnterRealDeath(DEATH_TYPE inDeathType = DEATH_TYPE.BLOCK){
		        Singleton<LevelFinishLogic>.Instance.RoleBossDeadLogic (true);
				Singleton<LevelFinishLogic>.Instance.RoleNPCDeadLogic(true);

				if (ChestMonsterLogicManager.m_pIns.CurChestMonsterLogic != null) {
						ChestMonsterLogicManager.m_pIns.CurChestMonsterLogic.RecoveryChestMonsterItem();
				}
                // Recorded before the character moves to ROLE_DEAD_POS, so Revive uses the real
                // death point.
                recordDeadInfo();
                if (PKRunningLogic.m_pIns.BeInPKModel) {
                        PKProgressbar.m_pIns.UpdateRoleState (PKStatus.RealDead);
                }
		        m_bIsJumping = false;
		        m_bCommandJump = false;
		        m_nextAction = ROLE_ACTION.ACTION_NONE;
		        m_bDead = true;
		        // During a car fly-off, the crash animation plays where the character is;
		        // otherwise the camera is fixed and the character is moved out of view.
		        if (m_bFlyToScreen) {
		                playHitByCar();
		        } else {
		                CameraFocus.m_pIns.FixCamera();
		                m_MyTransform.position = Common.ROLE_DEAD_POS;
		        }

			RoleRunLogic.m_pIns.PlayHeroSound ("Death");
			Shadow.m_pIns.SetRenderEnable(false);
			SpeedManager.m_pIns.SetEnable(false);

			GameUIController.m_pIns.EnterDeath(inDeathType, PKEND_TYPE.PlayerDeath);

		    RoleLogic.m_pIns.EnterDeath();

		}

	    /// <summary>
	    /// Falling below -11 in forward mode, or below -5 in other move modes, is a BURN death,
	    /// unless dead, dashing, already handled by enterDeath, or invincible.
	    /// </summary>
	    private void UpdateIsDead() {
	            if (_roleMove.RoleMoveType == RoleMoveType.Foward) {
	                    heightCondition = -11;
	            } else {
	                    heightCondition = -5;
	            }
	            if (m_MyTransform.position.y < heightCondition && !m_bDead && !m_bDash && !IBDash && !RoleRunLogic.m_pIns.BeInvincible) {
	                    CameraFocus.m_pIns.FixCamera();
	                    enterDeath(DEATH_TYPE.BURN);
	            }
	    }

	    private float heightCondition = -5;


	    /**
		slow down
	**/
		private float slowTimeScale = 1.0f / 4.0f;
		/// <summary>
		/// Slow motion runs at a quarter of normal time. timeScaleBak keeps the earlier scale, and
		/// bInSlow stops a second changeTimeScale from overwriting it with the slowed value.
		/// </summary>
		private float timeScaleBak = 1.0f;
		private bool bInSlow = false;
		
		/// <summary>
		/// At the quarter scale, deltaTime-driven movement and Invoke delays advance at a quarter
		/// of their usual real-time rate.
		/// </summary>
		private void changeTimeScale(){
				curTitanLogicClient.ResetSlip();        // slip logic
				if(!bInSlow){
						bInSlow = true;
						timeScaleBak = Time.timeScale;
						Time.timeScale = slowTimeScale;
				}
		}

		/// <summary>
		/// Does nothing unless slow motion is active, then puts the saved scale back and resets the
		/// backup to 1.
		/// </summary>
		public void RestoreTimeScale(){
				if(bInSlow){
						bInSlow = false;
						Time.timeScale = timeScaleBak;
						timeScaleBak = 1.0f;
				}
		}      

	    /// <summary>
	    /// Only triggers on the road-trigger layer count. Leaving the slow-action zone ends slow
	    /// motion and, on a win, shows the level result. The other tags set the same environment
	    /// conditions as on entry.
	    /// </summary>
	    private void OnTriggerExit(Collider clder) {
	            if (clder.gameObject.layer == Common.ROAD_TRIGGER) {
	                    if (clder.gameObject.CompareTag(CommonStr.Instance.SlowActionStr)) {
	                            RestoreTimeScale();
							if (Singleton<LevelFinishLogic>.Instance.RoleWinFlag == LEVEL_FINISH_STATE.WIN) {
									Singleton<LevelFinishLogic>.Instance.EndAndShow();
							}
	                    }else if (clder.gameObject.CompareTag("TriggerEnterPortal")) {
	                        ConditionController.m_pIns.SetPortalCondition();
	                    } else if (clder.gameObject.CompareTag("TriggerEnterSea")) {
	                        ConditionController.m_pIns.SetSeaCondition();
	                    } else if (clder.gameObject.CompareTag("TriggerEnterSnow")) {
	                        ConditionController.m_pIns.SetSnowCondition();
	                    } else if (clder.gameObject.CompareTag("TriggerEnterLand")) {
	                        ConditionController.m_pIns.SetNormalCondition();
	                    } else if (clder.gameObject.CompareTag("TriggerEnterBeach")) {
	                        ConditionController.m_pIns.SetBeachCondition();
	                    }
	            }
	    }

	    /// <summary>
	    /// Three fireworks parented to the finish trigger. Because it runs right after the quarter
	    /// time scale is set, the 0.2 s and 0.4 s Invoke delays take about 0.8 s and 1.6 s of real
	    /// time.
	    /// </summary>
	    private void playLevelFinishEff() {
	            SoundController.m_pIns.PlaySoundByName("FireWork");
	            GameObject effectObj = EffectFactory.m_pInstance.CreateEffect(
	                    EFFECT_TYPE.LEVELFINISH, false);
	            effectObj.transform.parent = effTrans;
	            effectObj.transform.localEulerAngles = new Vector3(-30, -180, 180);
	            effectObj.transform.localPosition = new Vector3(-0.0044f, -0.004f, 0.012f);
	            Destroy(effectObj, 2.0f);

	            Invoke("playEff2", 0.2f);
	            Invoke("playEff3", 0.4f);
	    }

	    private void playEff2() {
	            SoundController.m_pIns.PlaySoundByName("FireWork");
	            GameObject effectObj = EffectFactory.m_pInstance.CreateEffect(
	                    EFFECT_TYPE.LEVELFINISH, false);
	            effectObj.transform.parent = effTrans;
	            effectObj.transform.localEulerAngles = new Vector3(-30, -180, 180);
	            effectObj.transform.localPosition = new Vector3(0.003f, -0.004f, 0.017f);
	            Destroy(effectObj, 2.0f);
	    }

	    private void playEff3() {
	            SoundController.m_pIns.PlaySoundByName("FireWork");
	            GameObject effectObj = EffectFactory.m_pInstance.CreateEffect(
	                    EFFECT_TYPE.LEVELFINISH, false);
	            effectObj.transform.parent = effTrans;
	            effectObj.transform.localEulerAngles = new Vector3(-30, -180, 180);
	            effectObj.transform.localPosition = new Vector3(0, 0.017f, 0.0165f);
	            Destroy(effectObj, 2.0f);
	    }

		
		/// <summary>
		/// Three paths: a live chest monster on the default layer is killed; road-layer triggers
		/// handle finish, environment, titan smashing and tricks; any collider carrying a Bullet
		/// then hurts the character.
		/// </summary>
		private void OnTriggerEnter(Collider clder){
				if (clder.gameObject.layer == Common.DEFAULT_LAYER && !ChestMonsterLogic.ChestDead&&clder.CompareTag(CommonStr.Instance.Monster)
						&& !m_bDead){
						// The monster's controller is deactivated and activated again before
						// ChestMonsterDead is called.
						ChestMonsterLogicManager.m_pIns.CurChestMonsterControl.DeactiveController();
						ChestMonsterLogicManager.m_pIns.CurChestMonsterControl.ActiveController();
						ChestMonsterLogicManager.m_pIns.CurChestMonsterLogic.ChestMonsterDead();
				} else if (clder.gameObject.layer == Common.ROAD_TRIGGER) {
						// The finish trigger returns early, so the remaining checks, including the
						// bullet check, are skipped for it.
						if (clder.gameObject.CompareTag(CommonStr.Instance.SlowActionStr)) {
								changeTimeScale();
								effTrans = clder.transform;
								// level finish effect
								playLevelFinishEff();
								Singleton<LevelFinishLogic>.Instance.FinishTriggerLogic(true);
								return;
						}else if (clder.gameObject.CompareTag("TriggerEnterPortal")) {
                            ConditionController.m_pIns.SetPortalCondition();
                        } else if (clder.gameObject.CompareTag("TriggerEnterSea")) {
                            ConditionController.m_pIns.SetSeaCondition();
                        } else if (clder.gameObject.CompareTag("TriggerEnterSnow")) {
                            ConditionController.m_pIns.SetSnowCondition();
                        } else if (clder.gameObject.CompareTag("TriggerEnterLand")) {
                            ConditionController.m_pIns.SetNormalCondition();
                        } else if (clder.gameObject.CompareTag("TriggerEnterBeach")) {
                            ConditionController.m_pIns.SetBeachCondition();
		        }

				// In titan state these tricks are smashed: the object is deactivated and a hit
				// effect plays instead of the trick taking effect.
				if(Singleton<TitanRunningData>.Instance.BeInTitanState){
						string _clerTag = clder.tag;
						if(_clerTag.StartsWith("Bounce") ||
						   _clerTag.StartsWith("DeBounce")||
						   _clerTag.StartsWith("Decelerate")||
						   _clerTag.StartsWith("Accelerate")||_clerTag.StartsWith("MudTrick")){
							clder.gameObject.SetActive(false);
								CreateHitEffect(transform);
								return;
						}
				}

	                // The BounceTrick component may sit on the collider's parent. IsTrigger, set
	                // through NotifyTrigger, keeps one bounce pad from firing twice.
	                if (clder.gameObject.CompareTag(CommonStr.Instance.BounceTrickStr)) {
                        BounceTrick bounceTrick = clder.transform.GetComponent<BounceTrick>();
		            if (bounceTrick == null && clder.transform.parent != null) {
		                    bounceTrick = clder.transform.parent.GetComponent<BounceTrick>();
		            }

		            if (!bounceTrick.IsTrigger) {
		                    BounceTrickLogic.m_pIns.StartBounce(bounceTrick);
		                    Animation anim = clder.gameObject.GetComponentInChildren<Animation>();
		                    if (anim != null) {
		                        anim.Play();
		                    }
		                    bounceTrick.NotifyTrigger();

		                    LevelStatistic.m_pIns.UpdateCurLevelTarget(LEVEL_GOAL_TYPE.TRIGGER_BOUNCE, 1);
		            }
	            } else if (clder.gameObject.CompareTag(CommonStr.Instance.DeBounceTrickStr)) {
                        // Unlike the bounce pad, there is no parent lookup, no repeat guard and no
                        // null check on the child Animation.
                        BounceTrick deBounceTrick = clder.transform.GetComponent<BounceTrick>();
	                    BounceTrickLogic.m_pIns.StartBounce(deBounceTrick);
	                    clder.gameObject.GetComponentInChildren<Animation>().Play();
						
		            LevelStatistic.m_pIns.UpdateCurLevelTarget(LEVEL_GOAL_TYPE.TRIGGER_DEBOUNCE, 1);

				} else if (clder.gameObject.CompareTag(CommonStr.Instance.AccelerateTrickStr)) {
                        // Speed tricks hand their component to AccelerateTrickLogic; the
                        // decelerate trick uses the same logic object.
                        AccelerateTrick accelerateTrick = clder.transform.GetComponent<AccelerateTrick>();
	                    AccelerateTrickLogic.m_pIns.StartAccelerate(accelerateTrick);
	                    SoundController.m_pIns.PlaySoundByName("Sprint");

		            LevelStatistic.m_pIns.UpdateCurLevelTarget(LEVEL_GOAL_TYPE.TRIGGER_ACCE, 1);

			} else if (clder.gameObject.CompareTag(CommonStr.Instance.DecelerateTrickStr)) {
					DecelerateTrick deaccelerateTrick = clder.transform.GetComponent<DecelerateTrick>();
					AccelerateTrickLogic.m_pIns.StartDecelerate(deaccelerateTrick);
					SoundController.m_pIns.PlaySoundByName("Sprint");

					LevelStatistic.m_pIns.UpdateCurLevelTarget(LEVEL_GOAL_TYPE.TRIGGER_DECE, 1);

	            } else if (clder.gameObject.CompareTag(CommonStr.Instance.MudTrickStr)) {
	                    MudTrp mudTrpTrick = clder.transform.GetComponent<MudTrp>();
	                    // The mud overlay is created on first use under the main panel and reached
	                    // through MudTrpLogic.m_pIns right after it is instantiated.
	                    if (MudTrpLogic.m_pIns == null) {
	                            MudTrpLogic mudTrpLogic =
	                                    UnityEngine.Object.Instantiate(
	                                            Resources.Load<MudTrpLogic>("Tip/MudTrpLogic")) as MudTrpLogic;
	                            mudTrpLogic.transform.parent = MainPanelLogic.m_pIns.transform;
	                            mudTrpLogic.transform.localPosition = new Vector3(0.0f, 153.42f, 0);
	                            mudTrpLogic.transform.localScale = Vector3.one;
	                    }
	                    MudTrpLogic.m_pIns.StartErase(mudTrpTrick);

			LevelStatistic.m_pIns.UpdateCurLevelTarget(LEVEL_GOAL_TYPE.TRIGGER_MUD, 1);
	            }
	    }

	    // Runs for every collider not stopped earlier; the bullet's Strength becomes the damage
	    // and the bullet is removed at once.
	    Bullet clsBullet = clder.gameObject.GetComponent<Bullet>();
	    if (clsBullet != null) {
	            PlayHurtAnim(clsBullet.Data.Strength);
	            clsBullet.DestroyBullet(0.0f);
	    }
		}

        /// <summary>
        /// Effect placed 0.5 above and 3 along world z from the given transform, and destroyed
        /// after 2 s.
        /// </summary>
        public void CreateHitEffect(Transform _trans) {
	            GameObject effectObj = EffectFactory.m_pInstance.CreateEffect(
	                    EFFECT_TYPE.EFFECT_HIT_MONSTER, _trans.position + new Vector3(0f, 0.5f, 3f),
	                    Quaternion.identity, false);
	            Destroy(effectObj, 2f);
	            SoundController.m_pIns.PlaySoundByName("Destroy");
	    }

		/// <summary>
		/// The crash effect follows the character, and ClampForever holds the last Dead frame.
		/// </summary>
		private void playHitByCar(){
				GameObject inactivateMe = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_HIT_CAR, false);
				SoundController.m_pIns.PlaySoundByName("CarCrash");
				inactivateMe.transform.position = m_MyTransform.position + new Vector3(0,0, 1);
				inactivateMe.transform.parent = m_MyTransform;
				m_animation["Dead"].speed = m_dieAnimationSpeed;
				m_animation["Dead"].wrapMode = WrapMode.ClampForever;
				m_animation.CrossFade("Dead");
				// Same pose that flyToScreen sets when the fly-off reaches the camera.
				m_MyTransform.eulerAngles  = new Vector3(-25,180,0);
		}

		private void stopHurtAnimation(){
				m_animation["hurt"].speed = 0;
		}

		/// <summary>
		/// flySpeed scales the move along (0, 1.5, -1), and rollSpeed scales the -10 degree pitch
		/// vector.
		/// </summary>
		private float flySpeed = 15f;
		private float rollSpeed = 10f;
		/// <summary>
		/// Death fly-off: each step the character rises and moves towards negative z while
		/// pitching. Example: a 0.02 s frame moves it by (0, 0.45, -0.3) and pitches it by -2
		/// degrees.
		/// </summary>
		private void flyToScreen(){
				Vector3 curPos = m_MyTransform.position;
				Vector3 curEulerAngles = m_MyTransform.eulerAngles;
				Vector3 cameraPos = CameraFocus.m_pIns.m_ChildObj.transform.position;

				Vector3 flyDir = new Vector3(0, 1.5f, -1);
				Vector3 rollDir = new Vector3(-10,0,0);
				curPos = curPos + flyDir * Time.deltaTime * (flySpeed);
				curEulerAngles = curEulerAngles + rollDir * Time.deltaTime * (rollSpeed);

				m_MyTransform.eulerAngles = curEulerAngles;
				m_MyTransform.position = curPos;

				// Within 1.5 units of the camera child in z, the character is placed just in front
				// of and 1 below the camera, faces back, and the slide-off begins.
				if (m_MyTransform.position.z < cameraPos.z + 1.5f) {
						//back in range
						cameraPos.z = cameraPos.z + 1.5f;
						cameraPos.y = cameraPos.y - 1;
						m_MyTransform.position = cameraPos;
						m_MyTransform.eulerAngles  = new Vector3(-25,180,0);
						m_bFlyToScreen = false;
						m_bSlideFromScreen = true;
						CameraFocus.m_pIns.FixCamera();
				}
				return;
		}

		/// <summary>
		/// Also cancels any fly-off or slide-off, and straightens the animation-event object if
		/// there is one.
		/// </summary>
		private void resetPlayerEulerAngles(){
				m_bFlyToScreen = false;
				m_bSlideFromScreen = false;
				m_MyTransform.localEulerAngles = new Vector3 (0, 0, 0);
				if(RoleLogic.m_pIns.m_CurrentAnimEvent != null){
						RoleLogic.m_pIns.m_CurrentAnimEvent.transform.localEulerAngles = Vector3.zero;
				}

		}

		private float slideSpeed = 4f;
		/// <summary>
		/// Slides the character down at 4 units per second until y drops below -10. Example: from y
		/// 6 this takes 4 s.
		/// </summary>
		private void slideFromScreen(){
				Vector3 curPos = m_MyTransform.position;
				Vector3 slideDir = new Vector3 (0, -1f, 0);
				curPos = curPos + slideDir * Time.deltaTime * (slideSpeed);
				m_MyTransform.position = curPos;
				if (m_MyTransform.position.y < -10) {
						m_bSlideFromScreen = false;
				}
				return;
		}

		/// <summary>
		/// AccelerateEffect is set in the inspector; Reset hides it.
		/// </summary>
		public void ShowAcceEff(){
				AccelerateEffect.SetActive(true);
		}

		public void HideAcceEff(){
				AccelerateEffect.SetActive(false);
		}

		/// <summary>
		/// Undoes a rival collision nudge after 0.3 s: the rival's trick speeds are restored and
		/// delta is added to its RunSpeed.
		/// </summary>
		IEnumerator delayTest(PKControl _npcCtrl, float _delta){
				yield return new WaitForSeconds(0.3f);
				_npcCtrl.CurAccLogic.RestoreSpeed();
				_npcCtrl.CurBounceLogic.RestoreSpeed();
				_npcCtrl.RunSpeed += _delta;

		}

		public GameObject AccelerateEffect;

		/// <summary>
		/// Cached tag of the last object hit. CompareTag against it avoids reading .tag, which
		/// returns a new string, on repeated hits against the same kind of object.
		/// </summary>
		private string lastTag; 
		/// <summary>
		/// Called by Unity for each collider the CharacterController touches while moving. Earlier
		/// branches return before later ones, so the order sets precedence: plane floor, boss
		/// weapon, death zones, weapons, rivals, flight, titan, dash, cars, buildings, then
		/// obstacles.
		/// </summary>
		void OnControllerColliderHit(ControllerColliderHit clder) {


				// ignore the startFloor
				if (clder.collider.CompareTag("startFloor") && BeInAir) {
						// Later moves pass through the start floor once the plane phase has begun.
						Physics.IgnoreCollision(clder.collider, collider);
						return;
				}


				// ignore the BossWeapon
				if (clder.collider.CompareTag(CommonStr.Instance.BossWeaponStr)) {
						// The boss weapon is disabled for further contact and passed int.MaxValue
						// through BeHit. The score multiplier drops even when no hurt clip plays.
						Physics.IgnoreCollision(clder.collider, collider);
						BossWeapon bw = (BossWeapon)clder.gameObject.GetComponent(typeof(BossWeapon));
						bw.BeHit(int.MaxValue);
						if (m_bDash || RoleRunLogic.m_pIns.BeInvincible || Singleton<TitanRunningData>.Instance.BeTitaning) {
								// do not play any anim
						} else {
								PlayHurtAnimWithoutSoundAnim(bw.HurtValue);
						}
						ScoreMultipleLogic.m_pIns.ReduceMultiple();
						return;
				}

				// Death colliders stop blocking the controller; they cause no damage here.
				if (clder.gameObject.CompareTag(CommonStr.Instance.DeathStr)) {
						Physics.IgnoreCollision(m_controller.collider, clder.collider);
						return;
				}
				if (clder.gameObject.CompareTag(CommonStr.Instance.WeaponStr)) {
						// hit weapon
						clder.collider.enabled = false;
						clder.collider.enabled = true;
						return;
				}
				// Rivals pass through during a dash. Otherwise the rival behind is slowed by 2 and
				// the rival ahead is sped up by 2 for 0.3 s, except in titan form.
				if (clder.gameObject.CompareTag(CommonStr.Instance.RivalStr)) {
						// hit fellow client
						// conflict with dash
						if (m_bDash) {
								Physics.IgnoreCollision(m_controller.collider, clder.collider);
								return;
						}
						PKControl npcCtrl = (PKControl)clder.gameObject.GetComponent(typeof(PKControl));
						npcCtrl.CurAccLogic.RestoreSpeed();
						npcCtrl.CurBounceLogic.RestoreSpeed();
						if (clder.gameObject.transform.position.z < transform.position.z) {

								if (npcCtrl.BeInTitan == false) {
										npcCtrl.RunSpeed -= 2;
										StartCoroutine(delayTest(npcCtrl, 2));
								}
						} else {
								if (npcCtrl.BeInTitan == false) {
										npcCtrl.RunSpeed += 2;
										StartCoroutine(delayTest(npcCtrl, -2));
								}
						}
						return;
				}
				// In the plane phase, every remaining collider is ignored.
				if (BeFlying) {
						Physics.IgnoreCollision(m_controller.collider, clder.collider);
						return;		// plane can not hit car
				}

				// defer tag
					string _tag = lastTag;
					if(lastTag == null || !clder.gameObject.CompareTag(lastTag)){
						_tag = clder.gameObject.tag;
						lastTag = _tag;
				}

				// Titan form hides listed obstacles and cars, counting each as destroyed except
				// BridgeLong, and takes no damage from anything that reaches this point.
				if (Singleton<TitanRunningData>.Instance.BeInTitanState) {
						if (tagHitHpMap.ContainsKey(_tag) || _tag.StartsWith(CommonStr.Instance.CarStr) || _tag.StartsWith(CommonStr.Instance.FlowerCarStr)) {
								ExMethod.HideWholeGameobject(clder.gameObject);
								CreateHitEffect(transform);

				                // do not record bridge
				                if (!(_tag == "BridgeLong")) {
			                        LevelStatistic.m_pIns.UpdateCurLevelTarget(LEVEL_GOAL_TYPE.DESTROY_OBSTACLE_NUM, 1);
							}
						}
					return;
				}
				if (m_bDash) {
						// && binds tighter than ||, so listed obstacles other than bridges, and
						// all cars, become pass-through; bridges stay solid during a dash.
						if (tagHitHpMap.ContainsKey (_tag) && !_tag.Contains (CommonStr.Instance.BridgeStr)
								|| _tag.StartsWith (CommonStr.Instance.CarStr) || _tag.StartsWith (CommonStr.Instance.FlowerCarStr)) {
								Physics.IgnoreCollision (m_controller.collider, clder.collider);
						}

						return;
				}
				int hitHP = 0;

				// The dash case returned above, so here only invincibility prevents a car hit.
				if (_tag.StartsWith(CommonStr.Instance.CarStr) || _tag.StartsWith(CommonStr.Instance.FlowerCarStr)) {
						if (!m_bDash && !RoleRunLogic.m_pIns.BeInvincible) {
								// A shield is used up to destroy the car instead of taking damage.
								if (RoleRunLogic.m_pIns.BeInShield) {
										RoleRunLogic.m_pIns.BeInShield = false;
										ExMethod.HideWholeGameobject (clder.gameObject);
										LevelStatistic.m_pIns.UpdateCurLevelTarget (LEVEL_GOAL_TYPE.DESTROY_OBSTACLE_NUM, 1);
										return;
								}
								hitHP = computeHitHP (_tag);
								// A lethal car hit subtracts the damage and starts the fly-off;
								// the m_bFlyToScreen branch below then calls enterDeath in the
								// same callback.
								if (hitCarComputeWhetherDeath (hitHP)) {
										((CurStatistics)RoleRunLogic.m_pIns.CurStatisticsInfo).ComputeHP (hitHP * -1);
										m_bFlyToScreen = true;
								}
								ScoreMultipleLogic.m_pIns.ReduceMultiple ();
						}
				}
		
				// Buildings off the road kill on contact, and so does a collision that started the
				// fly-off, unless invincible.
				if (clder.gameObject.layer == Common.OFF_ROAD_BUILDING_COLLIDER) {
						if (!m_bDash && !RoleRunLogic.m_pIns.BeInvincible) {
								CameraFocus.m_pIns.StartShake();
								enterDeath(DEATH_TYPE.BLOCK);
						}
				} else if (m_bFlyToScreen) {
						// due to violent collison
						if (!m_bDash && !RoleRunLogic.m_pIns.BeInvincible) {
                                CameraFocus.m_pIns.StartShake();
                                enterDeath(DEATH_TYPE.BLOCK);
						}
				}

				// Anything that is neither a listed obstacle nor a car ends here.
				if (!tagHitHpMap.ContainsKey(_tag) && !_tag.StartsWith(CommonStr.Instance.CarStr)
						&& !_tag.StartsWith(CommonStr.Instance.FlowerCarStr)) {
						return;
				}

				// Obstacles without a RoadHelpCollider cause no damage.
				RoadHelpCollider roadHelp = (RoadHelpCollider)clder.collider.gameObject.GetComponent(typeof(RoadHelpCollider));
				if(roadHelp == null ){
                        return;
				}
				// With the pass skill, passCheck alternates between letting this hit through and
				// arming the pass size; see passCheck.
				if (!m_bDead && passCheck()) {
                        return;
				}

				// Each obstacle hurts at most once: it is marked hit and its collider disabled, so
				// the controller moves through it afterwards.
				if (roadHelp.GetBeHit()) {
						return;
				}
				ImmeCollectWeapon();
				roadHelp.SetBeHit(true);
				clder.collider.enabled = false;
				// Only the road-block layer deals damage; other obstacles are only disabled.
				if (clder.gameObject.layer != Common.ROAD_BLOCK_COLLIDER || m_bDead) {
						return;
				}

				hitHP = computeHitHP(_tag);
				PlayHurtAnim(hitHP);
                LevelStatistic.m_pIns.UpdateCurLevelTarget(LEVEL_GOAL_TYPE.DESTROY_OBSTACLE_NUM, 1);
		}

		private bool hitCarComputeWhetherDeath(int _damage) {
				return RoleRunLogic.m_pIns.WhetherDeath(_damage);
		}

        /// <summary>
        /// Without SkillNew, no hit passes. With it, a controller at the pass radius gets the hero
        /// size back, the hit passes, and delayRestore runs 0.1 s later; otherwise the pass size is
        /// set and the hit counts. Example: InitPassLogic set 0.5, so the first obstacle passes and
        /// delayRestore consumes the skill once.
        /// </summary>
        private bool passCheck() {
			if (!RoleRunLogic.m_pIns.IsContainSkillType(SkillType.SkillNew)) {
                return false;
			}
			if (Mathf.Approximately(m_controller.radius, passFactorRadius)) {
                if (map.ContainsKey(CurHero.HeroType)) {
                        m_controller.height = map[CurHero.HeroType].Height;
                } else {
                        m_controller.height = oriHeight;
                }
                m_controller.radius = oriRadius;
                Invoke("delayRestore", 0.1f);
                return true;
            }
            m_controller.height = passFactorHeight;
            m_controller.radius = passFactorRadius;
            return false;
        }

        /// <summary>
        /// Fires only when the radius is not the pass radius. It plays the pass feedback, uses the
        /// skill once, and arms the pass size again. If the original radius equals
        /// passFactorRadius, nothing happens.
        /// </summary>
        private void delayRestore() {
			if (!Mathf.Approximately(m_controller.radius, passFactorRadius)) {
				MainPanelLogic.m_pIns.PlayCaShenAnim();
				SoundController.m_pIns.PlaySoundByName("cashenerguo");
				((SkillNew)RoleRunLogic.m_pIns.GetRoleSkill(SkillType.SkillNew)).UseSkill();
				m_controller.height = passFactorHeight;
                m_controller.radius = passFactorRadius;
			}
		}

		private int distance;
		/// <summary>
		/// Shows HardAnim when the reported length is a non-zero multiple of 2000. Example: 4000
		/// triggers it and 4001 does not.
		/// </summary>
		public void BindCurStatisticsInfoShow(CurStatistics _curStatisticsInfo) {
			_curStatisticsInfo.OnLengthChangeEvent += obj => {
				// update text show
				
				distance = obj;
				if (distance % 2000 == 0 && distance != 0) {
						HardAnim.gameObject.SetActive(true);
						HardAnim.Play();
				}
			};
		}

		/// <summary>
		/// Every tag gives 1 HP, so each damaging hit costs 1.
		/// </summary>
		private int computeHitHP(string _tag) {
				return 1;
		}

        /// <summary>
        /// Taken from MainPanelLogic in Awake.
        /// </summary>
        public Animation HardAnim;
		/// <summary>
		/// Static and shared by all instances; ContainsKey on it decides whether a tag is a
		/// damaging or destructible obstacle.
		/// </summary>
		public static Dictionary<string, int> tagHitHpMap = new Dictionary<string, int> {
				{"Car", 1},
				{"FlowerCarStill", 1},
				{"FlowerCarMove", 1},
				{"FlowerBed", 1},
				{"IndicatorBoard", 1},
				{"CarStill", 1},
				{"CarMoving", 1},
				{"SpilingShort", 1},
				{"SpilingLong", 1},
				{"SpilingShortStatic", 1},
				{"SpilingLongStatic", 1},
				{"SeaObstacle1", 1},
				{"SeaObstacle2", 1},
				{"SeaObstacle3", 1},
				{"SeaObstacle4", 1},
				{"SeaObstacle5", 1},
				{"SeaObstacle6", 1},
				{"SeaObstacle7", 1},
				{"CarStillNew", 1},
				{"CarMoveNew", 1},
				{"B_SailingShip", 1},
				{"B_DeckChair_b", 1},
				{"B_DeckChair_r", 1},
				{"B_CoCo", 1},
				{"B_WoodHouse", 1},
				{"RollingStones_small", 1},
				{"RollingStones_big", 1},
				{"Snowball_small", 1},
				{"Snowball_big", 1},
				{"SpitfireMachine", 1},
				{"TotemPole", 1},
				{"TeaCup", 1}
		};

		/** special action  **/
        private GameObject shoeEffect;
        /// <summary>
        /// shoeEffect shows only during a shoe jump, via DidJump, didBounce and landing, while
        /// shoeEffect2 stays visible for as long as the item lasts.
        /// </summary>
        private GameObject shoeEffect2;
        public bool IsJumpShoeTime = false;
		/// <summary>
		/// Needs ShoeRoot from the current hero model. The new jump height applies to the next
		/// commanded jump.
		/// </summary>
		public void ActiveJumpItem(float _jumpHeight) {
				shoeEffect = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_JUMPSHOE, false);
				shoeEffect.transform.parent = ShoeRoot.transform;
				shoeEffect.transform.localPosition = Vector3.zero;
				shoeEffect.SetActive(false);
				shoeEffect2 = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_JUMPSHOE_ALWAYS, false);
				shoeEffect2.transform.parent = ShoeRoot.transform;
				shoeEffect2.transform.localPosition = new Vector3(0f, 0f, -0.29f);
				shoeEffect2.SetActive(true);
				m_jumpHeight = _jumpHeight;
				IsJumpShoeTime = true;
		}

		/// <summary>
		/// Removes both effects and brings back the normal 2.8 jump height.
		/// </summary>
		public void RestoreJump() {
				if (shoeEffect != null) {
						Destroy(shoeEffect);
				}
				if (shoeEffect2 != null) {
						Destroy(shoeEffect2);
				}
				IsJumpShoeTime = false;
				m_jumpHeight = normalJumpHeight;
		}
        public bool BInAccelerateState = false;

        private void playAnimBeforeStart() {
				string tmp = "Joke1";
				// BHMother with preview suit index 3 or 4 uses Joke4; every other case uses Joke1.
				if (curHeroType == HeroType.BHMother) {
						if (Singleton<SuitManager>.Instance.PreviewSuitIndex(HeroType.BHMother) == 4 || Singleton<SuitManager>.Instance.PreviewSuitIndex(HeroType.BHMother) == 3) {
								tmp = "Joke4";
						}
				}
                m_animation[tmp].speed = m_jokeAnimationSpeed * m_animSpeedRatio;
                m_animation[tmp].wrapMode = WrapMode.Loop;
                m_animation.CrossFade(tmp);
			}

			private float m_jokeAnimationSpeed = 1.0f;
			private bool beforeGameStart = true;

        /// <summary>
        /// TurnID is passed by reference, so PKLogic may change it.
        /// </summary>
        public void PKGameSet() {
                PKLogic.m_pIns.PKGameSet(
                        ref PKRunningLogic.m_pIns.TurnID, curHeroType,
                        PKRunningLogic.m_pIns.CurModelID,
                        GameRunningData.m_pIns.CurHeroInfo.RoleRunningInfoObj.GetPropertyCurLevel(
                                RolePropertyType.HP));
		}
		/// <summary>
		/// Sets up one NPC from the PK history of the current turn at pkNPCStartPos, creates the
		/// progress bar under the main panel when needed, and initialises it with the NPC at x 2
		/// and the player at the current position.
		/// </summary>
		public void PKGameStart(){
				PKLogic.m_pIns.ClientSetCurNPC(PKLogic.m_pIns.PKHistoryInfo.HistoryMap[PKRunningLogic.m_pIns.TurnID].NPCLevel,
				new PKNPCType[]{
						PKLogic.m_pIns.PKHistoryInfo.HistoryMap[PKRunningLogic.m_pIns.TurnID].NPCType},
				new Vector3[] {pkNPCStartPos});
	        if (PKProgressbar.m_pIns == null) {
	                PKProgressbar PKProgressbarObj = UnityEngine.Object.Instantiate(
					                                                        Resources.Load<PKProgressbar>("Tip/PKProgressbar")) as PKProgressbar;
	                PKProgressbarObj.transform.parent = MainPanelLogic.m_pIns.transform;
	                PKProgressbarObj.transform.localPosition = new Vector3(0.0f, -180.42f, 0);
	                PKProgressbarObj.transform.localScale = Vector3.one;
	        }
	        PKProgressbar.m_pIns.PKInit(
		        new PKNPCInfo(PKLogic.m_pIns.PKHistoryInfo.HistoryMap[PKRunningLogic.m_pIns.TurnID].NPCType,
										transform.position.SetX(2), PKStatus.Running),
		        new PKRoleInfo(GameRunningData.m_pIns.CurHeroType, transform.position, PKStatus.Running));
		}

		public float TimeCounterInAir { get; private set; }


		public float DistanceInAir { get; private set; }

		/// <summary>
		/// The setter acts only on a change and then tells the model's HeroSuitManager, passing
		/// whether suit index 4 is previewed.
		/// </summary>
		private bool motherWeaponRun {
				get {
						return _motherWeaponRun;
				}
				set {
						if (_motherWeaponRun != value) {
								_motherWeaponRun = value;
								RoleRunLogic.m_pIns.ModelLogicObj.CurrentModel.GetComponent<HeroSuitManager>().SetMotherWeaponPos(value, Singleton<SuitManager>.Instance.PreviewSuitIndex(HeroType.BHMother) == 4);
						}
				}
		}

		private bool _motherWeaponRun;
		/// <summary>
		/// 设置妈妈武器是比较特殊处理。
		/// </summary>
		/// <param name="_run"></param>
		private void checkMother(bool _run){
				// Only BHMother with suit index 3 or 4 changes weapon position. For every other
				// hero the field stays the same, so each call runs through these checks without
				// effect.
				if (_motherWeaponRun == _run) {
						return;
				}
				if (curHeroType == HeroType.BHMother) {
						if (Singleton<SuitManager>.Instance.PreviewSuitIndex(HeroType.BHMother) == 4 || Singleton<SuitManager>.Instance.PreviewSuitIndex(HeroType.BHMother) == 3) {
								motherWeaponRun = _run;
						}
				}
		}
		
		/// <summary>
		/// Clears the air time and air distance that CallUpdate accumulates during the glide.
		/// </summary>
		public void ResetDataInAir() {
				TimeCounterInAir = 0.0f;
				DistanceInAir = 0.0f;
        }

        #region CharacterController 
        /// <summary>
        /// Set by curModelChangeHandler, so it is null until the first model change event.
        /// </summary>
        public Hero CurHero { get; private set; }

        public GameObject ShoeRoot { get; private set; }

        /// <summary>
        /// Rebinds the hero and shoe root after a model change. The per-hero size table is built
        /// once, and the controller height and centre are applied for known heroes; the radius is
        /// left unchanged.
        /// </summary>
        private void curModelChangeHandler(GameObject _curModel) {
                CurHero = _curModel.GetComponent<Hero>();
                ShoeRoot = CurHero.ShoeRoot;
				if (map == null) {
						map = new Dictionary<int, CC>{
								{HeroType.BHSon, new CC(1.7f, new Vector3(0, 0.9f, 0.15f))}, {
										HeroType.BHFather, new CC(2.6f, new Vector3(0, 1.3f, 0.15f))
								}, {
										HeroType.BHMother, new CC(2.24f, new Vector3(0, 1.08f, 0.15f))
								}, {
										HeroType.Sugar, new CC(1.6f, new Vector3(0, 0.76f, 0.2f))
								}, {
										HeroType.XiaoMing, new CC(1.9f, new Vector3(0, 0.9f, 0.15f))
								}, {
										HeroType.MeiXian, new CC(2.24f, new Vector3(0, 1.04f, 0.15f))
								}, {
										HeroType.IronFaceMan, new CC(2.4f, new Vector3(0, 1.2f, 0.15f))
								},
								{HeroType.Panada, new CC(1.8f, new Vector3(0, 0.9f, 0.1f))
								}
						};
				}
				if (map.ContainsKey(CurHero.HeroType)) {
						m_controller.height = map[CurHero.HeroType].Height;
						m_controller.center = map[CurHero.HeroType].Center;
				}
		}

		/// <summary>
		/// Per-hero controller height and centre.
		/// </summary>
		private struct CC {
				public float Height;
				public Vector3 Center;

				public CC(float _height, Vector3 _center) {
						Height = _height;
						Center = _center;
				}
		}

		private IDictionary<int, CC> map;
       
		/// <summary>
		/// Static events hold a reference to this controller until OnDisable removes it. Both
		/// methods read the same cached titan client, so the same handler is added and removed.
		/// </summary>
		private void OnEnable() {
                ModelLogic.OnModelChangeEvent += curModelChangeHandler;
				RoleRunLogic.OnTitanStateChange += curTitanLogicClient.OnTitanStateChangeHandler;
				RoleRunLogic.OnLightningStateChange += onLightningStateChangeHandler;
		}

		private void OnDisable() {
				ModelLogic.OnModelChangeEvent -= curModelChangeHandler;
				RoleRunLogic.OnTitanStateChange -= curTitanLogicClient.OnTitanStateChangeHandler;
				RoleRunLogic.OnLightningStateChange -= onLightningStateChangeHandler;
		}

		private bool beInLightningState = false;
		/// <summary>
		/// Entering lightning plays effects, swaps the texture and deals a light 1 HP hit that
		/// bypasses the shield and invincibility checks, then schedules postLightn for when the
		/// sound ends. Leaving it cancels that call. DispatchCommand swaps left and right while
		/// lightning lasts.
		/// </summary>
		private void onLightningStateChangeHandler(bool _beInLightningState) {
				beInLightningState = _beInLightningState;
				if (beInLightningState) {
						RoleRunLogic.m_pIns.ShowLightningEffect();
						SoundController.m_pIns.PlaySoundByName("LightnDown");
						SwitchRoleTextureLogic.m_pIns.SwitchTexture();
								playHurtAnim(computeHitHP(CommonStr.Instance.CarStr), true);
						Invoke("postLightn", SoundController.m_pIns.GetSoundClipByName("LightnDown").length);
				} else {
						RoleRunLogic.m_pIns.ResetLightningEffect();
						RoleRunLogic.m_pIns.ResetLightningEffectAfter();
						CancelInvoke("postLightn");
				}
		}

		/// <summary>
		/// Runs after the lightning sound finishes, unless leaving lightning cancelled it.
		/// </summary>
		private void postLightn() {
				RoleRunLogic.m_pIns.ShowLightningEffectAfter();
				SoundController.m_pIns.PlaySoundByName("Vertigo");
		}

		#endregion

        #region MoveBehavior
        /// <summary>
        /// Replaces the movement strategy and points MoveDirection along the current forward
        /// vector; any state held by the previous behaviour is dropped.
        /// </summary>
        public void ChangeRoleMoveBehavior(RoleMoveType moveType) {
                _roleMove = RoleMoveUtility.CreateRoleMoveBehavior(moveType, this);
                MoveDirection = transform.forward;
        }
        #endregion

        #region TutorialSlowdown

        /// <summary>
        /// tutorialLength is passed by reference to CheckPosTutorial, which may change it.
        /// runSpeedBak uses -1 to mean no slowdown active.
        /// </summary>
        private float tutorialLength = 25.0f;
        private float runSpeedBak = -1.0f;
        private SlowDown slowDuwnObj;

	    /// <summary>
	    /// Saves the current speed, then starts or restarts the SlowDown curve from it over
	    /// tutorialLength.
	    /// </summary>
	    public void TutorialSlowDown() {
	            bakRunSpeed();
	            if (slowDuwnObj == null) {
	                    slowDuwnObj = new SlowDown(tutorialLength, runSpeedBak);
	            } else {
	                    slowDuwnObj.Init(tutorialLength, runSpeedBak);
	            }
	    }

	    /// <summary>
	    /// While a slowdown is active during the tutorial, the run speed comes from the SlowDown
	    /// curve each step.
	    /// </summary>
	    private void tutorialUpdate() {
	            if (!Singleton<TutorialControl>.Instance.IsTutorialEnable) {
	                    return;
	            }
	            if (runSpeedBak > 0) {
	                    m_runSpeed = slowDuwnObj.Update();
	            }
	    }

	    private void bakRunSpeed() {
	            runSpeedBak = m_runSpeed;
	    }

	    /// <summary>
	    /// Puts the saved speed back and returns to the -1 state, so a second call does nothing.
	    /// </summary>
	    private void restoreRunSpeed() {
	            if (runSpeedBak > 0) {
	                    m_runSpeed = runSpeedBak;
	                    runSpeedBak = -1;
	            }
	    }

	    /// <summary>
	    /// Runs once per CallUpdate after movement, with the pre-move position.
	    /// </summary>
	    private void CheckTutorialEvent(Vector3 lastPos) {
	            // tutorialUpdate
	            tutorialUpdate();
	            // check distance finished 
	            Singleton<UpgradeTutorial>.Instance.CheckPosTutorial(lastPos, ref tutorialLength);
	    }
	    #endregion
	}
