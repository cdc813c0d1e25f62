using UnityEngine;

/// <summary>
/// The game's state, on the scene object named "GameManager": the shared stats that the player and
/// enemy scripts read, when the game begins and ends, experience and levels, kills and pickups.
/// The game begins startDelay seconds after the scene starts; until then the pre-game clearing
/// rules of the spawned objects apply.
/// </summary>
public class GameManager1 : MonoBehaviour
{
    public static float HPMax;
    public static float staminaMax;
    public static float gunStaminaMax;
    public static float attackPoint;
    public static float currentAttackPoint;
    public static float defensePoint;
    public static float enemyAttackPoint;
    public static float enemyDefensePoint;
    public static float enemyHPMax;
    public static float soldierAddAttack;
    public static float dogAddAttack;
    public static float robotAddAttack;
    public static float monsterAddAttack;
    public static float elephantAddAttack;
    /// <summary>The player's level; enemy health and experience scale with it.</summary>
    public static int m_level;
    /// <summary>The enemies' level, raised by the experience they earn hitting the player.</summary>
    public static float m_levelE;

    public float startDelay = 3f;
    /// <summary>Which of ResourceMaster's enemy lists spawns (0 to 2).</summary>
    public int cityNumber;
    /// <summary>The ally robot's look: an index into DogController's materials and controllers.</summary>
    public int robotType;
    /// <summary>Whether the quit menu is open.</summary>
    public bool quitMenu;

    public float exp;
    public float enemyExp;
    public float killedExp;
    /// <summary>Kills by kind: 0 soldier, 1 dog, 2 robot, 3 monster, 4 elephant.</summary>
    public int[] kills = new int[5];
    public int deaths;
    public int gems;
    public int batteries;
    public int consoles;
    public int puzzles;

    private bool gameStart;
    private bool gameOver;

    void Awake()
    {
        // A new game starts from the first level's stats.
        HPMax = 100f;
        staminaMax = 100f;
        gunStaminaMax = 100f;
        attackPoint = 20f;
        currentAttackPoint = 20f;
        defensePoint = 5f;
        enemyAttackPoint = 10f;
        enemyDefensePoint = 2f;
        enemyHPMax = 100f;
        soldierAddAttack = 2f;
        dogAddAttack = 3f;
        robotAddAttack = 4f;
        monsterAddAttack = 5f;
        elephantAddAttack = 6f;
        m_level = 1;
        m_levelE = 1f;
    }

    void Start()
    {
        Invoke("BeginGame", startDelay);
    }

    void BeginGame()
    {
        gameStart = true;
    }

    public bool GameStart()
    {
        return gameStart;
    }

    public bool GameOverOK()
    {
        return gameOver;
    }

    public bool QuitOn()
    {
        return quitMenu;
    }

    public int CityNumber()
    {
        return cityNumber;
    }

    public int RobotType()
    {
        return robotType;
    }

    /// <summary>
    /// The player levels up each time the experience reaches ten times the current level.
    /// </summary>
    public void AddExp(float amount)
    {
        exp += amount;
        while (exp >= m_level * 10f)
        {
            exp -= m_level * 10f;
            m_level++;
        }
    }

    public void GetKilledExp(float amount)
    {
        killedExp += amount;
    }

    /// <summary>
    /// The enemies level up the same way from the experience they earn hitting the player.
    /// </summary>
    public void AddExpEnemy(float amount)
    {
        enemyExp += amount;
        while (enemyExp >= m_levelE * 10f)
        {
            enemyExp -= m_levelE * 10f;
            m_levelE++;
        }
    }

    public void KilledEnemy(int kind)
    {
        kills[kind]++;
    }

    /// <summary>
    /// Counts the player's death, which ends the game.
    /// </summary>
    public void GCountPlus()
    {
        deaths++;
        gameOver = true;
    }

    public void CollectGem()
    {
        gems++;
    }

    public void GetBattery()
    {
        batteries++;
    }

    /// <summary>
    /// A heal box picked up by the player gives back 30 health.
    /// </summary>
    public void HealBox()
    {
        GameObject.FindGameObjectWithTag("Player").GetComponent<SimplePlayerHealth>().HPPlus(30f);
    }

    /// <summary>
    /// The robot ally's heal gives back 10 health.
    /// </summary>
    public void PlayerHeal()
    {
        GameObject.FindGameObjectWithTag("Player").GetComponent<SimplePlayerHealth>().HPPlus(10f);
    }

    public void ConsoleOn()
    {
        consoles++;
    }

    /// <summary>
    /// Starts the flag's mini game: its camera comes on and the flag's trigger goes off.
    /// </summary>
    public void InPuzzle(GameObject miniGameCamera, SphereCollider flagTrigger, GameObject flag)
    {
        puzzles++;
        miniGameCamera.SetActive(true);
        flagTrigger.enabled = false;
    }
}
