/*
 * Spawns obstacles into three lanes, indexed 0, 1 and 2 for left, centre and right, under
 * WidgetSpawn. The timing comes from an accumulator scaled by SpeedSpawn. Update recomputes
 * SpeedSpawn from Effects.Instance.Score. In normal play it runs SpawnCoroutine in step with
 * PlayerController._started; during the tutorial it spawns the lane picked by
 * Tutorial.NumberObstacle. RandomSpawn chooses one or two lanes. Spawn and SpawnTwo instantiate
 * prefabs, fit their RectTransform into the parent and pass the speed and lane flag to
 * MoveObstacle. They also raise the static lane flags and add to _countObstacles.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class NewSpawnObstacles : MonoBehaviour
{
    public static NewSpawnObstacles Instance;
    public float TimeSpawn;

    public GameObject WidgetSpawn;

    /// <summary>
    /// Obstacles and Spawns are indexed by lane, so each needs at least three entries.
    /// </summary>
    public GameObject[] Obstacles;
    public RectTransform[] Spawns;
    public RectTransform[] EndSpawns;

    public static int _countObstacles;

    /// <summary>
    /// The range only shapes the inspector slider; Update writes values outside it, such as 1.5
    /// early on.
    /// </summary>
    [Range(1,6)]
    public float SpeedSpawn;

    private int RandomValue;
    private int randomCount;
    private int twoValue;

    public static bool _spawnCoroutine;
    public static bool _left;
    public static bool _centre;
    public static bool _right;

    private Vector3 _scale;
    private Vector2 _offset;
    private Vector2 _size;

    void Awake()
    {
        Instance = this;
        _scale = new Vector3(1,1,1);
        _offset = new Vector2(0,0);
        _size = new Vector2(0, 0);
    }

    private void RandomSpawn()
    {
        // Integer Random.Range excludes its upper bound: randomCount is 1 or 2, and the two lane
        // picks are 0, 1 or 2.
        randomCount = UnityEngine.Random.Range(1, 3);
        RandomValue = UnityEngine.Random.Range(0, 3);
        twoValue = UnityEngine.Random.Range(0, 3);
       

        // With one obstacle, each branch spawns the lane equal to RandomValue, so all three lanes
        // are equally likely.
        if (randomCount == 1)
        {
            Debug.Log("One");
            if (RandomValue == 0)
            {
                Spawn(RandomValue);
            }
            if (RandomValue == 1)
            {
                Spawn(RandomValue);
            }
            if (RandomValue == 2)
            {
                Spawn(RandomValue);
            }
        }
        else
        {
            Debug.Log("Two");
            // Each pair leaves one lane open: 0 fills left and centre, 1 fills left and right, 2
            // fills centre and right.
            if (twoValue == 0)
            {
                SpawnTwo(0, 1);
            }
            else if (twoValue == 1)
            {
                SpawnTwo(0, 2);
            }
            else if (twoValue == 2)
            {
                SpawnTwo(1, 2);
            }
            
        }
    }

    private void Spawn(int i)
    {
        var obstacle = (GameObject)Instantiate(Obstacles[i], Spawns[i].position, Spawns[i].rotation);
        // Parented under WidgetSpawn, then zero offsets and size delta make the rect match its
        // anchor area in the parent.
        obstacle.GetComponent<RectTransform>().transform.SetParent(WidgetSpawn.transform);
        obstacle.GetComponent<RectTransform>().transform.localScale = _scale;
        obstacle.GetComponent<RectTransform>().offsetMin = _offset;
        obstacle.GetComponent<RectTransform>().offsetMax = _offset;
        obstacle.GetComponent<RectTransform>().sizeDelta = _size;
        // The speed is taken from SpeedSpawn at the moment of spawning.
        obstacle.GetComponent<MoveObstacle>().speed = SpeedSpawn;
        
        if(i ==0)
        {
            obstacle.GetComponent<MoveObstacle>().left = true;
            _left = true;
        }
        else if (i==1)
        {
            obstacle.GetComponent<MoveObstacle>().centre = true;
            _centre = true;
        }
        else if (i==2)
        {
            obstacle.GetComponent<MoveObstacle>().right = true;
            _right = true;
        }
        // The static lane flags are set here but not cleared anywhere in this class.
        _countObstacles++;
    }

    private void SpawnTwo(int i, int j)
    {
        var obstacle = (GameObject)Instantiate(Obstacles[i], Spawns[i].position, Spawns[i].rotation);
        obstacle.GetComponent<RectTransform>().transform.SetParent(WidgetSpawn.transform);
        obstacle.GetComponent<RectTransform>().transform.localScale = _scale;
        obstacle.GetComponent<RectTransform>().offsetMin = _offset;
        obstacle.GetComponent<RectTransform>().offsetMax = _offset;
        obstacle.GetComponent<RectTransform>().sizeDelta = _size;
        obstacle.GetComponent<MoveObstacle>().speed = SpeedSpawn;

        if (i == 0)
        {
            obstacle.GetComponent<MoveObstacle>().left = true;
            _left = true;
        }
        else if (i == 1)
        {
            obstacle.GetComponent<MoveObstacle>().centre = true;
            _centre = true;
        }
        else if (i == 2)
        {
            obstacle.GetComponent<MoveObstacle>().right = true;
            _right = true;
        }

        obstacle = (GameObject)Instantiate(Obstacles[j], Spawns[j].position, Spawns[j].rotation);
        obstacle.GetComponent<RectTransform>().transform.SetParent(WidgetSpawn.transform);
        obstacle.GetComponent<RectTransform>().transform.localScale = _scale;
        obstacle.GetComponent<RectTransform>().offsetMin = _offset;
        obstacle.GetComponent<RectTransform>().offsetMax = _offset;
        obstacle.GetComponent<RectTransform>().sizeDelta = _size;
        obstacle.GetComponent<MoveObstacle>().speed = SpeedSpawn;
        
        if ( j == 0)
        {
            obstacle.GetComponent<MoveObstacle>().left = true;
            _left = true;
        }
        else if (j == 1)
        {
            obstacle.GetComponent<MoveObstacle>().centre = true;
            _centre = true;
        }
        else if (j == 2)
        {
            obstacle.GetComponent<MoveObstacle>().right = true;
            _right = true;
        }
        _countObstacles += 2;
    }

    private IEnumerator SpawnCoroutine()
    {
        while(_spawnCoroutine)
        {
            // At SpeedSpawn 1.5 the 3.5 threshold is reached about every 2.33 seconds; at 6, about
            // every 0.58 seconds.
            TimeSpawn += Time.deltaTime * SpeedSpawn;

            if (TimeSpawn > 3.5f)
            {
                RandomSpawn();
                TimeSpawn = 0;
            }

            yield return null;
        }

        yield return null;
    }

    void Update ()
    {
	    // Score 50 or less gives 1.5; above that score/100 + 1, so 150 gives 2.5. Once SpeedSpawn
	    // reaches 6, near score 500, this block stops and the value stays put.
	    if(SpeedSpawn < 6)
        {
            if (Effects.Instance.Score <= 50)
            {
                SpeedSpawn = 1.5f;
            }
            else
            {
                SpeedSpawn = ((Effects.Instance.Score / 100) + 1);
            }
        }	

        if(PlayerController._tutorStarted == false)
        {
            // The spawner follows PlayerController._started; clearing _spawnCoroutine ends the
            // loop on its next frame.
            if (PlayerController._started == true && _spawnCoroutine == false)
            {
                _spawnCoroutine = true;
                StartCoroutine(SpawnCoroutine());
            }

            else if (PlayerController._started == false && _spawnCoroutine == true)
            {
                _spawnCoroutine = false;
                StopCoroutine(SpawnCoroutine());
            }
        }
        else
        {
            // TimeSpawn is not reset in this branch, so after 3.5 the check runs each frame. The
            // Tutorial swipe flags let each tutorial obstacle spawn once per flag change.
            TimeSpawn += Time.deltaTime * SpeedSpawn;

            if (TimeSpawn > 3.5f)
            {
                // NumberObstacle 1 spawns the centre lane and 2 the right lane, each flipping the
                // swipe flags for the next step.
                if (Tutorial.NumberObstacle == 1 && Tutorial._swipeRight == false)
                {
                    Tutorial._show = true;
                    Tutorial._swipeRight = true;
                    Tutorial._swipeLeft = false;
                    Spawn(Tutorial.NumberObstacle);
                }
                else if (Tutorial.NumberObstacle == 2 && Tutorial._swipeLeft == false)
                {
                    Tutorial._show = true;
                    Tutorial._swipeRight = false;
                    Tutorial._swipeLeft = true;
                    Spawn(Tutorial.NumberObstacle);
                }
            }
        }
	}
}
