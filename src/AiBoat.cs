/*
 * Builds an AI rival or traffic racer in boat form. DoInit marks it as a boat and loads its boat
 * prefab, first picking all three form models if no boat path is set. It then calls
 * SetRigidbodyAndCollider, starts a looping boat engine sound and attaches a CarBehaviour that
 * points back to this racer. Each frame runs the same shared AI step as the car and craft.
 */
using UnityEngine;

/// <summary>
/// An AI rival or traffic car that has become a boat; it keeps the models picked for it.
/// </summary>
public class AiBoat : NPC
{
    public AiBoat(bool isPingminChe, NPC prev)
        : base(isPingminChe, prev)
    {

    }

    public override void DoInit()
    {
        base.DoInit();

        pIsBoat = true;

        // Models are picked only when the boat path is empty, so a path that is already set is
        // kept as it is.
        if (string.IsNullOrEmpty(mAiBoatPrefabPath))
        {
            AiCar.SetAiPrefabPaths(this);
        }
        mMainGO = GameObject.Instantiate(Resources.Load(mAiBoatPrefabPath)) as GameObject;

        SetRigidbodyAndCollider();

        mMoveDirection = mBodyTransform.forward;
        SoundParam sParam = new SoundParam(new SoundContent("EngineBoat", ESoundType.Game));
        sParam.pAutoDestroy = true;
        sParam.pLoop = true;
        mEngineSound = AudioSystem.instance.pSound.CreateSound(sParam);
        // The pitch stays 0 until the first UpdateAi sets it from the speed.
        mEngineSound.pPitch = 0;

        mCarBehaviour = mMainGO.AddComponent<CarBehaviour>();
        mCarBehaviour.pCar = this;
    }

    public override void DoUpdate(float deltaTime)
    {
        AiCar.UpdateAi(this, deltaTime);
    }
}
