/*
 * Moves the object tagged Player between the three positions in PositionToMove: 0 left, 1 centre,
 * 2 right. PlayerController sets the static lane flags and calls Move, which restarts the move
 * timer. Update then eases the player toward the chosen target until the timer passes 1. It also
 * runs a short _swipe window that PlayerController reads to refuse new swipes while it is open.
 */
using UnityEngine;
using System.Collections;

public class NormalMovePlayer : MonoBehaviour
{
    public static NormalMovePlayer Instance;
    public float MoveSpeed;
    public RectTransform[] PositionToMove;

    private RectTransform PlayerRect;
    public static bool _left;
    public static bool _centre;
    public static bool _right;
    public static bool _moved;
    public static bool _swipe;
    public static bool _moveCoroutine;

    public float _timeToMove;
    public float _timeToSwipe;
    
    void Awake ()
    {
        Instance = this;
        // Awake needs a GameObject tagged "Player" that has a RectTransform.
        PlayerRect = GameObject.FindWithTag("Player").GetComponent<RectTransform>();
        _centre = true;
    }

    void Update ()
    {
        if (_moved)
        {
            // With MoveSpeed 4 the factor reaches 1 in 0.25 seconds, and the final Lerp at factor
            // 1 lands exactly on the target.
            _timeToMove += Time.deltaTime * MoveSpeed;
            if (_timeToMove > 1)
            {
                _timeToMove = 1;
                _moved = false;
                _moveCoroutine = false;
            }
            // If more than one lane flag is set, left wins over centre and centre over right.
            if (_left)
            {
                PlayerRect.localPosition = Vector3.Lerp(PlayerRect.localPosition, PositionToMove[0].localPosition, _timeToMove);
               
            }
            else if (_centre)
            {
                PlayerRect.localPosition = Vector3.Lerp(PlayerRect.localPosition, PositionToMove[1].localPosition, _timeToMove);
            }
            else if (_right)
            {
                PlayerRect.localPosition = Vector3.Lerp(PlayerRect.localPosition, PositionToMove[2].localPosition, _timeToMove);
            }
        }

        // The swipe window lasts until _timeToSwipe passes 0.25: with MoveSpeed 4, about 1/16 of a
        // second.
        if (_timeToSwipe <= 0.25f && _swipe)
        {
            _timeToSwipe += Time.deltaTime * MoveSpeed;
        }
        else if (_swipe)
        {
            _swipe = false;
            _timeToSwipe = 0;
        }
    }

    public void Move()
    {
        _timeToMove = 0;
        _moved = true;
        _swipe = true;
    }

    private IEnumerator MoveToDirection()
    {
        while (_moved)
        {
            if(_left)
            {
                PlayerRect.localPosition = Vector3.Lerp(PlayerRect.localPosition, PositionToMove[0].localPosition, _timeToMove);
                yield return null;
            }
            else if(_centre)
            {
               PlayerRect.localPosition = Vector3.Lerp(PlayerRect.localPosition, PositionToMove[1].localPosition, _timeToMove);
                yield return null;               
            }
            else if (_right)
            {
                PlayerRect.localPosition = Vector3.Lerp(PlayerRect.localPosition, PositionToMove[2].localPosition, _timeToMove);
                yield return null;
            }

            yield return null;
        }

        yield return null;
    }
}
