/*
 * Turns touch swipes into lane changes, starts a run or the tutorial, and ends the run when the
 * player hits an obstacle. The static flags _started and _tutorStarted are read by Effects and
 * NewSpawnObstacles to drive scoring and spawning. While started, each frame copies
 * NormalMovePlayer's _moved and _swipe and records where a touch began. When a touch ends,
 * CheckSwipe updates this class's own lane flags. Outside the tutorial those flags go to
 * NormalMovePlayer and Move is called. In the tutorial a move happens only when _moveActive is set
 * and the lane is right or centre, and it also starts scoring.
 */
using UnityEngine;
using System;

public class PlayerController : MonoBehaviour
{
    public static PlayerController Instance;
    public static bool _started;
    public static bool _firstStart;
    public static bool _moveActive;
    public static bool _tutorStarted;

    private Vector2 _beganTouch;
    private Vector2 _xBeganPos;
    private Vector2 _xEndedPos;

    private bool _left;
    private bool _centre;
    private bool _right;

    private bool _moved;
    private bool _swipe;
    private bool _downed;

    void Awake()
    {
        Instance = this;
        _centre = true;
    }

    bool CheckSwipe(Vector2 beganPosition, Vector2 endPosition)
    {
        // Length is in inches, horizontal pixels divided by dpi: 200 pixels at 320 dpi is 0.625,
        // which passes the 0.5 threshold.
        float swipeLength = Mathf.Abs(beganPosition.x - endPosition.x);
        swipeLength = swipeLength / Screen.dpi;

        if (swipeLength > 0.5f && _swipe == false)
        {
            // Begin minus end is negative when the finger moved right. From centre either side is
            // taken, and from an edge only a swipe back to centre changes lanes. A swipe toward
            // the edge already held changes nothing but still returns true.
            float swipe = (beganPosition.x - endPosition.x) / Screen.dpi;
            if (swipe < 0 && _centre == true)
            {
                _right = true;
                _centre = false;
                _left = false;
            }
            else if (swipe > 0 && _centre == true)
            {
                _left = true;
                _centre = false;
                _right = false;
            }
            else if (swipe < 0 && _left == true)
            {
                _centre = true;
                _right = false;
                _left = false;
            }
            else if (swipe > 0 && _right == true)
            {
                _centre = true;
                _right = false;
                _left = false;
            }

            return true;
        }
        else
        {
            return false;
        }
    }
    
    public void StartGame()
    {
        SafeAnalytics.ButtonClick("Play button clicked");
        // A stored 0 means the tutorial has not been seen and converts to false; any other value
        // is true.
        _firstStart = Convert.ToBoolean(PlayerPrefsHelper.GetInt("FirstStart", 0));
        // The trigger is enabled for the run and disabled again in OnTriggerEnter.
        GetComponent<SphereCollider>().enabled = true;
        _started = true;
        if (_firstStart == false)
        {
            _tutorStarted = true;
            Effects.Instance.TutorialStart();
        }
        else
        {
            Effects.Instance.StartedGame();
        }
    }

    void Update()
    {
        if (_started)
        {
            // Copying the swipe flag means a new swipe is refused while NormalMovePlayer's swipe
            // window is still open.
            _moved = NormalMovePlayer._moved;
            _swipe = NormalMovePlayer._swipe;
            if (Input.touchCount > 0)
            {
                foreach (Touch t in Input.touches)
                {
                    if (t.phase == TouchPhase.Began)
                    {
                        // Only one start position is kept, so with several touches the latest
                        // Began wins.
                        _beganTouch = t.position;
                    }
                    if (t.phase == TouchPhase.Ended)
                    {
                        if (CheckSwipe(_beganTouch, t.position))
                        {
                            // The lane check passes whenever CheckSwipe has left one of the three
                            // flags set.
                            if (_swipe == false && (_centre == true || _left == true || _right == true))
                            {
                                if (_tutorStarted == false)
                                {
                                    NormalMovePlayer._left = _left;
                                    NormalMovePlayer._centre = _centre;
                                    NormalMovePlayer._right = _right;
                                    NormalMovePlayer.Instance.Move();
                                }
                            }

                            if (_tutorStarted == true)
                            {
                                if (_right == true && _moveActive == true)
                                {
                                    NormalMovePlayer._left = false;
                                    NormalMovePlayer._centre = false;
                                    NormalMovePlayer._right = true;
                                    Tutorial._show = false;
                                    Tutorial._hide = true;
                                    Effects._scoreCoroutine = true;
                                    // The coroutine runs on this component, so it stops if this
                                    // object is disabled.
                                    StartCoroutine(Effects.Instance.ScoreUpdate());
                                    NormalMovePlayer.Instance.Move();
                                }
                                if (_centre == true && _moveActive == true)
                                {
                                    NormalMovePlayer._left = false;
                                    NormalMovePlayer._centre = true;
                                    NormalMovePlayer._right = false;
                                    Tutorial._show = false;
                                    Tutorial._hide = true;
                                    Effects._scoreCoroutine = true;
                                    StartCoroutine(Effects.Instance.ScoreUpdate());
                                    NormalMovePlayer.Instance.Move();
                                }
                            }
                        }
                    }
                    // A cancelled touch closes the swipe window at once, so the next swipe is not
                    // blocked.
                    if (t.phase == TouchPhase.Canceled)
                    {
                        _swipe = false;
                        NormalMovePlayer._swipe = _swipe;
                        NormalMovePlayer.Instance._timeToSwipe = 0;
                    }
                }
            }
        }
    }

    void OnTriggerEnter(Collider col)
    {
        

        // On an obstacle the run stops, which makes Effects and NewSpawnObstacles stop scoring and
        // spawning. Both lane states are reset to centre, and the player moves back before
        // GameOver plays.
        if (col.tag == "Obstacle")
        {
            _started = false;
            GetComponent<SphereCollider>().enabled = false;
            NormalMovePlayer._left = false;
            NormalMovePlayer._centre = true;
            NormalMovePlayer._right = false;
            _left = false;
            _centre = true;
            _right = false;
            NormalMovePlayer.Instance.Move();
            Effects.Instance.GameOver();
            Debug.Log("VSASAL");
        }
    }
}
