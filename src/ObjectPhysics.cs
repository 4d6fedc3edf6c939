/*
 * Handles the player's melee hits, grabs, throws and eating against nearby targets. Trigger
 * callbacks keep two proximity lists: one for colliders tagged Car, one for those tagged Men, Bot
 * or Destroyable. Each public attack method (HitEnemy, HitDown, HitEnemyZah, EatEnemy) is gated by
 * Char_TP.CanHit. While a target is held (zahvat true), every one of them throws it through Brosok
 * instead. Hits damage or destroy targets and award score and cop aggro through AddScores or the
 * message helpers. Above attack level 10 the player briefly becomes a ragdoll until ReturnControl
 * restores it, and after HitEnemy, HitDown and each eat Uplist rebuilds the lists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObjectPhysics : MonoBehaviour
{
    public float pushPower = 2.0F;
    public AudioClip deathA;
    /// <summary>
    /// Only read by HitMessage, which prints it in the "-" popup for Men hits.
    /// </summary>
    public int damage = 2;
    public GameObject ragdoll;
    public GameObject Heand;
    public GameObject mouth;
    /// <summary>
    /// Supplies CanHit, which every attack and throw checks before doing anything.
    /// </summary>
    Char_TP character;
    bool isDead;
    float timeBeforeAdStarts = 2.0F;
    bool block;
    ItemInfo hittedItem;
    /// <summary>
    /// Current target shared across methods; DoesDistanceToPlayerMatch and Brosok read it, so an
    /// attack must assign it before calling them.
    /// </summary>
    GameObject npcGO;
    Quaternion initialRotation;
    private Transform playerTransform;
    /// <summary>
    /// Filled by the trigger callbacks without duplicates; index 0 is the primary target for
    /// single-target attacks and takes priority over cars in HitEnemy and EatEnemy.
    /// </summary>
    public List<GameObject> npcCollderList;
    public List<GameObject> carCollderList;
    public GameObject explosionPrefab;
    /// <summary>
    /// Call counter for PlayA.
    /// </summary>
    int tick = 0;
    /// <summary>
    /// True while an object is parented to Heand; all attack entry points then call Brosok instead
    /// of attacking.
    /// </summary>
    public bool zahvat = false;
    /// <summary>
    /// Open only during Uplist's one-frame window, letting OnTriggerStay repopulate the cleared
    /// lists.
    /// </summary>
    bool updateLists = false;
    /// <summary>
    /// Destroyables collected during HitDown, because the npc list is being iterated there and
    /// cannot be modified inside the foreach.
    /// </summary>
    public List<GameObject> toDel;
    /// <summary>
    /// Object currently held in Heand, released and cleared by Brosok.
    /// </summary>
    GameObject toBrosok;
    /// <summary>
    /// Parent to restore when a held or eaten object is released; for cars this is the collider's
    /// grandparent, because the collider's parent transform is what gets moved.
    /// </summary>
    Transform parentGO;


     /// <summary>
     /// Plays deathA on every second call only: tick goes 1, then 2 (play and reset to 0), then 1
     /// again.
     /// </summary>
     void PlayA()
    {
        tick++;
        if (tick >= 2)
        {
            GetComponent<AudioSource>().PlayOneShot(deathA);
            tick = 0;
        }


    }



    /// <summary>
    /// Reads MainConroller.Instance, so that singleton must exist first; the captured rotation is
    /// what SetGoatOnFeet restores pitch and roll from.
    /// </summary>
    void Start()
    {
        playerTransform = MainConroller.Instance.player.transform;
        initialRotation = MainConroller.Instance.player.transform.rotation;
        character = GetComponent<Char_TP>();
        block = false;

    }

   

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "Car")
        {
            if (!carCollderList.Contains(other.gameObject))
            {
                carCollderList.Add(other.gameObject);

            }
        }

        // Men, Bot and Destroyable share one list, so the attack methods branch on tag afterwards;
        // other tags are ignored.
        if ((other.transform.tag == "Men") || (other.transform.tag == "Bot")||(other.transform.tag == "Destroyable"))
        {
            if (!npcCollderList.Contains(other.gameObject))
            { 
            npcCollderList.Add(other.gameObject);

            }
        }
      
        
       


    }

    /// <summary>
    /// Remove is a no-op when the object was never added.
    /// </summary>
    void OnTriggerExit(Collider other)
    {

        if ((other.transform.tag == "Men") || (other.transform.tag == "Bot") || (other.transform.tag == "Destroyable"))
        {
            npcCollderList.Remove(other.gameObject);
        }

        if (other.transform.tag == "Car")
        {
            carCollderList.Remove(other.gameObject);

        }

        




    }


   /// <summary>
   /// Removes the given object from the npc list; an absent object is ignored.
   /// </summary>
   public void UdaliMi(GameObject mi)
    {
        npcCollderList.Remove(mi);
    }


    /// <summary>
    /// Ends the ragdoll after 0.5 s; WaitForSeconds follows Time.timeScale, and timeScale is then
    /// forced back to 1.
    /// </summary>
    IEnumerator  ReturnControl()
    {
        yield return new WaitForSeconds(0.5f);
        SetGoatRagdoll( false);
        Time.timeScale = 1;
    }





    /// <summary>
    /// Scores an ItemInfo at most once: block is set on the first award, so later hits on the same
    /// item add nothing. A null item is ignored. Aggro rises by scores/5 in integer division, e.g.
    /// 12 scores give 2 aggro and 4 give 0.
    /// </summary>
    public void AddScores(ItemInfo hittedItem)
    {
        if (hittedItem != null) {

            if (!hittedItem.block)
            {
                Control.AddScore(hittedItem.scores);
                CopController.Instance.aggroLvl += (hittedItem.scores/5);
                hittedItem.block = true;

                // No sound when soundOnHit is null or empty.
                if (hittedItem.soundOnHit != null)
                {
                    if (hittedItem.soundOnHit != string.Empty)
                    {
                        AudioM.PlaySound(hittedItem.soundOnHit);
                    }
                }


                MainConroller.Instance.PopupMessage("+" + hittedItem.scores.ToString(), this.gameObject.transform, Vector3.up * 10, Color.white);

                MainConroller.Instance.taskController.IncrementItem(hittedItem.itemType);
            }

        }
    }

    /// <summary>
    /// Outside the Uplist window this does nothing, so the lists otherwise change only on enter and
    /// exit.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (updateLists)
        {


            if ((other.transform.tag == "Men") || (other.transform.tag == "Bot") || (other.transform.tag == "Destroyable"))
            {
                if (!npcCollderList.Contains(other.gameObject))
                {
                    npcCollderList.Add(other.gameObject);

                }
            }
            if (other.transform.tag == "Car")
            {
                if (!carCollderList.Contains(other.gameObject))
                {
                    carCollderList.Add(other.gameObject);

                }

            }

        }
    }

    /// <summary>
    /// Clears both lists, then keeps updateLists true until the end of the frame. Only objects
    /// whose OnTriggerStay fires in that window are re-added, so departed or destroyed entries drop
    /// out.
    /// </summary>
    IEnumerator Uplist()  {

        npcCollderList.Clear();
        carCollderList.Clear();
        updateLists = true;
        yield return new WaitForEndOfFrame();
        updateLists = false;
    }
    
   /// <summary>
   /// Single-target hit: the npc list has priority, and only its index 0 (or the car list's index
   /// 0) is struck. Damage is 20 + 3 × attak1lvl, e.g. level 4 gives 32.
   /// </summary>
   public void  HitEnemy()
    {

        if (!zahvat)
        {
            // When CanHit(0) fails, nothing happens at all, not even the attack sound.
            if (character.CanHit(0))
            {
                AudioM.PlaySound(Control.control.soundOnAttack);
                if (npcCollderList.Count > 0)
                {

                    // Index 0 can be a destroyed object still in the list, hence the null check.
                    npcGO = npcCollderList[0];

                    if (npcGO != null)
                    {
                        if (npcGO.transform.tag == "Men")
                        {

                            PeopleAI npc = npcGO.transform.GetComponent<PeopleAI>();
                            if (npc)
                            {
                                if (npc.health > 0)
                                {
                                    // Push gets the damage; HitMessage then reads the updated
                                    // health to choose between the Killed and damage popups.
                                    npc.Push(20 + PlayerData.attak1lvl * 3);
                                    HitMessage(npc.health);
                                    AudioM.PlaySound(npc.soundOnHit);
                                }
                            }


                            // Above level 10 the player is pushed away from the target and a
                            // quarter unit downward with force 400 while in ragdoll, and
                            // ReturnControl restores it 0.5 s later.
                            if (PlayerData.attak1lvl > 10)
                            {
                                SetGoatRagdoll(true);
                                GetComponent<Rigidbody>().AddForce(((transform.position - npcGO.transform.position).normalized + Vector3.down/4) * 400);
                                StartCoroutine(ReturnControl());

                            }

                            hittedItem = npcGO.GetComponent<ItemInfo>();

                            AddScores(hittedItem);
                        }

                        // Bots take damage by direct subtraction, and HitBotMessage must run after
                        // it to see the new health.
                        if (npcGO.transform.tag == "Bot")
                        {
                            ManAI npc = npcGO.GetComponent<ManAI>();
                            npc.healthCurrent -= 20 + PlayerData.attak1lvl * 3;
                            HitBotMessage(npc, 20 + PlayerData.attak1lvl * 3);

                            
                            if (PlayerData.attak1lvl > 10)
                            {
                                SetGoatRagdoll(true);
                                GetComponent<Rigidbody>().AddForce(((transform.position - npcGO.transform.position).normalized + Vector3.down / 4) * 400);
                                StartCoroutine(ReturnControl());

                            }

                        }

                        // Destroyables are destroyed in one hit and scored through their ItemInfo.
                        if (npcGO.transform.tag == "Destroyable")
                        {
                            DestroyableBuild dest = npcGO.GetComponent<DestroyableBuild>();
                            dest.Dest();
                            hittedItem = npcGO.gameObject.GetComponent<ItemInfo>();
                            AddScores(hittedItem);
                            // Removed at once so the destroyed object is not picked as index 0
                            // again before Uplist rebuilds the list.
                            npcCollderList.Remove(npcGO);
                            npcGO = null;
                            if (PlayerData.attak1lvl > 10)
                            {
                                SetGoatRagdoll(true);
                                GetComponent<Rigidbody>().AddForce(((transform.position - dest.transform.position).normalized + Vector3.down / 4) * 400);
                                StartCoroutine(ReturnControl());

                            }

                            AudioM.PlaySound("shot");

                        }
                    }



                }
                else if (carCollderList.Count > 0)
                {
                     // Cars are hit only when no npc is in range. CarAI may sit on a parent
                     // object, hence GetComponentInParent.
                     GameObject carGO = carCollderList[0];

                    if (carGO.GetComponentInParent<CarAI>() != null)
                    {
                        // The explosion prefab is handed over before DestrCar so the car uses this
                        // component's effect.
                        carGO.GetComponentInParent<CarAI>().explosionPrefab = explosionPrefab;
                        carGO.GetComponentInParent<CarAI>().DestrCar();
                       
                        AddScores(carGO.GetComponent<ItemInfo>());
                        AudioM.PlaySound("shot");

                    }







                }

                // Every hit that passes CanHit refreshes both lists, whether or not anything was
                // struck.
                StartCoroutine(Uplist());


            }

        }
        else{
            Brosok();
        }
    }


   /// <summary>
   /// Area attack on every object in both lists, with 30 + 5 × attak1lvl damage, e.g. level 4 gives
   /// 50.
   /// </summary>
   public  void HitDown()
    {

        if (!zahvat)
        {
            // toDel is reset on every call that is not a throw.
            toDel.Clear();
            if (character.CanHit(0))
            {
                AudioM.PlaySound("jump");
                foreach (GameObject go in npcCollderList)
                {
                    npcGO = go;
                    


                    if (npcGO.transform.tag == "Men")
                    {

                        PeopleAI npc = npcGO.transform.GetComponent<PeopleAI>();
                        if (npc)
                        {
                            if (npc.health > 0)
                            {
                                npc.Push(30 + PlayerData.attak1lvl * +5);
                                HitMessage(npc.health);
                                AudioM.PlaySound(npc.soundOnHit);
                            }
                        }
                        // Above level 10 the target, not the player, is pushed away and slightly
                        // up.
                        if (PlayerData.attak1lvl > 10)
                        {
                            SetGoatRagdoll(true);
                            // The force scale is 10 × attak1lvl, e.g. level 12 gives 120 times the
                            // direction. An explosion spawns 2 units below the player.
                            npcGO.GetComponent<Rigidbody>().AddForce(((npcGO.transform.position - transform.position).normalized + Vector3.up / 4) * 10 * PlayerData.attak1lvl);
                            StartCoroutine(ReturnControl());

                            Instantiate(explosionPrefab, transform.position+Vector3.down*2, transform.rotation);

                        }

                        hittedItem = npcGO.GetComponent<ItemInfo>();

                        AddScores(hittedItem);
                    }




                    // Bots take 30 + 5 × attak1lvl, the same formula as Men above.
                    if (npcGO.transform.tag == "Bot")
                    {
                        ManAI npc = npcGO.GetComponent<ManAI>();
                        npc.healthCurrent -= 30 + PlayerData.attak1lvl * 5;
                        HitBotMessage(npc, 30 + PlayerData.attak1lvl * 5);
                        
                        if (PlayerData.attak1lvl > 10)
                        {
                            SetGoatRagdoll(true);
                            npcGO.GetComponent<Rigidbody>().AddForce(((npcGO.transform.position - transform.position).normalized + Vector3.up / 4) * 10 * PlayerData.attak2lvl);
                            StartCoroutine(ReturnControl());
                            Instantiate(explosionPrefab, transform.position + Vector3.down * 2, transform.rotation);
                        }

                        


                    }

                    // Destroyables are destroyed and scored like in HitEnemy, but deferred into
                    // toDel instead of being removed mid-iteration.
                    if (npcGO.transform.tag == "Destroyable")
                    {
                        DestroyableBuild dest = npcGO.GetComponent<DestroyableBuild>();
                        dest.Dest();

                        hittedItem = npcGO.gameObject.GetComponent<ItemInfo>();

                        AddScores(hittedItem);
                        toDel.Add(npcGO);
                        npcGO = null;
                        if (PlayerData.attak1lvl > 10)
                        {
                            SetGoatRagdoll(true);
                            StartCoroutine(ReturnControl());
                            Instantiate(explosionPrefab, transform.position + Vector3.down * 2, transform.rotation);
                        }
                        AudioM.PlaySound("shot");
                    }
                    
                }




                // Every car in range is hit and a "shot" plays per car. A car with both CopCarAi
                // and a parent CarAI runs both branches; AddScores' block flag keeps the shared
                // ItemInfo from scoring twice.
                foreach (GameObject go in carCollderList)
                {
                    AudioM.PlaySound("shot");
                    if (go.GetComponent<CopCarAi>() != null)
                    {
                        go.GetComponent<CopCarAi>().explosionPrefab = explosionPrefab;
                        go.GetComponent<CopCarAi>().Kinuli();
                        // The rigidbody is made non-kinematic so the 500-unit force away from the
                        // player moves it.
                        go.GetComponent<Rigidbody>().isKinematic =false;
                        go.GetComponent<Rigidbody>().AddForce((go.transform.position-transform.position).normalized*500);
                        AddScores(go.GetComponent<ItemInfo>());
                    }
                    if (go.GetComponentInParent<CarAI>() != null)
                    {
                        go.GetComponentInParent<CarAI>().explosionPrefab = explosionPrefab;
                        go.GetComponentInParent<CarAI>().DestrCar();

                        AddScores(go.GetComponent<ItemInfo>());
                    }



                }

                // Cars were all processed, so the list is emptied; Uplist refills it from what
                // still overlaps.
                carCollderList.Clear();





                foreach (GameObject go in toDel)
                {
                    npcCollderList.Remove(go);
                }
                // The npc list is emptied as well and rebuilt by Uplist from objects still
                // overlapping.
                npcCollderList.Clear();
                StartCoroutine(Uplist());

            }

        }
        else
        {
            Brosok();
        }
    }

    /// <summary>
    /// Grab attack gated by CanHit(2). Cars take priority over people here, the reverse of
    /// HitEnemy. A grab succeeds only within 14 units for cars or 4 for people and bots. On success
    /// the target is parented to Heand and zahvat is set, so the next attack of any kind throws it.
    /// </summary>
    public void HitEnemyZah()
    {

        if (!zahvat)
        {
            if (character.CanHit(2))
            {
                AudioM.PlaySound(Control.control.soundOnAttack);
                // Only index 0 of the car list is tried; if it is out of range nothing is grabbed,
                // even when people are near.
                if (carCollderList.Count > 0)
                {
                    npcGO = carCollderList[0];

                    if (npcGO != null)
                    {
                        if (npcGO.transform.tag == "Car")
                        {

                           // DoesDistanceToPlayerMatch measures from npcGO, which was just set
                           // above.
                           if(DoesDistanceToPlayerMatch(14))
                            {
                                zahvat = true;

                                toBrosok = npcGO;

                                // The collider sits one level below the car object that is moved:
                                // its parent goes into Heand, and its grandparent is saved for
                                // release.
                                parentGO = npcGO.transform.parent.parent;

                                npcGO.transform.parent.position = Heand.transform.position;
                                npcGO.transform.parent.SetParent(Heand.transform);


                                // Both AI types are checked because a car may carry either one.
                                if (npcGO.GetComponentInParent<CarAI>() != null)
                                {
                                    npcGO.GetComponentInParent<CarAI>().Shvashen();
                                }
                                if (npcGO.GetComponent<CopCarAi>() != null)
                                {
                                    npcGO.GetComponent<CopCarAi>().Shvashen();
                                }

                            }
                        }

                    }




                }
                else if (npcCollderList.Count > 0)
                {
                    // Prefers a person or bot over a Destroyable when both are in range.
                    npcGO = VernutNeDom(); 

                    if (npcGO != null)
                    {
                        // The Men tag alone is not enough; a PeopleAI must also be present.
                        if (npcGO.transform.tag == "Men" && npcGO.GetComponent<PeopleAI>() != null)
                        {
                            if(DoesDistanceToPlayerMatch(4))
                            {
                                zahvat = true;

                                toBrosok = npcGO;
                                parentGO = npcGO.transform.parent;
                                npcGO.transform.position = Heand.transform.position;
                                npcGO.transform.SetParent(Heand.transform);

                                npcGO.GetComponent<PeopleAI>().Shvashen();
                            }

                        }

                        if (npcGO.transform.tag == "Bot")
                        {
                            if (DoesDistanceToPlayerMatch(4))
                            {
                                npcGO.GetComponent<ManAI>().Shvashen();

                                zahvat = true;

                                toBrosok = npcGO;

                                parentGO = npcGO.transform.parent;
                                npcGO.transform.position = Heand.transform.position;
                                npcGO.transform.SetParent(Heand.transform);
                            }

                        }
                    }



                }
            }
        }
        else
        {
            Brosok();
        }



    }

   /// <summary>
   /// Returns the first npc-list entry not tagged Destroyable, falling back to index 0 when all
   /// are, e.g. [Destroyable, Bot] yields the Bot. Indexing an empty list throws, so callers check
   /// Count first.
   /// </summary>
   GameObject VernutNeDom()
    {
        for (int i = 0; i < npcCollderList.Count; i++)
        {
            if (npcCollderList[i].transform.tag != "Destroyable")
            {
                return npcCollderList[i];
            }
        }
        return npcCollderList[0];
    }
    /// <summary>
    /// Throws the held object forward with a slight downward tilt (forward − 0.1 × up). If
    /// CanHit(0) fails, the object stays held and zahvat stays true, so the next attack tries
    /// again. Each branch restores the saved parent, makes the rigidbody non-kinematic and removes
    /// the object from its list.
    /// </summary>
    void Brosok()
    {
        if (character.CanHit(0))
        {
            // Branches are chosen by component, not tag, and are not exclusive, so an object
            // carrying several matching components goes through each.
            if (toBrosok.GetComponent<ManAI>() != null)
            {
                toBrosok.GetComponent<ManAI>().Kinuli();
                toBrosok.GetComponent<ManAI>().explosionPrefab = explosionPrefab;
                toBrosok.transform.SetParent(parentGO);
                ManAI npc = npcGO.GetComponent<ManAI>();
                // Thrown bots take 40 + 7 × attak3lvl, e.g. level 3 gives 61.
                npc.healthCurrent -= 40 + PlayerData.attak3lvl * 7;
                HitBotMessage(npc, 40 + PlayerData.attak3lvl * 7);
                toBrosok.GetComponent<Rigidbody>().isKinematic = false;
                toBrosok.GetComponent<Rigidbody>().AddForce((this.gameObject.transform.forward - this.gameObject.transform.up * 0.1f) * 5000);
                npcCollderList.Remove(toBrosok);
            }

            // People take no direct damage or score here; Kinuli and the throw force are all they
            // receive.
            if (toBrosok.GetComponent<PeopleAI>() != null)
            {
             
                toBrosok.transform.SetParent(parentGO);
                toBrosok.GetComponent<PeopleAI>().Kinuli();
                toBrosok.GetComponent<PeopleAI>().explosionPrefab = explosionPrefab;
               toBrosok.GetComponent<Rigidbody>().isKinematic = false;
                toBrosok.GetComponent<Rigidbody>().AddForce((this.gameObject.transform.forward - this.gameObject.transform.up*0.1f) * 5000);
                npcCollderList.Remove(toBrosok);
            }
            // For cars the parent transform, which was moved into Heand, is put back under
            // parentGO.
            if (toBrosok.GetComponent<CopCarAi>() != null)
            {
                toBrosok.transform.parent.SetParent(parentGO);
                toBrosok.GetComponent<CopCarAi>().explosionPrefab = explosionPrefab;
                toBrosok.GetComponent<CopCarAi>().Kinuli();
                toBrosok.GetComponent<Rigidbody>().isKinematic = false;
                toBrosok.GetComponent<Rigidbody>().AddForce((this.gameObject.transform.forward - this.gameObject.transform.up * 0.1f) * 2000);
                AddScores(toBrosok.GetComponent<ItemInfo>());
                carCollderList.Remove(toBrosok);
            }

            if (toBrosok.GetComponentInParent<CarAI>() != null)
            {
                toBrosok.transform.parent.SetParent(parentGO);
                toBrosok.GetComponentInParent<CarAI>().explosionPrefab = explosionPrefab;
                toBrosok.GetComponentInParent<CarAI>().Kinuli();
                toBrosok.GetComponentInParent<Rigidbody>().isKinematic = false;
                // CarAI throws add 100 × attak3lvl along forward to the base 2000, e.g. level 5
                // adds 500.
                toBrosok.GetComponentInParent<Rigidbody>().AddForce((this.gameObject.transform.forward - this.gameObject.transform.up*0.1f) * 2000 + this.gameObject.transform.forward* 100 * PlayerData.attak3lvl);
               
                AddScores(toBrosok.GetComponent<ItemInfo>());
                carCollderList.Remove(toBrosok);
            }

            AudioM.PlaySound("shot");
            // Clearing both fields ends the hold, so attacks behave normally again.
            zahvat = false;
            toBrosok = null;
        }

    }


    /// <summary>
    /// Eat attack gated by CanHit(1), with npcs first and then cars, using index 0 and no distance
    /// check. People, bots and car parent objects are moved into mouth and handed to EatBot.
    /// Destroyables are destroyed and scored at once without being eaten.
    /// </summary>
    public void EatEnemy()
    {

        if (!zahvat)
        {
            if (character.CanHit(1))
            {
                AudioM.PlaySound(Control.control.soundOnAttack);
                if (npcCollderList.Count > 0)
                {

                    npcGO = npcCollderList[0];

                    if (npcGO != null)
                    {
                        // Like the grab, a Men target needs a PeopleAI; parentGO is saved so
                        // EatBot can restore it.
                        if (npcGO.transform.tag == "Men" && npcGO.GetComponent<PeopleAI>() != null)
                        {
                            parentGO = npcGO.transform.parent;
                            npcGO.transform.position = mouth.transform.position;
                            npcGO.transform.SetParent(mouth.transform);

                            npcGO.GetComponent<PeopleAI>().Shvashen();
                            StartCoroutine(EatBot(npcGO));
                        }

                        if (npcGO.transform.tag == "Bot")
                        {
                            parentGO = npcGO.transform.parent;
                            npcGO.transform.position = mouth.transform.position;
                            npcGO.transform.SetParent(mouth.transform);
                            npcGO.GetComponent<ManAI>().Shvashen();
                            StartCoroutine(EatBot(npcGO));
                           
                        }

                        // Removed at once so the destroyed entry is not picked again.
                        if (npcGO.transform.tag == "Destroyable")
                        {
                            DestroyableBuild dest = npcGO.GetComponent<DestroyableBuild>();
                            dest.Dest();
                            hittedItem = npcGO.gameObject.GetComponent<ItemInfo>();
                            AddScores(hittedItem);
                            npcCollderList.Remove(npcGO);
                            npcGO = null;
                            AudioM.PlaySound("shot");
                        }





                    }



                }else if (carCollderList.Count > 0)
                {
                    npcGO = carCollderList[0];

                    if (npcGO != null)
                    {
                        if (npcGO.transform.tag == "Car")
                        {
                            // As with the grab, the car's parent transform moves into mouth and
                            // its grandparent is saved.
                            parentGO = npcGO.transform.parent.parent;
                            npcGO.transform.parent.position = mouth.transform.position;
                            npcGO.transform.parent.SetParent(mouth.transform);

                            if (npcGO.GetComponentInParent<CarAI>() != null)
                            {
                                npcGO.GetComponentInParent<CarAI>().Shvashen();
                            }
                            if (npcGO.GetComponent<CopCarAi>() != null)
                            {
                                npcGO.GetComponent<CopCarAi>().Shvashen();
                            }
                            // The same EatBot routine handles cars; its component checks pick the
                            // right branch.
                            StartCoroutine(EatBot(npcGO));

                        }


                    }
                }
            }
        }
        else
        {
            Brosok();
        }
    }

   /// <summary>
   /// Sinks the eaten object 0.1 units every 0.1 s for five steps, 0.5 units over about 0.5 s, then
   /// restores its parent and applies effects by component type. Bots take 40 + 7 × attak2lvl
   /// damage and the player heals 40 + 5 × attak2lvl, e.g. level 2 gives 54 damage and 50 HP.
   /// parentGO is shared, so a second grab or eat during the wait changes where this object is
   /// returned.
   /// </summary>
   IEnumerator EatBot(GameObject GO)
    {
        int i = 0;
        while (i<5)
        {
            yield return new WaitForSeconds(0.1F);
            i++;
            GO.transform.position += Vector3.down*0.1f;
        }


        if (GO.GetComponent<ManAI>() != null)
        {
            GO.GetComponent<ManAI>().explosionPrefab = explosionPrefab;
            GO.transform.SetParent(parentGO);
            ManAI npc = GO.GetComponent<ManAI>();
            npc.healthCurrent -= 40 + PlayerData.attak2lvl * 7;
            HitBotMessage(npc, 40 + PlayerData.attak2lvl * 7);
            Control.AddHP(40 + PlayerData.attak2lvl * 5);
            GO.GetComponent<Rigidbody>().isKinematic = false;
            MainConroller.Instance.PopupMessage("+" + (40 + PlayerData.attak2lvl * 5).ToString() + " Health", this.gameObject.transform, Vector3.up * 4, Color.red);
            AddScores(GO.GetComponent<ItemInfo>());
            npcCollderList.Remove(GO);
            npc.Eats();


        }

        // People heal the player by the same amount and award their scoresForKill through
        // HitMessageInt rather than AddScores.
        if (GO.GetComponent<PeopleAI>() != null)
        {

            GO.transform.SetParent(parentGO);
            GO.GetComponent<PeopleAI>().explosionPrefab = explosionPrefab;
            Control.AddHP(40 + PlayerData.attak2lvl * 5);
            MainConroller.Instance.PopupMessage("+" + (40 + PlayerData.attak2lvl * 5).ToString() + " Health", this.gameObject.transform, Vector3.up * 4, Color.red);
            HitMessageInt(GO.GetComponent<PeopleAI>().scoresForKill);
            GO.GetComponent<PeopleAI>().Eats();
            npcCollderList.Remove(GO);
        }

        // Cop cars award scoreForKill and are re-parented through their parent transform, matching
        // how they were moved into mouth.
        if (GO.GetComponent<CopCarAi>() != null)
        {

            GO.transform.parent.SetParent(parentGO);
            GO.GetComponent<CopCarAi>().explosionPrefab = explosionPrefab;
            HitMessageInt(GO.GetComponent<CopCarAi>().scoreForKill);
            GO.GetComponent<CopCarAi>().Eats();
            carCollderList.Remove(GO);
        }


        // Plain cars give a fixed 10 points.
        if (GO.GetComponentInParent<CarAI>() != null)
        {

            GO.transform.parent.SetParent(parentGO);
            GO.GetComponentInParent<CarAI>().explosionPrefab = explosionPrefab;
            GO.GetComponentInParent<CarAI>().Eats();
            HitMessageInt(10);
            carCollderList.Remove(GO);
        }

        




        // Lists are rebuilt after the eat finishes, not when it starts.
        StartCoroutine(Uplist());

        AudioM.PlaySound("shot");


        yield return null;
    }





    /// <summary>
    /// Must run after health has been reduced. Nothing happens for a bot whose isOn is false. At
    /// zero health or below it awards scoresForKilling and half that as aggro (integer division,
    /// e.g. 25 gives 12); otherwise it only shows the damage.
    /// </summary>
    void HitBotMessage(ManAI bot, int damage)
    {
        if (bot.healthCurrent <= 0)
        {
            if (bot.isOn)
            {
                MainConroller.Instance.PopupMessage("Killed", this.gameObject.transform, Vector3.up * 2, Color.red);
                Control.AddScore(bot.scoresForKilling);
                CopController.Instance.aggroLvl += (bot.scoresForKilling/2);
                MainConroller.Instance.PopupMessage("+" + bot.scoresForKilling.ToString(), this.gameObject.transform, Vector3.up * 3, Color.yellow);
            }
        }
        else
        {
            if (bot.isOn) { 
            MainConroller.Instance.PopupMessage("-" + damage.ToString(), this.gameObject.transform, Vector3.up * 2, Color.red);
            }
        }

    }

    /// <summary>
    /// Strict less-than, so a target exactly 4 units away fails the 4-unit check.
    /// </summary>
    bool DoesDistanceToPlayerMatch(float dist)
    {
        if(Vector3.Distance(npcGO.transform.position, this.gameObject.transform.position)< dist)
        {
            return true;
        }
        return false;
      
    }

    /// <summary>
    /// Adds the score and half of it as aggro, e.g. 15 gives 7.
    /// </summary>
    private void HitMessageInt(int score)
    {
        Control.AddScore(score);
        CopController.Instance.aggroLvl += (score/2);
        MainConroller.Instance.PopupMessage("+" + score.ToString(), this.gameObject.transform, Vector3.up * 3, Color.yellow);
    }


    /// <summary>
    /// Every Men hit gives a flat 20 score and 10 aggro regardless of damage; charHealth only picks
    /// the second popup.
    /// </summary>
    void HitMessage(int charHealth)
    {
        Control.AddScore(20);
        CopController.Instance.aggroLvl+=10;
        MainConroller.Instance.PopupMessage("+"+ 20.ToString(), this.gameObject.transform, Vector3.up * 3, Color.yellow);
        if (charHealth <= 0)
        {
            MainConroller.Instance.PopupMessage("Killed", this.gameObject.transform, Vector3.up * 2, Color.red);
        }
        else
        {
            MainConroller.Instance.PopupMessage("-" + damage.ToString(), this.gameObject.transform, Vector3.up * 2, Color.red);
        }

    }

    /// <summary>
    /// Passing true hands the player to physics: gravity on, non-kinematic, a solid collider, and
    /// AudioSource, Char_TP and CharacterController switched off. Passing false reverses each
    /// setting and schedules SetGoatOnFeet.
    /// </summary>
    void SetGoatRagdoll(bool setRagdoll)
    {
        GetComponent<Rigidbody>().useGravity = setRagdoll;
        GetComponent<SphereCollider>().isTrigger = !setRagdoll;
        GetComponent<Rigidbody>().isKinematic = !setRagdoll;
        GetComponent<AudioSource>().enabled = !setRagdoll;
        GetComponent<Char_TP>().enabled = !setRagdoll;
        GetComponent<CharacterController>().enabled = !setRagdoll;
        if (!setRagdoll)
            StartCoroutine(SetGoatOnFeet());
    }

    /// <summary>
    /// Waits one frame, then keeps the current yaw and restores pitch and roll from the rotation
    /// captured in Start, so the player stands upright facing where it landed.
    /// </summary>
    IEnumerator SetGoatOnFeet()
    {
        yield return null;
        playerTransform.eulerAngles = new Vector3(initialRotation.eulerAngles.x, playerTransform.eulerAngles.y, initialRotation.eulerAngles.z);
    }
}
