using UnityEngine;

/// <summary>
/// The host's pet. It flies beside the racer it follows and, at its config's buff chance
/// (PetCfg.pCpBuffParam, 0-1), helps it in the way each trigger names.
/// </summary>
public class Pet
{
    private NPC mFollowNPC;
    private ItemInfo mPetInfo;
    private GameObject mPetGO;

    public Pet(NPC owner)
    {
        mFollowNPC = owner;
        owner.pPet = this;
        // PetInfo is only set when the player owns the current pet; without one no model is shown
        // and no trigger passes.
        mPetInfo = owner.PetInfo;
        if (mPetInfo != null)
        {
            mPetGO = GameObject.Instantiate(Resources.Load(mPetInfo.pPetCfg.pPrefabPath)) as GameObject;
            Debug.Log("[Racer] pet " + mPetGO.name);
            mPetGO.transform.position = GetFollowPoint();
            mPetGO.transform.rotation = mFollowNPC.mRigidbodyTransform.rotation;
        }
    }

    /// <summary>
    /// Hands the pet to the racer that replaces its owner after a form change.
    /// </summary>
    public void ChangeFollowNPC(NPC npc)
    {
        mFollowNPC = npc;
        npc.pPet = this;
    }

    public void DoUpdate(float deltaTime)
    {
        if (mPetGO == null)
        {
            return;
        }
        mPetGO.transform.position = Vector3.Lerp(mPetGO.transform.position, GetFollowPoint(), deltaTime * 5f);
        mPetGO.transform.rotation = Quaternion.Lerp(mPetGO.transform.rotation, mFollowNPC.mRigidbodyTransform.rotation, deltaTime * 5f);
    }

    public void DoDestroy()
    {
        if (mPetGO != null)
        {
            GameObject.Destroy(mPetGO);
            mPetGO = null;
        }
    }

    /// <summary>
    /// Behind the racer's right shoulder.
    /// </summary>
    private Vector3 GetFollowPoint()
    {
        Transform follow = mFollowNPC.mRigidbodyTransform;
        return follow.position + follow.right * 1.5f + follow.up * 1.5f - follow.forward * 1.5f;
    }

    private bool IfTriggerByChance()
    {
        if (mPetInfo == null)
        {
            return false;
        }
        return Random.Range(0f, 1f) < mPetInfo.pPetCfg.pCpBuffParam;
    }

    public bool IfTriggerDoubleCoin()
    {
        return IfTriggerByChance();
    }

    public bool IfTriggerNoSpeedDownHitPMC()
    {
        return IfTriggerByChance();
    }

    public bool IfTriggerSpeedUpHitPMC()
    {
        return IfTriggerByChance();
    }

    /// <summary>
    /// On a speed strip the pet may hide its racer; the caller does not act on the answer.
    /// </summary>
    public bool IfTriggerInvisibleJiasudai()
    {
        if (IfTriggerByChance())
        {
            mFollowNPC.TriggerInvisible();
            return true;
        }
        return false;
    }

    public bool TriggerMissMafengwo()
    {
        return IfTriggerByChance();
    }

    public bool TriggerDriftSpeedAdd()
    {
        return IfTriggerByChance();
    }
}
