/*
 * Holds the state and per-frame logic of one racing vehicle, driven by the host, by an AI or as a
 * pingminche, and moves it by writing the rigidbody transform directly rather than through physics
 * forces. Each frame CalcMoveDirection turns speed, steering input, jump, the collision rebound
 * queues and the ground probes into one displacement. UpdateCurCheckPointId, CheckWrongSide and
 * the boost, shield and lose-control triggers change the fields that CalcMoveDirection reads. A
 * change between car, boat and craft hands over to a new NPC built by LogicGame; BeginSecondChange
 * and InheritSkillStatus copy the angle, effect, timers and HP to it. Race-wide state such as
 * checkpoints, laps, mode, rank and score lives in LogicGame.instance, which this class both reads
 * and drives.
 */
using System.Collections.Generic;
using UGUI;
using UnityEngine;
using UI;

public class NPC
{
  #region 创建实例
  /// <summary>
  /// Static and shared by all NPCs: each constructor takes the current value as its id and then
  /// increments it, so ids are distinct within one run.
  /// </summary>
  public static int INS_ID_SEED = 0;
  public int mInsId;

  /// <summary>
  /// The driver type is chosen here: pingminche when isPingminChe is true, otherwise AI. The host
  /// role (mDriverType 0, which is also the field default) is not set by this constructor, so
  /// pIsHost has to be assigned afterwards. Passing prev copies only the three AI prefab paths;
  /// every other field is copied by InheritSkillStatus, not here.
  /// </summary>
  public NPC(bool isPingminChe = false, NPC prev = null)
  {
    mInsId = INS_ID_SEED++;
    if (isPingminChe)
    {
      pIsPingminChe = isPingminChe;
    }
    else
    {
      pIsAi = true;
    }
    if (prev != null)
    {
      mAiCarPrefabPath = prev.mAiCarPrefabPath;
      mAiBoatPrefabPath = prev.mAiBoatPrefabPath;
      mAiCraftPrefabPath = prev.mAiCraftPrefabPath;
    }
    mDelayDestroyPingminChe = 0f;
    mDelayDestroyAiChe = 0f;
    // The first retune delay for AiCarChangeMaxSpeed falls between 1.5 and 4.5 s, so separate AI
    // cars start retuning at different moments. Later resets inside that method use a range of 2.5
    // to 4.5 s instead.
    changeMaxSpeedTi = 3f + UnityEngine.Random.Range(-1.5f, 1.5f);
    firstMaxSpeed = 0f;
    // DoInit is virtual, so an override runs here, before the body of any derived constructor.
    DoInit();
  }

  public bool IsEquals(NPC obj)
  {
    // Identity is decided by instance id rather than by reference; obj must not be null.
    return mInsId == obj.mInsId;
  }
  #endregion

  #region Monobehaviour相关
  public GameObject mMainGO;
  /// <summary>
  /// The visible body, found by SetRigidbodyAndCollider. Spins, transform rolls, effects and the
  /// character all act on it, while the driving logic moves mRigidbodyTransform.
  /// </summary>
  public Transform mBodyTransform;
  public Rigidbody mRigidbody;
  public Transform mRigidbodyTransform;
  #endregion

  public Object mCharacterObj;
  public float mDelayDestroyPingminChe;
  public float mDelayDestroyAiChe;
  /// <summary>
  /// Tumble countdowns. While a value is above 0, CalcMoveDirection flies the car upward and spins
  /// it instead of driving. Collisions and AiCarDead set them to 2 s, and they only do so while the
  /// value is at or below 0.
  /// </summary>
  public float mFangunTimeToDestroyPingminChe;
  public float mFangunTimeToDestroyAiChe;

  public float mLastChangeTi;

  public CarBehaviour mCarBehaviour;

  #region AI系统相关

  private int mAI_id;
  public int pAI_id
  {
    get
    {
      return mAI_id;
    }

    set
    {
      mAI_id = value;
    }
  }

  private float mAI_ReLiveTi;
  public float pAI_ReLiveTi
  {
    get
    {
      return mAI_ReLiveTi;
    }

    set
    {
      mAI_ReLiveTi = value;
    }
  }

  private int mHp;
  public int pHp
  {
    get
    {
      return mHp;
    }

    set
    {
      mHp = value;
    }
  }

  private int mMaxHp;
  public int pMaxHp
  {
    get
    {
      return mMaxHp;
    }

    set
    {
      mMaxHp = value;
    }
  }

  public float mMoveSpeed;
  public float mNowSpeed;
  public float mNoCollideTime;

  public ItemArchiveInfo PetData
  {
    get
    {
      return petData;
    }

    set
    {
      petData = value;
    }
  }

  public ItemInfo PetInfo
  {
    get
    {
      return petInfo;
    }

    set
    {
      petInfo = value;
    }
  }

  private Pet mPet;
  public Pet pPet
  {
    get
    {
      return mPet;
    }

    set
    {
      mPet = value;
    }
  }

  /// <summary>
  /// Holds one of 0 car, 1 boat or 2 craft, so the three flags below are mutually exclusive and a
  /// new NPC starts as a car. Each setter acts only on true; assigning false leaves the type as it
  /// was.
  /// </summary>
  private int mVehicleType;

  public bool pIsCar
  {
    get
    {
      return mVehicleType == 0;
    }
    set
    {
      if (value)
      {
        mVehicleType = 0;
      }
    }
  }

  public bool pIsBoat
  {
    get
    {
      return mVehicleType == 1;
    }
    set
    {
      if (value)
      {
        mVehicleType = 1;
      }
    }
  }

  public bool pIsCraft
  {
    get
    {
      return mVehicleType == 2;
    }
    set
    {
      if (value)
      {
        mVehicleType = 2;
      }
    }
  }

  /// <summary>
  /// Holds one of 0 host, 1 AI or 2 pingminche, with the same rules as the vehicle type: mutually
  /// exclusive flags, and setters that ignore false.
  /// </summary>
  private int mDriverType;
  public bool pIsHost
  {
    get
    {
      return mDriverType == 0;
    }
    set
    {
      if (value)
      {
        mDriverType = 0;
      }
    }
  }
  public bool pIsAi
  {
    get
    {
      return mDriverType == 1;
    }
    set
    {
      if (value)
      {
        mDriverType = 1;
      }
    }
  }
  public bool pIsPingminChe
  {
    get
    {
      return mDriverType == 2;
    }
    set
    {
      if (value)
      {
        mDriverType = 2;
      }
    }
  }

  public bool mIsInvisible;
  private float mInvisibleTime;

  public bool mSpeedUp;
  public bool mSpeedDown;
  public bool mIsJump;
  public float mAiCPOffset;

  public float mAxisH;

  //漂移参数
  public float mDrift;//漂移值   左为正值  右为负值
  /// <summary>
  /// Also sets the pitch of a boat's body during the second half of a form change, at -20 times
  /// this value.
  /// </summary>
  public float mUp;//点击方位，点取侧边为1 点取中心为0
  public DriftType mDT;
  #endregion

  #region 角色选择相关

  public Animation mCharacterAnima;
  private GameObject mCharacterGo;

  private SkinnedMeshRenderer mCharacterRenderer;
  private Shader mCharacterOldShader;

  /// <summary>
  /// The craft and character records are assigned only in the host branch of InitCapability. The
  /// pet pair can also be set through PetData and PetInfo. The skill checks below read
  /// characterInfo and characterData together.
  /// </summary>
  private ItemArchiveInfo craftData;
  private ItemInfo craftInfo;
  private ItemArchiveInfo characterData;
  private ItemInfo characterInfo;
  private ItemArchiveInfo petData;
  private ItemInfo petInfo;

  public GameObject pCharacterGo
  {
    get
    {
      return mCharacterGo;
    }

    set
    {
      mCharacterGo = value;
    }
  }

  private EPropBoxItem curPropItem;
  public EPropBoxItem pCurPropItem
  {
    get
    {
      return curPropItem;
    }

    set
    {
      curPropItem = value;
    }
  }

  private uint curCharacterModelNum;
  public uint pCurCharacterModelNum
  {
    get
    {
      return curCharacterModelNum;
    }

    set
    {
      curCharacterModelNum = value;
    }
  }

  /// <summary>
  /// Maps 0 to 4 onto five character prefabs; any other number falls back to the same prefab as 4.
  /// The number is stored even when SetCharacter(Object) then ignores the load because a character
  /// already exists.
  /// </summary>
  public void SetCharacter(uint randomCharacterNum)
  {
    string modelPath = string.Empty;
    curCharacterModelNum = randomCharacterNum;
    if (randomCharacterNum == 0)
    {
      modelPath = "Charater/Boy002";
    }
    else if (randomCharacterNum == 1)
    {
      modelPath = "Charater/Girl002";
    }
    else if (randomCharacterNum == 2)
    {
      modelPath = "Charater/Boy003";
    }
    else if (randomCharacterNum == 3)
    {
      modelPath = "Charater/Girl004";
    }
    else if (randomCharacterNum == 4)
    {
      modelPath = "Charater/Boy001";
    }
    else
    {
      modelPath = "Charater/Boy001";
    }
    SetCharacter(Resources.Load(modelPath));
  }

  public void SetCharacter(string prefabPath)
  {
    SetCharacter(Resources.Load(prefabPath));
  }

  /// <summary>
  /// Only the first call that gets a non-null object does anything. After that mCharacterObj is set
  /// and later calls are ignored, so an existing NPC cannot swap its character. mBodyTransform must
  /// already exist and contain a PlayerSeat child, so SetRigidbodyAndCollider has to run first. The
  /// original shader is cached because invisibility replaces it and UpdateInvisible puts it back.
  /// </summary>
  public void SetCharacter(Object obj)
  {
    if (mCharacterObj == null && obj != null)
    {
      mCharacterObj = obj;
      mCharacterGo = GameObject.Instantiate(mCharacterObj) as GameObject;
      mCharacterGo.transform.SetParent(mBodyTransform.Find("PlayerSeat"), false);
      mCharacterAnima = mCharacterGo.GetComponentInChildren<Animation>();
      mCharacterRenderer = mCharacterGo.GetComponentInChildren<SkinnedMeshRenderer>();
      if (mCharacterRenderer != null)
      {
        mCharacterOldShader = mCharacterRenderer.material.shader;
      }
    }
  }

  #endregion

  #region 设置Rigidbody/Collider

  public void SetRigidbodyAndCollider()
  {
    // The vehicle type must be settled before this call, because it picks the collider size and
    // the physic material. All three branches freeze the rigidbody and turn off gravity:
    // CalcMoveDirection moves the vehicle by writing mRigidbodyTransform.position and applies its
    // own gravity. mMainGO must have a PhsRoot child to carry the box collider.
    if (pIsCar)
    {
      mRigidbody = mMainGO.AddComponent<Rigidbody>();
      mRigidbody.mass = 1500;
      mRigidbody.drag = 1.26f;
      mRigidbody.angularDrag = 0.05f;
      mRigidbody.useGravity = false;
      mRigidbody.constraints = RigidbodyConstraints.FreezeAll;
      BoxCollider collider = mMainGO.transform.Find("PhsRoot").gameObject.AddComponent<BoxCollider>();
      collider.isTrigger = false;
      collider.center = new Vector3(0, 0.54f, 0);
      collider.size = new Vector3(1.5f, 1.07f, 3f);
      collider.material = Resources.Load<PhysicMaterial>("PhyMaterials/Car");
    }
    else if (pIsCraft)
    {
      mRigidbody = mMainGO.AddComponent<Rigidbody>();
      mRigidbody.mass = 1500;
      mRigidbody.drag = 1.26f;
      mRigidbody.angularDrag = 0.05f;
      mRigidbody.useGravity = false;
      mRigidbody.constraints = RigidbodyConstraints.FreezeAll;
      BoxCollider collider = mMainGO.transform.Find("PhsRoot").gameObject.AddComponent<BoxCollider>();
      collider.isTrigger = false;
      collider.center = new Vector3(0, 0.5f, 0.2f);
      collider.size = new Vector3(1.98f, 1.0f, 2.78f);
      collider.material = Resources.Load<PhysicMaterial>("PhyMaterials/Ship");
    }
    else
    {
      // Boat, as the remaining type: the same rigidbody settings with a longer 4.02 collider, and
      // the Ship material also used by craft.
      mRigidbody = mMainGO.AddComponent<Rigidbody>();
      mRigidbody.mass = 1500;
      mRigidbody.drag = 1.26f;
      mRigidbody.angularDrag = 0.05f;
      mRigidbody.useGravity = false;
      mRigidbody.constraints = RigidbodyConstraints.FreezeAll;
      BoxCollider collider = mMainGO.transform.Find("PhsRoot").gameObject.AddComponent<BoxCollider>();
      collider.isTrigger = false;
      collider.center = new Vector3(0, 0.5f, 0.2f);
      collider.size = new Vector3(1.5f, 1.0f, 4.02f);
      collider.material = Resources.Load<PhysicMaterial>("PhyMaterials/Ship");
    }

    // The body is taken as the first child of the first child of mMainGO, so the order of the
    // prefab hierarchy matters. SetCharacter, InheritSkillStatus and every effect attach under it.
    mBodyTransform = mMainGO.transform.GetChild(0).GetChild(0);
    mRigidbodyTransform = mRigidbody.transform;
  }

  #endregion

  #region 位移相关

  //人物速度
  public float mRotateSpeed = 250f;
  public float mMaxRotateSpeed = 160f;
  public float mRotateSpeedAcc = 30f;
  /// <summary>
  /// mMaxSpeed is the cruise target that CalcMoveDirection moves mMoveSpeed toward. mWalkSpeed is
  /// how many units per second the speed rises toward that target, and it scales every braking rate
  /// as well. InitCapability replaces these defaults for the host.
  /// </summary>
  public float mMaxSpeed = 68f;
  public float mWalkSpeed = 20f;
  public float mMoveSpeed0 = 10f;
  public float mSteerMaxRotaSpeed = 50f;
  public float mSteerRotaAcc = 70f;

  /// <summary>
  /// Stays true until StartEngineNow. While it is set, speed only coasts down, CalcAIAxisH does
  /// nothing and CheckIfReLive ignores the host.
  /// </summary>
  public bool mStopRace = true;
  /// <summary>
  /// The ground orientation from PickGround, looking from the back ground hit to the front one,
  /// with up along the sum of their normals. Steering follows it while the vehicle is near the
  /// ground.
  /// </summary>
  public Quaternion mPickRota = Quaternion.identity;

  //接触地面获取的最近高点/低点(看作块)/角度
  public RaycastHit mPickGroundHitFront;
  public RaycastHit mPickGroundHitBack;
  public float mPickHight;
  private float mPickMaxHight;
  private float mPickMinHight;

  /// <summary>
  /// Grows only on off-track frames, so any non-zero value means the previous frame was already off
  /// the track.
  /// </summary>
  private float mPickNothingTime;
  private int mPickNothingCnt;

  /// <summary>
  /// -1 means the left-turn clip, 1 the right-turn clip, 0 the drive clip, and 666 is the lock set
  /// by PlayWinAnima.
  /// </summary>
  private int mCharacterAnimaState;

  #region AI控制
  /// <summary>
  /// Starts at -1, which matches no checkpoint id, so the first call to CalcAIAxisH always computes
  /// a target.
  /// </summary>
  public int mAiCtrlCurCPId = -1;
  public Vector3 mAiCtrlTargetPoint = Vector3.zero;
  #endregion

  //移动偏移信息
  public Vector3 mMoveDirection = Vector3.zero;
  public float mExitGroupY = float.MaxValue;
  /// <summary>
  /// mMoveDelta is rebuilt every frame. mFixMoveDelta is the eased side push carried from frame to
  /// frame. mLastNormalMoveDelta is the last on-track displacement, reused for the bounce when the
  /// ground is lost.
  /// </summary>
  private Vector3 mMoveDelta = Vector3.zero;
  private Vector3 mFixMoveDelta = Vector3.zero;
  private Vector3 mLastNormalMoveDelta = Vector3.zero;
  private Vector3 mTargetDir = Vector3.zero;
  /// <summary>
  /// Derived from the displacement actually applied in the last frame, so it includes rebounds and
  /// corrections. Collision responses read it for rebound strength.
  /// </summary>
  public Vector3 mVelocity = Vector3.zero;

  //接触壁限制活路的反弹队列
  public List<float> mHulanCollisionPassList = new List<float>();
  /// <summary>
  /// Parallel to mHulanCollisionPassList, index for index, just as the two lists of other
  /// collisions pair up. Each Add and RemoveAt has to touch both lists of a pair together.
  /// </summary>
  public List<Vector3> mHulanCollisionNorList = new List<Vector3>();
  private Vector3 mLastCollisionHulanNormal = Vector3.zero;
  //接触其他碰撞体活路的反弹队列
  public List<Collision> mOtherCollisionList = new List<Collision>();
  public List<float> mOtherCollisionPassList = new List<float>();

  /// <summary>
  /// Set to false by PickGround while airborne; CalcMoveDirection then cuts the steering input to
  /// 20% each frame.
  /// </summary>
  public bool mCtrlEnable = true;

  public float changeMaxSpeedTi = 3f;

  public float firstMaxSpeed;
  public bool mIsAiFalseAddSpeed;

  public string mAiCarPrefabPath = string.Empty;
  public string mAiBoatPrefabPath = string.Empty;
  public string mAiCraftPrefabPath = string.Empty;
  /// <summary>
  /// The cap multiplier and time scale used by AddSmallSpeed. Pet triggers change them, and they go
  /// back to 1.0 and 1 when a small boost ends.
  /// </summary>
  public float addSmallSpeedUpMul_pet = 1.0f;
  public float addSmallSpeedUpDecreaseTime = 1f;
  #endregion

  #region 状态控制
  public bool mIsInvincible;
  public float mInvincibleTime;
  private GameObject mHudunEffect;
  public bool mIsLoseControl;
  /// <summary>
  /// The spin state of TriggerLoseControl: degrees still to turn, the current rate in degrees per
  /// second, and the change of that rate per second.
  /// </summary>
  private float mLoseControlRotate;
  private float mLoseControlRotateSpeed;
  private float mLoseControlRotateSpeedAdd;
  #endregion

  #region 血条显示
  private class HpTips
  {
    public UIText mTxt;
    public UIImage mBG;
    public UISlider mHpSlider;
    public Vector3 m_Pos;
    public RectTransform Rect;
  }

  private HpTips mHpTip;

  public float mHpShowTime;
  #endregion
  #region 位移参数

  /// <summary>
  /// mGravitySpeed is the falling speed; it builds only while the vehicle is above ground and is
  /// reset on landing and by TriggerJump. mJumpSpeed lifts the vehicle while it is positive.
  /// </summary>
  public float mGravitySpeed;
  public float mJumpSpeed;
  private float mDriftSpeedAddByPet;
  /// <summary>
  /// The steering degrees added up during a host drift. It is reset whenever mDT is DOWN.
  /// </summary>
  private float mDriftRotaAngleTotal;
  #endregion
  public virtual void DoInit()
  {
    mIsAiFalseAddSpeed = false;
    firstMaxSpeed = 0f;
    mHpShowTime = 2f;
  }
  public virtual void DoUpdate(float deltaTime)
  {

  }
  public virtual void DoFixedUpdate(float deltaTime)
  {

  }
  public virtual void HideShadow()
  {

  }

  /// <summary>
  /// StopEngineNow runs first and sets mStopRace. Then the scene object is destroyed, both sounds
  /// lose their loop flag before their references are dropped, and the pet gets its own DoDestroy.
  /// </summary>
  public virtual void DoDestroy()
  {
    StopEngineNow();
    if (mMainGO != null)
    {
      GameObject.Destroy(mMainGO);
      mMainGO = null;
    }
    if (mEngineSound != null)
    {
      mEngineSound.pLoop = false;
      mEngineSound = null;
    }
    if (mDriftSound != null)
    {
      mDriftSound.pLoop = false;
      mDriftSound = null;
    }
    if (mPet != null)
    {
      mPet.DoDestroy();
      mPet = null;
    }
  }

  #region 计算移动

  public void CheckIfReLive()
  {
    // HP at or below 0 starts death once: the stopped engine marks a death already handled. The
    // player gets two revive offers, and after that the race or endless run ends.
    if (pIsHost && pHp <= 0 && !mStopRace)
    {
      // Clamped so that a hit larger than the remaining HP does not leave a negative value.
      pHp = 0;
      StopEngineNow();
      if (!LogicGame.instance.mRaceOver && LogicGame.instance.pReLiveCnt < 2)
      {
        // Begin receives OnBlockOPReLive as its callback, with null as the user data.
        UIPageSystem.instance.pBlockOP.Begin(2f, OnBlockOPReLive, null);
      }
      else if (!LogicGame.instance.mRaceOver && LogicGame.instance.pReLiveCnt >= 2)
      {
        if (!LogicGame.instance.pCurMissionInfo.pMissionCfg.pIsEndless)
        {
          LogicGame.instance.FinishGame(false);
        }
        else
        {
          LogicGame.instance.FinishEndless();
        }
      }
    }
  }

  private void OnBlockOPReLive(object userData)
  {
    // Checks mRaceOver again, because the race state can change during the 2 s block before the
    // callback runs.
    if (!LogicGame.instance.mRaceOver)
    {
      LogicGame.instance.PauseGame(true);
      LogicGame.instance.ShowReLive();
    }
  }

  public void AiCarDead()
  {
    // Guarded by the timer, so calls made during a running tumble neither restart it nor replay
    // the sound. Velocity is rescaled to mMaxSpeed, or set along forward when it is zero, because
    // the tumble drifts at 1.5 times mVelocity. With mMaxSpeed 68 that gives 102 units per second
    // of drift, plus 20 upward.
    if (pIsAi && mFangunTimeToDestroyAiChe <= 0)
    {
      mFangunTimeToDestroyAiChe = 2f;
      if (mVelocity != Vector3.zero)
      {
        mVelocity = mVelocity.normalized * mMaxSpeed;
      }
      else
      {
        mVelocity = mRigidbodyTransform.forward * mMaxSpeed;
      }
      HideShadow();
      AudioSystem.instance.pSound.PlayGameSound("hit");
    }
  }
  private void ClearCollisionsList()
  {
    mOtherCollisionList.Clear();
    mHulanCollisionNorList.Clear();
  }
  /// <summary>
  /// Adds the rebound queues to mMoveDelta, so it has to run after mMoveDelta is reset for the
  /// frame. Each entry pushes along its normal by its pass value times deltaTime. The pass value
  /// then eases toward -0.5 rather than 0, so it crosses zero in finite time and the entry is
  /// removed. For example, pass 10 at deltaTime 0.02 becomes 10 + (-0.5 - 10) * 0.1 = 8.95.
  /// </summary>
  public void CalcCollisionsList(float deltaTime)
  {
    if (mHulanCollisionNorList.Count > 0)
    {
      // Walks backward so that RemoveAt does not shift entries that are still to be visited.
      for (int i = mHulanCollisionNorList.Count - 1; i >= 0; i--)
      {
        mMoveDelta += mHulanCollisionNorList[i] * mHulanCollisionPassList[i] * deltaTime;
        mHulanCollisionPassList[i] = Mathf.Lerp(mHulanCollisionPassList[i], -0.5f, deltaTime * 5f);
        if (mHulanCollisionPassList[i] < 0f)
        {
          mHulanCollisionPassList.RemoveAt(i);
          mHulanCollisionNorList.RemoveAt(i);
        }
      }
      // While any wall rebound is live, speed loses 20% scaled by 3 * deltaTime each frame, about
      // 1.2% at deltaTime 0.02.
      mMoveSpeed = Mathf.Lerp(mMoveSpeed, mMoveSpeed * 0.8f, deltaTime * 3f);
    }
    if (mOtherCollisionList.Count > 0)
    {
      for (int i = mOtherCollisionList.Count - 1; i >= 0; i--)
      {
        // The contact normal is flattened onto the plane of the vehicle's up, so a rebound from
        // another NPC never lifts or sinks the car. The Collision object is kept and read every
        // frame until its entry expires.
        Vector3 rebondNor = Vector3.ProjectOnPlane(mOtherCollisionList[i].contacts[0].normal, mRigidbodyTransform.up);
        mMoveDelta += rebondNor * mOtherCollisionPassList[i] * deltaTime;
        mOtherCollisionPassList[i] = Mathf.Lerp(mOtherCollisionPassList[i], -0.5f, deltaTime * 2f);
        if (mOtherCollisionPassList[i] < 0f)
        {
          mOtherCollisionList.RemoveAt(i);
          mOtherCollisionPassList.RemoveAt(i);
        }
      }
      // About 1.1% of speed is lost per frame at deltaTime 0.02 while rebounds from other NPCs are
      // live. This loss stacks with the wall damping when both queues hold entries.
      mMoveSpeed = Mathf.Lerp(mMoveSpeed, mMoveSpeed * 0.72f, deltaTime * 2f);
    }
  }

  /// <summary>
  /// 计算位移量
  /// </summary>
  /// <param name="deltaTime"></param>
  public virtual void CalcMoveDirection(float deltaTime)
  {
    // Protects the division by deltaTime that sets mVelocity at the end; a zero step leaves all
    // state untouched.
    if (deltaTime == 0)
    {
      return;
    }

    // The skill timers tick before the early returns below, so they keep running during a tumble.
    UpdateInvisible(deltaTime);
    UpdateInvincible(deltaTime);

    if (pIsPingminChe)
    {
      // Called every frame, and called again with true once the tumble timer drops below zero.
      LogicGame.instance.CheckIfDestroyPingminChe(this, deltaTime);
      {
        if (mFangunTimeToDestroyPingminChe > 0)
        {
          // While tumbling the car does not drive. It climbs at 20 units per second, drifts at 1.5
          // times the velocity stored when the tumble began, spins 200 degrees per second on x and
          // z, and returns before any speed, collision or ground logic.
          mMoveDirection = Vector3.zero;
          mRigidbodyTransform.position += Vector3.up * 20 * deltaTime + mVelocity * 1.5f * deltaTime;
          mRigidbodyTransform.eulerAngles += new Vector3(200f * deltaTime, 0, 200f * deltaTime);
          mFangunTimeToDestroyPingminChe -= deltaTime;
          if (mFangunTimeToDestroyPingminChe < 0)
          {
            LogicGame.instance.CheckIfDestroyPingminChe(this, deltaTime, true);
          }
          return;
        }
      }
    }

    if (pIsAi)
    {
      LogicGame.instance.CheckIfDestroyAIChe(this, deltaTime);
      if (mFangunTimeToDestroyAiChe > 0)
      {
        mMoveDirection = Vector3.zero;
        mRigidbodyTransform.position += Vector3.up * 20 * deltaTime + mVelocity * 1.5f * deltaTime;
        mRigidbodyTransform.eulerAngles += new Vector3(200f * deltaTime, 0, 200f * deltaTime);
        mFangunTimeToDestroyAiChe -= deltaTime;
        if (mFangunTimeToDestroyAiChe < 0)
        {
          LogicGame.instance.CheckIfDestroyAIChe(this, deltaTime, true);
        }
        return;
      }
    }

    if (mIsLoseControl)
    {
      // Speed bleeds off at 1.5 times mWalkSpeed per second while the visible body spins; the
      // rigidbody heading is not turned. When the degrees run out, CheckIfReLive runs, so a host
      // at 0 HP is checked again once the spin is over.
      if (mMoveSpeed > 0)
      {
        mMoveSpeed = mMoveSpeed - mWalkSpeed * 1.5f * deltaTime;
        if (mMoveSpeed <= 0)
        {
          mMoveSpeed = 0;
        }
      }

      mBodyTransform.eulerAngles += new Vector3(0, mLoseControlRotateSpeed * deltaTime, 0);
      mLoseControlRotate -= mLoseControlRotateSpeed * deltaTime;
      mLoseControlRotateSpeed += mLoseControlRotateSpeedAdd * deltaTime;
      if (mLoseControlRotate < 0)
      {
        mIsLoseControl = false;
        CheckIfReLive();
      }
    }
    // Exactly one speed mode runs per frame, in this order: full boost, then small boost, then
    // normal cruise. mIsAiFalseAddSpeed sends an AI's boost through AddSpeed_AiCar, which only
    // times it.
    if (mSpeedUp)
    {
      if (mIsAiFalseAddSpeed == false)
      {
        AddSpeed(deltaTime);
      }
      else
      {
        AddSpeed_AiCar(deltaTime);
      }
    }
    else if (mSmallSpeedUp)
    {
      AddSmallSpeed(deltaTime);
    }
    else
    {
      if (!mStopRace)
      {
        // Cruise accelerates at mWalkSpeed below mMaxSpeed without a clamp, and brakes at 3 times
        // that above it with a clamp. With max 68, walk 20 and deltaTime 0.02, speed 67.9
        // overshoots to 68.3; the next frame it drops by 1.2 and is clamped to 68.
        if (mMoveSpeed < mMaxSpeed)
        {
          mMoveSpeed = mMoveSpeed + mWalkSpeed * deltaTime;
        }
        else if (mMoveSpeed > mMaxSpeed)
        {
          mMoveSpeed = mMoveSpeed - mWalkSpeed * 3f * deltaTime;
          if (mMoveSpeed < mMaxSpeed)
          {
            mMoveSpeed = mMaxSpeed;
          }
        }
      }
      else
      {
        // With the engine stopped, speed coasts down to 0 at mWalkSpeed per second.
        if (mMoveSpeed > 0)
        {
          mMoveSpeed = mMoveSpeed - mWalkSpeed * deltaTime;
          if (mMoveSpeed <= 0)
          {
            mMoveSpeed = 0;
          }
        }
      }
    }

    // The displacement starts from zero every frame. The jump, the rebound queues, forward motion,
    // side push and ground correction are all added to it before it is applied.
    this.mMoveDelta = Vector3.zero;
    if (mJumpSpeed > 0)
    {
      // mJumpSpeed is worn down by mGravitySpeed, which only builds while the vehicle is above
      // ground; the lift stops once mJumpSpeed reaches 0.
      mMoveDelta += Vector3.up * mJumpSpeed * deltaTime;
      mJumpSpeed -= mGravitySpeed * deltaTime;
    }
    
    CalcCollisionsList(deltaTime);

    mNoCollideTime += deltaTime;
    // The host is rewarded for 5 s without any collision. NotifyCollisionHulan zeroes the timer,
    // and so does NotifyCollisionOther for entry hits between visible cars.
    if (pIsHost && mNoCollideTime > 5f)
    {
      LogicGame.instance.RunComboAction(EComboAction.NoCollide);
      LogicGame.instance.SetEndlessScore(12);
      mNoCollideTime = 0f;
    }

    // Counting as on track needs both ground rays to hit and no mask-2048 collider between the
    // current checkpoint point and the vehicle. PickGround runs first and updates the jump state
    // even when the second test then fails.
    if (PickGround(deltaTime) && !PickHulanFromCheckPoint())
    {
      mPickNothingTime = 0f;
      if (!mCtrlEnable)
      {
        //当无法控制时，限制横偏
        mAxisH *= 0.2f;
      }

      // Above 0.1 of clearance the vehicle steers on its own axes. Near the ground it follows the
      // slope in mPickRota and aims 45 degrees off the slope's forward. While steering,
      // mMoveDirection is reset to straight ahead and then rotated a little toward mTargetDir.
      // Because the result is written back to the transform's forward, the turn builds up frame by
      // frame through the transform.
      if (mPickMinHight > 0.1f)
      {
        if (mAxisH > 0f)
        {
          mTargetDir = mRigidbodyTransform.forward + mRigidbodyTransform.right;
          mMoveDirection = mRigidbodyTransform.forward;
        }
        else
        if (mAxisH < 0f)
        {
          mTargetDir = mRigidbodyTransform.forward - mRigidbodyTransform.right;
          mMoveDirection = mRigidbodyTransform.forward;
        }
        else
        {
          mTargetDir = mRigidbodyTransform.forward;
        }
      }
      else
      {
        if (mAxisH > 0f)
        {
          mTargetDir = (mPickRota * Quaternion.Euler(0f, 45f, 0f)) * Vector3.forward;
          mMoveDirection = (mPickRota * Vector3.forward);
        }
        else
        if (mAxisH < 0f)
        {
          mTargetDir = (mPickRota * Quaternion.Euler(0f, -45f, 0f)) * Vector3.forward;
          mMoveDirection = (mPickRota * Vector3.forward);
        }
        else
        {
          mTargetDir = mPickRota * Vector3.forward;
        }
      }
      if (mAxisH != 0f)
      {
        // Host steering uses the steer values set by InitCapability; the AI uses mRotateSpeedAcc
        // and mMaxRotateSpeed.
        if (pIsHost)
        {
          if (mDT == DriftType.DOWN)
          {
            mRotateSpeed += deltaTime * mSteerRotaAcc;
            if (mRotateSpeed > mSteerMaxRotaSpeed)
            {
              mRotateSpeed = mSteerMaxRotaSpeed;
            }
            mDriftRotaAngleTotal = 0;
          }
          else
          {
            // During a drift (mDT not DOWN) the turn rate may exceed the normal cap until the
            // drift angle reaches StaticDef.DriftRotaAngleAtSpeedMul. With mDrift 0.5, driftMul is
            // 2, so the rate grows at mSteerRotaAcc * 2.3 and the cap doubles, to 100 for a base
            // of 50.
            mDriftRotaAngleTotal += mRotateSpeed * deltaTime;
            if (mDriftRotaAngleTotal < StaticDef.DriftRotaAngleAtSpeedMul)
            {
              float driftMul = 1.5f + Mathf.Abs(this.mDrift);
              mRotateSpeed += deltaTime * mSteerRotaAcc * (driftMul + 0.3f);
              if (mRotateSpeed > mSteerMaxRotaSpeed * driftMul)
              {
                mRotateSpeed = mSteerMaxRotaSpeed * driftMul;
              }
            }
            else
            {
              mRotateSpeed += deltaTime * mSteerRotaAcc;
              if (mRotateSpeed > mSteerMaxRotaSpeed)
              {
                mRotateSpeed = mSteerMaxRotaSpeed;
              }
            }
          }
        }
        else
        {
          mRotateSpeed += deltaTime * mRotateSpeedAcc;
          if (mRotateSpeed > mMaxRotateSpeed)
          {
            mRotateSpeed = mMaxRotateSpeed;
          }
        }
        // The turn per frame is mRotateSpeed times a speed factor clamped to 0.5..0.7, times the
        // absolute input. At 50 degrees per second, full speed and full input that is 35 degrees
        // per second, or 0.7 degrees at deltaTime 0.02. The last argument 0 keeps the vector's
        // length.
        mMoveDirection = Vector3.RotateTowards(mMoveDirection, mTargetDir, mRotateSpeed * Mathf.Clamp(mNowSpeed / mMaxSpeed, 0.5f, 0.7f) * Mathf.Deg2Rad * deltaTime * (mAxisH > 0 ? mAxisH : -mAxisH), 0f);
      }
      else
      {
        // With no input the direction snaps to the ground or body forward, and the turn rate
        // bleeds off five times faster than it builds.
        mMoveDirection = mTargetDir;
        if (mRotateSpeed > 0)
        {
          if (pIsHost)
          {
            mRotateSpeed -= deltaTime * mSteerRotaAcc * 5;
          }
          else
          {
            mRotateSpeed -= deltaTime * mRotateSpeedAcc * 5;
          }
        }
      }
      this.mMoveDirection = this.mMoveDirection.normalized;
      if (!mIsJump)
      {
        //非跳台 减速区域内降低速度
        if (mSpeedDown && !mIsLoseControl && mMoveSpeed > mMaxSpeed * 0.5f)
        {
          mMoveSpeed = Mathf.Lerp(mMoveSpeed, 0.5f * mMoveSpeed, deltaTime * 5f);
        }
      }
      else
      {
        //跳台 速度小幅衰减
        if(mMoveSpeed > mMaxSpeed * 0.95f)
        {
          mMoveSpeed = Mathf.Lerp(mMoveSpeed, 0.95f * mMoveSpeed, deltaTime * StaticDef.JumpSpeedDownMul);
        }
      }
      mRigidbodyTransform.forward = mMoveDirection;
      mMoveDelta += this.mMoveDirection * mMoveSpeed * deltaTime;
      // Side push for the host, applied only while steering above 80% of max speed. relateDir is
      // perpendicular to the checkpoint direction. When the car's height relative to the
      // checkpoint point plus relateDir has the same sign as mAxisH, a push along the checkpoint's
      // right is eased in, sized at twice that height difference clamped to ±30. In every other
      // case the push decays at 5 * deltaTime.
      if (mAxisH != 0 && pIsHost && mMoveSpeed > mMaxSpeed * 0.8f)
      {
        CheckPoint cp = GetCurCP();
        Vector3 relateDir = Vector3.Cross(cp.GetDirection(), mRigidbodyTransform.position - cp.GetPoint());
        if (mAxisH * (mRigidbodyTransform.position.y - (cp.GetPoint() + relateDir).y) > 0)
        {
          float sidePush = 2 * Mathf.Clamp(mRigidbodyTransform.position.y - (cp.GetPoint() + relateDir).y, -30, 30);
          mFixMoveDelta = Vector3.Lerp(mFixMoveDelta, cp.GetRightDir() * sidePush * deltaTime, deltaTime);
        }
        else
        {
          mFixMoveDelta = Vector3.Lerp(mFixMoveDelta, Vector3.zero, 5f * deltaTime);
        }
      }
      else
      {
        mFixMoveDelta = Vector3.Lerp(mFixMoveDelta, Vector3.zero, 5f * deltaTime);
      }
      mMoveDelta += mFixMoveDelta;
      //不允许飘浮
      float pickHight = PickGroundHight(mRigidbodyTransform.position + mMoveDelta);
      if (pickHight > 0)
      {
        float gravityStep = mGravitySpeed * deltaTime;
        mMoveDelta.y -= gravityStep;
        mGravitySpeed += StaticDef.GravitySpeedMul * deltaTime;
        if (mGravitySpeed * deltaTime > pickHight)
        {
          mMoveDelta.y -= pickHight - gravityStep;
          mGravitySpeed = 0;
        }
      }
      else if (pickHight < 0)
      {
        mMoveDelta.y -= pickHight;
      }
      mLastNormalMoveDelta = mMoveDelta;
    }
    else
    {
      // Off the track, speed drops 30% per frame. The first frame bounces the last on-track move
      // off the last wall normal, reversing its normal part and scaling it by 1.1: moving (0,0,1)
      // into a normal (0,0,-1) gives (0,0,-1.1). If the next frame is off the track too, the car
      // is reset to its checkpoint.
      mMoveSpeed *= 0.7f;
      if (mPickNothingTime > 0)
      {
        //连续未接触地面则直接重置
        ResetToCheckPoint(mCurCPId);
        mPickNothingTime = 0;
      }
      else
      {
        //计算此时的飞出的位移
        mMoveDelta = Vector3.Dot(-mLastNormalMoveDelta, mLastCollisionHulanNormal) * mLastCollisionHulanNormal * 2.1f + mLastNormalMoveDelta;
        mPickNothingTime += deltaTime;
      }
    }
    mRigidbodyTransform.position += mMoveDelta;

    // Velocity comes from the displacement actually applied, so the next collision response sees
    // rebounds and corrections as well.
    mVelocity = mMoveDelta / deltaTime;
    mNowSpeed = mVelocity.magnitude;
  }

  /// <summary>
  /// 接触到2048层碰撞体/赛道
  /// </summary>
  /// <param name="collision"></param>
  /// <param name="enter"></param>
  public virtual void NotifyCollisionHulan(Collision collision, bool enter)
  {
    mNoCollideTime = 0f;
    // For the host, the wall normal comes from a 50-unit ray against mask 2048 from the current
    // checkpoint point toward the contact, falling back to the contact normal when the ray misses.
    // It is also kept for the off-track bounce. The pass value is 1.2 times the velocity component
    // into the wall and can be negative; such an entry is applied once and dropped.
    if (pIsHost)
    {
      RaycastHit hulanHitInfo;
      var cp = LogicGame.instance.mCheckPointList[mCurCPId];
      var start = cp.mPoint;
      if (Physics.Raycast(start, collision.contacts[0].point - start, out hulanHitInfo, 50f, 2048))
      {
        mLastCollisionHulanNormal = hulanHitInfo.normal;
        mHulanCollisionNorList.Add(mLastCollisionHulanNormal);
        float pw = Vector3.Dot(-mVelocity, hulanHitInfo.normal) * 1.2f;
        mHulanCollisionPassList.Add(pw);
      }
      else
      {
        mLastCollisionHulanNormal = collision.contacts[0].normal;
        mHulanCollisionNorList.Add(mLastCollisionHulanNormal);
        float pw = Vector3.Dot(-mVelocity, collision.contacts[0].normal) * 1.2f;
        mHulanCollisionPassList.Add(pw);
      }
    }
    else
    {
      // AI and pingminche cars use twice the absolute component, so their pass is never negative.
      // At speed 20 straight into the wall that gives 40, against 24 for the host.
      mHulanCollisionNorList.Add(collision.contacts[0].normal);
      float pw = Vector3.Dot(-mVelocity, collision.contacts[0].normal) * 2f;
      if (pw < 0)
      {
        pw *= -1;
      }
      mHulanCollisionPassList.Add(pw);
    }
    // Entry hits by the host break the combo. Above speed 25 a hit effect appears at the contact,
    // attached to the body and destroyed after 0.5 s. Above 30 the camera also shakes, and the
    // device vibrates when that option is on.
    if (enter && pIsHost)
    {
      LogicGame.instance.StopComboNow();
      if (mNowSpeed > 25)
      {
        ContactPoint cp = collision.contacts[0];
        GameObject contactPointEffect = GameObject.Instantiate(Resources.Load("Effect/PengZhuang")) as GameObject;
        contactPointEffect.transform.position = cp.point;
        contactPointEffect.transform.forward = mMoveDirection;
        AudioSystem.instance.pSound.PlaySoundInChildren(contactPointEffect.transform, ESoundType.Game);
        contactPointEffect.transform.SetParent(mBodyTransform, true);
        GameObject.Destroy(contactPointEffect, 0.5f);
        if (mNowSpeed > 30)
        {
          CameraMgr.instance.ShakeCamera(StaticDef.CameraShakeTime, StaticDef.CameraShakeRange);
          if (PlayerArchiveMgr.instance.pPlayerArchiveInfo.pIsOpenVibrate)
          {
            Handheld.Vibrate();
          }
        }
      }
    }
  }

  public virtual void NotifyCollisionMafengwo(Collision collision)
  {
    // A pingminche starts a 2 s tumble unless one is running. An AI loses control for 1.8 s, plus
    // the third skill value when the character's skill matches. The skill lookup indexes by
    // pCharacterLevel - 1, so the level must be at least 1.
    if (pIsPingminChe)
    {
      if (mFangunTimeToDestroyPingminChe <= 0)
      {
        mFangunTimeToDestroyPingminChe = 2f;
        HideShadow();
      }
    }
    else if (pIsAi)
    {
      float aiLoseCtrlTime = 1.8f;
      if (characterInfo != null && "Character.Skill.MaFengWoAdd" == characterInfo.pCharacterCfg.pSkillThreeName)
      {
        aiLoseCtrlTime += characterInfo.pCharacterCfg.pLevelList[(int)characterData.pCharacterLevel - 1].pSkillThreeValue;
      }
      TriggerLoseControl(true, aiLoseCtrlTime);
    }
  }

  /// <summary>
  /// 接触到相同Layer其他Npc的碰撞体
  /// </summary>
  /// <param name="collision"></param>
  /// <param name="other"></param>
  public virtual void NotifyCollisionOther(Collision collision, NPC other, bool enter)
  {
    // Only entry events count; stay and exit calls return at once.
    if (!enter)
    {
      return;
    }
    // When either car is invisible the hit has no effect, except that an invisible car passing
    // through gets a small boost.
    if (mIsInvisible || other.mIsInvisible)
    {
      if (mIsInvisible)
      {
        TriggerSmallSpeedUp();
      }
      return;
    }
    mNoCollideTime = 0f;
    // A pingminche hit by any car that is not a pingminche starts its tumble and returns, so it
    // never queues a rebound. The hit sound plays only when the other car is the host.
    if (pIsPingminChe && !other.pIsPingminChe && mFangunTimeToDestroyPingminChe <= 0)
    {
      mFangunTimeToDestroyPingminChe = 2f;
      if (mVelocity != Vector3.zero)
      {
        mVelocity = mVelocity.normalized * mMaxSpeed;
      }
      else
      {
        mVelocity = mRigidbodyTransform.forward * mMaxSpeed;
      }
      HideShadow();
      if (other.pIsHost)
      {
        AudioSystem.instance.pSound.PlayGameSound("hit");
      }
      return;
    }
    // The pet checks run only when the host hits a pingminche with pet item 40001 or 40005. A
    // successful 40001 check queues no rebound entry. A successful 40005 check gives a small boost
    // with multiplier 1.0 and time scale 0.7 instead of a rebound. Any other hit queues a rebound.
    if (pIsHost && other.pIsPingminChe && petData != null && petData.pItemId == 40001u && pPet != null && pPet.IfTriggerNoSpeedDownHitPMC())
    {
    }
    else if (pIsHost && other.pIsPingminChe && petData != null && petData.pItemId == 40005u && pPet != null && pPet.IfTriggerSpeedUpHitPMC())
    {
      addSmallSpeedUpMul_pet = 1.0f;
      addSmallSpeedUpDecreaseTime = 0.7f;
      TriggerSmallSpeedUp();
    }
    else
    {
      Vector3 rebondNor = Vector3.ProjectOnPlane(collision.contacts[0].normal, mRigidbodyTransform.up);
      // Rebound strength is the closing speed along the flattened normal: this car's speed into it
      // plus the other car's speed along it. Hitting a stationary car at 30 gives 30.
      float otherSpeedValue = Vector3.Dot(-mVelocity, rebondNor) + Vector3.Dot(other.mVelocity, rebondNor);
      mOtherCollisionPassList.Add(otherSpeedValue);
      mOtherCollisionList.Add(collision);
    }
    if (enter && pIsHost && other.pIsPingminChe)
    {
      // When the host hits a pingminche with a shield up, a tip and a sound play, and the method
      // returns before the combo break and hit effect below. Without a shield, damage is applied
      // and death is checked.
      if (mIsInvincible)
      {
        if (null != LogicGame.instance.mUIPage)
        {
          LogicGame.instance.mUIPage.ShowDefenseTip();
          AudioSystem.instance.pSound.PlayGameSound("Shield");
        }
        return;
      }
      else
      {
        // Campaign damage grows with the mission id: id 10 gives (2 + 4.8) * 1.5 = 10.2, truncated
        // to 10. Endless maps 1 to 3 deal 15, 20 or 25, and any other map id deals nothing.
        if (!LogicGame.instance.pCurMissionInfo.pMissionCfg.pIsEndless)
        {
          Onhurt((int)(((LogicGame.instance.pCurMissionInfo.pItemId * 0.2f) + 4.8f) * 1.5f));
        }
        else
        {
          if (LogicEndless.instance.pSelectedMapId == 1)
            Onhurt(15);
          else if (LogicEndless.instance.pSelectedMapId == 2)
            Onhurt(20);
          else if (LogicEndless.instance.pSelectedMapId == 3)
            Onhurt(25);
        }
        CheckIfReLive();
      }
    }
    if (enter && pIsHost)
    {
      // The same effect as for wall hits, but the camera shake needs speed above 50 instead of 30.
      LogicGame.instance.StopComboNow();
      if (mNowSpeed > 25)
      {
        ContactPoint cp = collision.contacts[0];
        GameObject contactPointEffect = GameObject.Instantiate(Resources.Load("Effect/PengZhuang")) as GameObject;
        contactPointEffect.transform.position = cp.point;
        contactPointEffect.transform.forward = mMoveDirection;
        AudioSystem.instance.pSound.PlaySoundInChildren(contactPointEffect.transform, ESoundType.Game);
        contactPointEffect.transform.SetParent(mBodyTransform, true);
        GameObject.Destroy(contactPointEffect, 0.5f);
        if (mNowSpeed > 50)
        {
          CameraMgr.instance.ShakeCamera(StaticDef.CameraShakeTime, StaticDef.CameraShakeRange);
          if (PlayerArchiveMgr.instance.pPlayerArchiveInfo.pIsOpenVibrate)
          {
            Handheld.Vibrate();
          }
        }
      }
    }
  }

  #endregion

  #region 检查地表

  /// <summary>
  /// 检测前后地面并记录地面信息
  /// </summary>
  /// <param name="deltaTime"></param>
  public bool PickGround(float deltaTime = 0.0166f)
  {
    // Casts two rays straight down, up to 50 units against mask 1024, from 5 units above points 1
    // unit ahead of and behind the vehicle. Both must hit, or the call counts a miss and returns
    // false.
    Vector3 sphereDir = Vector3.down;
    Vector3 frontPos = mRigidbodyTransform.position + mRigidbodyTransform.forward * 1f;
    Vector3 backPos = mRigidbodyTransform.position - mRigidbodyTransform.forward * 1f;
    frontPos.y += 5;
    backPos.y += 5;
    if (Physics.Raycast(frontPos, sphereDir, out mPickGroundHitFront, 50f, 1024)
      && Physics.Raycast(backPos, sphereDir, out mPickGroundHitBack, 50f, 1024))
    {
      // The name of the collider under the front point chooses the form: Ground001 means car,
      // Ground002 boat, and anything else craft. A mismatch starts a change, which
      // BeginFirstChange ignores while one is already running.
      if (mPickGroundHitFront.collider.name == "Ground001")
      {
        if (!pIsCar)
        {
          BeginFirstChange("car");
        }
      }
      else if (mPickGroundHitFront.collider.name == "Ground002")
      {
        if (!pIsBoat)
        {
          BeginFirstChange("boat");
        }
      }
      else
      {
        if (!pIsCraft)
        {
          BeginFirstChange("craft");
        }
      }
      //记录地板当前倾角
      mPickRota = Quaternion.LookRotation(mPickGroundHitFront.point - mPickGroundHitBack.point, mPickGroundHitFront.normal + mPickGroundHitBack.normal);
      //记录地板当前高度 以及目前最高点和最低点
      mPickMinHight = mRigidbodyTransform.position.y - mPickGroundHitBack.point.y;
      mPickMaxHight = mRigidbodyTransform.position.y - mPickGroundHitFront.point.y;
      // After the swap, mPickMinHight holds the smaller clearance of the two points.
      // CalcMoveDirection uses it to choose between body-relative and slope-following steering.
      if (mPickMinHight > mPickMaxHight)
      {
        float tmp = mPickMaxHight;
        mPickMaxHight = mPickMinHight;
        mPickMinHight = tmp;
      }

      // An average clearance above 0.5 starts a jump. For a body at y 10 over ground at 9.2 behind
      // and 9.6 ahead, the clearances are 0.8 and 0.4 with an average of 0.6, so mIsJump turns on
      // and control is cut. OnBeginJump and OnEndJump fire only when the state changes.
      mPickHight = (mPickMaxHight + mPickMinHight) * 0.5f;
      if (mPickHight > 0.5f)
      {
        if (!mIsJump)
        {
          mIsJump = true;
          mCtrlEnable = false;
          OnBeginJump();
        }
      }
      else
      {
        if (mIsJump)
        {
          mIsJump = false;
          mCtrlEnable = true;
          OnEndJump();
        }
      }

      mPickNothingCnt = 0;
      return true;
    }
    else
    {
      //在非赛道上
      mPickNothingCnt++;
      return false;
    }
  }

  //不检查物理碰撞而直接检查赛道是否碰到
  private bool PickHulanFromCheckPoint()
  {
    // Returns true when a mask-2048 collider lies on the straight line from the current checkpoint
    // point to the vehicle; CalcMoveDirection treats that as being off the track.
    Vector3 point = LogicGame.instance.mCheckPointList[mCurCPId].mPoint;
    Vector3 dire = mRigidbodyTransform.position - point;
    RaycastHit hulanHitInfo;
    if (Physics.Raycast(point, dire, out hulanHitInfo, dire.magnitude, 2048))
    {
      return true;
    }
    return false;
  }

  private float PickGroundHight(Vector3 p)
  {
    Vector3 sphereDir = Vector3.down;
    // The ray starts 5 units up, so the result p.y + 5 - hit - 5 is the clearance of p. A negative
    // result means p is below the surface. A miss returns 0, the same value as resting exactly on
    // the ground.
    p.y += 5;
    RaycastHit hitInfo;
    if (Physics.Raycast(p, sphereDir, out hitInfo, 50f, 1024))
    {
      return p.y - hitInfo.point.y - 5;
    }
    else
    {
      return 0;
    }
  }
  #endregion

  #region esType控制

  public virtual void CalcAIAxisH(float deltaTime)
  {
    if (mStopRace)
    {
      return;
    }
    // The target is recomputed only when the checkpoint changes. It is the point of the checkpoint
    // three ahead, moved along that checkpoint's left direction by mAiCPOffset.
    if (mAiCtrlCurCPId != mCurCPId)
    {
      mAiCtrlTargetPoint = GetNextCP(2).GetPoint() + GetNextCP(2).GetLeftDir() * mAiCPOffset;
      mAiCtrlCurCPId = mCurCPId;
    }

    Vector3 dist = mAiCtrlTargetPoint - mBodyTransform.position;
    // The cross of forward with the offset, dotted with up, is positive when the target lies to
    // the right and grows with distance and angle. It is clamped to ±1 and eased in at rate
    // deltaTime: a target 10 units straight to the right gives 10, clamped to 1.
    Vector3 myRightDir = Vector3.Cross(mBodyTransform.forward, dist);//  我的叉乘
    float myVectorPos = Vector3.Dot(myRightDir, mBodyTransform.up);
    mAxisH = Mathf.Lerp(mAxisH, Mathf.Clamp(myVectorPos, -1f, 1f), deltaTime);
  }

  #endregion

  #region 角色动画播放
  public void UpdateCharacterAnima()
  {
    if (mCharacterAnimaState == 666)
    {
      return;
    }

    // Clips are crossfaded only when the state changes, so a clip is not restarted every frame.
    // During a boost the state is forced to 0 without playing anything, so a turn clip can play
    // again as soon as steering resumes.
    if (mSpeedUp == false)
    {
      if (mAxisH < 0f && mCharacterAnimaState != -1)
      {
        mCharacterAnima["turnleft"].wrapMode = WrapMode.ClampForever;
        mCharacterAnima.CrossFade("turnleft");
        mCharacterAnimaState = -1;
      }
      else if (mAxisH > 0f && mCharacterAnimaState != 1)
      {
        mCharacterAnima["turnright"].wrapMode = WrapMode.ClampForever;
        mCharacterAnima.CrossFade("turnright");
        mCharacterAnimaState = 1;
      }
      else if (mAxisH == 0f && mCharacterAnimaState != 0)
      {
        mCharacterAnima.CrossFade("drive");
        mCharacterAnimaState = 0;
      }
    }
    else
    {
      mCharacterAnimaState = 0;
    }
  }

  public void PlayWinAnima()
  {
    // State 666 makes UpdateCharacterAnima return at once, so the finish clip is never replaced.
    mCharacterAnimaState = 666;
    mCharacterAnima.CrossFade("finish");
  }
  #endregion

  #region GridMap相关
  //当前所在检查点
  private int mCurCPId = 0;
  /// <summary>
  /// Rises each time UpdateCurCheckPointId steps forward into checkpoint 0, and falls when the car
  /// backs out of it.
  /// </summary>
  private int mCurLap;
  private float mWrongSideEscapedTime;

  public int pCurCPId
  {
    get
    {
      return mCurCPId;
    }

    set
    {
      mCurCPId = value;
    }
  }

  public int pCurLap
  {
    get
    {
      return mCurLap;
    }

    set
    {
      mCurLap = value;
    }
  }

  public void CheckWrongSide(float deltaTime)
  {
    // When the car faces more than StaticDef.COMMON_TURNAROUND_MAX_ANGLE away from the checkpoint
    // direction, input that would turn it further away is zeroed. A positive cross-product sign
    // means the car faces to the right, so positive input is dropped. After 1 s the wrong-side
    // flag shows; after 2 s the car is reset and the timer restarts. Facing back within the angle
    // clears the timer and hides the flag.
    var cp = LogicGame.instance.mCheckPointList[mCurCPId];
    float angle = Vector3.Angle(cp.GetDirection(), mRigidbodyTransform.forward);
    if (angle > StaticDef.COMMON_TURNAROUND_MAX_ANGLE)
    {
      Vector3 dir = Vector3.Cross(cp.GetDirection(), mRigidbodyTransform.forward);
      float dot = Vector3.Dot(dir, cp.GetUpDir());
      if (dot > 0)
      {
        if (mAxisH > 0f)
        {
          mAxisH = 0f;
        }
      }
      else if (dot < 0)
      {
        if (mAxisH < 0f)
        {
          mAxisH = 0f;
        }
      }
      mWrongSideEscapedTime += deltaTime;
      if (mWrongSideEscapedTime > 1)
      {
        LogicGame.instance.mUIPage.ShowWrongSideFlag();
      }
      if (mWrongSideEscapedTime > 2f)
      {
        mWrongSideEscapedTime = 0;
        ResetToCheckPoint(mCurCPId);
      }
    }
    else
    {
      mWrongSideEscapedTime = 0;
      LogicGame.instance.mUIPage.HideWrongSideFlag();
    }
  }

  //玩家距离起点的距离
  public float GetDistanceFromZero()
  {
    var cp = GetCurCP();

    return cp.mDistanceToZero + Vector3.Distance(mBodyTransform.position, cp.mPoint);
  }

  public float GetDistanceFromZeroAndLaps()
  {
    var cp = GetCurCP();
    // Laps before the current one add one full lap each, so lap 1 adds nothing. With a checkpoint
    // distance of 500, a point 20 units away, lap 2 and a lap length of 3000, the result is 3520.
    return cp.mDistanceToZero + Vector3.Distance(mBodyTransform.position, cp.mPoint) + (mCurLap - 1) * CheckPoint.mDistanceOneLap;
  }

  public Vector3 GetCurCPLineDir()
  {
    CheckPoint mapCP;
    // Takes the previous checkpoint's direction, wrapping id 0 to the last entry; this is the same
    // lookup as GetPrevCP.
    if (mCurCPId - 1 < 0)
    {
      mapCP = LogicGame.instance.mCheckPointList[LogicGame.instance.mCheckPointList.Count - 1];
    }
    else
    {
      mapCP = LogicGame.instance.mCheckPointList[mCurCPId - 1];
    }
    return mapCP.GetDirection();
  }
  public CheckPoint GetCurCP()
  {
    return LogicGame.instance.mCheckPointList[mCurCPId];
  }

  public CheckPoint GetNextCP(int n = 0)
  {
    CheckPoint mapCP;
    int count = LogicGame.instance.mCheckPointList.Count;
    // Returns the checkpoint n + 1 ahead, wrapping once past the end. With 10 checkpoints and the
    // car at id 8, GetNextCP(2) gives index 8 + 3 - 10 = 1. n + 1 must not exceed the count.
    if (mCurCPId + (n + 1) < count)
    {
      mapCP = LogicGame.instance.mCheckPointList[mCurCPId + (n + 1)];
    }
    else
    {
      mapCP = LogicGame.instance.mCheckPointList[mCurCPId + n + 1 - count];
    }
    return mapCP;
  }

  public CheckPoint GetPrevCP()
  {
    CheckPoint mapCP;
    if (mCurCPId - 1 < 0)
    {
      mapCP = LogicGame.instance.mCheckPointList[LogicGame.instance.mCheckPointList.Count - 1];
    }
    else
    {
      mapCP = LogicGame.instance.mCheckPointList[mCurCPId - 1];
    }
    return mapCP;
  }

  public float GetCurShowSpeed()
  {
    // Display speed is five times the measured speed, so 68 units per second shows as 340.
    return this.mNowSpeed * 5;
  }
  #endregion

  #region 形态转换相关
  public bool mChangingFirst;
  public bool mChangingSecond;
  public float mChangeRotaDegrees;//编形旋转度数
  public bool mCraftTurning;//飞船在方向盘转动
  public float mCraftTurnRotaDegrees;
  public string mTargetName = string.Empty;

  public void UpdateTransform(float deltaTime)
  {
    if (mChangingFirst)
    {
      // The step rate is a parabola in the degrees already turned: 10 at the start, about 120 at
      // 180 degrees and close to 10 again at 360. Times 6 that gives degrees per second, so the
      // roll starts slowly, peaks at the midpoint and eases out.
      float accDegress = (-0.003395f * (360f - mChangeRotaDegrees) * (360f - mChangeRotaDegrees) + 1.222f * (360f - mChangeRotaDegrees) + 10);
      mChangeRotaDegrees -= deltaTime * 6f * accDegress;
      mBodyTransform.Rotate(0, 0, deltaTime * (-6f) * accDegress);
      // At the midpoint the old NPC hands over. LogicGame builds the target form, and the new NPC
      // continues from the same angle through BeginSecondChange.
      if (mChangeRotaDegrees <= 180f)
      {
        mChangingFirst = false;
        NPC npc;
        if(mTargetName == "boat")
        {
          npc = LogicGame.instance.ChangeToBoat(this);
        }
        else if (mTargetName == "car")
        {
          npc = LogicGame.instance.ChangeToCar(this);
        }
        else
        {
          npc = LogicGame.instance.ChangeToCraft(this);
        }
        if (npc != null)
        {
          npc.BeginSecondChange(this);
        }
      }
    }
    else if (mChangingSecond)
    {
      float accDegress = (-0.003395f * (360f - mChangeRotaDegrees) * (360f - mChangeRotaDegrees) + 1.222f * (360f - mChangeRotaDegrees) + 10);
      mChangeRotaDegrees -= deltaTime * 6f * accDegress;
      mBodyTransform.Rotate(0, 0, deltaTime * (-6f) * accDegress);
      // The second half keeps the body's pitch fixed. Cars and craft take the rigidbody's x angle,
      // and boats use -20 times mUp.
      if (pIsCar || pIsCraft)
      {
          mBodyTransform.rotation = Quaternion.Euler(mRigidbodyTransform.eulerAngles.x, mBodyTransform.eulerAngles.y, mBodyTransform.eulerAngles.z);
      }
      else
      {
        //船的朝上方向和身体朝上方向相同
        mBodyTransform.rotation = Quaternion.Euler(-20f * mUp, mBodyTransform.eulerAngles.y, mBodyTransform.eulerAngles.z);
      }
      if (mChangeRotaDegrees <= 0)
      {
        mChangingSecond = false;
      }
    }
    else if(mCraftTurning)
    {
      // The craft turn uses the same curve with a factor of 4.5, rolls the other way, and stops
      // after 360 degrees.
      float accDegress = (-0.003395f * (360f - mCraftTurnRotaDegrees) * (360f - mCraftTurnRotaDegrees) + 1.222f * (360f - mCraftTurnRotaDegrees) + 10);
      mBodyTransform.Rotate(0, 0, deltaTime * 4.5f * accDegress);
      mCraftTurnRotaDegrees -= deltaTime * (4.5f) * accDegress;
      if (mCraftTurnRotaDegrees <= 0)
      {
        mCraftTurning = false;
      }
    }
  }

  /// <summary>
  /// 当脱离赛道，重置为赛道位置和状态
  /// </summary>
  /// <param name="cpId"></param>
  public void ResetToCheckPoint(int cpId)
  {
    // Places the car 0.5 units above the checkpoint before cpId, wrapping 0 to the last one. It
    // faces from that point toward the checkpoint after cpId, because GetNextCP reads the already
    // updated mCurCPId. Physics velocity and steering input are cleared, and mMoveSpeed is kept.
    this.mCurCPId = cpId;
    CheckPoint cp;
    if (this.mCurCPId == 0)
    {
      cp = LogicGame.instance.mCheckPointList[LogicGame.instance.mCheckPointList.Count - 1];
    }
    else
    {
      cp = LogicGame.instance.mCheckPointList[this.mCurCPId - 1];
    }
    mRigidbodyTransform.position = cp.GetPoint() + Vector3.up * 0.5f;
    mRigidbodyTransform.forward = (GetNextCP().GetPoint() - cp.GetPoint()).normalized;
    mBodyTransform.forward = mRigidbodyTransform.forward;
    mMoveDirection = mBodyTransform.forward;
    mRigidbody.velocity = Vector3.zero;
    mAxisH = 0f;
  }

  /// <summary>
  /// 判定当前处于哪个检查点
  /// </summary>
  public void UpdateCurCheckPointId()
  {
    // Moves mCurCPId one checkpoint at a time until the body lies within the segment from its
    // checkpoint to the next: past the start along its direction (startDot >= 0) and not past the
    // next one (endDot <= 0). Each pass of the for loop takes one step and breaks, and the while
    // loop scans again. Entries are matched by mId while steps wrap at the list count, so ids are
    // expected to run from 0 to count - 1.
    int totalCPCount = LogicGame.instance.mCheckPointList.Count;
    CheckPoint cpMe, cpCross;
    float startDot, endDot;
    bool needBreak = false;
    while (!needBreak)
    {
      for (int i = 0; i < totalCPCount; ++i)
      {
        cpMe = LogicGame.instance.mCheckPointList[i];
        if (cpMe.mId == this.mCurCPId)
        {
          if (i + 1 < totalCPCount)
          {
            cpCross = LogicGame.instance.mCheckPointList[i + 1];
          }
          else
          {
            cpCross = LogicGame.instance.mCheckPointList[0];
          }

          startDot = Vector3.Dot(cpMe.GetDirection(), mBodyTransform.position - cpMe.GetPoint());
          endDot = Vector3.Dot(cpCross.GetDirection(), mBodyTransform.position - cpCross.GetPoint());
          if (startDot >= 0 && endDot <= 0)
          {
            needBreak = true;
            break;
          }
          int oldId = this.mCurCPId;
          // Being behind the start moves the car back one checkpoint; otherwise it is past the
          // next one and moves forward.
          if (startDot <= 0)
          {
            this.mCurCPId--;
          }
          else
          {
            this.mCurCPId++;
          }
          if (this.mCurCPId >= totalCPCount)
          {
            this.mCurCPId = 0;
          }
          else if (this.mCurCPId < 0)
          {
            this.mCurCPId = totalCPCount - 1;
          }

          // Entering 0 from any id other than 1 counts a lap: stepping forward from the last
          // checkpoint counts, and backing from 1 to 0 does not. Backing from 0 to the last id
          // removes a lap while mCurLap is above 0. With 20 checkpoints, stepping from 19 to 0
          // raises mCurLap.
          if (this.mCurCPId == 0)
          {
            if (oldId == 1)
            {
              //do nothing
            }
            else
            {
              ++mCurLap;
              if (pIsHost)
              {
                if (this.mCurLap > 1)
                {
                  LogicGame.instance.mUIPage.RefreshLapTimeUI(LogicGame.instance.pTimeEscape);
                  if(LogicGame.instance.pCurMissionInfo.pMissionCfg.pRealRaceMode != ERaceMode.TaoTaiSaiMode && this.mCurLap == LogicGame.instance.pTotalLap)
                  {
                    var prmenu = UIPageSystem.instance.GetUIPage<UIPRaceMenu>();
                    if (null != prmenu)
                      prmenu.ShowLastRoundTips();
                  }
                }
                LogicGame.instance.mUIPage.RefreshLapCntUI(mCurLap);
              }
              // Finishing logic starts at lap 2, and the race ends once mCurLap exceeds pTotalLap.
              // When the host finishes, DuiKangSai wins, JingSuSai wins only for ranks 1 to 3,
              // XianShiSai wins, and TiaoZhanSai ends through FinishEndless.
              if (this.mCurLap > 1)
              {
                if (pIsHost)
                {
                  AudioSystem.instance.pSound.PlayGameSound("lapfinish");
                  if (this.mCurLap > LogicGame.instance.pTotalLap && LogicGame.instance.pTotalLap > 0)
                  {
                    if (LogicGame.instance.pRaceMode == ERaceMode.DuiKangSaiMode)
                    {
                      LogicGame.instance.mFinishGameTips = TextSystem.instance.pGameText.GetData("Mission.Top1.Desc");
                      LogicGame.instance.FinishGame(true);
                    }
                    else if (LogicGame.instance.pRaceMode == ERaceMode.JingSuSaiMode)
                    {
                      if (LogicGame.instance.pCurRank < 4)
                      {
                        LogicGame.instance.mFinishGameTips = TextSystem.instance.pGameText.GetData("Mission.Top3.Desc");
                        LogicGame.instance.FinishGame(true);
                      }
                      else
                      {
                        LogicGame.instance.mFinishGameTips = TextSystem.instance.pGameText.GetData("Mission.TaoTai.Fail.Desc");
                        LogicGame.instance.FinishGame(false);
                      }
                    }
                    else if (LogicGame.instance.pRaceMode == ERaceMode.XianShiSaiMode)
                    {
                      LogicGame.instance.mFinishGameTips = TextSystem.instance.pGameText.GetData("Mission.Xianshi.Desc");
                      LogicGame.instance.FinishGame(true);
                    }
                    else if (LogicGame.instance.pRaceMode == ERaceMode.TiaoZhanSaiMode)
                    {
                      LogicGame.instance.mFinishGameTips = TextSystem.instance.pGameText.GetData("Mission.Upload.Desc");
                      LogicGame.instance.FinishEndless();
                    }
                  }
                }
                else
                {
                  // When an AI finishes, the host loses in DuiKangSai. In JingSuSai the outcome
                  // follows CalculateRanking's first count for this car: 3 ends in a loss, and 2
                  // or 1 shows a tip. The AI's engine is stopped in every mode.
                  if (pIsAi && this.mCurLap > LogicGame.instance.pTotalLap && LogicGame.instance.pTotalLap > 0)
                  {
                    if (LogicGame.instance.pRaceMode == ERaceMode.DuiKangSaiMode)
                    {
                      LogicGame.instance.mFinishGameTips = TextSystem.instance.pGameText.GetData("Mission.Duikang.Fail.Desc");
                      LogicGame.instance.FinishGame(false);
                    }
                    else if (LogicGame.instance.pRaceMode == ERaceMode.JingSuSaiMode)
                    {
                      int lessMeCount = 0, lessHisCount = 0;
                      LogicGame.instance.CalculateRanking(out lessMeCount, out lessHisCount, this);
                      if (lessMeCount == 3)
                      {
                        LogicGame.instance.mFinishGameTips = TextSystem.instance.pGameText.GetData("Mission.TaoTai.Fail.Desc");
                        LogicGame.instance.FinishGame(false);
                      }
                      else if (lessMeCount == 2)
                      {
                        UIPageSystem.instance.pFloatTips.Show(TextSystem.instance.pGameText.GetData("Mission.player2.Chongxian.Desc"));
                      }
                      else if (lessMeCount == 1)
                      {
                        UIPageSystem.instance.pFloatTips.Show(TextSystem.instance.pGameText.GetData("Mission.player1.Chongxian.Desc"));
                      }
                    }
                    StopEngineNow();
                  }
                }
              }
            }
          }
          else if(this.mCurCPId == totalCPCount - 1 && oldId == 0 && this.mCurLap > 0)
          {
            --mCurLap;
            if (pIsHost)
            {
              LogicGame.instance.mUIPage.RefreshLapCntUI(mCurLap);
            }
          }
          break;
        }
      }
    }
  }
  #endregion

  #region 控制变化速度

  public float pSpeedUpDuration
  {
    get
    {
      return mSpeedUpDuration;
    }

    set
    {
      mSpeedUpDuration = value;
    }
  }

  private float mSpeedUpDuration = 2f;
  public void AddSpeed(float deltaTime)
  {
    // Boost timeline over mInterSpeedUpDuration D: accelerate at 3 times mWalkSpeed, up to 1.5
    // times mMaxSpeed, until D - 0.5; then brake at twice mWalkSpeed down to mMaxSpeed; then end
    // after D. With D = 2 the push lasts until 1.5 s and the fade runs from 1.5 to 2 s. A frame
    // landing exactly on a boundary changes nothing.
    mTimePass += deltaTime;
    if (mTimePass > 0 && mTimePass < mInterSpeedUpDuration - 0.5f)
    {
      if (mMoveSpeed < mMaxSpeed * 1.5f)
      {
        mMoveSpeed += mWalkSpeed * 3f * deltaTime;
      }
    }
    else if (mInterSpeedUpDuration - 0.5f < mTimePass && mInterSpeedUpDuration > mTimePass)
    {
      if (mMoveSpeed > mMaxSpeed)
      {
        mMoveSpeed = mMoveSpeed - mWalkSpeed * 2f * deltaTime;
      }
    }
    else if (mTimePass > mInterSpeedUpDuration)
    {
      mTimePass = 0;
      mSpeedUp = false;
      mJSEffect.SetActive(false);
      if (pIsHost && mCharacterAnimaState != 666)
      {
        mCharacterAnima.CrossFade("drive");
      }
    }
  }

  public void AddSpeed_AiCar(float deltaTime)
  {
    // Uses the same timer and ending as AddSpeed, but mMoveSpeed is left alone during the window,
    // since CalcMoveDirection skips cruise while any boost runs. Once the boost ends, cruise moves
    // the speed toward the mMaxSpeed chosen by AiCarChangeMaxSpeed.
    mTimePass += deltaTime;
    if (mTimePass > 0 && mTimePass < mInterSpeedUpDuration - 0.5f)
    {

    }
    else if (mInterSpeedUpDuration - 0.5f < mTimePass && mInterSpeedUpDuration > mTimePass)
    {

    }
    else if (mTimePass > mInterSpeedUpDuration)
    {
      mTimePass = 0;
      mSpeedUp = false;
      mJSEffect.SetActive(false);
      mIsAiFalseAddSpeed = false;
    }
  }

  public void AddSmallSpeed(float deltaTime)
  {
    // Time scale T and cap 1.2 * mMaxSpeed * addSmallSpeedUpMul_pet: accelerate until 0.6T, brake
    // to mMaxSpeed until T, and end after T. The 40006 pet values of 1.2 and 0.3 give a cap of
    // 1.44 times max and a push of 0.18 s.
    mSmallSpeedUpTimePass += deltaTime;
    if (mSmallSpeedUpTimePass > 0 && mSmallSpeedUpTimePass < (0.6f * addSmallSpeedUpDecreaseTime))
    {
      if (mMoveSpeed < mMaxSpeed * 1.2f * addSmallSpeedUpMul_pet)
      {
        mMoveSpeed += mWalkSpeed * 3f * deltaTime;
      }
      return;
    }
    else if ((0.6f * addSmallSpeedUpDecreaseTime) < mSmallSpeedUpTimePass && (1.0f * addSmallSpeedUpDecreaseTime) > mSmallSpeedUpTimePass)
    {
      if (mMoveSpeed > mMaxSpeed)
      {
        mMoveSpeed = mMoveSpeed - mWalkSpeed * 2f * deltaTime;
      }
    }
    else if (mSmallSpeedUpTimePass > (1.0f * addSmallSpeedUpDecreaseTime))
    {
      mSmallSpeedUpTimePass = 0;
      mSmallSpeedUp = false;
      mXJSEffect.SetActive(false);
      // The pet multiplier and time are put back to the defaults when the boost ends, so a later
      // small boost starts from 1.0 and 1 s unless a trigger sets them again.
      addSmallSpeedUpMul_pet = 1.0f;
      addSmallSpeedUpDecreaseTime = 1f;
    }
  }
  #endregion

  #region 技能相关
  private void UpdateInvisible(float deltaTime)
  {
    // When the timer runs out, the shader cached in SetCharacter goes back on. This needs
    // mCharacterRenderer to be set whenever invisibility is active.
    if (mIsInvisible)
    {
      mInvisibleTime -= deltaTime;
      if (mInvisibleTime < 0)
      {
        mIsInvisible = false;
        {
          mCharacterRenderer.material.shader = mCharacterOldShader;
        }
      }
    }
  }

  private void UpdateInvincible(float deltaTime)
  {
    // The shield ends once the timer drops below 0. Every path that sets mIsInvincible also
    // creates mHudunEffect, which this step switches off.
    if (mIsInvincible)
    {
      mInvincibleTime -= deltaTime;
      if (mInvincibleTime < 0)
      {
        mIsInvincible = false;
        mHudunEffect.SetActive(false);
      }
    }
  }

  #endregion

  #region 状态切换相关

  public void BeginFirstChange(string targetName)
  {
    // Starts the first half of a change unless a change is already running: it records the target,
    // starts the angle at 360 and plays the transform effect, which is created once on the
    // rigidbody transform. If ground lies within 10 units below a point just ahead, a hop of speed
    // 8 starts; unlike TriggerJump, it does not reset mGravitySpeed.
    if (mChangingFirst || mChangingSecond)
    {
      return;
    }
    this.mTargetName = targetName;
    mChangingFirst = true;
    this.mChangeRotaDegrees = 360f;
    if (mBXEffect == null)
    {
      mBXEffect = GameObject.Instantiate(Resources.Load("Effect/BianXing")) as GameObject;
      mBXEffect.transform.SetParent(mRigidbodyTransform, false);
    }
    mBXEffect.SetActive(true);
    mBXEffect.transform.GetComponentInChildren<ParticleSystem>().Play(true);

    var rayStart = mBodyTransform.position + mMoveDirection;
    rayStart.y = mBodyTransform.position.y + 1f;
    RaycastHit hitInfo;
    if (Physics.Raycast(rayStart, Vector3.down, out hitInfo, 10f, 1024))
    {
      mJumpSpeed = 8f;
    }
    if (pIsHost)
    {
      AudioSystem.instance.pSound.PlayGameSound("Bianxing");
    }
  }

  public void BeginSecondChange(NPC prev)
  {
    // Continues from the old instance's angle and takes over its transform effect, destroying any
    // effect this instance had, so the pair shares a single effect object.
    if (mChangingFirst || mChangingSecond)
    {
      return;
    }
    mChangingSecond = true;
    this.mChangeRotaDegrees = prev.mChangeRotaDegrees;
    if (mBXEffect != null)
    {
      GameObject.Destroy(mBXEffect);
    }
    mBXEffect = prev.mBXEffect;
    mBXEffect.transform.SetParent(mRigidbodyTransform, false);
  }

  #endregion

  #region 状态继承相关
  public void InheritSkillStatus(NPC prev)
  {
    // Copies the boost, shield and invisibility timers, AI id, HP, prop, model number and
    // firstMaxSpeed from the previous form, and recreates the boost and shield effects on this
    // body as needed. The BeiMiaoZhun child is moved across and placed at a fixed local offset.
    // Invisibility uses mCharacterRenderer, so SetCharacter has to run before this.
    this.mTimePass = prev.mTimePass;
    this.mInterSpeedUpDuration = prev.mInterSpeedUpDuration;
    this.mSpeedUp = prev.mSpeedUp;
    if (mSpeedUp)
    {
      if (mJSEffect == null)
      {
        mJSEffect = GameObject.Instantiate(Resources.Load("Effect/JiaSu")) as GameObject;
        mJSEffect.transform.SetParent(mBodyTransform, false);
      }
      mJSEffect.SetActive(true);
    }

    this.mIsInvincible = prev.mIsInvincible;
    this.mInvincibleTime = prev.mInvincibleTime;
    if (mIsInvincible)
    {
      if (mHudunEffect == null)
      {
        mHudunEffect = GameObject.Instantiate(Resources.Load("Effect/HuDun")) as GameObject;
        mHudunEffect.transform.SetParent(mBodyTransform, false);
      }
      mHudunEffect.SetActive(true);
    }

    this.mIsInvisible = prev.mIsInvisible;
    this.mInvisibleTime = prev.mInvisibleTime;
    if (mIsInvisible)
    {
      mCharacterRenderer.material.shader = Shader.Find("Transparent/Diffuse");
      Color color = mCharacterRenderer.material.color;
      color.a = 0.5f;
      mCharacterRenderer.material.color = color;
    }
    Transform tran = prev.mBodyTransform.Find("BeiMiaoZhun");
    if (tran != null)
    {
      tran.SetParent(mBodyTransform, false);
      tran.localPosition = new Vector3(-0.02f, 0.94f, -2.32f);
    }

    this.mAI_id = prev.mAI_id;
    this.mHp = prev.mHp;
    this.mMaxHp = prev.mMaxHp;
    this.curPropItem = prev.curPropItem;
    this.curCharacterModelNum = prev.curCharacterModelNum;

    firstMaxSpeed = prev.firstMaxSpeed;
  }

  public void BeginCraftTurn()
  {
    // Ignored while a turn is already running.
    if (mCraftTurning)
    {
      return;
    }
    mCraftTurning = true;
    mCraftTurnRotaDegrees = 360f;
  }
  #endregion

  #region 触发技能
  public void TriggerSpeedUpJSD()
  {
    // A pad boost lasts 80% of pSpeedUpDuration, which is 1.6 s at the default of 2. Resetting
    // mTimePass restarts a boost that is already running. A host with pet 40003 also calls the
    // pet's IfTriggerInvisibleJiasudai.
    mTimePass = 0;
    mSpeedUp = true;
    mInterSpeedUpDuration = mSpeedUpDuration * 0.8f;
    if (mJSEffect == null)
    {
      mJSEffect = GameObject.Instantiate(Resources.Load("Effect/JiaSu")) as GameObject;
      mJSEffect.transform.SetParent(mBodyTransform, false);
    }
    mJSEffect.SetActive(true);
    if (pIsHost)
    {
      mCharacterAnima.CrossFade("speedup");
      AudioSystem.instance.pSound.PlaySoundInChildren(mJSEffect.transform, ESoundType.Game);
      if (petData != null && pPet != null && petData.pItemId == 40003u)
      {
        pPet.IfTriggerInvisibleJiasudai();
      }
    }
  }

  public void TriggerSpeedUpN2o()
  {
    mTimePass = 0;
    mSpeedUp = true;
    // AI fake boosts last a fixed 2.4 s. Any other boost lasts pSpeedUpDuration, plus the third
    // skill value when the character's skill matches.
    if (mIsAiFalseAddSpeed)
    {
      mInterSpeedUpDuration = 2.4f;
    }
    else
    {
      if (characterInfo != null && "Character.Skill.No2Add" == characterInfo.pCharacterCfg.pSkillThreeName)
      {
        mInterSpeedUpDuration = mSpeedUpDuration + characterInfo.pCharacterCfg.pLevelList[(int)characterData.pCharacterLevel - 1].pSkillThreeValue;
      }
      else
      {
        mInterSpeedUpDuration = mSpeedUpDuration;
      }
    }
    if (mJSEffect == null)
    {
      mJSEffect = GameObject.Instantiate(Resources.Load("Effect/JiaSu")) as GameObject;
      mJSEffect.transform.SetParent(mBodyTransform, false);
    }
    mJSEffect.SetActive(true);
    if (pIsHost)
    {
      mCharacterAnima.CrossFade("speedup");
      AudioSystem.instance.pSound.PlaySoundInChildren(mJSEffect.transform, ESoundType.Game);
    }
  }

  public void TriggerSmallSpeedUp()
  {
    // The sound, combo and score of 10 go only to the host, and only when no small boost is
    // active; a repeat trigger just restarts the timer.
    if (!mSmallSpeedUp && pIsHost)
    {
      AudioSystem.instance.pSound.PlayGameSound("MiniN2o");
      LogicGame.instance.RunComboAction(EComboAction.OverOther);
      LogicGame.instance.SetEndlessScore(10);
    }
    mSmallSpeedUpTimePass = 0;
    mSmallSpeedUp = true;
    if (mXJSEffect == null)
    {
      mXJSEffect = GameObject.Instantiate(Resources.Load("Effect/XiaoJiaSu")) as GameObject;
      mXJSEffect.transform.SetParent(mBodyTransform, false);
    }
    mXJSEffect.SetActive(true);
  }

  public void TriggerSpeedDown(bool down)
  {
    // CalcMoveDirection reads this flag to slow the car on the ground. The grass effect is
    // host-only and is created once at half scale.
    mSpeedDown = down;
    if (pIsHost)
    {
      if (down)
      {
        AudioSystem.instance.pSound.PlayGameSound("grass");
        if (mInGrassEffect == null)
        {
          mInGrassEffect = GameObject.Instantiate(Resources.Load("Effect/WaHaHa")) as GameObject;
          mInGrassEffect.transform.SetParent(mBodyTransform, false);
          mInGrassEffect.transform.localScale = Vector3.one * 0.5f;
        }
        mInGrassEffect.SetActive(true);
      }
      else
      {
        if (mInGrassEffect != null)
        {
          mInGrassEffect.SetActive(false);
        }
      }
    }
  }

  public void TriggerInvisible(float t = 5.0f)
  {
    // The duration is t (5 s by default) plus the matching third skill value. The character is
    // drawn with a transparent shader at half alpha until UpdateInvisible restores the cached
    // shader. While invisible, NotifyCollisionOther ignores hits.
    mIsInvisible = true;
    if (characterInfo != null && "Character.Skill.YinShenAdd" == characterInfo.pCharacterCfg.pSkillThreeName)
    {
      mInvisibleTime = t + characterInfo.pCharacterCfg.pLevelList[(int)characterData.pCharacterLevel - 1].pSkillThreeValue;
    }
    else
    {
      mInvisibleTime = t;
    }
    mCharacterRenderer.material.shader = Shader.Find("Transparent/Diffuse");
    Color color = mCharacterRenderer.material.color;
    color.a = 0.5f;
    mCharacterRenderer.material.color = color;
    if (pIsHost)
    {
      AudioSystem.instance.pSound.PlayGameSound("yinshen");
      mCharacterAnima.CrossFade("useitem");
    }
  }

  public void TriggerInvincible()
  {
    // The shield lasts 5 s plus the matching third skill value; TriggerInvincible_Pet below gives
    // a fixed 1 s with the same effect.
    mIsInvincible = true;

    if (characterInfo != null && "Character.Skill.HuDunAdd" == characterInfo.pCharacterCfg.pSkillThreeName)
    {
      mInvincibleTime = 5f + characterInfo.pCharacterCfg.pLevelList[(int)characterData.pCharacterLevel - 1].pSkillThreeValue;
    }
    else
    {
      mInvincibleTime = 5f;
    }

    if (mHudunEffect == null)
    {
      mHudunEffect = GameObject.Instantiate(Resources.Load("Effect/HuDun")) as GameObject;
      mHudunEffect.transform.SetParent(mBodyTransform, false);
    }
    mHudunEffect.SetActive(true);
    if (pIsHost)
    {
      AudioSystem.instance.pSound.PlayGameSound("Shield");
      mCharacterAnima.CrossFade("useitem");
    }
  }

  public void TriggerInvincible_Pet()
  {
    mIsInvincible = true;
    mInvincibleTime = 1f;
    if (mHudunEffect == null)
    {
      mHudunEffect = GameObject.Instantiate(Resources.Load("Effect/HuDun")) as GameObject;
      mHudunEffect.transform.SetParent(mBodyTransform, false);
    }
    mHudunEffect.SetActive(true);
    if (pIsHost)
    {
      AudioSystem.instance.pSound.PlayGameSound("Shield");
      mCharacterAnima.CrossFade("useitem");
    }
  }

  public void TriggerMafengwo()
  {
    // Spawns the FeiDan object at the body, aimed along the previous checkpoint's direction and
    // destroyed after 6 s. Its MafengwoBehaviour starts from this car's checkpoint id.
    GameObject go = GameObject.Instantiate(Resources.Load("Effect/FeiDan")) as GameObject;
    GameObject.Destroy(go, 6f);
    go.name = "FeiDan";
    go.transform.position = mBodyTransform.position;
    go.transform.forward = GetCurCPLineDir();
    MafengwoBehaviour mfw = go.AddComponent<MafengwoBehaviour>();
    mfw.mCurCPId = mCurCPId;
    if (pIsHost)
    {
      AudioSystem.instance.pSound.PlayGameSound("Missile");
      mCharacterAnima.CrossFade("useitem");
      LogicGame.instance.SetEndlessScore(20);
    }
  }

  public void TriggerLoseControl(bool ifMafengwo = false, float aiLoseCtrDuration = -1f)
  {
    // The checks run in order. A running spin ignores new hits, and a shield blocks the hit, with
    // a tip and sound for the host. For a host hit by a mafengwo with pet 40002, a successful pet
    // check turns the hit into a 1 s shield. Otherwise the body spins 1080 degrees, starting at
    // 800 degrees per second and slowing by 180 each second, which takes about 1.66 s.
    if (mIsLoseControl)
    {
      return;
    }
    if (pIsHost && mIsInvincible)
    {
      if (null != LogicGame.instance.mUIPage)
      {
        LogicGame.instance.mUIPage.ShowDefenseTip();
        AudioSystem.instance.pSound.PlayGameSound("Shield");
      }
      return;
    }
    else if (!pIsHost && mIsInvincible)
    {
      return;
    }

    if (pIsHost && ifMafengwo && petData != null && petData.pItemId == 40002u && pPet != null)
    {
      if(pPet.TriggerMissMafengwo())
      {
        TriggerInvincible_Pet();
        LogicGame.instance.mUIPage.ShowDefenseTip();
        AudioSystem.instance.pSound.PlayGameSound("Shield");
        return;
      }
    }
    mIsLoseControl = true;
    mLoseControlRotate = 1080f;
    mLoseControlRotateSpeed = 800f;
    mLoseControlRotateSpeedAdd = -180f;

    //玩家失控时不要吓人音效
    if (pIsAi)
    {
      // The AI hit sound is throttled through a static timestamp: it plays at most once per 5 s of
      // real time across all AI cars.
      var myTi = Time.realtimeSinceStartup;
      if (myTi - StaticDef.HitAISoundPlayLastTime > 5.0f)
      {
        AudioSystem.instance.pSound.PlayGameSound("jizhong");
        StaticDef.HitAISoundPlayLastTime = myTi;
      }
      // A given AI duration replaces the slowing spin with a steady 600 degrees per second for
      // exactly that time; 1.8 s gives 1080 degrees.
      if (aiLoseCtrDuration > 0)
      {
        mLoseControlRotateSpeed = 600f;
        mLoseControlRotate = mLoseControlRotateSpeed * aiLoseCtrDuration;
        mLoseControlRotateSpeedAdd = 0f;
      }
      if (ifMafengwo)
      {
        Onhurt(40);
      }
    }

    if (pIsHost && ifMafengwo)
    {
      // Host mafengwo damage: missions 1 to 3 take 25; other missions take (int)(30 * (1 + id *
      // 0.006) * 1.3), which is 41 for id 10. Endless maps 1 to 3 take 20, 30 or 40.
      if (!LogicGame.instance.pCurMissionInfo.pMissionCfg.pIsEndless)
      {
        if (LogicGame.instance.pCurMissionInfo.pItemId >= 1 && LogicGame.instance.pCurMissionInfo.pItemId <= 3)
        {
          Onhurt(25);
        }
        else
        {
          Onhurt((int)(30f * (1f + LogicGame.instance.pCurMissionInfo.pItemId * 0.006f) * 1.3f));
        }
      }
      else
      {
        if (LogicEndless.instance.pSelectedMapId == 1)
          Onhurt(20);
        else if (LogicEndless.instance.pSelectedMapId == 2)
          Onhurt(30);
        else if (LogicEndless.instance.pSelectedMapId == 3)
          Onhurt(40);
      }
      CheckIfReLive();
    }
    // A hit during the first half finishes the change at once. The new NPC snaps its body to the
    // rigidbody and spins itself, because the spin state set above belongs to this old instance. A
    // hit during the second half stops it and snaps the body.
    if (mChangingFirst)
    {
      mChangingFirst = false;
      NPC npc;
      if(mTargetName == "boat")
      {
        npc = LogicGame.instance.ChangeToBoat(this);
      }
      else if(mTargetName == "car")
      {
        npc = LogicGame.instance.ChangeToCar(this);
      }
      else
      {
        npc = LogicGame.instance.ChangeToCraft(this);
      }
      if (npc != null)
      {
        npc.BeginSecondChange(this);
        npc.mBodyTransform.rotation = npc.mRigidbodyTransform.rotation;
        npc.TriggerLoseControl();
      }
    }
    if (mChangingSecond)
    {
      mChangingSecond = false;
      mBodyTransform.rotation = mRigidbodyTransform.rotation;
    }
  }

  public void Onhurt(int damage)
  {
    // HP is not clamped here; CheckIfReLive clamps it. The hit effect is attached under PhsRoot
    // and plays at once.
    pHp -= damage;
    mHpShowTime = 2f;
    GameObject go = GameObject.Instantiate(Resources.Load("BearFlyBattle/Effect/feijian_Player")) as GameObject;
    GameObject phsRoot = mMainGO.transform.Find("PhsRoot").gameObject;
    go.transform.SetParent(phsRoot.transform, false);
    var partical = go.transform.GetComponent<ParticleSystem>();
    partical.Play(true);
  }

  public void UpdateReLiveTime(float deltaTime)
  {
    // Counts down only while the value is positive. When it reaches 0, the engine restarts and HP
    // is set to 100.
    if (0 < pAI_ReLiveTi)
    {
      pAI_ReLiveTi -= deltaTime;
      if (0 >= pAI_ReLiveTi)
      {
        StartEngineNow();
        pHp = 100;
        pAI_ReLiveTi = 0f;
      }
    }
  }

  public void StopSpeedUpNow()
  {
    // The effect objects exist whenever their flags are set, since every trigger that raises a
    // flag creates its effect first.
    if (mSpeedUp)
    {
      mSpeedUp = false;
      mJSEffect.SetActive(false);
    }
    if (mSmallSpeedUp)
    {
      mSmallSpeedUp = false;
      mXJSEffect.SetActive(false);
    }
  }
  #endregion

  #region 音效控制
  public ObjSound mEngineSound;
  public ObjSound mDriftSound;

  public void StartEngineNow()
  {
    if (mEngineSound != null)
      mEngineSound.Play();
    // Clearing mStopRace lets cruise acceleration, AI steering and host death handling run.
    mStopRace = false;
  }

  public void StopEngineNow()
  {
    if (mEngineSound != null)
      mEngineSound.Stop();
    mStopRace = true;
  }

  public void StopDriftNow()
  {
    if (mDriftSound != null)
      mDriftSound.Stop();
  }
  #endregion

  #region 跳台相关
  public void TriggerJump(float jumpUpSpeed = 11.2f)
  {
    // Sets the upward speed (11.2 by default) and zeroes mGravitySpeed. The lift then lasts until
    // gravity, which only builds while above ground, wears it down.
    mJumpSpeed = jumpUpSpeed;
    mGravitySpeed = 0f;
    if (pIsHost)
    {
      AudioSystem.instance.pSound.PlayGameSound("Jump");
      Debug.LogWarning("JUMP!!!!");
    }
  }

  public virtual void OnBeginJump() { }
  public virtual void OnEndJump() { }
  #endregion
  #region 漂移相关

  private GameObject mJSEffect;
  private GameObject mXJSEffect;
  public GameObject mBXEffect;
  public GameObject mInGrassEffect;

  public bool mSmallSpeedUp;
  private float mTimePass;
  private float mInterSpeedUpDuration;
  private float mSmallSpeedUpTimePass = 0f;
  public float pDriftSpeedAddByPet
  {
    get
    {
      return mDriftSpeedAddByPet;
    }
  }
  public virtual void OnBeginDrift()
  {
    // Counts a drift for the host's combo and adds 3 to the endless score.
    if (pIsHost)
    {
      LogicGame.instance.RunComboAction(EComboAction.Drift);
      LogicGame.instance.SetEndlessScore(3);
    }
  }
  public virtual void OnEndDrift()
  {
    // With pet 40006, a successful pet check starts a small boost at multiplier 1.2 and time scale
    // 0.3. Every other case puts both values back to their defaults.
    if (pPet != null && petData != null && petData.pItemId == 40006u)
    {
      if (pPet.TriggerDriftSpeedAdd())
      {
        addSmallSpeedUpMul_pet = 1.2f;
        addSmallSpeedUpDecreaseTime = 0.3f;
        TriggerSmallSpeedUp();
      }
      else
      {
        addSmallSpeedUpMul_pet = 1.0f;
        addSmallSpeedUpDecreaseTime = 1f;
      }
    }
    else
    {
      addSmallSpeedUpMul_pet = 1.0f;
      addSmallSpeedUpDecreaseTime = 1f;
    }
  }
  #endregion
  #region 计算属性
  public void InitCapability()
  {
    // Host only. It loads base stats through LogicGame.GetCarBaseParam, where a trial gun passes
    // no archive record. Bonuses are then added, each a fraction of the base value, so they add up
    // rather than compound: first the pet's buff when the pet's pCpId matches the current
    // character, then the tech levels.
    if (pIsHost)
    {
      if (LogicGame.instance.pIfProbationGun)
      {
        craftInfo = ItemSystem.instance.GetItemInfo(PlayerArchiveMgr.instance.pPlayerArchiveInfo.pCurGunId);
        if (craftInfo != null)
        {
          LogicGame.instance.GetCarBaseParam(null, craftInfo);
        }
      }
      else
      {
        craftData = PlayerArchiveMgr.instance.GetItemArchiveInfo(PlayerArchiveMgr.instance.pPlayerArchiveInfo.pCurGunId);
        if (craftData != null)
        {
          craftInfo = ItemSystem.instance.GetItemInfo(PlayerArchiveMgr.instance.pPlayerArchiveInfo.pCurGunId);
          if (craftInfo != null)
          {
            LogicGame.instance.GetCarBaseParam(craftData, craftInfo);
          }
        }
      }
      mMaxSpeed = LogicGame.instance.mCarBaseParam.pBaseSpeed;
      pSpeedUpDuration = LogicGame.instance.mCarBaseParam.pBaseNo2;
      mWalkSpeed = LogicGame.instance.mCarBaseParam.pBaseAcc;
      mSteerMaxRotaSpeed = LogicGame.instance.mCarBaseParam.pBaseDrift_1;
      mSteerRotaAcc = LogicGame.instance.mCarBaseParam.pBaseDrift_2;
      characterData = PlayerArchiveMgr.instance.GetItemArchiveInfo(PlayerArchiveMgr.instance.pPlayerArchiveInfo.pCurCharacterId);
      if (characterData != null)
      {
        characterInfo = ItemSystem.instance.GetItemInfo(PlayerArchiveMgr.instance.pPlayerArchiveInfo.pCurCharacterId);
      }
      petData = PlayerArchiveMgr.instance.GetItemArchiveInfo(PlayerArchiveMgr.instance.pPlayerArchiveInfo.pCurPetId);
      if (petData != null)
      {
        petInfo = ItemSystem.instance.GetItemInfo(PlayerArchiveMgr.instance.pPlayerArchiveInfo.pCurPetId);
        if (PlayerArchiveMgr.instance.pPlayerArchiveInfo.pCurCharacterId == petInfo.pPetCfg.pCpId)
        {
          float petBuffOffset = petInfo.pPetCfg.pCpBuffParam;
          if (petInfo.pPetCfg.pCpBuffType == EPetBuffType.SpeedAdd)
          {
            mMaxSpeed += LogicGame.instance.mCarBaseParam.pBaseSpeed * petBuffOffset;
          }
          else if (petInfo.pPetCfg.pCpBuffType == EPetBuffType.No2Add)
          {
            pSpeedUpDuration += LogicGame.instance.mCarBaseParam.pBaseNo2 * petBuffOffset;
          }
          else if (petInfo.pPetCfg.pCpBuffType == EPetBuffType.AccAdd)
          {
            mWalkSpeed += LogicGame.instance.mCarBaseParam.pBaseAcc * petBuffOffset;
          }
          else if (petInfo.pPetCfg.pCpBuffType == EPetBuffType.DriftAdd)
          {
            mSteerMaxRotaSpeed += LogicGame.instance.mCarBaseParam.pBaseDrift_1 * petBuffOffset;
            mSteerRotaAcc += LogicGame.instance.mCarBaseParam.pBaseDrift_2 * petBuffOffset;
          }
        }
      }
      LogicGame.instance.pTechno_Speed = 0f;
      var itSpeed = ItemSystem.instance.pSkillCfgMgr.GetData(11001);
      var sk_Speed = PlayerArchiveMgr.instance.GetSkillArchive(11001);
      if(null != sk_Speed && sk_Speed.pLvl >= 1u)
      {
        // A tech value is init * (1 + inc)^(level - 1), used as a percent. Init 2, inc 0.1 and
        // level 3 give 2.42, which adds 2.42% of base speed, about 1.65 on a base of 68.
        LogicGame.instance.pTechno_Speed = (float)(itSpeed.pSkillCfg.pParam_init * System.Math.Pow(1.0f + itSpeed.pSkillCfg.pParam_inc, sk_Speed.pLvl - 1u));
      }
      LogicGame.instance.pTechno_No2 = 0f;
      var itNo2 = ItemSystem.instance.pSkillCfgMgr.GetData(11002);
      var sk_No2 = PlayerArchiveMgr.instance.GetSkillArchive(11002);
      if (null != sk_No2 && sk_No2.pLvl >= 1u)
      {
        LogicGame.instance.pTechno_No2 = (float)(itNo2.pSkillCfg.pParam_init * System.Math.Pow(1.0f + itNo2.pSkillCfg.pParam_inc, sk_No2.pLvl - 1u));
      }
      LogicGame.instance.pTechno_Acc = 0f;
      var itAcc = ItemSystem.instance.pSkillCfgMgr.GetData(11003);
      var sk_Acc = PlayerArchiveMgr.instance.GetSkillArchive(11003);
      if (null != sk_Acc && sk_Acc.pLvl >= 1u)
      {
        LogicGame.instance.pTechno_Acc = (float)(itAcc.pSkillCfg.pParam_init * System.Math.Pow(1.0f + itAcc.pSkillCfg.pParam_inc, sk_Acc.pLvl - 1u));
      }
      LogicGame.instance.pTechno_Drift = 0f;
      var itDrift = ItemSystem.instance.pSkillCfgMgr.GetData(11004);
      var sk_Drift = PlayerArchiveMgr.instance.GetSkillArchive(11004);
      if (null != sk_Drift && sk_Drift.pLvl >= 1u)
      {
        LogicGame.instance.pTechno_Drift = (float)(itDrift.pSkillCfg.pParam_init * System.Math.Pow(1.0f + itDrift.pSkillCfg.pParam_inc, sk_Drift.pLvl - 1u));
      }

      // The drift tech raises both steer values by the same percent.
      mMaxSpeed += LogicGame.instance.mCarBaseParam.pBaseSpeed * (0.01f * LogicGame.instance.pTechno_Speed);
      pSpeedUpDuration += LogicGame.instance.mCarBaseParam.pBaseNo2 * (0.01f * LogicGame.instance.pTechno_No2);
      mWalkSpeed += LogicGame.instance.mCarBaseParam.pBaseAcc * (0.01f * LogicGame.instance.pTechno_Acc);
      mSteerMaxRotaSpeed += LogicGame.instance.mCarBaseParam.pBaseDrift_1 * (0.01f * LogicGame.instance.pTechno_Drift);
      mSteerRotaAcc += LogicGame.instance.mCarBaseParam.pBaseDrift_2 * (0.01f * LogicGame.instance.pTechno_Drift);

      LogicGame.instance.pTechno_CarSpeed = 0f;
      var itCarSpeed = ItemSystem.instance.pSkillCfgMgr.GetData(11005);
      var sk_CarSpeed = PlayerArchiveMgr.instance.GetSkillArchive(11005);
      if (null != sk_CarSpeed && sk_CarSpeed.pLvl >= 1u)
      {
        LogicGame.instance.pTechno_CarSpeed = (float)(itCarSpeed.pSkillCfg.pParam_init * System.Math.Pow(1.0f + itCarSpeed.pSkillCfg.pParam_inc, sk_CarSpeed.pLvl - 1u));
      }
      LogicGame.instance.pTechno_BoatSpeed = 0f;
      var itBoatSpeed = ItemSystem.instance.pSkillCfgMgr.GetData(11006);
      var sk_BoatSpeed = PlayerArchiveMgr.instance.GetSkillArchive(11006);
      if (null != sk_BoatSpeed && sk_BoatSpeed.pLvl >= 1u)
      {
        LogicGame.instance.pTechno_BoatSpeed = (float)(itBoatSpeed.pSkillCfg.pParam_init * System.Math.Pow(1.0f + itBoatSpeed.pSkillCfg.pParam_inc, sk_BoatSpeed.pLvl - 1u));
      }
      LogicGame.instance.pTechno_CraftSpeed = 0f;
      var itCraftSpeed = ItemSystem.instance.pSkillCfgMgr.GetData(11007);
      var sk_CraftSpeed = PlayerArchiveMgr.instance.GetSkillArchive(11007);
      if (null != sk_CraftSpeed && sk_CraftSpeed.pLvl >= 1u)
      {
        LogicGame.instance.pTechno_CraftSpeed = (float)(itCraftSpeed.pSkillCfg.pParam_init * System.Math.Pow(1.0f + itCraftSpeed.pSkillCfg.pParam_inc, sk_CraftSpeed.pLvl - 1u));
      }

      // The per-form speed tech adds only for the current vehicle type.
      if (pIsCar)
      {
        mMaxSpeed += LogicGame.instance.mCarBaseParam.pBaseSpeed * (0.01f * LogicGame.instance.pTechno_CarSpeed);
      }
      else if (pIsBoat)
      {
        mMaxSpeed += LogicGame.instance.mCarBaseParam.pBaseSpeed * (0.01f * LogicGame.instance.pTechno_BoatSpeed);
      }
      else if (pIsCraft)
      {
        mMaxSpeed += LogicGame.instance.mCarBaseParam.pBaseSpeed * (0.01f * LogicGame.instance.pTechno_CraftSpeed);
      }
    }
  }
  #endregion
  #region Ai汽车设置速度
  public void AiCarChangeMaxSpeed(float deltaTime)
  {
    if (LogicGame.instance.mStartRace && pIsAi)
    {
      // On the final lap, within 40 checkpoints of pCurMapCheckPoint, the speed returns to
      // firstMaxSpeed. Otherwise, every 2.5 to 4.5 s, mMaxSpeed becomes firstMaxSpeed times a
      // random factor scaled by incCfg. firstMaxSpeed starts at 0 in DoInit, so it has to be set
      // before the race or every retune gives 0.
      if(LogicGame.instance.pTotalLap > 0 && mCurLap == LogicGame.instance.pTotalLap && LogicGame.instance.pCurMapCheckPoint > 0 && pCurCPId >= LogicGame.instance.pCurMapCheckPoint - 40)
      {
        mMaxSpeed = firstMaxSpeed;
        return;
      }
      changeMaxSpeedTi -= deltaTime;
      if (changeMaxSpeedTi <= 0)  //赛车约每3秒更改一次数值
      {
        changeMaxSpeedTi = 3f + UnityEngine.Random.Range(-0.5f, 1.5f);

        int nMeBetterDPSCount = 0, nHisBetterDPSCount = 0; int allCnt = 0;
        LogicGame.instance.CalculateRanking(out nMeBetterDPSCount, out allCnt, LogicGame.instance.pPlayerHost);
        LogicGame.instance.CalculateRanking(out nHisBetterDPSCount, out allCnt, this);
        var myGunDPS = PlayerArchiveMgr.instance.GetGunDps(PlayerArchiveMgr.instance.pPlayerArchiveInfo.pCurGunId);
        // 根据模式需求统一优化一下AI速度
        float incCfg = 1f;
        // 预热赛
        if (5 <= LogicGame.instance.pCurMissionInfo.pItemId && LogicGame.instance.pCurMissionInfo.pItemId <= 10)
        {
          // Mission ids 5 to 10 use 0.7, 11 to 19 use 0.8 and 21 to 29 use 0.95; every other id,
          // 20 included, keeps 1.
          incCfg = 0.7f;
        }
        else if (10 < LogicGame.instance.pCurMissionInfo.pItemId && LogicGame.instance.pCurMissionInfo.pItemId <= 19)
        {
          incCfg = 0.8f;
        }
        else if (20 < LogicGame.instance.pCurMissionInfo.pItemId && LogicGame.instance.pCurMissionInfo.pItemId <= 29)
        {
          incCfg = 0.95f;
        }
        float distDiffMe = LogicGame.instance.pPlayerHost.GetDistanceFromZeroAndLaps() - GetDistanceFromZeroAndLaps();
        //当前AI比玩家快以后，降低AI速度倍数
        if (nMeBetterDPSCount > nHisBetterDPSCount)
        {
          // This branch runs when the host's first CalculateRanking count exceeds this car's, and
          // it slows the AI. Endless uses 0.85 ± 0.1. When the gun DPS meets pBetterDPS, or the AI
          // is at least 300 ahead (distDiffMe <= -300), bases from 0.87 to 0.92 with ± 0.05 apply.
          // In any other case mMaxSpeed stays as it was.
          if (LogicGame.instance.pCurMissionInfo.pMissionCfg.pIsEndless)
          {
            mMaxSpeed = firstMaxSpeed * (0.85f + UnityEngine.Random.Range(-0.1f, 0.1f));
          }
          else if (myGunDPS >= LogicGame.instance.pCurMissionInfo.pMissionCfg.pBetterDPS)
          {
            if (LogicGame.instance.pCurMissionInfo.pItemId % 10 == 0)
            {
              mMaxSpeed = firstMaxSpeed * (0.92f + UnityEngine.Random.Range(-0.05f, 0.05f)) * incCfg;
            }
            else
            {
              mMaxSpeed = firstMaxSpeed * (0.87f + UnityEngine.Random.Range(-0.05f, 0.05f)) * incCfg;
            }
          }
          else if (distDiffMe <= -300)
          {
            if (LogicGame.instance.pCurMissionInfo.pItemId % 10 == 0)
            {
              mMaxSpeed = firstMaxSpeed * (0.92f + UnityEngine.Random.Range(-0.05f, 0.05f)) * incCfg;
            }
            else
            {
              mMaxSpeed = firstMaxSpeed * (0.9f + UnityEngine.Random.Range(-0.05f, 0.05f)) * incCfg;
            }
          }
        }
        //当前Ai比玩家更慢以后，提高AI速度倍数
        else
        {
          // Otherwise the AI is sped up and also gets a fake 2.4 s boost. Endless uses 1.15 ± 0.1,
          // a met DPS 1.1, and a DPS short by 1000 or more 1.25, by 500 to 999 1.2, and by less
          // 1.15. Being short by 700 on mission 12 gives (1.2 ± 0.05) * 0.8, about 0.96 of
          // firstMaxSpeed.
          if (LogicGame.instance.pCurMissionInfo.pMissionCfg.pIsEndless)
          {
            mMaxSpeed = firstMaxSpeed * (1.15f + UnityEngine.Random.Range(-0.1f, 0.1f));

          }
          else if (myGunDPS >= LogicGame.instance.pCurMissionInfo.pMissionCfg.pBetterDPS)
          {
            float myBetterValue = 1.1f;
            if (LogicGame.instance.pCurMissionInfo.pItemId % 10 == 0)
            {
              mMaxSpeed = firstMaxSpeed * (myBetterValue + UnityEngine.Random.Range(0f, 0.1f)) * incCfg;
            }
            else
            {
              mMaxSpeed = firstMaxSpeed * (myBetterValue + UnityEngine.Random.Range(-0.05f, 0.05f)) * incCfg;
            }
          }
          else
          {
            int difDps = (int)(LogicGame.instance.pCurMissionInfo.pMissionCfg.pBetterDPS - myGunDPS);
            float myBetterValue = 0f;
            if (difDps >= 1000) myBetterValue = 1.25f;
            else if (500 <= difDps && difDps < 1000) myBetterValue = 1.2f;
            else if (difDps < 500) myBetterValue = 1.15f;
            // Mission ids divisible by 10 draw the extra from 0 to 0.1, never below the base,
            // instead of ± 0.05.
            if (LogicGame.instance.pCurMissionInfo.pItemId % 10 == 0)
            {
              mMaxSpeed = firstMaxSpeed * (myBetterValue + UnityEngine.Random.Range(0f, 0.1f)) * incCfg;
            }
            else
            {
              mMaxSpeed = firstMaxSpeed * (myBetterValue + UnityEngine.Random.Range(-0.05f, 0.05f)) * incCfg;
            }
          }
          mIsAiFalseAddSpeed = true;
          TriggerSpeedUpN2o();
        }
      }
    }
  }

  public int AiSetRandomCar()
  {
    int ranValue = 0;
    if (LogicGame.instance.pCurMissionInfo.pMissionCfg.pRealRaceMode == ERaceMode.DuiKangSaiMode)
    {
      // Random.Range with ints excludes the upper bound, so DuiKangSai picks from 6 to 8 and other
      // modes from 1 to 8.
      ranValue = UnityEngine.Random.Range(6, 9);
    }
    else
    {
      ranValue = UnityEngine.Random.Range(1, 9);
    }
    return ranValue;
  }
  #endregion
}
