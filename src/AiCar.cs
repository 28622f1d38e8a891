using UnityEngine;

/// <summary>
/// An AI rival's car, or a traffic car (isPingminChe). LogicGame places it after creating it.
/// </summary>
public class AiCar : NPC
{
    public AiCar(bool isPingminChe, NPC prev)
        : base(isPingminChe, prev)
    {

    }

    /// <summary>
    /// Picks a new racer's models once, for all three forms, so a racer keeps its look when it
    /// changes form: a rival takes model AiSetRandomCar() (1-8), a traffic car the traffic car.
    /// </summary>
    public static void SetAiPrefabPaths(NPC npc)
    {
        if (npc.pIsPingminChe)
        {
            npc.mAiCarPrefabPath = "Vehicle/TrafficCar01";
            npc.mAiBoatPrefabPath = "Vehicle/Boat01";
            npc.mAiCraftPrefabPath = "Vehicle/Craft01";
        }
        else
        {
            int carNum = npc.AiSetRandomCar();
            npc.mAiCarPrefabPath = string.Format("Vehicle/Car{0:D2}", carNum);
            npc.mAiBoatPrefabPath = string.Format("Vehicle/Boat{0:D2}", carNum);
            npc.mAiCraftPrefabPath = string.Format("Vehicle/Craft{0:D2}", carNum);
        }
    }

    public override void DoInit()
    {
        base.DoInit();

        pIsCar = true;

        if (string.IsNullOrEmpty(mAiCarPrefabPath))
        {
            SetAiPrefabPaths(this);
        }
        mMainGO = GameObject.Instantiate(Resources.Load(mAiCarPrefabPath)) as GameObject;
        Debug.Log("[Racer] " + (pIsPingminChe ? "traffic car " : "AI car ") + mMainGO.name);

        SetRigidbodyAndCollider();

        mMoveDirection = mBodyTransform.forward;
        SoundParam sParam = new SoundParam(new SoundContent("EngineCar", ESoundType.Game));
        sParam.pAutoDestroy = true;
        sParam.pLoop = true;
        mEngineSound = AudioSystem.instance.pSound.CreateSound(sParam);
        mEngineSound.pPitch = 0;

        mCarBehaviour = mMainGO.AddComponent<CarBehaviour>();
        mCarBehaviour.pCar = this;
    }

    public override void DoUpdate(float deltaTime)
    {
        UpdateAi(this, deltaTime);
    }

    /// <summary>
    /// One frame of an AI or traffic racer in any form: respawn timer, speed band, steering toward
    /// its lane two checkpoints ahead, movement, body heading and checkpoint.
    /// </summary>
    public static void UpdateAi(NPC npc, float deltaTime)
    {
        npc.UpdateReLiveTime(deltaTime);
        npc.AiCarChangeMaxSpeed(deltaTime);
        npc.CalcAIAxisH(deltaTime);
        npc.CalcMoveDirection(deltaTime);
        // A traffic car or a tumbled AI may have been removed from the race by the move above.
        if (npc.mMainGO == null)
        {
            return;
        }

        npc.mEngineSound.pPitch = Mathf.Clamp01(npc.mNowSpeed * 0.0166f);

        if (npc.mMoveDirection != Vector3.zero && !npc.mIsLoseControl)
        {
            if (!npc.mChangingFirst && !npc.mChangingSecond && !npc.mCraftTurning)
            {
                npc.mBodyTransform.rotation = Quaternion.Lerp(npc.mBodyTransform.rotation, Quaternion.LookRotation(npc.mMoveDirection, npc.mRigidbodyTransform.up), deltaTime * 20);
            }
            else
            {
                npc.UpdateTransform(deltaTime);
            }
        }

        npc.UpdateCurCheckPointId();
    }
}
