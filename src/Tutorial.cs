/*
 * Fades one of two swipe-hint images in and then out while a tutorial is active. StartTutorial
 * starts the TutorLogic coroutine. On each pass, the coroutine drives AlphaControl for the right
 * image (index 1) or the left image (index 0) according to the static swipe flags, while _show and
 * _hide choose the fade direction.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Tutorial : MonoBehaviour {

    public static Tutorial Instance;

    public static bool _isActive;
    public static int NumberObstacle = 1;

    public static bool _swipeLeft;
    public static bool _swipeRight;

    public static bool _show;
    public static bool _hide;

    public float SpeedAlpha;
    public Image[] SwipeImages;

    private float _timeToAlpha;

    private Color _showedColor;
    private Color _hidedColor;

    void Awake()
    {
        Instance = this;

        _showedColor = new Color(1f, 1f, 1f, 1f);
        _hidedColor = new Color(1f, 1f, 1f, 0f);

        SwipeImages[0].color = _hidedColor;
        SwipeImages[1].color = _hidedColor;
    }

    public void StartTutorial()
    {
        _isActive = true;
        StartCoroutine(TutorLogic());
    }
    
    void AlphaControl(int i)
    {
        if(_show || _hide)
        {
            _timeToAlpha += Time.deltaTime * SpeedAlpha;
        }

        if(_show)
        {
            if (_timeToAlpha > 1.0f)
            {
                _timeToAlpha = 0.0f;
                _show = false;
            }

            // Lerp starts from the image's current colour and t keeps growing, so each step closes
            // a larger share of the remaining gap; once the timer passes 1 it resets and the phase
            // flag clears.
            SwipeImages[i].color = Color.Lerp(SwipeImages[i].color, _showedColor, _timeToAlpha);
        }
        else if(_hide)
        {
            if(_timeToAlpha > 1.0f)
            {
                _timeToAlpha = 0.0f;
                // Clearing both swipe flags after the fade-out stops TutorLogic from calling
                // AlphaControl until a flag is set true again.
                _hide = false;
                _swipeRight = false;
                _swipeLeft = false;
            }


            SwipeImages[i].color = Color.Lerp(SwipeImages[i].color, _hidedColor, _timeToAlpha);
        }

    }

    IEnumerator TutorLogic()
    {
        while(_isActive)
        {
            if(_swipeRight)
            {
                AlphaControl(1);
                // This yield and the one after the branch both run, so AlphaControl runs at most
                // every second frame.
                yield return null;
            }
            else if(_swipeLeft)
            {
                AlphaControl(0);
                yield return null;
            }

            yield return null;
        }
        yield return null;
    }

}
