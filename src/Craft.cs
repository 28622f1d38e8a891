/*
 * Sets up and drives the player-controlled craft, an NPC flagged as both craft and host. DoInit
 * spawns the craft prefab of the current gun item beside checkpoint 4, sets up physics, engine
 * sound and tail effects, and attaches CarBehaviour last. DoUpdate reads tilt steering, updates
 * engine pitch and the speed display, eases drift and body rotation, starts or ends drifts, and
 * updates the checkpoint id.
 */
using UnityEngine;

public class Craft : NPC
{
    public Craft()
        : base(false)
    {

    }

    public override void DoInit()
    {
        base.DoInit();

        pIsCraft = true;
        pIsHost = true;

        var itemInfo = ItemSystem.instance.GetItemInfo(PlayerArchiveMgr.instance.pPlayerArchiveInfo.pCurGunId);
        if (itemInfo != null)
        {
            mMainGO = GameObject.Instantiate(Resources.Load(itemInfo.pGunCfg.pPrefabCraftPath)) as GameObject;
        }
        CheckPoint cp_init = LogicGame.instance.GetFinalCheckPoint(4);
        // Places the craft 0.5 above the checkpoint, facing along its forward. Multiplying by the
        // identity rotation leaves the vector as is, so the 10-unit shift is along world left.
        mMainGO.transform.position = cp_init.GetPoint() + Vector3.up * 0.5f;
        mMainGO.transform.rotation = Quaternion.LookRotation(cp_init.GetDirection());
        mMainGO.transform.position += Quaternion.identity * (Vector3.left * 10);
        
        SetRigidbodyAndCollider();

        mMoveDirection = mBodyTransform.forward;
        mMaxSpeed = 62.0f;
        SoundParam sParam = new SoundParam(new SoundContent("EngineBoat", ESoundType.Game));
        sParam.pAutoDestroy = true;
        sParam.pLoop = true;
        mEngineSound = AudioSystem.instance.pSound.CreateSound(sParam);
        mEngineSound.pPitch = 0;

        GameObject craftTail_L = GameObject.Instantiate(Resources.Load("Effect/CraftTail")) as GameObject;
        GameObject craftTail_R = GameObject.Instantiate(Resources.Load("Effect/CraftTail")) as GameObject;
        craftTail_L.transform.SetParent(mBodyTransform.Find("weiyan01"), false);
        craftTail_R.transform.SetParent(mBodyTransform.Find("weiyan02"), false);

        // CarBehaviour is added and linked last, so collision routing only starts once the craft
        // is fully set up.
        mCarBehaviour = mMainGO.AddComponent<CarBehaviour>();
        mCarBehaviour.pCar = this;
    }

    public override void DoUpdate(float deltaTime)
    {
        if (LogicGame.mCtrMode == 0)
        {
            // In control mode 0, steering comes from device tilt scaled by 4.5 and clamped. For
            // example, 0.1 gives 0.45 and 0.3 gives 1.
            this.mAxisH = Mathf.Clamp(Input.acceleration.x * 4.5f, -1, 1);
        }

        this.UpdateCharacterAnima();
        this.CheckWrongSide(deltaTime);
        this.CalcMoveDirection(deltaTime);

        // Engine pitch rises with speed, so 60 gives 0.996 and the maximum of 62 is clamped to 1.
        mEngineSound.pPitch = Mathf.Clamp01(mNowSpeed * 0.0166f);

        // The displayed speed is the current speed times 5, truncated, so 62 shows as 310.
        LogicGame.instance.mUIPage.RefreshSpeedUI((int)(mNowSpeed * 5));

        if (mMoveDirection != Vector3.zero && !this.mIsLoseControl)
        {
            // When not drifting, drift eases quickly toward -0.4 times the steering input. While
            // drifting, it eases slowly toward the full -input. With input 1 and no drift, drift
            // approaches -0.4, which gives 20 degrees of yaw and -24 degrees of roll below.
            this.mDrift = this.mDT == DriftType.None ? (Mathf.Lerp(this.mDrift, -0.4f * this.mAxisH, deltaTime * 2)) : (Mathf.Lerp(this.mDrift, -this.mAxisH, deltaTime * 0.3f));
            if (!this.mChangingFirst && !this.mChangingSecond && !this.mCraftTurning)
            {
                this.mBodyTransform.rotation = Quaternion.Lerp(this.mBodyTransform.rotation, Quaternion.LookRotation(this.mMoveDirection, this.mRigidbodyTransform.up) * Quaternion.Euler(0, -50 * this.mDrift, 60 * this.mDrift), deltaTime * 20);
            }
            else
            {
                this.UpdateTransform(deltaTime);
            }
        }

        // A drift needs the craft on the ground, its move direction more than 10 degrees off the
        // body forward, and speed within 20 of the maximum (above 42 at 62). An input of zero
        // counts as a right drift, and move speed is eased toward 90% each frame.
        if (!this.mIsJump && Vector3.Angle(this.mMoveDirection, this.mBodyTransform.forward) > 10 && mNowSpeed + 20 > mMaxSpeed)
        {
            if (this.mDT == DriftType.None)
            {
                this.OnBeginDrift();
            }
            mDT = this.mAxisH < 0 ? DriftType.DriftLeft : DriftType.DriftRight;
            this.mMoveSpeed = Mathf.Lerp(this.mMoveSpeed, 0.9f * this.mMoveSpeed, deltaTime * 3);
        }
        else
        {
            if (this.mDT != DriftType.None)
            {
                this.OnEndDrift();
            }
            this.mDT = DriftType.None;
        }

        this.UpdateCurCheckPointId();
    }
}
