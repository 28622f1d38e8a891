/*
 * Routes Unity physics callbacks from a car's GameObject to the NPC held in pCar. Collisions are
 * matched by the other collider's name: three ground names set bits in a mask, and the rest go to
 * NPC notify methods with true on first contact and false while contact lasts. Triggers are
 * matched by tag in two passes. The host car collects pickups and tracks the section-vision
 * volumes it is inside, while an AI car only collects prop boxes. Afterwards any car reacts to
 * speed, slow-down and jump pads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CarBehaviour : MonoBehaviour
{
    NPC mCar;
    /// <summary>
    /// Bit mask of ground colliders touched: bit 0 is Ground001, bit 1 Ground002 and bit 2
    /// Ground003, so touching Ground001 and then Ground003 gives 1 | 4 = 5. Bits are only ORed in
    /// here and nothing in this class clears them.
    /// </summary>
    private int mGroundEnter = 0;

    /// <summary>
    /// Sections whose TSectionVision trigger the host car is currently inside. Each enter adds an
    /// entry and each exit removes one matching entry, so overlapping volumes can each stay listed.
    /// </summary>
    List<SectionBehaviour> mStayInSections = new List<SectionBehaviour>();

    /// <summary>
    /// Collision routing is skipped until this is set. Craft assigns it right after adding the
    /// component.
    /// </summary>
    public NPC pCar
    {
        get { return this.mCar; }
        set { this.mCar = value; }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (null != this.mCar)
        {
            // Names are compared exactly, and the first matching branch wins.
            if (collision.collider.name == "Ground001")
            {
                this.mGroundEnter |= 1;
            }
            else if (collision.collider.name == "Ground002")
            {
                this.mGroundEnter |= 1 << 1;
            }
            else if (collision.collider.name == "Ground003")
            {
                this.mGroundEnter |= 1 << 2;
            }
            else if (collision.collider.name == "Hulan")
            {
                this.mCar.NotifyCollisionHulan(collision, true);
            }
            else if (collision.collider.name == "PhsRoot")
            {
                // The other car's NPC is read from the CarBehaviour on the GameObject it collided
                // with, and is passed as the second party.
                this.mCar.NotifyCollisionOther(collision, collision.gameObject.GetComponent<CarBehaviour>().mCar, true);
            }
            else if (collision.collider.name == "FeiDan")
            {
                this.mCar.NotifyCollisionMafengwo(collision);
            }
        }
    }

    void OnCollisionStay(Collision collision)
    {
        // As in OnCollisionEnter, nothing is routed before pCar is set.
        if (null == this.mCar)
        {
            return;
        }
        if (collision.collider.name == "Hulan")
        {
            // Ongoing contact uses the same notify methods with false, to tell it apart from the
            // first contact in OnCollisionEnter.
            this.mCar.NotifyCollisionHulan(collision, false);
        }
        else if (collision.collider.name == "PhsRoot")
        {
            this.mCar.NotifyCollisionOther(collision, collision.gameObject.GetComponent<CarBehaviour>().mCar, false);
        }
    }

    void OnCollisionExit(Collision collision)
    {

    }

    void OnTriggerEnter(Collider other)
    {
        // Only the host car collects coins, crystals, FengMi, SuiPian, chests and prop boxes, and
        // reacts to Pubu and section volumes. An AI car only collects prop boxes.
        if (this.mCar.pIsHost)
        {
            if (other.CompareTag("Coin"))
            {
                // The pickup is deactivated rather than destroyed. The collider is passed as user
                // data so OnBlockOPPropBoxActive can re-enable it later. Coin-like pickups pass
                // 10f and prop boxes pass 3f.
                other.gameObject.SetActive(false);
                // The effect is parented to the host body without keeping world position, so it
                // sits at the body's local origin. Its child sounds are played and it is destroyed
                // after 2 seconds.
                GameObject go = Instantiate(Resources.Load("Effect/GetCoin")) as GameObject;
                go.transform.SetParent(LogicGame.instance.pPlayerHost.mBodyTransform, false);
                AudioSystem.instance.pSound.PlaySoundInChildren(go.transform, ESoundType.Game);
                Destroy(go, 2f);
                LogicGame.instance.PickCoin(1);

                UI.UIPageSystem.instance.pBlockOP.BeginNoBlock(10f, OnBlockOPPropBoxActive, other);
            }
            else if (other.CompareTag("ShuiJing"))
            {
                other.gameObject.SetActive(false);
                GameObject go = Instantiate(Resources.Load("Effect/GetCoin")) as GameObject;
                go.transform.SetParent(LogicGame.instance.pPlayerHost.mBodyTransform, false);
                AudioSystem.instance.pSound.PlaySoundInChildren(go.transform, ESoundType.Game);
                Destroy(go, 2f);
                LogicGame.instance.PickCrystal(1);

                UI.UIPageSystem.instance.pBlockOP.BeginNoBlock(10f, OnBlockOPPropBoxActive, other);
            }
            else if (other.CompareTag("FengMi"))
            {
                other.gameObject.SetActive(false);
                GameObject go = Instantiate(Resources.Load("Effect/GetCoin")) as GameObject;
                go.transform.SetParent(LogicGame.instance.pPlayerHost.mBodyTransform, false);
                AudioSystem.instance.pSound.PlaySoundInChildren(go.transform, ESoundType.Game);
                Destroy(go, 2f);
                LogicGame.instance.PickFengMi(1);

                UI.UIPageSystem.instance.pBlockOP.BeginNoBlock(10f, OnBlockOPPropBoxActive, other);
            }
            else if (other.CompareTag("SuiPian"))
            {
                other.gameObject.SetActive(false);
                GameObject go = Instantiate(Resources.Load("Effect/GetCoin")) as GameObject;
                go.transform.SetParent(LogicGame.instance.pPlayerHost.mBodyTransform, false);
                AudioSystem.instance.pSound.PlaySoundInChildren(go.transform, ESoundType.Game);
                Destroy(go, 2f);
                LogicGame.instance.PickFragment(1);

                UI.UIPageSystem.instance.pBlockOP.BeginNoBlock(10f, OnBlockOPPropBoxActive, other);
            }
            else if (other.CompareTag("Chest"))
            {
                // Chests are destroyed outright, so no reactivation callback is registered for
                // them.
                Destroy(other.gameObject);
                GameObject go = Instantiate(Resources.Load("Effect/GetCoin")) as GameObject;
                go.transform.SetParent(LogicGame.instance.pPlayerHost.mBodyTransform, false);
                AudioSystem.instance.pSound.PlaySoundInChildren(go.transform, ESoundType.Game);
                Destroy(go, 2f);
                LogicGame.instance.PickChest(1);
            }
            else if (other.CompareTag("Pubu"))
            {
                // The screen splash effect is attached to the screen camera with zero offset.
                // Stop(true) followed by Play(true) restarts it along with its child systems, and
                // it is removed after 3 seconds.
                GameObject shuihua = Instantiate(Resources.Load("Effect/shuihua(screen)")) as GameObject;
                CameraMgr.instance.SetTargetOnScreenCamera(shuihua.transform, Vector3.zero);
                shuihua.GetComponent<ParticleSystem>().Stop(true);
                shuihua.GetComponent<ParticleSystem>().Play(true);
                Destroy(shuihua, 3);
            }
            else if (other.CompareTag("TSectionVision"))
            {
                // Records the section entered and recomputes the visible set at once.
                mStayInSections.Add(other.GetComponent<SectionBehaviour>());
                UpdateSections();
            }
            else if (other.CompareTag("PropBox"))
            {
                other.gameObject.SetActive(false);
                GameObject go = Instantiate(Resources.Load("Effect/GetCoin")) as GameObject;
                go.transform.SetParent(LogicGame.instance.pPlayerHost.mBodyTransform, false);
                AudioSystem.instance.pSound.PlaySoundInChildren(go.transform, ESoundType.Game);
                Destroy(go, 2f);
                LogicGame.instance.PickPropBox_PlayerHost();

                UI.UIPageSystem.instance.pBlockOP.BeginNoBlock(3f, OnBlockOPPropBoxActive, other);
            }
        }
        else if (this.mCar.pIsAi)
        {
            if (other.CompareTag("PropBox"))
            {
                other.gameObject.SetActive(false);
                LogicGame.instance.PickPropBox_AiCar(this.mCar);
                UI.UIPageSystem.instance.pBlockOP.BeginNoBlock(3f, OnBlockOPPropBoxActive, other);
            }
        }

        // The pad checks run for every car, after the host or AI pickup pass.
        if (other.CompareTag("JiaSu"))
        {
            this.mCar.TriggerSpeedUpJSD();
            // Only crafts start a craft turn on a speed pad.
            if (this.mCar.pIsCraft) this.mCar.BeginCraftTurn();
        }
        else if (other.CompareTag("JianSu"))
        {
            // An invisible car gets a small speed-up on a slow-down pad instead of being slowed.
            if (mCar.mIsInvisible)
            {
                mCar.TriggerSmallSpeedUp();
            }
            else
            {
                mCar.TriggerSpeedDown(true);
            }
        }
        else if (other.CompareTag("Tiaotai"))
        {
            // Tiaotai and Tiaotai2 differ only in the value passed to TriggerJump: 11.2 and 13.5.
            this.mCar.TriggerJump(11.2f);
        }
        else if (other.CompareTag("Tiaotai2"))
        {
            this.mCar.TriggerJump(13.5f);
        }
    }

    /// <summary>
    /// Re-enables a pickup handed over as user data. Anything that is not a Collider, including
    /// null, is ignored.
    /// </summary>
    void OnBlockOPPropBoxActive(object userData)
    {
        if (null != userData)
        {
            Collider collider = userData as Collider;
            if (null != collider)
            {
                collider.gameObject.SetActive(true);
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("JianSu"))
        {
            // Leaving a JianSu trigger ends the slow-down for any car, whichever branch was taken
            // on entering.
            this.mCar.TriggerSpeedDown(false);
        }

        // Section removal is host-only, matching the host-only add in OnTriggerEnter.
        if (mCar.pIsHost)
        {
            if (other.CompareTag("TSectionVision"))
            {
                mStayInSections.Remove(other.GetComponent<SectionBehaviour>());
                UpdateSections();
            }
        }
    }

    /// <summary>
    /// Builds the visible set as each occupied section followed by every section in its
    /// SectionVision.VisibleSections, and passes it to LogicGame. Duplicates are kept: inside A
    /// (which sees B and C) and B (which sees A), the list is A, B, C, B, A. Each occupied section
    /// needs a SectionVision component.
    /// </summary>
    void UpdateSections()
    {
        List<SectionBehaviour> totalVisible = new List<SectionBehaviour>();

        for (int i = 0; i < mStayInSections.Count; i++)
        {
            totalVisible.Add(mStayInSections[i]);
            SectionVision sectionVision = mStayInSections[i].gameObject.GetComponent<SectionVision>();
            for (int j = 0; j < sectionVision.VisibleSections.Count; j++)
            {
                totalVisible.Add(sectionVision.VisibleSections[j].GetComponent<SectionBehaviour>());
            }
        }

        LogicGame.instance.SetSectionsVisible(totalVisible);
    }

    /// <summary>
    /// Coroutine that pushes the car sideways for about two seconds. Each frame it applies cpDir
    /// rotated 90 degrees about Y, with a force of 30 times the mass, which gives the same
    /// acceleration at any mass.
    /// </summary>
    IEnumerator OnHitHulan(Collision collision, Vector3 cpDir)
    {
        float timepass = 0;
        while (true)
        {
            // Yields first, so the first push happens on the next frame. The loop exits once more
            // than 2 seconds have passed.
            yield return 0;

            timepass += Time.deltaTime;
            mCar.mRigidbody.AddForce(Quaternion.Euler(0, 90, 0) * cpDir * 30f * this.mCar.mRigidbody.mass);
            if (timepass > 2) break;
        }
    }
}
