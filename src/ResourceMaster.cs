/*
 * Spawns and manages groups of scene objects, with its behaviour chosen by this GameObject's name.
 * Each Update compares the child count to a cap set per name and spawns at most one object at a
 * random SpawnPoint or ConsolePoint. Each spawn is parented here, so transform.childCount tracks
 * how many exist. Enemy and boss spawns pick their prefab array from GameManager1's city number,
 * and their children are switched on only near the player. DummyMaster also moves every
 * Dummy-tagged object to a random spawn point every 7 seconds.
 */
using UnityEngine;

public class ResourceMaster : MonoBehaviour
{
    private GameObject player;
    private int childCount;
    private GameObject gameManager;
    private GameManager1 manager;
    private bool gameStart;
    private float moveTime;
    public GameObject[] resources;
    public GameObject[] resources2;
    public GameObject[] resources3;
    private int cityNumber;
    private bool[] placeState;
    float enemyPos;
    Vector3 dia;
    float diz;
    void Start()
    {
        gameManager = GameObject.Find("GameManager");
        manager = gameManager.GetComponent<GameManager1>();

    }

    // Update is called once per frame
    void Update()
    {
        gameStart = manager.GameStart();
        cityNumber = manager.CityNumber();
        // childCount is refreshed at the end of Update, so each frame below a cap adds at most one
        // object: an empty EnemyMaster needs at least 220 frames to fill.
        if (this.gameObject.name == "EnemyMaster" && childCount < 220)
        {
            Create2();
            if (childCount == 220 && gameStart==true)
            {
                EnemyDeath();
            }
        }
        if (this.gameObject.name == "BossMaster" && childCount < 10)
        {
            Create2();
        }

        if (this.gameObject.name == "GemMaster" && childCount < 60)
        {
            Create1();
        }
        if (this.gameObject.name == "ConsoleMaster" && childCount < 60)
        {
            Create3();
        }
        if (this.gameObject.name == "CrateMaster" && childCount < 50)
        {
            Create4();
        }
        // The Battery, Heal and Rader masters share Create4, which picks the spawn height by name;
        // only their caps differ (5, 20 and 30).
        if (this.gameObject.name == "BatteryMaster" && childCount < 5)
        {
            Create4();
        }
        if (this.gameObject.name == "HealMaster" && childCount < 20)
        {
            Create4();
        }
        if (this.gameObject.name == "RaderMaster" && childCount < 30)
        {
            Create4();
        }
        if (this.gameObject.name == "DummyMaster")
        {
            // Frame time accumulates here; at 7 seconds or more it resets to zero and relocates
            // the dummies, so any overshoot from the last frame is dropped.
            moveTime += Time.deltaTime;

            if (childCount < 60)
            {
                Create2();
            }
            if (moveTime >= 7)
            {
                moveTime = 0.0f;
                GameObject[] dummy = GameObject.FindGameObjectsWithTag("Dummy");
                GameObject[] coordinates = GameObject.FindGameObjectsWithTag("SpawnPoint");

                // Each dummy draws its own random point, so several dummies can share one
                // position.
                for (int i = 0; i < dummy.Length; i++)
                {
                    int ran = Random.Range(0, coordinates.Length);
                    // Dummies move onto the point itself, without the one-unit lift used when
                    // spawning.
                    dummy[i].transform.position = coordinates[ran].transform.position;


                }
            }
        }

        gameStart = manager.GameStart();
        // The count is taken after this frame's spawn; the cap checks at the top of the next
        // Update use it.
        childCount = transform.childCount;
        // player stays null until a Player-tagged object is found, and while it is null the
        // culling below and Create4's distance check are both skipped.
        player = GameObject.FindGameObjectWithTag("Player");


        if (player != null)
        {
            foreach (Transform child in gameObject.transform)
            {
                // The culling radius is 200 for enemies and 300 for bosses: a child 250 units away
                // stays active under BossMaster but is turned off under EnemyMaster.
                float distanceToPos = Vector3.Distance(child.transform.position, player.transform.position);
                if (this.gameObject.name == "EnemyMaster")
                {
                    if (distanceToPos > 200)
                        child.gameObject.SetActive(false);
                    if (distanceToPos <= 200)
                        child.gameObject.SetActive(true);
                }
                if (this.gameObject.name == "BossMaster")
                {
                    if (distanceToPos > 300)
                        child.gameObject.SetActive(false);
                    if (distanceToPos <= 300)
                        child.gameObject.SetActive(true);
                }


            }
        }
    }

    /// <summary>
    /// Used by GemMaster: spawns a random prefab from resources one unit above a random SpawnPoint.
    /// Random.Range with ints excludes the maximum, so indices run from 0 to Length-1; with no
    /// SpawnPoint objects, index 0 is out of range.
    /// </summary>
    private void Create1()
    {
        GameObject[] coordinates = GameObject.FindGameObjectsWithTag("SpawnPoint");
        int random = Random.Range(0, coordinates.Length);
        // placeState is rebuilt on every call as a new all-false array sized to the current
        // spawn-point count, so it holds only the marks made by this call.
        placeState = new bool[coordinates.Length];

        int ran = Random.Range(0, resources.Length);
        if (placeState[random] == false)
        {
            GameObject go = Instantiate(resources[ran],
                coordinates[random].transform.position + new Vector3(0, 1, 0),
                transform.rotation);
            go.transform.parent = gameObject.transform;
            placeState[random] = true;

        }
        else
        {
            Create1();
        }

    }

    /// <summary>
    /// Enemy and boss masters choose resources, resources2 or resources3 for city numbers 0, 1 and
    /// 2; any other city number spawns nothing. Any other master name, such as DummyMaster, always
    /// uses resources[0].
    /// </summary>
    private void Create2()
    {
        if (this.gameObject.name == "EnemyMaster")
        {
            GameObject[] coordinates = GameObject.FindGameObjectsWithTag("SpawnPoint");
            int random = Random.Range(0, coordinates.Length);
            placeState = new bool[coordinates.Length];

            if (cityNumber == 0)
            {
                int ran = Random.Range(0, resources.Length);


                if (placeState[random] == false)
                {
                    // transform.rotation is the master's own rotation, so every enemy spawned here
                    // faces the same way.
                    GameObject go = Instantiate(resources[ran],
                        coordinates[random].transform.position + new Vector3(0, 1, 0),
                        transform.rotation);
                        
                    go.transform.parent = gameObject.transform;
                    placeState[random] = true;

                }
            }

            if (cityNumber == 1)
            {
                int ran = Random.Range(0, resources2.Length);


                if (placeState[random] == false)
                {
                    GameObject go = Instantiate(resources2[ran],
                        coordinates[random].transform.position + new Vector3(0, 1, 0),
                        transform.rotation);
                    go.transform.parent = gameObject.transform;
                    placeState[random] = true;
              
                }
            }
            if (cityNumber == 2)
            {
                int ran = Random.Range(0, resources3.Length);


                if (placeState[random] == false)
                {
                    GameObject go = Instantiate(resources3[ran],
                        coordinates[random].transform.position + new Vector3(0, 1, 0),
                        transform.rotation);
                    go.transform.parent = gameObject.transform;
                    placeState[random] = true;
               
                }
            }
        }

        if (this.gameObject.name == "BossMaster")
        {
            GameObject[] coordinates = GameObject.FindGameObjectsWithTag("SpawnPoint");
            int random = Random.Range(0, coordinates.Length);
            placeState = new bool[coordinates.Length];
            if (cityNumber == 0)
            {
                int ran = Random.Range(0, resources.Length);


                if (placeState[random] == false)
                {
                    GameObject go = Instantiate(resources[ran],
                        coordinates[random].transform.position + new Vector3(0, 1, 0),
                          transform.rotation);

                    go.transform.parent = gameObject.transform;
                    placeState[random] = true;

                }
            }

            if (cityNumber == 1)
            {
                int ran = Random.Range(0, resources2.Length);


                if (placeState[random] == false)
                {
                    GameObject go = Instantiate(resources2[ran],
                        coordinates[random].transform.position + new Vector3(0, 1, 0),
                        transform.rotation);

                    go.transform.parent = gameObject.transform;
                    placeState[random] = true;
           
                }
            }
            if (cityNumber == 2)
            {
                int ran = Random.Range(0, resources3.Length);


                if (placeState[random] == false)
                {
                    GameObject go = Instantiate(resources3[ran],
                        coordinates[random].transform.position + new Vector3(0, 1, 0),
                        transform.rotation);

                    go.transform.parent = gameObject.transform;
                    placeState[random] = true;
                  
                }
            }
        }

        if (this.gameObject.name != "EnemyMaster" && this.gameObject.name != "BossMaster")
        {
            GameObject[] coordinates = GameObject.FindGameObjectsWithTag("SpawnPoint");
            int random = Random.Range(0, coordinates.Length);

            GameObject go = Instantiate(resources[0],
                coordinates[random].transform.position + new Vector3(0, 1, 0),
                transform.rotation);
            go.transform.parent = gameObject.transform;
        }
    }
    /// <summary>
    /// Picks random indices into the most recent placeState until it lands on a true entry, then
    /// clears that entry and returns; each miss recurses once more.
    /// </summary>
    public void EnemyDeath()
    {
        int ran = Random.Range(0, placeState.Length);
        if (placeState[ran] == true)
        {
            placeState[ran] = false;
            return;
        }
        else
        {
            EnemyDeath();
        }
    }
    /// <summary>
    /// Used by ConsoleMaster: spawns half a unit above a random ConsolePoint, copies that point's
    /// rotation, then turns 180 degrees about Y.
    /// </summary>
    private void Create3()
    {
        GameObject[] coordinates = GameObject.FindGameObjectsWithTag("ConsolePoint");
        int random = Random.Range(0, coordinates.Length);
        placeState = new bool[coordinates.Length];

        int ran = Random.Range(0, resources.Length);
        if (placeState[random] == false)
        {
            GameObject go = Instantiate(resources[ran],
                coordinates[random].transform.position + new Vector3(0, 0.5f, 0),
                coordinates[random].transform.rotation);
            go.transform.Rotate(0, 180, 0);
            go.transform.parent = gameObject.transform;
            placeState[random] = true;


        }
        else
        {
            Create3();
        }

    }

    /// <summary>
    /// Spawns a random prefab with a random whole-degree yaw from 0 to 359 above a random
    /// SpawnPoint; the height is 1 for HealMaster, 0.8 for BatteryMaster and 0.5 for the rest.
    /// </summary>
    private void Create4()
    {
        GameObject[] coordinates = GameObject.FindGameObjectsWithTag("SpawnPoint");
        int random = Random.Range(0, coordinates.Length);
        placeState = new bool[coordinates.Length];

        int ran = Random.Range(0, resources.Length);
        if (placeState[random] == false)
        {
            if (this.gameObject.name == "HealMaster")
            {
                GameObject go = Instantiate(resources[ran],
                    coordinates[random].transform.position + new Vector3(0, 1, 0),
                    Quaternion.Euler(0, Random.Range(0, 360), 0));
                go.transform.parent = gameObject.transform;
                placeState[random] = true;
            }
            if (this.gameObject.name == "BatteryMaster")
            {
                GameObject go = Instantiate(resources[ran],
                    coordinates[random].transform.position + new Vector3(0, 0.8f, 0),
                    Quaternion.Euler(0, Random.Range(0, 360), 0));
                go.transform.parent = gameObject.transform;
                placeState[random] = true;
            }
            if (this.gameObject.name != "HealMaster" && this.gameObject.name != "BatteryMaster")
            {
                GameObject go = Instantiate(resources[ran],
                    coordinates[random].transform.position + new Vector3(0, 0.5f, 0),
                    Quaternion.Euler(0, Random.Range(0, 360), 0));

                // Only the general branch checks the player: a spawn closer than 3 units is
                // destroyed before it is parented, and Create4 runs again with a new random point
                // and prefab.
                if (player != null)
                {

                    dia = player.transform.position - go.transform.position;
                    diz = Vector3.SqrMagnitude(dia);
                    // The square root of the squared length is the plain distance; for example, an
                    // offset of (3, 0, 4) gives 5, which passes the check.
                    enemyPos = Mathf.Sqrt(diz);
                  

                    if (enemyPos < 3f)
                    {

                        Destroy(go);
                        Create4();
                        return;
                    }
                }
                go.transform.parent = gameObject.transform;
                placeState[random] = true;
            }

        }
        else
        {
            Create4();
        }

    }

}
