/*
 * Runs the round timer, the objective checkmarks and the asteroid waves, and exposes itself and
 * the asteroid pool statically. StartCountDown sets the deadline and Update counts it down,
 * showing DEADLINE and then FAILED at zero. The fourth CheckNextMark stops the timer and shows the
 * remaining time as the score. FireNextWave draws asteroids from the pool and restarts the
 * countdown.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaveSystem : MonoBehaviour {



    public static WaveSystem instance;
	private float countdownTime = 1200;
	private float countdownFactor = 0.5f;
	public Text countdownText;

	private float countdown;
	private bool countdownStarted = false;
	public static PoolingSystem poolingSystem;
	private int difficulty = 0;

	public GameObject asteroidPrefab;
    public Image[] checkMarks;
	private int checkmarkActivated = 0;
	public Sprite completedCheckMark;
	public Sprite uncompletedCheckMark;

    public Text thanks;
	// Use this for initialization
	void Start () {
        instance = this;
        // Shootable returns destroyed objects to this static pool, which is null until Start runs.
        poolingSystem = new PoolingSystem(asteroidPrefab, 10, "Asteroids", transform);
    }

	public  void StartCountDown() {
		// With difficulty 0 this is 1200 s, shown as 20:00; each difficulty step removes half a
		// second.
		countdown = countdownTime - (difficulty * countdownFactor);
		countdownStarted = true;
	}
    public  void CheckNextMark() {
		var theMark = checkMarks[checkmarkActivated];
        theMark.sprite = completedCheckMark;
		checkmarkActivated++;
		if(checkmarkActivated >= 4) {
			countdownStarted = false;
			// Remaining seconds are shown as mm:ss, for example 75.4 gives 01:15.
			countdownText.text = "SCORE \n" + Mathf.FloorToInt(countdown / 60).ToString("00") + ":" + Mathf.FloorToInt(countdown % 60).ToString("00");
			iTween.ShakeRotation(countdownText.gameObject, iTween.Hash("amount", new Vector3(0,0,20), "time", 2f));
            iTween.MoveBy(thanks.gameObject, iTween.Hash("time", 0.2f, "y", -110, "ease", iTween.EaseType.easeOutElastic));
        }
		// Two tweens bounce the mark: down 10 over 0.2 s, then back up after a 0.2 s delay.
		iTween.MoveBy(theMark.gameObject, iTween.Hash("time", 0.2f, "y", -10, "ease", iTween.EaseType.easeInElastic));
		iTween.MoveBy(theMark.gameObject, iTween.Hash("time", 0.2f, "y", 10, "delay", 0.2f,  "ease", iTween.EaseType.easeOutElastic));
	}

    public  void UnCheckLastMark()
    {
		// Decrements before indexing, so it needs at least one checked mark.
		checkmarkActivated--;
		var theMark = checkMarks[checkmarkActivated];
		theMark.sprite = uncompletedCheckMark;
	}

	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.H))
        {
        }
        
		if(countdownStarted) {
			countdown -= Time.deltaTime;

			if(countdown <= 0) {
				countdownStarted = false;

                iTween.MoveBy(thanks.gameObject, iTween.Hash("time", 0.2f, "y", -110, "ease", iTween.EaseType.easeOutElastic));
				// Clamped so the failure text reads 00:00 rather than a negative time.
				countdown = 0;
				countdownText.text = "FAILED\n" + Mathf.FloorToInt(countdown / 60).ToString("00") + ":" + Mathf.FloorToInt(countdown % 60).ToString("00");
			} else {
				countdownText.text = "DEADLINE\n" + Mathf.FloorToInt(countdown / 60).ToString("00") + ":" + Mathf.FloorToInt(countdown % 60).ToString("00");
			}
		}
	}
	
	private void FireNextWave() {
		// Integer Random.Range excludes the maximum, so this gives 3 to 6; the loop count
		// multiplies it by difficulty + 1.
		var amount = Random.Range(3, 7);
		for(var i = amount + (amount * difficulty); i > 0; i--) {
			var asteroid = poolingSystem.Create();
			
			// Spawn points are uniform within this object's collider bounds.
			var spawnPos = new Vector2(Random.Range(collider.bounds.min.x, collider.bounds.max.x),Random.Range(collider.bounds.min.y, collider.bounds.max.y));
			
			asteroid.transform.position = spawnPos;
			asteroid.transform.Rotate(Vector3.forward, Random.Range(0, 360));
			var scale = Random.Range(0.6f, 2.5f);
			asteroid.transform.localScale = new Vector3(scale, scale, scale);

			asteroid.rigidbody2D.mass *= scale; 
			
			asteroid.rigidbody2D.AddForce(-Vector2.up * Random.Range(7f,10f));
			
			
			
			asteroid.rigidbody2D.AddTorque(Random.Range(0.1f,1));
		}
		StartCountDown();
	}

  

}
