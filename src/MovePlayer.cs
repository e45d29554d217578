/*
 * Controls the player across three lanes and runs the score, death and restart cycle. While
 * LogicStart.started is set and the player is alive, score grows with time times
 * SpawnObstacles.speed. A horizontal swipe changes the lane flags through CheckSwipe and starts
 * moveTo, which lerps toward positionToMove. An Obstacle trigger clears isAlive. Update then spins
 * and enlarges the player, shows the scores and saves the best. At 175 degrees it recentres the
 * player, clears started and asks LogicStart to show its buttons. ShowButtonPlay then turns the
 * player back. Restart reruns LogicStart.StartGame, and RestartLogic resets the score after the
 * turn back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MovePlayer : MonoBehaviour {

	public float moveSpeed;
	public Image playerImage;
	public static float score;
	public Button buttonPlayer;
	public RectTransform Player;
	public Sprite[] playerSprites;
	bool centre = true, left, right, stopCoroutine, swiped;
	float moved, bestScore, TimeToShow, startSwipe;
	bool showButtonPlay;
	public RectTransform[] positionToMove;
	public static bool restarted, isAlive;
	public Text scoreText, bestScoreText, loseScore;
	Vector3 scalePlayerEnd, scalePlayer;
	Vector2 beganTouch, xMouseBegan, xMouseEnded;

	void Awake()
	{
        Application.targetFrameRate = 120;
        isAlive = true;
		playerImage = GetComponent<Image>();		
		Player = GetComponent<RectTransform>();
		scoreText = GetComponentInChildren<Text>();
		scalePlayer = new Vector3 (1f, 1f, 1f);
		scalePlayerEnd = new Vector3 (1.5f, 1.5f, 1.5f);
        // Best score is read from the integer PlayerPrefs key "Best score", with 0 as the default.
        bestScore = PlayerPrefsHelper.GetInt("Best score", 0);
	}

	void Update()
	{       
        if (LogicStart.started) {
			
			if (isAlive && !restarted) {

				// For example, at speed 2 the score gains about 2 per second; N0 shows it rounded,
				// with group separators.
				score += (Time.deltaTime * SpawnObstacles.speed);
				scoreText.text = score.ToString ("N0");
			}
		    else if (!isAlive) {
              
			    // A tiny rotation factor gives a slow spin, while the scale approaches 1.5 by 10
			    // percent per frame.
			    Player.localRotation = Quaternion.Lerp (Player.localRotation, new Quaternion (0f, 180f, 0, 1f), 0.001f);
			    Player.localScale = Vector3.Lerp (Player.localScale, scalePlayerEnd, 0.1f);
			    // Fires once, when the yaw first passes 90 degrees, because it is guarded by
			    // bestScoreText still being hidden. Convert.ToInt32 rounds the float score to the
			    // nearest integer before it is saved.
			    if (Player.localEulerAngles.y > 90f && !bestScoreText.gameObject.activeSelf) {
				    scoreText.gameObject.SetActive (false);
				    bestScoreText.gameObject.SetActive (true);
				    loseScore.gameObject.SetActive (true);
				    if (score > bestScore) {
					    PlayerPrefsHelper.SetInt ("Best score", System.Convert.ToInt32 (score));
					    bestScore = PlayerPrefsHelper.GetInt ("Best score", 0);
				    }
				    bestScoreText.text = "Best score: \n" + bestScore.ToString ("N0");
				    loseScore.text = "Score: \n" + score.ToString ("N0");
			    } else if (Player.localEulerAngles.y >= 175f && !LogicStart.showButtons) {				
				    centre = true;
				    left = false;
				    right = false;
				    StartCoroutine (moveTo ());
				    LogicStart.started = false;
				    LogicStart.showButtons = true;
				    StartCoroutine (ShowButtonPlay ());
			    }
		    }
			if(Input.touchCount > 0)
			foreach (Touch touch in Input.touches)
				{
					// swiped is reset on each new touch, so a single drag triggers at most one
					// lane change.
					if (touch.phase == TouchPhase.Began)
					{
						beganTouch = touch.position; 
						swiped = false;
					}
					else if (touch.phase == TouchPhase.Moved)
					{
						stopCoroutine = false;
						if (!swiped && CheckSwipe(beganTouch, touch.position))
						{
							swiped = true;
						
                            if (centre || left || right)
							{
							
                                // Resetting moved restarts the lerp factor. Update raises it by 2
                                // per second up to 2, so after half a second the player lands on
                                // the target lane.
                                moved = 0f;
                                StartCoroutine(moveTo());
							}
						}
					}
				}

				if (moved < 2f)
					moved += Time.deltaTime * 2f;
				else if (moved >= 2f && !stopCoroutine) {
					StopCoroutine (moveTo ());
					stopCoroutine = true;
				}
			
		}

		if (showButtonPlay) {
			TimeToShow += Time.deltaTime;
			if (TimeToShow >= 2f) {
				TimeToShow = 2f;
				showButtonPlay = false;
			}
		}

	}

	private bool CheckSwipe(Vector2 beganPosition, Vector2 endPosition)
	{
		// Swipe length is measured in inches via Screen.dpi. For example, at 400 dpi the finger
		// must travel more than 100 pixels horizontally.
		float swipeLength = Mathf.Abs((beganPosition - endPosition).x) / Screen.dpi;

		if (swipeLength > 0.25f) //swipe minimum length exceeded
		{

			// A negative value means the finger moved right. From the centre, a right swipe
			// selects the right lane and any other swipe the left lane. From a side lane, any
			// swipe returns to the centre.
			float swipe = (beganPosition - endPosition).x / Screen.dpi;

			if (swipe < 0 && centre) {
				right = true;
				centre = false;
				left = false;
			} else if (centre) {
				left = true;
				centre = false;
				right = false;
			} else if (swipe > 0 && !centre) {
				centre = true;
				right = false;
				left = false;
			} else if (!centre) {
				centre = true;
				right = false;
				left = false;
			}
	
		    return true;
		}
		return false;
	}

	/// <summary>
	/// The loops run in the order centre, left, right, each while its flag holds and no restart is
	/// set, and each forces the other flags false. Leaving a later lane can skip the earlier loops
	/// and end the coroutine, which is why every swipe starts a new one.
	/// </summary>
	IEnumerator moveTo(){

		while (centre && !restarted) {
			Player.transform.localPosition = Vector3.Lerp (Player.transform.localPosition, positionToMove [0].transform.localPosition, moved);
			right = false;
			left = false;
			yield return null;
		}
		yield return null;
		while (left && !restarted) {
			Player.transform.localPosition = Vector3.Lerp (Player.transform.localPosition, positionToMove [1].transform.localPosition, moved);
			centre = false;
			right = false;
			yield return null;
		}
		yield return null;
		while (right && !restarted) {
			Player.transform.localPosition = Vector3.Lerp (Player.transform.localPosition, positionToMove [2].transform.localPosition, moved);
			centre = false;
			left = false;
			yield return null;
		}
		yield return null;
	}

	void OnTriggerEnter(Collider col){
	
		// Only the first hit of a live run counts; isAlive blocks repeats.
		if (col.tag == "Obstacle" && isAlive && !restarted) {

			Debug.Log ("VSASAL");
			LogicStart.Instance.Blast.Play ();
			isAlive = false;
		}
	}

	public void Restart(){

		SafeAnalytics.ButtonClick ("Restart button clicked");
		isAlive = true;
		// Spawn speed is reset to 2, and the play button stays disabled until ShowButtonPlay
		// enables it again.
		SpawnObstacles.speed = 2;
		LogicStart.Instance.StartGame ();
		buttonPlayer.interactable = false;
		StartCoroutine (RestartLogic());
	}

	IEnumerator ShowButtonPlay(){
		// After 1.5 s the sprite switches to index 1. The player then rotates back toward identity
		// with factor TimeToShow, which Update raises by 1 per second and stops at 2.
		yield return new WaitForSeconds (1.5f);
		playerImage.sprite = playerSprites [1];
		TimeToShow = 0f;
		showButtonPlay = true;
		while (showButtonPlay) {
			Player.localRotation = Quaternion.Lerp (Player.localRotation, Quaternion.identity, TimeToShow);
			Player.localScale = Vector3.Lerp (Player.localScale, scalePlayer, 0.1f);
			// Once the yaw drops below 90 degrees while the scores are shown, they are hidden and
			// the play button becomes usable again.
			if (Player.localEulerAngles.y < 90f && bestScoreText.gameObject.activeSelf) {
				scoreText.gameObject.SetActive (false);
				bestScoreText.gameObject.SetActive (false);
				loseScore.gameObject.SetActive (false);
				buttonPlayer.interactable = true;
			}
			yield return null;		
		}
		yield return null;
	}

	IEnumerator RestartLogic(){
		// Waits until the player's yaw is below 90 degrees. It then shows the running score,
		// restores sprite 0, zeroes the score and sets restarted, which ends the loop.
		while (isAlive && !restarted) {
			if (Player.localEulerAngles.y < 90f && !restarted) {
				scoreText.gameObject.SetActive (true);
				bestScoreText.gameObject.SetActive (false);
				loseScore.gameObject.SetActive (false);
				playerImage.sprite = playerSprites [0];
				score = 0f;
				scoreText.text = score.ToString ("N0");
				restarted = true;
			}
			yield return null;
		}
		yield return null;
	}
}
