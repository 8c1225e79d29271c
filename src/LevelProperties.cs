/*
 * Sets up a level and spawns its enemies. Awake finds the PlayerInputCtrl and UIManager, registers
 * the level with the UIManager, sums the fighter counts and starts the player on foot or in a
 * vehicle. Start resets the counters and runs SpwanVehicle, which places each enemy vehicle on its
 * waypoint path. Outside tutorial levels it then chains into Spwan to place fighters group by
 * group. Both coroutines share the path field and pace themselves by waiting for a reachable
 * NavMesh point, and spawnFightersNow and MyEnemySpwan stop all coroutines before starting Spwan
 * again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.AI;

public class LevelProperties : MonoBehaviour
{

    [System.Serializable]
    public class PlayerSetting
    {
        public string Name;
        public GameObject Vehicle;


        /// <summary>
        /// Unity does not serialize this because it is a property; startVehicle fills it from
        /// GameController.SelectedVehicle.
        /// </summary>
        public int IndexOfVehicle { get; set; } //for car index
    }
    [System.Serializable]
    public class EnemyVehicles
    {
        public enum EnemyType { None, EnemyWithCar, EnemyWithGun, EnemyWithMissile, EnemyWithGrenade, EnemyWithMine };

        public string Name;
        public EnemyType EnemyVehicleType;
        /// <summary>
        /// Index into path.waypoints where the vehicle is placed and from which setPath starts it.
        /// </summary>
        public int spwaningIndex;
        public RCCAIWaypointsContainer path;
    }

    [System.Serializable]
    public class EnemyFighters
    {
        public enum EnemyType { None, Normal, Bat, Pistol, Rifle };

        public string Name;
        public EnemyType EnemyFighterType;
        public int Count;
    }

    public PlayerSetting PlayerVehicle;
    public GameObject Vehicle_Enemy_Prefab;
    public GameObject Fighter_Enemy_Prefab;


    /// <summary>
    /// Overwritten in Awake with VehicleEnemies.Length; SpwanVehicle spawns exactly this many.
    /// </summary>
    public int totalEnemyVehicle;
    public EnemyVehicles[] VehicleEnemies;
    /// <summary>
    /// Sum of every FighterEnemies Count.
    /// </summary>
    public int totalFighters;
    public EnemyFighters[] FighterEnemies;
    /// <summary>
    /// NavMeshAgent on this object, used by the spawners only to test whether a sampled point is
    /// reachable.
    /// </summary>
    private NavMeshAgent Spawner;
    private PlayerInputCtrl PICTRL;
    private UIManager manager;
    public enum MyTypeOfPlayer { Fighter, Vehicle }

    public MyTypeOfPlayer StartingControls;
    public Transform spawnPointForPlayerFighter;
    public float spawnRadius = 20.0f;
    public GameObject Endpoint;
    public bool isTutorialLevel;

    /// <summary>
    /// Spawns left in the fighter group that Spwan is currently filling.
    /// </summary>
    public int TotalEnmiesToInstaniate;
    private NavMeshPath path;
    public void setTutorial(bool b) { isTutorialLevel = b; }

    /// <summary>
    /// Stops every coroutine first so that an unfinished SpwanVehicle or an earlier Spwan does not
    /// run alongside it on the shared path field; any vehicles not yet placed are then never
    /// spawned.
    /// </summary>
    public void spawnFightersNow()
    {
        StopAllCoroutines();
        StartCoroutine(Spwan());
    }

    public void setActiveEndPoint(bool b) => Endpoint.SetActive(b);
    void startFighter()
    {
        manager.setCarPicker(false);
        PICTRL.StartFighter(spawnPointForPlayerFighter);
    }
    void startVehicle()
    {
        // The player starts on the first waypoint of a randomly chosen enemy vehicle path, so
        // VehicleEnemies needs at least one entry.
        int r2 = Random.Range(0, VehicleEnemies.Length);
        PlayerVehicle.IndexOfVehicle = GameController.Instance.SelectedVehicle;
        print("Vehicle Index : " + PlayerVehicle.IndexOfVehicle);
        // SelectedVehicle is used as a 0-based index into UIManager.PlayerList.
        GameObject PlayerPrefab = manager.PlayerList[PlayerVehicle.IndexOfVehicle];

        GameObject p = Instantiate(PlayerPrefab, VehicleEnemies[r2].path.waypoints[0].position, VehicleEnemies[r2].path.waypoints[0].rotation);
        PlayerVehicle.Vehicle = p;
        p.name = PlayerVehicle.Name;
        PICTRL.StartVehicle();

        // The car picker is hidden only when the MyTutorial preference is exactly None.
        if (PlayerPrefs.GetString("MyTutorial") == "None")
        {
            manager.setCarPicker(false);
        }
        else {
            manager.setCarPicker(true);
        }
    }
    void Awake()
    {
        PICTRL = FindObjectOfType<PlayerInputCtrl>();
        manager = FindObjectOfType<UIManager>();

        // Both lookups must come before startFighter or startVehicle, which use manager and
        // PICTRL.
        manager.setLevel(this);

        Spawner = GetComponent<NavMeshAgent>();
        for (int i = 0; i < FighterEnemies.Length; i++)
        {
            // Adds onto whatever totalFighters held from the inspector; SetIntialRefernce in Start
            // zeroes it and recomputes it.
            totalFighters += FighterEnemies[i].Count;


        }
        totalEnemyVehicle = VehicleEnemies.Length;


        // The player is created in Awake so it exists before Start begins spawning the enemies
        // that target it.
        if (StartingControls == MyTypeOfPlayer.Fighter)
        {
            startFighter();
        }
        else if (StartingControls == MyTypeOfPlayer.Vehicle)
        {
            startVehicle();
        }

    }

    void Start()
    {
        SetIntialRefernce();
        StartCoroutine(SpwanVehicle());
    }

    public void SetIntialRefernce()
    {
        totalFighters = 0;
        for (int i = 0; i <= FighterEnemies.Length - 1; i++)
        {
            totalFighters += FighterEnemies[i].Count;

        }

        // Needs at least one FighterEnemies entry; Spwan starts filling from group 0 with this
        // count.
        TotalEnmiesToInstaniate = FighterEnemies[0].Count;
        manager.TotalTargetKill = 0;


    }

    public void MyEnemySpwan()
    {
        print("MyEnemySpwan");
        StopAllCoroutines();
        // Without a NavMeshAgent nothing is respawned, though running coroutines have already been
        // stopped.
        if (Spawner)
        {
            Spawner.isStopped = true;
            if (totalFighters > 0)
            {
                StartCoroutine(Spwan());
                print("MyEnemySpwan..........");
            }


        }


    }

    /// <summary>
    /// Counts configured vehicles plus fighters, as set at level start.
    /// </summary>
    public int getTotalEnemies()
    {
        return totalEnemyVehicle + totalFighters;
    }
    /// <summary>
    /// Spawns one fighter per reachable sample point until totalFighters have been placed. Example:
    /// groups with Count 3 and 2 give five spawns, three named from group 0, then two from group 1.
    /// </summary>
    IEnumerator Spwan()
    {
        path = new NavMeshPath();
        int count_outer = 0;
        // A local copy is counted down, so totalFighters keeps the configured total.
        int tFighters = totalFighters;
        while (tFighters > 0)
        {
            NavMeshHit hit;
            // Tries one random point within spawnRadius of this object per frame, snapped to the
            // NavMesh, until the agent has a complete path to it.
            do
            {

                Vector3 randomDirection = Random.insideUnitSphere * spawnRadius;
                randomDirection += transform.position;
                NavMesh.SamplePosition(randomDirection, out hit, spawnRadius, NavMesh.AllAreas);
                Spawner.CalculatePath(hit.position, path);

                yield return null;

            } while (path.status != NavMeshPathStatus.PathComplete);


            if (TotalEnmiesToInstaniate > 0)
            {
                GameObject g = Instantiate(Fighter_Enemy_Prefab, hit.position, Quaternion.Euler(Random.Range(0, 360), 0, Random.Range(0, 360)));
                g.name = FighterEnemies[count_outer].Name;
                // On-foot and tutorial levels make fighters aim at the Player, alert them at once
                // and point their locator at the fighter camera; vehicle levels only aim them at
                // the Vehicle.
                if (StartingControls == MyTypeOfPlayer.Fighter || isTutorialLevel)
                {
                    g.GetComponentInChildren<Gangster>().ChangeAimTarget("Player");
                    g.GetComponentInChildren<Gangster>().getAlerted();
                    EnemyLocator hb = g.GetComponent<EnemyLocator>();
                    hb.changeMainCamera(PICTRL.getFighterCamera());
                }
                else if (StartingControls == MyTypeOfPlayer.Vehicle)
                {
                    g.GetComponentInChildren<Gangster>().ChangeAimTarget("Vehicle");
                }


                if (FighterEnemies[count_outer].EnemyFighterType == EnemyFighters.EnemyType.Normal)
                {
                    g.GetComponentInChildren<Gangster>().setBehaviour("Normal");

                }
                else if (FighterEnemies[count_outer].EnemyFighterType == EnemyFighters.EnemyType.Bat)
                {
                    g.GetComponentInChildren<Gangster>().setBehaviour("Bat");

                }
                else if (FighterEnemies[count_outer].EnemyFighterType == EnemyFighters.EnemyType.Pistol)
                {
                    g.GetComponentInChildren<Gangster>().setBehaviour("Pistol");

                }
                else if (FighterEnemies[count_outer].EnemyFighterType == EnemyFighters.EnemyType.Rifle)
                {
                    g.GetComponentInChildren<Gangster>().setBehaviour("Rifle");

                }

                // Example: with group Counts 3, 0 and 2, the third spawn empties group 0. The loop
                // below then skips the empty group 1 and loads 2 from group 2, so spawns four and
                // five take group 2's name.
                TotalEnmiesToInstaniate -= 1;
                tFighters -= 1;
                // A used-up group hands on to the next, whose Count is loaded.
                while (TotalEnmiesToInstaniate <= 0 && ++count_outer < FighterEnemies.Length) TotalEnmiesToInstaniate = FighterEnemies[count_outer].Count;
                if (tFighters <= 0) {
                    tFighters = 0;
                }


            }


        }

        StopCoroutine(Spwan());


    }

    IEnumerator SpwanVehicle()
    {

        path = new NavMeshPath();
        int count_outer = 0;
        // Places one vehicle per VehicleEnemies entry, in array order.
        while (count_outer < totalEnemyVehicle)
        {

            // The sampled point is not used for placement; the loop only waits until the agent can
            // reach some random NavMesh point.
            do
            {
                Vector3 randomDirection = Random.insideUnitSphere * spawnRadius;
                randomDirection += transform.position;
                NavMeshHit hit;
                NavMesh.SamplePosition(randomDirection, out hit, spawnRadius, NavMesh.AllAreas);
                Spawner.CalculatePath(hit.position, path);
                yield return null;

            } while (path.status != NavMeshPathStatus.PathComplete);

            GameObject g = Instantiate(Vehicle_Enemy_Prefab, VehicleEnemies[count_outer].path.waypoints[VehicleEnemies[count_outer].spwaningIndex].position, VehicleEnemies[count_outer].path.waypoints[VehicleEnemies[count_outer].spwaningIndex].rotation);
            g.name = VehicleEnemies[count_outer].Name;

            // Passing spwaningIndex makes the AI follow its path from the waypoint it was placed
            // on.
            g.GetComponent<RCCAICarController>().setPath(VehicleEnemies[count_outer].path, VehicleEnemies[count_outer].spwaningIndex);
            print("Milo here Current waypoint : " + VehicleEnemies[count_outer].spwaningIndex);
            if (VehicleEnemies[count_outer].EnemyVehicleType == EnemyVehicles.EnemyType.EnemyWithCar)
            {
                g.GetComponentInChildren<EnemyController>().setBehaviour("EnemyWithCar");

            }
            else if (VehicleEnemies[count_outer].EnemyVehicleType == EnemyVehicles.EnemyType.EnemyWithGun)
            {
                g.GetComponentInChildren<EnemyController>().setBehaviour("EnemyWithGun");
            }
            else if (VehicleEnemies[count_outer].EnemyVehicleType == EnemyVehicles.EnemyType.EnemyWithMissile)
            {
                g.GetComponentInChildren<EnemyController>().setBehaviour("EnemyWithMissile");
            }
            else if (VehicleEnemies[count_outer].EnemyVehicleType == EnemyVehicles.EnemyType.EnemyWithGrenade)
            {
                g.GetComponentInChildren<EnemyController>().setBehaviour("EnemyWithGrenade");
            }
            else if (VehicleEnemies[count_outer].EnemyVehicleType == EnemyVehicles.EnemyType.EnemyWithMine)
            {
                g.GetComponentInChildren<EnemyController>().setBehaviour("EnemyWithMine");
            }
            count_outer += 1;
        }



        // Fighters follow automatically only after every vehicle is placed; on tutorial levels
        // they come only from spawnFightersNow or MyEnemySpwan.
        if (totalFighters > 0 && isTutorialLevel == false) StartCoroutine(Spwan());

        StopCoroutine(SpwanVehicle());


    }
}
