/*
 * Drives the presentation around a run: sound and particle bursts, sliding and fading the two
 * TutorAndShare buttons, flipping and scaling the player image, and counting and saving the score.
 * StartedGame and TutorialStart go through PrepareForStart, which starts HideButtons. GameOver
 * starts ShowButtonsDelay, which runs the flip, waits, then starts ShowButtons and its flip back.
 * Each coroutine loops on a flag while Update advances the matching 0 to 1 timer and clears the
 * flag once the timer passes 1. Update also starts or stops ScoreUpdate from PlayerController's
 * static flags outside the tutorial.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Effects : MonoBehaviour
{
    public static Effects Instance;
    public int TargetFPS = 30;

    public float Score;
    public float BestScore;
    public float TimeShowButtons;
    public Image PlayerImage;
    public Button PlayerButton;
    public Button GameCenterButton;
    public AudioClip blastSound;
    public ParticleSystem Blast;
    public ParticleSystem Trail;
    public Sprite[] PlayerSprites;
    public Button[] TutorAndShare;
    public Text TextScore;
    public Text TextBestScore;
    public Text TextLoseScore;
    public Text TextBestScoreCanvas;

    public RectTransform _leftOver;
    public RectTransform _rightOver;
    public RectTransform _left;
    public RectTransform _right;

    private Color _transparent = new Color(0,0,0,0);
    private Color _buttonColor = new Color(1, 1, 1, 1);
    private Image[] _buttonsImages ;

    private float _timeToHide;
    private float _timeToShow;
    private float _timeToEffects;
    private bool _hideButtons;
    private bool _showButtons;
    private bool _effect;
    public static bool _scoreCoroutine;
    private Vector3 _scalePlayer;
    private Vector3 _scalePlayerEnd;

    void Awake()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // NewSpawnObstacles and PlayerController reach this object through Instance, so it must be
        // awake before they use it.
        Instance = this;
        _buttonsImages = new Image[2];
        // TutorAndShare needs at least two buttons, each with an Image; index 0 is handled as the
        // left button and 1 as the right.
        _buttonsImages[0] = TutorAndShare[0].GetComponent<Image>();
        _buttonsImages[1] = TutorAndShare[1].GetComponent<Image>();

        _scalePlayer = new Vector3(1, 1, 1);
        _scalePlayerEnd = new Vector3(1.5f, 1.5f, 1.5f);

        // The best score is stored as an int under "Best score", the same key written when a run
        // beats it.
        BestScore = PlayerPrefsHelper.GetInt("Best score", 0);
        TextBestScoreCanvas.text = "BEST SCORE: " + BestScore.ToString("N0");

        if (!GameCenter._authenticated)
        {
            GameCenter.Instance.Initialize();
        }
    }

    private void PrepareForStart()
    {
        SoundsControl.AudioSourceMain.PlayOneShot(blastSound, 0.9f);
        Blast.Play();
        Trail.Play();
        NewSpawnObstacles.Instance.SpeedSpawn = 1.5f;
        PlayerButton.interactable = false;
        PlayerImage.sprite = PlayerSprites[0];
        TextScore.enabled = true;
        TextBestScore.enabled = false;
        TextLoseScore.enabled = false;
        // Zeroed timers make each Lerp start from the current pose; Update only advances
        // _timeToHide while _hideButtons is true.
        _timeToHide = 0;
        _timeToShow = 0;
        _timeToEffects = 0;
        _hideButtons = true;
        StartCoroutine(HideButtons());
    }

    public void StartedGame()
    {
        PrepareForStart();
    }

    public void TutorialStart()
    {
        PrepareForStart();

        // The tutorial starts ScoreUpdate itself because Update manages the score coroutine only
        // while _tutorStarted is false.
        _scoreCoroutine = true;
        StartCoroutine(ScoreUpdate());
        Tutorial.Instance.StartTutorial();
    }

    public void GameOver()
    {
        SoundsControl.AudioSourceMain.PlayOneShot(blastSound, 0.9f);
        Blast.Play();
        Trail.Stop();
        _effect = true;
        // _effect must be true before the coroutine starts, or its flip loop would be skipped.
        StartCoroutine(ShowButtonsDelay(TimeShowButtons));
    }

    public void OpenLeaderboard()
    {
        if (!GameCenter._authenticated)
        {
            GameCenter.Instance.Initialize();
        }
        // Checked again after Initialize, so the leaderboard opens on this tap only if
        // authentication holds by then.
        if (GameCenter._authenticated)
        {
            GameCenter.Instance.ShowLeaderboardUI();
        }
    }

    private IEnumerator HideButtons()
    {
        while (_hideButtons)
        {
            // Each frame lerps from the current position by a factor that grows toward 1, so
            // motion eases out and lands on the target when the factor reaches 1.
            TutorAndShare[0].transform.localPosition = Vector3.Lerp(TutorAndShare[0].transform.localPosition, _leftOver.transform.localPosition, _timeToHide);
            TutorAndShare[0].transform.localEulerAngles = Vector3.Lerp(TutorAndShare[0].transform.localEulerAngles, new Vector3(0, 0, 180), _timeToHide);
            // The factor is tripled for colour, and Lerp clamps at 1, so the fade finishes once
            // _timeToHide reaches about 0.33 seconds.
            _buttonsImages[0].color = Color.Lerp(_buttonsImages[0].color, _transparent, _timeToHide * 3);

            TutorAndShare[1].transform.localPosition = Vector3.Lerp(TutorAndShare[1].transform.localPosition, _rightOver.transform.localPosition, _timeToHide);
            TutorAndShare[1].transform.localEulerAngles = Vector3.Lerp(TutorAndShare[1].transform.localEulerAngles, new Vector3(0, 0, -180), _timeToHide);
            _buttonsImages[1].color = Color.Lerp(_buttonsImages[1].color, _transparent, _timeToHide * 3);
           
            yield return null;
        }
        yield return null;
    }

    public IEnumerator ShowButtonsDelay(float time)
    {
        while (_effect)
        {
            PlayerImage.transform.localEulerAngles = Vector3.Lerp(PlayerImage.transform.localEulerAngles, new Vector3(0,180,0), _timeToEffects);
            PlayerImage.transform.localScale = Vector3.Lerp(PlayerImage.transform.localScale, _scalePlayerEnd, _timeToEffects);
            // The result texts switch once, when the image has turned past 90 degrees on y while
            // TextBestScore is still hidden; enabling it keeps this block from running again in
            // the same flip.
            if (PlayerImage.transform.localEulerAngles.y> 90 && TextBestScore.enabled == false)
            {
                TextScore.enabled = false;
                TextBestScore.enabled = true;
                TextLoseScore.enabled = true;

                if (Score > BestScore)
                {
                    // Convert.ToInt32 rounds to the nearest integer, so a score of 123.6 is saved
                    // as 124, and BestScore is read back to hold that stored value.
                    PlayerPrefsHelper.SetInt("Best score", Convert.ToInt32(Score));
                    BestScore = PlayerPrefsHelper.GetInt("Best score", 0);
                    if (GameCenter._authenticated)
                    {
                        GameCenter.Instance.ReportScore(Convert.ToInt32(BestScore));
                    }
                }
                TextBestScore.text = "Best score: \n" + BestScore.ToString("N0");
                TextLoseScore.text = "Score: \n" + Score.ToString("N0");
                TextBestScoreCanvas.text = "BEST SCORE: " + BestScore.ToString("N0");

                if(AMEvents.Ad.Interstitial.IsInterstitialLoaded())
                {
                    AMEvents.AMEvents.OnApplicationInactive();
                }

                yield return null;
            }
            yield return null;
        }
        
        // The loop above ends when Update clears _effect, one second of _timeToEffects after
        // GameOver, and only then does the delay start.
        yield return new WaitForSeconds(time);

        _timeToShow = 0;
        _showButtons = true;
        StartCoroutine(ShowButtons());

        yield return null;
    }

    private IEnumerator ShowButtons()
    {
        while (_showButtons)
        {
            TutorAndShare[0].transform.localPosition = Vector3.Lerp(TutorAndShare[0].transform.localPosition, _left.transform.localPosition, _timeToShow);
            TutorAndShare[0].transform.localEulerAngles = Vector3.Lerp(TutorAndShare[0].transform.localEulerAngles, new Vector3(0, 0, 0), _timeToShow);
            _buttonsImages[0].color = Color.Lerp(_buttonsImages[0].color, _buttonColor, _timeToShow * 3);

            TutorAndShare[1].transform.localPosition = Vector3.Lerp(TutorAndShare[1].transform.localPosition, _right.transform.localPosition, _timeToShow);
            TutorAndShare[1].transform.localEulerAngles = Vector3.Lerp(TutorAndShare[1].transform.localEulerAngles, new Vector3(0, 0, 0), _timeToShow);
            _buttonsImages[1].color = Color.Lerp(_buttonsImages[1].color, _buttonColor, _timeToShow * 3);
            yield return null;
        }
        // After the buttons settle, waits half a second and reuses _effect with a reset timer for
        // the flip back.
        yield return new WaitForSeconds(0.5f);
        _timeToEffects = 0;
        _effect = true;
        while (_effect)
        {
            PlayerImage.transform.localEulerAngles = Vector3.Lerp(PlayerImage.transform.localEulerAngles, new Vector3(0, 0, 0), _timeToEffects);
            PlayerImage.transform.localScale = Vector3.Lerp(PlayerImage.transform.localScale, _scalePlayer, _timeToEffects);
            // The flip back, once y drops below 90 while results are shown, hides the texts,
            // restores the sprite, zeroes the score and makes the play button clickable again.
            if (PlayerImage.transform.localEulerAngles.y < 90 && TextBestScore.enabled == true)
            {
                TextScore.enabled = false;
                TextBestScore.enabled = false;
                TextLoseScore.enabled = false;
                PlayerImage.sprite = PlayerSprites[1];
                Score = 0;
                PlayerButton.interactable = true;
                yield return null;
            }
            yield return null;
        }
        yield return null;
    }

    public IEnumerator ScoreUpdate()
    {
        while (_scoreCoroutine)
        {
            // Score grows by SpeedSpawn per second: at 1.5, ten seconds add 15. Spawn speed rises
            // with score, so scoring speeds up over a run.
            Score += Time.deltaTime * NewSpawnObstacles.Instance.SpeedSpawn;
            TextScore.text = Score.ToString("N0");
            yield return null;
        }
        yield return null;
    }

	void Start ()
    {
	}
	
	void Update ()
    {
	    // The show timer only advances once hiding has finished, since the two branches exclude
	    // each other.
	    if(_hideButtons)
        {
            _timeToHide += Time.deltaTime;
            if (_timeToHide > 1)
            {
                _timeToHide = 1;
                _hideButtons = false;
            }
        }
        else if(_showButtons)
        {
            _timeToShow += Time.deltaTime;
            if (_timeToShow > 1)
            {
                _timeToShow = 1;
                _showButtons = false;
            }
        }

       if(_effect)
        {
            // Clamping at 1 and clearing _effect ends the flip loops in ShowButtonsDelay and
            // ShowButtons.
            _timeToEffects += Time.deltaTime;
            if (_timeToEffects > 1)
            {
                _timeToEffects = 1;
                _effect = false;
            }
        }

        // In normal play scoring follows PlayerController._started: a start launches ScoreUpdate
        // once, and a stop clears the flag so its loop exits on the next frame.
        if(PlayerController._tutorStarted == false)
        {
            if (PlayerController._started == true && _scoreCoroutine == false)
            {
                _scoreCoroutine = true;
                StartCoroutine(ScoreUpdate());
            }

            else if (PlayerController._started == false && _scoreCoroutine == true)
            {
                _scoreCoroutine = false;
                StopCoroutine(ScoreUpdate());
            }
        }
        
	}

}
