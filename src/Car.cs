/*
 * Drives the host's own car. DoInit marks the host in car form and loads the car prefab of the
 * current gun item. It places the car half a unit above the point of GetFinalCheckPoint(4), facing
 * along it, and creates looping engine and drift sounds plus a CarBehaviour. Each DoUpdate reads
 * tilt steering in control mode 0 and moves the car. It then sets engine pitch and the speed
 * readout, yaws the body into drifts, starts or ends drifts and updates the checkpoint id.
 */
using UnityEngine;

public class Car : NPC
{
    public Car()
        : base(false)
    {

    }

    /// <summary>
    /// Spawns the car of the current gun id at the checkpoint returned for 4, facing along it.
    /// </summary>
    public override void DoInit()
    {
        base.DoInit();

        pIsCar = true;
        pIsHost = true;

        var itemInfo = ItemSystem.instance.GetItemInfo(PlayerArchiveMgr.instance.pPlayerArchiveInfo.pCurGunId);
        if (itemInfo != null)
        {
            mMainGO = GameObject.Instantiate(Resources.Load(itemInfo.pGunCfg.pPrefabCarPath)) as GameObject;
        }
        Debug.Log("[Racer] host " + mMainGO.name);
        CheckPoint cp_init = LogicGame.instance.GetFinalCheckPoint(4);
        // The half-unit lift sets the car just above the checkpoint point, not on it.
        mMainGO.transform.position = cp_init.GetPoint() + Vector3.up * 0.5f;
        mMainGO.transform.rotation = Quaternion.LookRotation(cp_init.GetDirection());

        SetRigidbodyAndCollider();

        mMoveDirection = mBodyTransform.forward;
        SoundParam sParam = new SoundParam(new SoundContent("EngineCar", ESoundType.Game));
        sParam.pAutoDestroy = true;
        sParam.pLoop = true;
        mEngineSound = AudioSystem.instance.pSound.CreateSound(sParam);
        mEngineSound.pPitch = 0;

        SoundParam driftParam = new SoundParam(new SoundContent("Drift", ESoundType.Game));
        driftParam.pAutoDestroy = true;
        driftParam.pLoop = true;
        mDriftSound = AudioSystem.instance.pSound.CreateSound(driftParam);

        mCarBehaviour = mMainGO.AddComponent<CarBehaviour>();
        mCarBehaviour.pCar = this;
    }

    public override void DoUpdate(float deltaTime)
    {
        if (LogicGame.mCtrMode == 0)
        {
            // Control mode 0 steers by tilt, as the craft does.
            this.mAxisH = Mathf.Clamp(Input.acceleration.x * 4.5f, -1, 1);
        }

        this.UpdateCharacterAnima();
        this.CheckWrongSide(deltaTime);
        this.CalcMoveDirection(deltaTime);

        // Pitch is speed times 0.0166, clamped to 0..1, so it reaches 1 at about speed 60.
        mEngineSound.pPitch = Mathf.Clamp01(mNowSpeed * 0.0166f);

        // The readout shows five times the speed, cut to an int: 20.9 shows as 104.
        LogicGame.instance.mUIPage.RefreshSpeedUI((int)(mNowSpeed * 5));

        if (mMoveDirection != Vector3.zero && !this.mIsLoseControl)
        {
            // Outside a drift the lean eases toward -0.4 times the steering at rate 2; in a drift
            // it eases toward -mAxisH at 0.3. Full left steer (-1) settles at 0.4, which gives -20
            // degrees of yaw.
            this.mDrift = this.mDT == DriftType.None ? (Mathf.Lerp(this.mDrift, -0.4f * this.mAxisH, deltaTime * 2)) : (Mathf.Lerp(this.mDrift, -this.mAxisH, deltaTime * 0.3f));
            if (!this.mChangingFirst && !this.mChangingSecond && !this.mCraftTurning)
            {
                // A car only yaws into the drift; it does not bank like the craft.
                this.mBodyTransform.rotation = Quaternion.Lerp(this.mBodyTransform.rotation, Quaternion.LookRotation(this.mMoveDirection, this.mRigidbodyTransform.up) * Quaternion.Euler(0, -50 * this.mDrift, 0), deltaTime * 20);
            }
            else
            {
                // During a form change or craft turn, UpdateTransform drives the body rather than
                // the lerp above.
                this.UpdateTransform(deltaTime);
            }
        }

        // A drift starts only off a jump, with the heading more than 10 degrees from the body and
        // speed above the maximum minus 20.
        if (!this.mIsJump && Vector3.Angle(this.mMoveDirection, this.mBodyTransform.forward) > 10 && mNowSpeed + 20 > mMaxSpeed)
        {
            if (this.mDT == DriftType.None)
            {
                this.OnBeginDrift();
                // The drift sound starts once, on the frame the drift begins.
                mDriftSound.Play();
            }
            mDT = this.mAxisH < 0 ? DriftType.DriftLeft : DriftType.DriftRight;
            // Each drifting frame pulls speed toward 90 percent of itself: at dt 1/30 that
            // multiplies it by 0.99.
            this.mMoveSpeed = Mathf.Lerp(this.mMoveSpeed, 0.9f * this.mMoveSpeed, deltaTime * 3);
        }
        else
        {
            // End handlers run once, when the car leaves a drift.
            if (this.mDT != DriftType.None)
            {
                this.OnEndDrift();
                this.StopDriftNow();
            }
            this.mDT = DriftType.None;
        }

        this.UpdateCurCheckPointId();
    }
}
