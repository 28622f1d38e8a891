/*
 * Builds an AI rival or traffic racer in craft form. The setup matches the boat's: mark the form,
 * pick models only if the craft path is empty, load the prefab, call SetRigidbodyAndCollider,
 * start a looping boat engine sound and attach a back-pointing CarBehaviour. It also clones two
 * CraftTail effects and hangs them on the body children "weiyan01" and "weiyan02". Each frame runs
 * AiCar.UpdateAi.
 */
using UnityEngine;

/// <summary>
/// An AI rival or traffic car that has become a craft; it keeps the models picked for it.
/// </summary>
public class AiCraft : NPC
{
    public AiCraft(bool isPingminChe, NPC prev)
        : base(isPingminChe, prev)
    {

    }

    public override void DoInit()
    {
        base.DoInit();

        pIsCraft = true;

        if (string.IsNullOrEmpty(mAiCraftPrefabPath))
        {
            AiCar.SetAiPrefabPaths(this);
        }
        mMainGO = GameObject.Instantiate(Resources.Load(mAiCraftPrefabPath)) as GameObject;

        SetRigidbodyAndCollider();

        // The first move direction is taken from the body transform that SetRigidbodyAndCollider
        // set up, so this line must come after that call.
        mMoveDirection = mBodyTransform.forward;
        SoundParam sParam = new SoundParam(new SoundContent("EngineBoat", ESoundType.Game));
        sParam.pAutoDestroy = true;
        sParam.pLoop = true;
        mEngineSound = AudioSystem.instance.pSound.CreateSound(sParam);
        mEngineSound.pPitch = 0;

        GameObject craftTail_L = GameObject.Instantiate(Resources.Load("Effect/CraftTail")) as GameObject;
        GameObject craftTail_R = GameObject.Instantiate(Resources.Load("Effect/CraftTail")) as GameObject;
        // With worldPositionStays false, each tail keeps the prefab's local offsets, now measured
        // from its anchor.
        craftTail_L.transform.SetParent(mBodyTransform.Find("weiyan01"), false);
        craftTail_R.transform.SetParent(mBodyTransform.Find("weiyan02"), false);

        mCarBehaviour = mMainGO.AddComponent<CarBehaviour>();
        mCarBehaviour.pCar = this;
    }

    public override void DoUpdate(float deltaTime)
    {
        AiCar.UpdateAi(this, deltaTime);
    }
}
