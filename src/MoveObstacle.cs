/*
 * Moves an obstacle UI element toward one of three end points in
 * NewSpawnObstacles.Instance.EndSpawns: index 0 for left, 1 for centre and 2 for right. The point
 * is picked by the left, centre and right flags as they stand when Awake runs. During the tutorial
 * the obstacle halts near y 100 until the player is in the expected lane, then it advances
 * Tutorial.NumberObstacle. Below y -506 it destroys itself, clears the spawner's lane flags and
 * decrements its obstacle count.
 */
using UnityEngine;

public class MoveObstacle : MonoBehaviour
{
	public float speed;
	public RectTransform obstacle;
	RectTransform centreRT, leftRT, rightRT;
	public bool centre, left, right;
	Vector3 moveTransform;
	bool moved, stop, _limit;
	float _timeToMove;

	void Awake()
	{
		obstacle = GetComponent<RectTransform>();
		if (left)
			leftRT = NewSpawnObstacles.Instance.EndSpawns [0];
		if (centre)
			centreRT = NewSpawnObstacles.Instance.EndSpawns [1];
		if (right)
			rightRT = NewSpawnObstacles.Instance.EndSpawns [2];
		moved = true;
	}

	void Update()
	{
		if (!_limit) {
			// Speed is scaled by 0.01. For example, speed 50 adds 0.5 per second, so the factor
			// reaches 1 in two seconds; then it is clamped and _limit stops the movement.
			_timeToMove += Time.deltaTime * (speed*0.01f);

			if (_timeToMove > 1) {
				_timeToMove = 1;
				_limit = true;
			}

			// Only the first true flag is used, so left takes priority over centre and centre over
			// right.
			if (left)
				obstacle.transform.position = Vector3.Lerp (obstacle.transform.position, leftRT.transform.position, _timeToMove);
			else if (centre)
				obstacle.transform.position = Vector3.Lerp (obstacle.transform.position, centreRT.transform.position, _timeToMove);
			else if (right)
				obstacle.transform.position = Vector3.Lerp (obstacle.transform.position, rightRT.transform.position, _timeToMove);
		}


		if (PlayerController._tutorStarted) {			
			// Runs only once, because of stop. Setting _limit freezes the obstacle, and
			// PlayerController._moveActive is switched on while it waits.
			if (obstacle.transform.position.y <= 100 && !stop) {
				stop = true;
				_limit = true;
				Effects._scoreCoroutine = false;
				PlayerController._moveActive = true;
			}
			// A centre obstacle resumes once the player is in the right lane, and a right obstacle
			// once the player is in the centre. _timeToMove is already 1, so on resuming the next
			// frame moves the obstacle straight onto its end point.
			if (NormalMovePlayer._right && _limit && centre) {
				_limit = false;
				++Tutorial.NumberObstacle;
				PlayerController._moveActive = false;
				NewSpawnObstacles.Instance.TimeSpawn = 0;
			} else if (NormalMovePlayer._centre && _limit && right) {
				_limit = false;
				++Tutorial.NumberObstacle;
				PlayerController._moveActive = false;
				PlayerController._tutorStarted = false;
				// Stores FirstStart as 1 when the second tutorial obstacle is passed, and ends the
				// tutorial.
				PlayerPrefsHelper.SetInt ("FirstStart", 1);
				NewSpawnObstacles.Instance.TimeSpawn = 0;
			}
		}

		if (obstacle.transform.position.y <= -506) {
			// Destroy takes effect at the end of the frame, so the cleanup lines below still run.
			Destroy (this.gameObject);
			left = false;
			centre = false;
			right = false;
			NewSpawnObstacles._left = left;
			NewSpawnObstacles._centre = centre;
			NewSpawnObstacles._right = right;
			--NewSpawnObstacles._countObstacles;
		}
	}
}
