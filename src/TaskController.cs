/*
 * Counts game events by ItemType, places the current mission's target zone and arrow, and decides
 * when that mission is finished. Other code calls IncrementItem, which raises a per-type counter
 * property and, for some types, the shared infrostructur or animals totals; each counter's setter
 * then raises ItemIncremented with its own type. Awake first calls SetMission with
 * PlayerData.missionLevel, which sets up the SphereCollider zone, the arrow and the description
 * from arrays indexed by that level. It then subscribes level-specific handlers that refresh
 * progressText and raise MissionCompleted once a threshold is met. The trigger callbacks keep
 * correct_zone in step with whether the Player is inside the zone, and CompleteMission unlocks the
 * next level and shows the win screen with that level's reward.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unity adds a SphereCollider when this component is added and will not let it be removed, so the
/// GetComponent&lt;SphereCollider&gt;() calls in SetMission always find one.
/// </summary>
[RequireComponent(typeof(SphereCollider))]
public class TaskController : MonoBehaviour
{
    /// <summary>
    /// Backing fields for the Current* properties below. They start at 0 whenever the component is
    /// created and are written only through those properties, so every change raises
    /// ItemIncremented.
    /// </summary>
    private int currentPee;
    private int currentFuelAutomat;
    private int currentHealthPack;
    private int currentBazookaFire;
    private int currentDog;
    private int currentMan;
    private int currentBench;
    private int currentFence;
    private int currentPole;
    private int currentBox;
    private int currentBarrel;
    private int currentCoins;
    private int currentBottles;
    private int currentCatKik;
    private int currentMushroom;
    private int currentLamp;
    private int currentGeek;
    private int currentBazookaKill;
    private int currentHippy;
    private int currentNadgrob;
    private int currentZombi;
    private int currentBin;
    private int currentEmo;
    private int currentRoker;
    private int currentHudrant;
    private int currentOld;
    private int currentMankik;
    private int currentKlumba;
    private int currentZontik;
    private int currentWorker;
    private int currentPozarn;
    private int currentKingkong;
    private int currentBicers;
    private int currentGodzila;
    private int currentSvetofor;
    private int currentBuilding;
    private int currentCopCar;
    private int currentMillitariCar;
    private int currentCloun;
    private int currentEatHumen;
    private int currentEatAnimal;
    private int currentWoman;
    /// <summary>
    /// Shared total for nine types: Fence, Bin, Svetofor, Lamp, Zontik, Hezlong, Nadgrob, Hudrant
    /// and Klumba. IncrementItem raises it before that type's event fires, so handlers already see
    /// the new total. Assigning it from outside raises no event and refreshes no text.
    /// </summary>
    public int infrostructur;
    /// <summary>
    /// Raised by IncrementItem for Dog, Cat and Horse; none of the mission handlers in Awake read
    /// it.
    /// </summary>
    public int animals;
    public int progress;
    /// <summary>
    /// Written by every handler that Awake subscribes, so it must be assigned for any level that
    /// adds a handler, or the first event will throw.
    /// </summary>
    public Text progressText;

    /// <summary>
    /// True while the Player is inside the trigger zone, or always for a level whose radius is 0
    /// (no zone). It is set by SetMission and by the trigger callbacks and only read from outside.
    /// </summary>
    public bool correct_zone;
    /// <summary>
    /// Scratch vector that CrUpdateArrow uses to edit the arrow's Euler angles, because
    /// Transform.eulerAngles returns a copy that must be assigned back.
    /// </summary>
    private Vector3 tmpVect3;
    /// <summary>
    /// Index of the active mission into positions, radiuses, rewards and descriptions. It stays 0
    /// until SetMission runs, which matters for OnDrawGizmos in edit mode.
    /// </summary>
    private int ID;

    /// <summary>
    /// Receives rewards[ID] from CompleteMission.
    /// </summary>
    public WinScreen win_screen;
    /// <summary>
    /// Shows the current mission's description when SetMission runs.
    /// </summary>
    public TextManager textManager;
    public GameObject lose_screen;
    /// <summary>
    /// Points toward the zone while the Player is outside it. It is hidden on entry and for
    /// zone-less levels, and shown again on exit.
    /// </summary>
    public Transform arrow;
    /// <summary>
    /// Every counter property follows this pattern: the setter stores any value, even an equal,
    /// lower or zero one, and then raises ItemIncremented with its fixed ItemType. Because "++" on
    /// a property calls get and then set, each increment from IncrementItem raises the event once.
    /// </summary>
    public int CurrentPee
    {
        get
        {
            return currentPee;
        }
        set
        {
            currentPee = value;
            if (ItemIncremented != null)
            {
                ItemIncremented(ItemType.Peeing);
            }
        }
    }

    public int CurrentFuelAutomat
    {
        get
        {
            return currentFuelAutomat;
        }
        set
        {
            currentFuelAutomat = value;

            if (ItemIncremented != null)
            {
                ItemIncremented(ItemType.FuelAutomat);
            }
        }
    }

    public int CurrentHealthPack
    {
        get
        {
            return currentHealthPack;
        }
        set
        {
            currentHealthPack = value;

            if (ItemIncremented != null)
            {
                ItemIncremented(ItemType.HealthPack);
            }
        }
    }

    public int CurrentBazookaFire
    {
        get
        {
            return currentBazookaFire;
        }
        set
        {
            currentBazookaFire = value;

            if (ItemIncremented != null)
            {
                ItemIncremented(ItemType.BazookaFire);
            }
        }
    }

    public int CurrentDog
    {
        get
        {
            return currentDog;
        }
        set
        {
            currentDog = value;

            if (ItemIncremented != null)
            {
                ItemIncremented(ItemType.Dog);
            }
        }
    }

    /// <summary>
    /// Read by the level 3 handler (done at 15) and the level 26 handler (done at 100).
    /// </summary>
    public int CurrentMan
    {
        get
        {
            return currentMan;
        }
        set
        {
            currentMan = value;

            if (ItemIncremented != null)
            {
                ItemIncremented(ItemType.Man);
            }
        }
    }

    public int CurrentBench
    {
        get
        {
            return currentBench;
        }
        set
        {
            currentBench = value;

            if (ItemIncremented != null)
            {
                ItemIncremented(ItemType.Bench);
            }
        }
    }

    /// <summary>
    /// One of the nine infrastructure counters; its Fence event is one of the types that can
    /// complete the infrastructure-total levels.
    /// </summary>
    public int CurrentFence
    {
        get
        {
            return currentFence;
        }
        set
        {
            currentFence = value;

            if (ItemIncremented != null)
            {
                ItemIncremented(ItemType.Fence);
            }
        }
    }

    public int CurrentPole
    {
        get
        {
            return currentPole;
        }
        set
        {
            currentPole = value;

            if (ItemIncremented != null)
            {
                ItemIncremented(ItemType.Pole);
            }
        }
    }

    public int CurrentBox
    {
        get
        {
            return currentBox;
        }
        set
        {
            currentBox = value;

            if (ItemIncremented != null)
            {
                ItemIncremented(ItemType.Box);
            }
        }
    }

    public int CurrentBarrel
    {
        get
        {
            return currentBarrel;
        }
        set
        {
            currentBarrel = value;

            if (ItemIncremented != null)
            {
                ItemIncremented(ItemType.Barrel);
            }
        }
    }

    /// <summary>
    /// Raises ItemType.Coin, which is named differently from the property.
    /// </summary>
    public int CurrentCoins
    {
        get
        {
            return currentCoins;
        }
        set
        {
            currentCoins = value;

            if (ItemIncremented != null)
            {
                ItemIncremented(ItemType.Coin);
            }
        }
    }

    /// <summary>
    /// Raises ItemType.Bottle, but the Bottle case in IncrementItem leaves this counter unchanged,
    /// so only direct assignments change it.
    /// </summary>
    public int CurrentBottles
    {
        get
        {
            return currentBottles;
        }
        set
        {
            currentBottles = value;

            if (ItemIncremented != null)
            {
                ItemIncremented(ItemType.Bottle);
            }
        }
    }

    /// <summary>
    /// Raises ItemType.Cat, the type that IncrementItem maps to this counter.
    /// </summary>
    public int CurrentCatKik
    {
        get
        {
            return currentCatKik;
        }
        set
        {
            currentCatKik = value;

            if (ItemIncremented != null)
            {
                ItemIncremented(ItemType.Cat);
            }
        }
    }

    public int CurrentMushroom
    {
        get
        {
            return currentMushroom;
        }
        set
        {
            currentMushroom = value;

            if (ItemIncremented != null)
            {
                ItemIncremented(ItemType.Mushroom);
            }
        }
    }

    /// <summary>
    /// Its Lamp event is one of the nine types accepted by the infrastructure-total handlers.
    /// </summary>
    public int CurrentLamp
    {
        get
        {
            return currentLamp;
        }
        set
        {
            currentLamp = value;

            if (ItemIncremented != null)
            {
                ItemIncremented(ItemType.Lamp);
            }
        }
    }

    public int CurrentGeek
    {
        get
        {
            return currentGeek;
        }
        set
        {
            currentGeek = value;

            if (ItemIncremented != null)
            {
                ItemIncremented(ItemType.Geek);
            }
        }
    }

    public int CurrentBazookaKill
    {
        get
        {
            return currentBazookaKill;
        }
        set
        {
            currentBazookaKill = value;

            if (ItemIncremented != null)
            {
                ItemIncremented(ItemType.BazookaKill);
            }
        }
    }

    /// <summary>
    /// Read by the level 29 handler, which finishes at 100.
    /// </summary>
    public int CurrentHippy
    {
        get
        {
            return currentHippy;
        }
        set
        {
            currentHippy = value;

            if (ItemIncremented != null)
            {
                ItemIncremented(ItemType.Hippy);
            }
        }
    }

    /// <summary>
    /// An infrastructure counter; its Nadgrob event is accepted by the infrastructure-total
    /// handlers.
    /// </summary>
    public int CurrentNadgrob
    {
        get
        {
            return currentNadgrob;
        }
        set
        {
            currentNadgrob = value;

            if (ItemIncremented != null)
            {
                ItemIncremented(ItemType.Nadgrob);
            }
        }
    }

    public int CurrentZombi
    {
        get
        {
            return currentZombi;
        }
        set
        {
            currentZombi = value;

            if (ItemIncremented != null)
            {
                ItemIncremented(ItemType.Zombi);
            }
        }
    }

    /// <summary>
    /// An infrastructure counter; its Bin event is accepted by the infrastructure-total handlers.
    /// </summary>
    public int CurrentBin
    {
        get
        {
            return currentBin;
        }
        set
        {
            currentBin = value;

            if (ItemIncremented != null)
            {
                ItemIncremented(ItemType.Bin);
            }
        }
    }

    public int CurrentEmo
    {
        get
        {
            return currentEmo;
        }
        set
        {
            currentEmo = value;

            if (ItemIncremented != null)
            {
                ItemIncremented(ItemType.Emo);
            }
        }
    }

    public int CurrentRoker
    {
        get
        {
            return currentRoker;
        }
        set
        {
            currentRoker = value;

            if (ItemIncremented != null)
            {
                ItemIncremented(ItemType.Roker);
            }
        }
    }

    /// <summary>
    /// An infrastructure counter; its Hudrant event is accepted by the infrastructure-total
    /// handlers.
    /// </summary>
    public int CurrentHudrant
    {
        get
        {
            return currentHudrant;
        }
        set
        {
            currentHudrant = value;

            if (ItemIncremented != null)
            {
                ItemIncremented(ItemType.Hudrant);
            }
        }
    }

    /// <summary>
    /// Read by the level 13 handler, which finishes at 20.
    /// </summary>
    public int CurrentOld
    {
        get
        {
            return currentOld;
        }
        set
        {
            currentOld = value;

            if (ItemIncremented != null)
            {
                ItemIncremented(ItemType.Old);
            }
        }
    }

    public int CurrentMankik
    {
        get
        {
            return currentMankik;
        }
        set
        {
            currentMankik = value;

            if (ItemIncremented != null)
            {
                ItemIncremented(ItemType.Mankik);
            }
        }
    }

    /// <summary>
    /// An infrastructure counter; its Klumba event is accepted by the infrastructure-total
    /// handlers.
    /// </summary>
    public int CurrentKlumba
    {
        get
        {
            return currentKlumba;
        }
        set
        {
            currentKlumba = value;

            if (ItemIncremented != null)
            {
                ItemIncremented(ItemType.Klumba);
            }
        }
    }

    /// <summary>
    /// An infrastructure counter; its Zontik event is accepted by the infrastructure-total
    /// handlers.
    /// </summary>
    public int CurrentZontik
    {
        get
        {
            return currentZontik;
        }
        set
        {
            currentZontik = value;

            if (ItemIncremented != null)
            {
                ItemIncremented(ItemType.Zontik);
            }
        }
    }

    public int CurrentWorker
    {
        get
        {
            return currentWorker;
        }
        set
        {
            currentWorker = value;

            if (ItemIncremented != null)
            {
                ItemIncremented(ItemType.Worker);
            }
        }
    }

    public int CurrentPozarn
    {
        get
        {
            return currentPozarn;
        }
        set
        {
            currentPozarn = value;

            if (ItemIncremented != null)
            {
                ItemIncremented(ItemType.Pozarn);
            }
        }
    }

    public int CurrentKingkong
    {
        get
        {
            return currentKingkong;
        }
        set
        {
            currentKingkong = value;

            if (ItemIncremented != null)
            {
                ItemIncremented(ItemType.Kingkong);
            }
        }
    }

    public int CurrentBicers
    {
        get
        {
            return currentBicers;
        }
        set
        {
            currentBicers = value;

            if (ItemIncremented != null)
            {
                ItemIncremented(ItemType.Bicers);
            }
        }
    }

    /// <summary>
    /// Read by the handlers for level 11 (done at 1), level 20 (done at 2) and level 30 (done at
    /// 3).
    /// </summary>
    public int CurrentGodzila
    {
        get
        {
            return currentGodzila;
        }
        set
        {
            currentGodzila = value;

            if (ItemIncremented != null)
            {
                ItemIncremented(ItemType.Godzila);
            }
        }
    }

    /// <summary>
    /// An infrastructure counter; its Svetofor event is accepted by the infrastructure-total
    /// handlers.
    /// </summary>
    public int CurrentSvetofor
    {
        get
        {
            return currentSvetofor;
        }
        set
        {
            currentSvetofor = value;

            if (ItemIncremented != null)
            {
                ItemIncremented(ItemType.Svetofor);
            }
        }
    }

    /// <summary>
    /// Read by level 2 (done at 10) through the property, and by levels 14 (done at 20) and 25
    /// (done at 50) through the backing field, which holds the same value.
    /// </summary>
    public int CurrentBuilding
    {
        get
        {
            return currentBuilding;
        }
        set
        {
            currentBuilding = value;

            if (ItemIncremented != null)
            {
                ItemIncremented(ItemType.Building);
            }
        }
    }

    /// <summary>
    /// Read by the handlers for level 10 (done at 5) and level 22 (done at 10).
    /// </summary>
    public int CurrentCopCar
    {
        get
        {
            return currentCopCar;
        }
        set
        {
            currentCopCar = value;

            if (ItemIncremented != null)
            {
                ItemIncremented(ItemType.CopCar);
            }
        }
    }

    /// <summary>
    /// Read by the level 24 handler, which finishes at 10.
    /// </summary>
    public int CurrentMillitariCar
    {
        get
        {
            return currentMillitariCar;
        }
        set
        {
            currentMillitariCar = value;

            if (ItemIncremented != null)
            {
                ItemIncremented(ItemType.MillitariCar);
            }
        }
    }

    /// <summary>
    /// Read by the handlers for level 9 (done at 10) and level 21 (done at 30).
    /// </summary>
    public int CurrentCloun
    {
        get
        {
            return currentCloun;
        }
        set
        {
            currentCloun = value;

            if (ItemIncremented != null)
            {
                ItemIncremented(ItemType.Cloun);
            }
        }
    }

    /// <summary>
    /// Read by the level 17 handler, which finishes at 30.
    /// </summary>
    public int CurrentEatHumen
    {
        get
        {
            return currentEatHumen;
        }
        set
        {
            currentEatHumen = value;

            if (ItemIncremented != null)
            {
                ItemIncremented(ItemType.EatHumen);
            }
        }
    }

    /// <summary>
    /// Read by the handlers for level 6 (done at 5) and level 19 (done at 50).
    /// </summary>
    public int CurrentEatAnimal
    {
        get
        {
            return currentEatAnimal;
        }
        set
        {
            currentEatAnimal = value;

            if (ItemIncremented != null)
            {
                ItemIncremented(ItemType.EatAnimal);
            }
        }
    }

    /// <summary>
    /// Read by the level 5 handler, which finishes at 10.
    /// </summary>
    public int CurrentWoman
    {
        get
        {
            return currentWoman;
        }
        set
        {
            currentWoman = value;

            if (ItemIncremented != null)
            {
                ItemIncremented(ItemType.Woman);
            }
        }
    }

    /// <summary>
    /// Per-level zone centres indexed by mission id. A null entry leaves this object where it
    /// already is.
    /// </summary>
    public Transform[] positions;
    /// <summary>
    /// Per-level trigger radius indexed by mission id. A value of 0 means the level has no zone, so
    /// the collider and arrow are off and correct_zone stays true. It must hold an entry for every
    /// level that is played; level 30 needs a length of at least 31.
    /// </summary>
    public float[] radiuses;
    /// <summary>
    /// Per-level reward passed to the win screen, indexed the same way as radiuses.
    /// </summary>
    public int[] rewards;

    public string[] special_names;
    /// <summary>
    /// Per-level mission text indexed by mission id. Literal backslash-n pairs are turned into line
    /// breaks before display.
    /// </summary>
    public string[] descriptions;

    /// <summary>
    /// Raised by the Awake handlers each time a level's goal check passes, and by CompleteMission.
    /// </summary>
    public System.Action MissionCompleted;
    /// <summary>
    /// Raised by every counter setter, and directly for Hezlong, with the type that changed. Every
    /// subscribed handler runs on every event, whatever the type.
    /// </summary>
    public System.Action<ItemType> ItemIncremented;
    /// <summary>
    /// Sets up the zone for the saved level before subscribing handlers. Handlers are only ever
    /// added here and never removed, so exactly one level's rules apply for the lifetime of this
    /// component.
    /// </summary>
    private void Awake()
    {
        // Runs first so that ID, the collider and correct_zone are set before any event can
        // arrive.
        SetMission(PlayerData.missionLevel);
        if (positions != null && radiuses != null)
        {
            // Starts the per-frame arrow update. For a level whose radius is 0, the loop ends at
            // its first check.
            StartCoroutine(CrUpdateArrow());
        }

        // Level 1 uses the infrastructure total with a target of 10. One handler is added per
        // infrastructure type; each one writes the same text but only completes the mission when
        // the event's type matches its own.
        if (PlayerData.missionLevel == 1)
        {
            // The lambda parameter is the event's ItemType; its name only marks which type this
            // handler accepts. For example, with infrostructur at 9, a tenth Lamp makes
            // IncrementItem set the total to 10 before raising Lamp. All nine handlers then write
            // "10", and only the Lamp handler passes, so MissionCompleted is raised once.
            ItemIncremented += (zontik) =>
            {
                // This runs for events of every type, so a Man event also rewrites the
                // infrastructure total here.
                progressText.text = infrostructur.ToString();
                if (infrostructur >= 10 && zontik == ItemType.Zontik)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            // No counter property exists for Hezlong, so IncrementItem raises this event itself
            // after raising the total.
            ItemIncremented += (hezlong) =>
            {
                progressText.text = infrostructur.ToString();
                if (infrostructur >= 10 && hezlong == ItemType.Hezlong)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (lamp) =>
            {
                progressText.text = infrostructur.ToString();
                if (infrostructur >= 10 && lamp == ItemType.Lamp)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (hudrant) =>
            {
                progressText.text = infrostructur.ToString();
                if (infrostructur >= 10 && hudrant == ItemType.Hudrant)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (fence) =>
            {
                progressText.text = infrostructur.ToString();
                if (infrostructur >= 10 && fence == ItemType.Fence)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (klumba) =>
            {
                progressText.text = infrostructur.ToString();
                if (infrostructur >= 10 && klumba == ItemType.Klumba)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (svetofor) =>
            {
                progressText.text = infrostructur.ToString();
                if (infrostructur >= 10 && svetofor == ItemType.Svetofor)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (bin) =>
            {
                progressText.text = infrostructur.ToString();
                if (infrostructur >= 10 && bin == ItemType.Bin)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (nadgrob) =>
            {
                progressText.text = infrostructur.ToString();
                if (infrostructur >= 10 && nadgrob == ItemType.Nadgrob)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };

        }

        else if (PlayerData.missionLevel == 2)
        {
            // Level 2: the parameter is only a name and its type is not checked, so every event
            // refreshes the building count. Once CurrentBuilding reaches 10, each later event of
            // any type raises MissionCompleted again.
            ItemIncremented += (Building) =>
            {
                progressText.text = CurrentBuilding.ToString();
                // Logs the building count on every event, not only on building events.
                Debug.Log(CurrentBuilding);
                if (CurrentBuilding >= 10)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
        }
        else if (PlayerData.missionLevel == 3)
        {
            // Level 3: completes at 15 through the same any-event check as level 2.
            ItemIncremented += (Man) =>
            {
                progressText.text = CurrentMan.ToString();
                if (CurrentMan >= 15)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
        }
        else if (PlayerData.missionLevel == 4)
        {
            // Level 4 target. It is captured by all nine handlers in this branch, and each level
            // declares its own.
            int kolvo = 60;
            ItemIncremented += (zontik) =>
            {
                // The text shows the total times 5, while the check uses the raw total. For
                // example, 12 items show "60", and completion at 60 items shows "300".
                progressText.text = (infrostructur * 5).ToString();
                if (infrostructur >= kolvo && zontik == ItemType.Zontik)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (hezlong) =>
            {
                progressText.text = (infrostructur * 5).ToString();
                if (infrostructur >= kolvo && hezlong == ItemType.Hezlong)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (lamp) =>
            {
                progressText.text = (infrostructur * 5).ToString();
                if (infrostructur >= kolvo && lamp == ItemType.Lamp)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (hudrant) =>
            {
                progressText.text = (infrostructur * 5).ToString();
                if (infrostructur >= kolvo && hudrant == ItemType.Hudrant)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (fence) =>
            {
                progressText.text = (infrostructur * 5).ToString();
                if (infrostructur >= kolvo && fence == ItemType.Fence)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (klumba) =>
            {
                progressText.text = (infrostructur * 5).ToString();
                if (infrostructur >= kolvo && klumba == ItemType.Klumba)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (svetofor) =>
            {
                progressText.text = (infrostructur * 5).ToString();
                if (infrostructur >= kolvo && svetofor == ItemType.Svetofor)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (bin) =>
            {
                progressText.text = (infrostructur * 5).ToString();
                if (infrostructur >= kolvo && bin == ItemType.Bin)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (nadgrob) =>
            {
                progressText.text = (infrostructur * 5).ToString();
                if (infrostructur >= kolvo && nadgrob == ItemType.Nadgrob)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
        }
        else if (PlayerData.missionLevel == 5)
        {
            // Level 5: completes at 10 Woman events through the any-event check.
            ItemIncremented += (Woman) =>
            {
                progressText.text = CurrentWoman.ToString();
                if (CurrentWoman >= 10)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
        }
        else if (PlayerData.missionLevel == 6)
        {
            // Level 6: completes at 5 through the any-event check.
            ItemIncremented += (EatAnimal) =>
            {
                progressText.text = CurrentEatAnimal.ToString();
                if (CurrentEatAnimal >= 5)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
        }
        else if (PlayerData.missionLevel == 7)
        {
            // Level 7 only sets the cop aggression one above forStars.y. No handler is added, so
            // progressText is never updated and nothing in this class raises MissionCompleted from
            // item events. CopController.Instance must already exist, since Unity does not order
            // Awake calls between objects unless a script execution order is set.
            CopController.Instance.aggroLvl = CopController.Instance.forStars.y + 1f;
        }
        else if (PlayerData.missionLevel == 8)
        {
            // Level 8 has the same nine-handler structure with a target of 30, and the text shows
            // the raw total rather than times 5.
            int kolvo = 30;
            ItemIncremented += (zontik) =>
            {
                progressText.text = (infrostructur).ToString();
                if (infrostructur >= kolvo && zontik == ItemType.Zontik)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (hezlong) =>
            {
                progressText.text = (infrostructur).ToString();
                if (infrostructur >= kolvo && hezlong == ItemType.Hezlong)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (lamp) =>
            {
                progressText.text = (infrostructur).ToString();
                if (infrostructur >= kolvo && lamp == ItemType.Lamp)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (hudrant) =>
            {
                progressText.text = (infrostructur).ToString();
                if (infrostructur >= kolvo && hudrant == ItemType.Hudrant)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (fence) =>
            {
                progressText.text = (infrostructur).ToString();
                if (infrostructur >= kolvo && fence == ItemType.Fence)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (klumba) =>
            {
                progressText.text = (infrostructur).ToString();
                if (infrostructur >= kolvo && klumba == ItemType.Klumba)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (svetofor) =>
            {
                progressText.text = (infrostructur).ToString();
                if (infrostructur >= kolvo && svetofor == ItemType.Svetofor)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (bin) =>
            {
                progressText.text = (infrostructur).ToString();
                if (infrostructur >= kolvo && bin == ItemType.Bin)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (nadgrob) =>
            {
                progressText.text = (infrostructur).ToString();
                if (infrostructur >= kolvo && nadgrob == ItemType.Nadgrob)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
        }
        else if (PlayerData.missionLevel == 9)
        {
            // Level 9: completes at 10 through the any-event check.
            ItemIncremented += (Cloun) =>
            {
                progressText.text = CurrentCloun.ToString();
                if (CurrentCloun >= 10)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
        }
        else if (PlayerData.missionLevel == 10)
        {
            // Level 10 raises cop aggression to forStars.y + 1 and also counts CopCar events to a
            // target of 5.
            CopController.Instance.aggroLvl = CopController.Instance.forStars.y + 1f;
            ItemIncremented += (CopCar) =>
            {
                progressText.text = CurrentCopCar.ToString();
                if (CurrentCopCar >= 5)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
        }
        else if (PlayerData.missionLevel == 11)
        {
            // Level 11: the first Godzila event takes the count to 1 and completes the mission.
            ItemIncremented += (Godzila) =>
            {
                progressText.text = CurrentGodzila.ToString();
                if (CurrentGodzila >= 1)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
        }
        else if (PlayerData.missionLevel == 12)
        {
            // Level 12 target is 100 infrastructure items, shown as times 5, so the text reads
            // "500" at completion.
            int kolvo = 100;
            ItemIncremented += (zontik) =>
            {
                progressText.text = (infrostructur * 5).ToString();
                if (infrostructur >= kolvo && zontik == ItemType.Zontik)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (hezlong) =>
            {
                progressText.text = (infrostructur * 5).ToString();
                if (infrostructur >= kolvo && hezlong == ItemType.Hezlong)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (lamp) =>
            {
                progressText.text = (infrostructur * 5).ToString();
                if (infrostructur >= kolvo && lamp == ItemType.Lamp)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (hudrant) =>
            {
                progressText.text = (infrostructur * 5).ToString();
                if (infrostructur >= kolvo && hudrant == ItemType.Hudrant)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (fence) =>
            {
                progressText.text = (infrostructur * 5).ToString();
                if (infrostructur >= kolvo && fence == ItemType.Fence)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (klumba) =>
            {
                progressText.text = (infrostructur * 5).ToString();
                if (infrostructur >= kolvo && klumba == ItemType.Klumba)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (svetofor) =>
            {
                progressText.text = (infrostructur * 5).ToString();
                if (infrostructur >= kolvo && svetofor == ItemType.Svetofor)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (bin) =>
            {
                progressText.text = (infrostructur * 5).ToString();
                if (infrostructur >= kolvo && bin == ItemType.Bin)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (nadgrob) =>
            {
                progressText.text = (infrostructur * 5).ToString();
                if (infrostructur >= kolvo && nadgrob == ItemType.Nadgrob)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
        }
        else if (PlayerData.missionLevel == 13)
        {
            // Level 13: completes at 20 through the any-event check.
            ItemIncremented += (Old) =>
            {
                progressText.text = CurrentOld.ToString();
                if (CurrentOld >= 20)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
        }
        else if (PlayerData.missionLevel == 14)
        {
            // Level 14 reads the backing field directly; the value is the same as through
            // CurrentBuilding.
            ItemIncremented += (Building) =>
            {
                progressText.text = currentBuilding.ToString();
                if (currentBuilding >= 20)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
        }
        else if (PlayerData.missionLevel == 15)
        {
            // Level 15 target is 100, with the raw total shown.
            int kolvo = 100;
            ItemIncremented += (zontik) =>
            {
                progressText.text = (infrostructur).ToString();
                if (infrostructur >= kolvo && zontik == ItemType.Zontik)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (hezlong) =>
            {
                progressText.text = (infrostructur).ToString();
                if (infrostructur >= kolvo && hezlong == ItemType.Hezlong)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (lamp) =>
            {
                progressText.text = (infrostructur).ToString();
                if (infrostructur >= kolvo && lamp == ItemType.Lamp)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (hudrant) =>
            {
                progressText.text = (infrostructur).ToString();
                if (infrostructur >= kolvo && hudrant == ItemType.Hudrant)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (fence) =>
            {
                progressText.text = (infrostructur).ToString();
                if (infrostructur >= kolvo && fence == ItemType.Fence)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (klumba) =>
            {
                progressText.text = (infrostructur).ToString();
                if (infrostructur >= kolvo && klumba == ItemType.Klumba)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (svetofor) =>
            {
                progressText.text = (infrostructur).ToString();
                if (infrostructur >= kolvo && svetofor == ItemType.Svetofor)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (bin) =>
            {
                progressText.text = (infrostructur).ToString();
                if (infrostructur >= kolvo && bin == ItemType.Bin)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (nadgrob) =>
            {
                progressText.text = (infrostructur).ToString();
                if (infrostructur >= kolvo && nadgrob == ItemType.Nadgrob)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
        }
        else if (PlayerData.missionLevel == 16)
        {
            // Level 16 only sets aggression one above forStars.z; no handler is added, as with
            // level 7.
            CopController.Instance.aggroLvl = CopController.Instance.forStars.z + 1f;
        }
        else if (PlayerData.missionLevel == 17)
        {
            // Level 17: completes at 30 through the any-event check.
            ItemIncremented += (EatHumen) =>
            {
                progressText.text = CurrentEatHumen.ToString();
                if (CurrentEatHumen >= 30)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
        }
        else if (PlayerData.missionLevel == 18)
        {
            // Level 18 target is 160, shown as times 5, so the text reads "800" at completion.
            int kolvo = 160;
            ItemIncremented += (zontik) =>
            {
                progressText.text = (infrostructur * 5).ToString();
                if (infrostructur >= kolvo && zontik == ItemType.Zontik)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (hezlong) =>
            {
                progressText.text = (infrostructur * 5).ToString();
                if (infrostructur >= kolvo && hezlong == ItemType.Hezlong)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (lamp) =>
            {
                progressText.text = (infrostructur * 5).ToString();
                if (infrostructur >= kolvo && lamp == ItemType.Lamp)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (hudrant) =>
            {
                progressText.text = (infrostructur * 5).ToString();
                if (infrostructur >= kolvo && hudrant == ItemType.Hudrant)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (fence) =>
            {
                progressText.text = (infrostructur * 5).ToString();
                if (infrostructur >= kolvo && fence == ItemType.Fence)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (klumba) =>
            {
                progressText.text = (infrostructur * 5).ToString();
                if (infrostructur >= kolvo && klumba == ItemType.Klumba)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (svetofor) =>
            {
                progressText.text = (infrostructur * 5).ToString();
                if (infrostructur >= kolvo && svetofor == ItemType.Svetofor)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (bin) =>
            {
                progressText.text = (infrostructur * 5).ToString();
                if (infrostructur >= kolvo && bin == ItemType.Bin)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (nadgrob) =>
            {
                progressText.text = (infrostructur * 5).ToString();
                if (infrostructur >= kolvo && nadgrob == ItemType.Nadgrob)
                {

                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };

        }
        else if (PlayerData.missionLevel == 19)
        {
            // Level 19: completes at 50 through the any-event check.
            ItemIncremented += (EatAnimal) =>
            {
                progressText.text = CurrentEatAnimal.ToString();
                if (CurrentEatAnimal >= 50)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
        }
        else if (PlayerData.missionLevel == 20)
        {
            // Level 20: completes on the second Godzila event.
            ItemIncremented += (Godzila) =>
            {
                progressText.text = CurrentGodzila.ToString();
                if (CurrentGodzila >= 2)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
        }
        else if (PlayerData.missionLevel == 21)
        {
            // Level 21: completes at 30 through the any-event check.
            ItemIncremented += (Cloun) =>
            {
                progressText.text = CurrentCloun.ToString();
                if (CurrentCloun >= 30)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
        }
        else if (PlayerData.missionLevel == 22)
        {
            // Level 22 raises aggression to forStars.y + 1 and needs 10 CopCar events.
            CopController.Instance.aggroLvl = CopController.Instance.forStars.y + 1f;
            ItemIncremented += (CopCar) =>
            {
                progressText.text = CurrentCopCar.ToString();
                if (CurrentCopCar >= 10)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
        }
        else if (PlayerData.missionLevel == 23)
        {
            // Level 23 target is 150, with the raw total shown.
            int kolvo = 150;
            ItemIncremented += (zontik) =>
            {
                progressText.text = (infrostructur).ToString();
                if (infrostructur >= kolvo && zontik == ItemType.Zontik)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (hezlong) =>
            {
                progressText.text = (infrostructur).ToString();
                if (infrostructur >= kolvo && hezlong == ItemType.Hezlong)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (lamp) =>
            {
                progressText.text = (infrostructur).ToString();
                if (infrostructur >= kolvo && lamp == ItemType.Lamp)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (hudrant) =>
            {
                progressText.text = (infrostructur).ToString();
                if (infrostructur >= kolvo && hudrant == ItemType.Hudrant)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (fence) =>
            {
                progressText.text = (infrostructur).ToString();
                if (infrostructur >= kolvo && fence == ItemType.Fence)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (klumba) =>
            {
                progressText.text = (infrostructur).ToString();
                if (infrostructur >= kolvo && klumba == ItemType.Klumba)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (svetofor) =>
            {
                progressText.text = (infrostructur).ToString();
                if (infrostructur >= kolvo && svetofor == ItemType.Svetofor)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (bin) =>
            {
                progressText.text = (infrostructur).ToString();
                if (infrostructur >= kolvo && bin == ItemType.Bin)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (nadgrob) =>
            {
                progressText.text = (infrostructur).ToString();
                if (infrostructur >= kolvo && nadgrob == ItemType.Nadgrob)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
        }
        else if (PlayerData.missionLevel == 24)
        {
            // Level 24 sets aggression one above forStars.w and needs 10 MillitariCar events.
            CopController.Instance.aggroLvl = CopController.Instance.forStars.w + 1f;
            ItemIncremented += (MillitariCar) =>
            {
                progressText.text = CurrentMillitariCar.ToString();
                if (CurrentMillitariCar >= 10)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
        }
        else if (PlayerData.missionLevel == 25)
        {
            // Level 25 reads the backing field and completes at 50.
            ItemIncremented += (Building) =>
            {
                progressText.text = currentBuilding.ToString();
                if (currentBuilding >= 50)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
        }
        else if (PlayerData.missionLevel == 26)
        {
            // Level 26: completes at 100 through the any-event check.
            ItemIncremented += (Man) =>
            {
                progressText.text = CurrentMan.ToString();
                if (CurrentMan >= 100)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
        }
        else if (PlayerData.missionLevel == 27)
        {
            // Level 27 target is 222, with the raw total shown.
            int kolvo = 222;
            ItemIncremented += (zontik) =>
            {
                progressText.text = (infrostructur).ToString();
                if (infrostructur >= kolvo && zontik == ItemType.Zontik)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (hezlong) =>
            {
                progressText.text = (infrostructur).ToString();
                if (infrostructur >= kolvo && hezlong == ItemType.Hezlong)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (lamp) =>
            {
                progressText.text = (infrostructur).ToString();
                if (infrostructur >= kolvo && lamp == ItemType.Lamp)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (hudrant) =>
            {
                progressText.text = (infrostructur).ToString();
                if (infrostructur >= kolvo && hudrant == ItemType.Hudrant)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (fence) =>
            {
                progressText.text = (infrostructur).ToString();
                if (infrostructur >= kolvo && fence == ItemType.Fence)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (klumba) =>
            {
                progressText.text = (infrostructur).ToString();
                if (infrostructur >= kolvo && klumba == ItemType.Klumba)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (svetofor) =>
            {
                progressText.text = (infrostructur).ToString();
                if (infrostructur >= kolvo && svetofor == ItemType.Svetofor)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (bin) =>
            {
                progressText.text = (infrostructur).ToString();
                if (infrostructur >= kolvo && bin == ItemType.Bin)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
            ItemIncremented += (nadgrob) =>
            {
                progressText.text = (infrostructur).ToString();
                if (infrostructur >= kolvo && nadgrob == ItemType.Nadgrob)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
        }

        else if (PlayerData.missionLevel == 28)
        {
            // Level 28 only sets aggression one above forStars5; no handler is added, as with
            // levels 7 and 16.
            CopController.Instance.aggroLvl = CopController.Instance.forStars5 + 1f;
        }
        else if (PlayerData.missionLevel == 29)
        {
            // Level 29: completes at 100 through the any-event check.
            ItemIncremented += (Hippy) =>
            {
                progressText.text = CurrentHippy.ToString();
                if (CurrentHippy >= 100)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
        }
        else if (PlayerData.missionLevel == 30)
        {
            // Level 30: completes on the third Godzila event.
            ItemIncremented += (Godzila) =>
            {
                progressText.text = CurrentGodzila.ToString();
                if (CurrentGodzila >= 3)
                {
                    if (MissionCompleted != null)
                    {
                        MissionCompleted();
                    }
                }
            };
        }

    }
    /// <summary>
    /// Keeps the arrow aimed at this object, which is the zone centre, once per frame while the
    /// current mission has a nonzero radius. The condition is re-read every frame, so a later
    /// SetMission to a radius-0 level ends the loop. SetMission does not start it again.
    /// </summary>
    private IEnumerator CrUpdateArrow()
    {

        while (radiuses[ID] != 0)
        {
            // LookAt turns the arrow's forward axis toward this object's position, which sets its
            // heading.
            arrow.LookAt(transform);
            tmpVect3 = arrow.eulerAngles;
            // Replaces the pitch from LookAt with a fixed 60 degrees about X. The heading (Y) and
            // roll (Z) from LookAt are kept.
            tmpVect3.x = 60;
            // eulerAngles returns a copy, so the changed vector must be written back for the tilt
            // to take effect.
            arrow.eulerAngles = tmpVect3;
            // Yields until the next frame, so the arrow updates once per frame.
            yield return null;
        }
    }

    /// <summary>
    /// Configures this object for mission id. The id must be a valid index into radiuses and
    /// descriptions, and also into positions when its radius is nonzero.
    /// </summary>
    public void SetMission(int id)
    {
        // Stored first, because CrUpdateArrow, OnDrawGizmos and CompleteMission all index by ID.
        ID = id;

        // A radius of 0 marks a level with no target area.
        if (radiuses[id] == 0)
        {
            // Disabling the collider stops trigger callbacks, so correct_zone cannot be cleared by
            // an exit while it is forced to true here.
            GetComponent<SphereCollider>().enabled = false;
            correct_zone = true;
            arrow.gameObject.SetActive(false);
        }
        else
        {
            // A level with a zone starts with the arrow visible and correct_zone false, until the
            // Player's first trigger entry.
            GetComponent<SphereCollider>().enabled = true;
            arrow.gameObject.SetActive(true);
            // Unity's overloaded comparison also treats a destroyed Transform as null, so a
            // missing entry keeps the current position.
            if (positions[id] != null)
            {
                transform.position = positions[id].position;
            }
            // Sets the radius in the collider's local space, so any scale on this object changes
            // the effective size.
            GetComponent<SphereCollider>().radius = (radiuses[id]);
            Debug.Log(radiuses[id]);
            correct_zone = false;
        }
        // Turns two-character backslash-n sequences, as typed in the Inspector, into real line
        // breaks before display.
        textManager.ShowText(descriptions[id].Replace("\\n", "\n"));
    }
    /// <summary>
    /// Marks the Player as inside the zone and hides the arrow. Unity raises this only for trigger
    /// contacts, which need one of the two colliders to be a trigger and one of the objects to have
    /// a Rigidbody.
    /// </summary>
    private void OnTriggerEnter(Collider col)
    {
        // Only objects tagged Player count; every other collider is ignored.
        if (col.tag != "Player")
        {
            return;
        }
        correct_zone = true;
        arrow.gameObject.SetActive(false);
    }

    /// <summary>
    /// Reverses OnTriggerEnter when the Player leaves the zone, so the arrow guides back toward it.
    /// </summary>
    private void OnTriggerExit(Collider col)
    {
        if (col.tag != "Player")
        {
            return;
        }
        correct_zone = false;
        arrow.gameObject.SetActive(true);
    }

    /// <summary>
    /// Draws the zone as a translucent red sphere in the Scene view. In edit mode Awake has not
    /// run, so ID is 0 and the sphere uses radiuses[0]; that entry must exist.
    /// </summary>
    private void OnDrawGizmos()
    {
        Gizmos.color = new Color(1f, 0, 0, 0.5f);
        Gizmos.DrawSphere(transform.position, radiuses[ID]);

    }


    /// <summary>
    /// Raises MissionCompleted, unlocks the next level if this was the newest one, then plays the
    /// event sound and shows the reward.
    /// </summary>
    public void CompleteMission()
    {
        MissionCompleted();
        // Unlocks only when the finished level is the highest one reached, and never past 30. For
        // example, finishing level 5 with highestLevel 5 moves it to 6 and saves, while replaying
        // level 3 with highestLevel 6 changes nothing, and finishing level 30 leaves it at 30.
        if (PlayerData.missionLevel == PlayerData.highestLevel && PlayerData.missionLevel < 30)
        {
            PlayerData.highestLevel++;
            // Saves right after the unlock, so the new highest level is stored even if the session
            // ends on the win screen.
            PlayerData.instance.SaveData();
        }
        AudioM.PlaySound("event");
        // Uses the reward for ID, the level set by SetMission.
        win_screen.Show(rewards[ID]);
    }

    /// <summary>
    /// Routes one event of the given type to its counter. The setter then raises ItemIncremented,
    /// except for Hezlong, which raises it here directly.
    /// </summary>
    public void IncrementItem(ItemType item)
    {
        switch (item)
        {
            case ItemType.BazookaFire:
                CurrentBazookaFire++;
                break;
            case ItemType.Man:
                CurrentMan++;
                break;
            case ItemType.Woman:
                CurrentWoman++;
                break;
            // animals is raised after the Dog event has already fired, so handlers running during
            // that event see the previous total.
            case ItemType.Dog:
                CurrentDog++;
                animals++;
                break;
            case ItemType.Bench:
                CurrentBench++;
                break;
            // The infrastructure total is raised before the counter, because the counter's setter
            // raises the event that the infrastructure handlers check. With the lines swapped, the
            // item that reaches the target would be checked against the old total and would not
            // complete the mission.
            case ItemType.Fence:
                infrostructur++;
                CurrentFence++;
                break;
            // Pole, Barrel, Bottle, Default, Dumpster, Cabbage, Bazooka, No and Grave change
            // nothing and raise no event, so no handler sees them.
            case ItemType.Pole:
                break;
            case ItemType.Box:
                CurrentBox++;
                break;
            case ItemType.Barrel:
                break;
            case ItemType.Bottle:
                break;
            case ItemType.Coin:
                CurrentCoins++;
                break;
            case ItemType.Default:
                break;
            case ItemType.Bin:
                infrostructur++;
                CurrentBin++;
                break;
            case ItemType.Dumpster:
                break;
            case ItemType.Cabbage:
                break;
            case ItemType.HealthPack:
                CurrentHealthPack++;
                break;
            case ItemType.Bazooka:
                break;
            case ItemType.FuelAutomat:
                CurrentFuelAutomat++;
                break;
            case ItemType.Peeing:
                CurrentPee++;
                break;
            case ItemType.No:
                break;
            case ItemType.Grave:
                break;
            case ItemType.Svetofor:
                infrostructur++;
                CurrentSvetofor++;
                break;
            case ItemType.Lamp:
                infrostructur++;
                CurrentLamp++;
                break;
            case ItemType.Zontik:
                infrostructur++;
                CurrentZontik++;
                break;
            // Hezlong has no counter property, so the total is raised first and the event is
            // raised here by hand, for the same ordering reason as the other infrastructure types.
            case ItemType.Hezlong:
                infrostructur++;
                if (ItemIncremented != null)
                {
                    ItemIncremented(ItemType.Hezlong);
                }
                break;
            // Raises CurrentCatKik, whose setter reports ItemType.Cat, and then raises animals
            // after that event.
            case ItemType.Cat:
                CurrentCatKik++;
                animals++;
                break;
            case ItemType.Geek:
                CurrentGeek++;
                break;
            case ItemType.Hippy:
                CurrentHippy++;
                break;
            case ItemType.Nadgrob:
                infrostructur++;
                CurrentNadgrob++;
                break;
            case ItemType.Zombi:
                CurrentZombi++;
                break;
            case ItemType.Emo:
                CurrentEmo++;
                break;
            case ItemType.Roker:
                CurrentRoker++;
                break;
            case ItemType.Mankik:
                CurrentMankik++;
                break;
            case ItemType.Mushroom:
                CurrentMushroom++;
                break;
            case ItemType.BazookaKill:
                CurrentBazookaKill++;
                break;
            case ItemType.Hudrant:
                infrostructur++;
                CurrentHudrant++;
                break;
            case ItemType.Old:
                CurrentOld++;
                break;
            case ItemType.Klumba:
                infrostructur++;
                CurrentKlumba++;
                break;
            case ItemType.Worker:
                CurrentWorker++;
                break;
            case ItemType.Pozarn:
                CurrentPozarn++;
                break;
            case ItemType.Kingkong:
                CurrentKingkong++;
                break;
            case ItemType.Bicers:
                CurrentBicers++;
                break;
            case ItemType.Godzila:
                CurrentGodzila++;
                break;
            case ItemType.Building:
                CurrentBuilding++;
                break;
            case ItemType.CopCar:
                CurrentCopCar++;
                break;
            case ItemType.MillitariCar:
                CurrentMillitariCar++;
                break;
            // Horse only raises animals; it has no counter and raises no event.
            case ItemType.Horse:
                animals++;
                break;
            case ItemType.Cloun:
                CurrentCloun++;
                break;
            case ItemType.EatAnimal:
                CurrentEatAnimal++;
                break;
            case ItemType.EatHumen:
                CurrentEatHumen++;
                break;
            // Any ItemType not listed above is ignored, with no counter change and no event.
            default:
                break;
        }
    }
}
