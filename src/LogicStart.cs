/*
 * Animates the start menu's two side buttons off screen and back. StartGame hides the play button,
 * shows the player, sets the static started flag, plays Blast and starts HideButtons. HideButtons
 * eases the buttons toward leftOver and rightOver each frame until Update sets hide, which happens
 * once TimeToHide reaches 1. Setting the static showButtons flag (MovePlayer does this after a
 * death) makes Update start ShowButtons once. ShowButtons eases the buttons back to left and right
 * until TimeToShow reaches 1, and then the show flags are reset. The static Instance lets other
 * scripts call StartGame and play Blast.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LogicStart : MonoBehaviour {

	public GameObject player;
	public GameObject[] Buttons;
	/// <summary>
	/// Assigned in Awake; MovePlayer uses it to play Blast and to call StartGame on restart.
	/// </summary>
	public static LogicStart Instance;
	public static bool started;
	public static bool showButtons;
	public RectTransform leftOver, rightOver;
	public RectTransform left, right;
	public ParticleSystem Blast;
	public float speed;
	private bool hide;
	private bool showStart;
	private bool show;
	private float TimeToHide;
	private float TimeToShow;
	private Quaternion leftButtonQuaR, rightButtonQuaR, ButtonQua;

	void Awake() {

		Instance = this;
		ButtonQua = Quaternion.identity;
		leftButtonQuaR = new Quaternion (0f, 0f, 180f, 1f);
		rightButtonQuaR = new Quaternion (0f, 0f, -180f, 1f);
	}

	void Update(){
	
		if (started) {
			// TimeToHide grows by speed per second. For example, with speed 2 it reaches 1 after
			// about half a second, and setting hide then ends the HideButtons loop.
			if (TimeToHide < 1f && !hide)
				TimeToHide += Time.deltaTime * speed;
			else if (TimeToHide >= 1f && !hide) {
				StopCoroutine (HideButtons ());
				TimeToHide = 0f;
				hide = true;
			}
		}

		if (showButtons) {
			// ShowButtons sets showStart on its first step, so this starts the coroutine only once
			// per showing; showStart is cleared again when the showing completes.
			if (!showStart) {
				show = false;
				StartCoroutine (ShowButtons ());
			}
			if (TimeToShow < 1f && !show)
				TimeToShow += Time.deltaTime * speed;
			else if (TimeToShow >= 1f && !show) {
				StopCoroutine (HideButtons ());
				TimeToShow = 0f;
				show = true;
				showStart = false;
				showButtons = false;
			}
		}
	}

	public void StartGame(){

		SafeAnalytics.ButtonClick ("Play button clicked");
		Buttons [0].SetActive (false);
		player.SetActive (true);
		started = true;
		hide = false;
		Blast.Play ();
		StartCoroutine (HideButtons ());
	}

	IEnumerator HideButtons(){
		while (!hide) {
			// Each frame lerps from the current position with a growing factor, so the motion
			// eases out and lands on the target once the factor reaches 1.
			Buttons [1].transform.localPosition = Vector3.Lerp (Buttons [1].transform.localPosition, leftOver.transform.localPosition, TimeToHide);
			// The rotation factor is scaled by 0.005, so the buttons turn far less than they move.
			Buttons [1].transform.localRotation = Quaternion.Lerp (Buttons [1].transform.localRotation, leftButtonQuaR, TimeToHide * 0.005f
			);
			Buttons [2].transform.localPosition = Vector3.Lerp (Buttons [2].transform.localPosition, rightOver.transform.localPosition, TimeToHide);
			Buttons [2].transform.localRotation = Quaternion.Lerp (Buttons [2].transform.localRotation, rightButtonQuaR, TimeToHide * 0.005f);
			yield return null;
		}
		yield return null;
	}

	/// <summary>
	/// Public, and it runs until Update sets show once TimeToShow reaches 1.
	/// </summary>
	public IEnumerator ShowButtons(){
		showStart = true;
		while (!show) {
			Buttons [1].transform.localPosition = Vector3.Lerp (Buttons [1].transform.localPosition, left.transform.localPosition, TimeToShow);
			Buttons [1].transform.localRotation = Quaternion.Lerp (Buttons [1].transform.localRotation, ButtonQua , TimeToShow);
			Buttons [2].transform.localPosition = Vector3.Lerp (Buttons [2].transform.localPosition, right.transform.localPosition, TimeToShow);
			Buttons [2].transform.localRotation = Quaternion.Lerp (Buttons [2].transform.localRotation, ButtonQua, TimeToShow);
			yield return null;
		}
		yield return null;
	}

}
