/*
 * Spawns obstacle prefabs into three lanes on a UI canvas, at a rate that rises with the player's
 * score. While the game is started and the player is alive, Update adds to a timer scaled by
 * speedSpawn. Each time the timer passes 3.5, it calls RandomSpawn, which picks either one lane or
 * a pair of lanes. Spawn and SpawnTwo create the prefab for each chosen lane, parent it under
 * spawnWidget, give it the current speed and a lane flag, and update static lane flags and an
 * obstacle count. After a restart, spawning pauses for one second.
 */
using UnityEngine;

public class SpawnObstacles : MonoBehaviour {

    public GameObject spawnWidget;
    public GameObject[] obstacles;
    public RectTransform[] spawns;

    /// <summary>
    /// Lane indices map as 0 centre, 1 left and 2 right; these flags are set true on spawn and are
    /// not cleared in this class.
    /// </summary>
    public static bool centre;
    public static bool left;
    public static bool right;

    public static int countObstacles;

    public float timeToSpawn;
    [Range(1,6)]
    public int speedSpawn;

    private float timeToRestart;

    private Vector3 scale;
    private Vector2 offset;
    private Vector2 size;

    private int RandomValue;
    private int randomCount;
    private int twoValue;

    public static float speed;

    void Awake()
    {
        scale = new Vector3(1.0f, 1.0f, 1.0f);
        offset = new Vector2(0.0f, 0.0f);
        size = new Vector2(0.0f, 0.0f);
    }

    void Update()
    {
        // The value rises by one per 100 points from a base of 2, and it is no longer recomputed
        // once it reaches 6. Example: a score of 250 gives (int)2.5 + 2 = 4.
        if (speedSpawn < 6)
            speedSpawn = (int)(MovePlayer.score / 100f) + 2;

        if (LogicStart.started && MovePlayer.isAlive)
        {
            // The interval between spawns is 3.5 / speedSpawn seconds, which is 1.75 s at speed 2
            // and about 0.58 s at speed 6.
            timeToSpawn += Time.deltaTime * speedSpawn;
            speed = speedSpawn;
            if (timeToSpawn > 3.5f && !MovePlayer.restarted)
            {

                RandomSpawn();

                timeToSpawn = 0;
            }
            else if (MovePlayer.restarted)
            {
                // While restarted is set, the spawn timer is held at zero and a separate
                // one-second timer runs; when that timer expires, the flag is cleared and normal
                // spawning resumes.
                timeToSpawn = 0;
                timeToRestart += Time.deltaTime;
                if (timeToRestart > 1f)
                {
                    MovePlayer.restarted = false;
                    timeToRestart = 0;
                }
            }
        }
    }

    void RandomSpawn()
    {
        // The integer form of Random.Range excludes its upper bound, so randomCount is 1 or 2 and
        // both lane values are 0, 1 or 2.
        randomCount = Random.Range(1, 3);
        RandomValue = Random.Range(0, 3);
        twoValue = Random.Range(0,3);
        if (randomCount == 1)
        {
            Debug.Log("One");
            if (RandomValue == 0)
                Spawn(RandomValue);
            if (RandomValue == 1)
                Spawn(RandomValue);
            if (RandomValue == 2)
                Spawn(RandomValue);

        }
        else
        {
            Debug.Log("Two");
            // The three pairs cover every combination of two lanes, so one of the three lanes is
            // always left empty.
            if (twoValue == 0)
                SpawnTwo(0, 1);
            else if (twoValue == 1)
                SpawnTwo(0, 2);
            else if (twoValue == 2)
                SpawnTwo(1, 2);
        }
    }

    void Spawn(int i)
    {
        // Both obstacles and spawns are indexed by lane, so each array needs entries 0 to 2.
        GameObject _go = Instantiate(obstacles[i], spawns[i].position, spawns[i].rotation) as GameObject;
        _go.GetComponent<RectTransform>().transform.SetParent(spawnWidget.transform);
        _go.GetComponent<RectTransform>().transform.localScale = scale;
        // Zero offsets and a zero sizeDelta, set after parenting, make the obstacle's rect match
        // its anchors inside spawnWidget.
        _go.GetComponent<RectTransform>().offsetMin = offset;
        _go.GetComponent<RectTransform>().offsetMax = offset;
        _go.GetComponent<RectTransform>().sizeDelta = size;
        // Each obstacle receives the speedSpawn value that is current when it is created.
        _go.GetComponent<MoveObstacle>().speed = speedSpawn;
        if (i == 0)
        {
            _go.GetComponent<MoveObstacle>().centre = true;
            centre = true;
        }
        else if (i == 1)
        {
            _go.GetComponent<MoveObstacle>().left = true;
            left = true;
        }
        else if (i == 2)
        {
            _go.GetComponent<MoveObstacle>().right = true;
            right = true;
        }
        countObstacles++;
    }

    void SpawnTwo(int i, int j)
    {
        GameObject _go = Instantiate(obstacles[i], spawns[i].position, spawns[i].rotation) as GameObject;
        _go.GetComponent<RectTransform>().transform.SetParent(spawnWidget.transform);
        _go.GetComponent<RectTransform>().transform.localScale = scale;
        _go.GetComponent<RectTransform>().offsetMin = offset;
        _go.GetComponent<RectTransform>().offsetMax = offset;
        _go.GetComponent<RectTransform>().sizeDelta = size;
        _go.GetComponent<MoveObstacle>().speed = speedSpawn;
        if (i == 0)
        {
            _go.GetComponent<MoveObstacle>().centre = true;
            centre = true;
        }
        else if (i == 1)
        {
            _go.GetComponent<MoveObstacle>().left = true;
            left = true;
        }
        else if (i == 2)
        {
            _go.GetComponent<MoveObstacle>().right = true;
            right = true;
        }

        _go = Instantiate(obstacles[j], spawns[j].position, spawns[j].rotation) as GameObject;
        _go.GetComponent<RectTransform>().transform.SetParent(spawnWidget.transform);
        _go.GetComponent<RectTransform>().transform.localScale = scale;
        _go.GetComponent<RectTransform>().offsetMin = offset;
        _go.GetComponent<RectTransform>().offsetMax = offset;
        _go.GetComponent<RectTransform>().sizeDelta = size;
        _go.GetComponent<MoveObstacle>().speed = speedSpawn;
        if (j == 0)
        {
            _go.GetComponent<MoveObstacle>().centre = true;
            centre = true;
        }
        else if (j == 1)
        {
            _go.GetComponent<MoveObstacle>().left = true;
            left = true;
        }
        else if (j == 2)
        {
            _go.GetComponent<MoveObstacle>().right = true;
            right = true;
        }
        // Incremented by two, one for each instantiated obstacle.
        countObstacles += 2;
    }
}
