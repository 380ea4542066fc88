/*
 * Runs one play of a level. Before the first touch the player waits over the hand; afterwards it
 * follows the touch, clamped sideways to the line bounds, while the mask texture scrolls and the
 * line renderer receives the scroll speed. Lifting the finger pauses the run and shows the top
 * bar, and touching again resumes it. Trigger callbacks track whether the player is on a line and
 * handle touched points: score, coins, switching the next line's direction, and finish. Leaving
 * the line for more than 0.05 seconds zeroes health, and both the health and finish paths reach
 * GameOver through flags shared on Manager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using ExtensionMethods;
using OpenKit;

// own players status.

public enum PlayerStatus {
	InLine,
	Normal,
	OutOfLine
}

public class PlayerController : MonoBehaviour {
	/// <summary>
	/// Set by the trigger callbacks: a stay marks InLine and an exit marks OutOfLine.
	/// </summary>
	public PlayerStatus status;
	public GameObject hand;
	public GameObject lines;
	public GameObject gameOver;
	public GameObject tutorial;
	public GameObject successText;
	public GameObject newRecordText;
	public GameObject newRecordTimeText;
	public GameObject releaseToPause;
	public GameObject fuuuuText;
	public GameObject normalParticle;
	public GameObject finishParticle;
	public GameObject maskQuad;
	public AudioSource coinSound;
	public AudioSource normalSound;
	public AudioSource gameOverSound;
	public AudioSource levelUpSound;
	public Vector3 centerPlayerPos;
	public RadioController radio;
	public float startSpeed;
	/// <summary>
	/// Line points already handled, so a point counts once even when more than one trigger reaches
	/// it.
	/// </summary>
	public List<LinePoint> lastHitPoints;
	/// <summary>
	/// Seconds spent off the line, reset to 0 whenever status is not OutOfLine.
	/// </summary>
	public float outTime;
	public float offsetMargin;
	public Camera useCamera;
	public SmoothCamera2D smoothCamera2D;
	ParticleSystem normalPS;
	LevelLineRenderer llr;
	HealthBar hb;
    ScoreManager sm;
	
	
	/// <summary>
	/// Set by SaveLevel when this run beat the stored time, and read by AfterExplosion.
	/// </summary>
	bool newRecord = false;
	
	void Start () {
		if (SunburstController.sharedSunburst != null)
		{
			SunburstController.sharedSunburst.gameObject.SetActive(false);
		}
		hb = GetComponent<HealthBar>();
		llr = lines.GetComponent<LevelLineRenderer>();
		lastHitPoints = new List<LinePoint>();
		
		// The tutorial shows only on level 1.
		if (Manager.Instance.currentLevelNumber == 1) {
			tutorial.SetActive(true);
		}

		// Reference position for the scroll speed and texture offset computed in Update.
		centerPlayerPos = transform.position;
		newRecord = false;
		// The shared run flags are reset here because Manager outlives the scene.
		Manager.Instance.isBegan = false;
		Manager.Instance.isGameOver = false;
		Manager.Instance.score = 0;
		Manager.Instance.coins = 0;
		Manager.Instance.reachedFinish = false;
		Manager.Instance.isPaused = false;
		
		if(TopBarController.sharedTopBar != null)
		{
			TopBarController.sharedTopBar.Hide();
		}
		
		normalPS = normalParticle.GetComponent<ParticleSystem>();
	}
	
	void ChangeEmitterColor(Color color){
		var ps = normalPS;
		
	   	// Fades each live particle from clear towards the color by its remaining life fraction: a
	   	// particle with 1 of 2 seconds left gets half of every channel, alpha included.
	   	var particles = new ParticleSystem.Particle[ps.particleCount];

    	ps.GetParticles (particles);

    	for (var i=0; i < particles.Length; i++) {
        	var tParam = particles[i].lifetime / particles[i].startLifetime;
        	
			particles [i].color = Color.Lerp (Color.clear, color, tParam);
    	}

    	ps.SetParticles (particles, ps.particleCount);
	}
	
	void Awake() {
        // Needs an object named "Score" with a ScoreManager in the scene.
        sm = GameObject.Find("Score").GetComponent<ScoreManager>();
	}
    void GameOver()
    {
		gameOver.SetActive(true);
		
		// Coins collected in the run are added to the saved total only when the finish was
		// reached.
		TopBarController.sharedTopBar.Show(delegate() {
			if(Manager.Instance.reachedFinish)
			{
				Manager.Instance.data.totalCoins += Manager.Instance.coins;
			}
		});
		
		GameOverController goc = gameOver.GetComponent<GameOverController>();
		StartCoroutine(goc.Open());
		
		normalPS.enableEmission = false;
		
		
		// After the ads, a finished run opens the leaderboard, whose ID must parse as an integer.
		Manager.Instance.adsManager.ShowAds(delegate() {
			if(Manager.Instance.reachedFinish)
			{
				OKManager.ShowLeaderboard(int.Parse(Manager.Instance.currentLeaderBoardID));
			}	
		});
		
    }
	
	// Update is called once per frame
	void Update () {
		
		// Escape returns to the level selector at any time.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.LoadLevel("LevelSelector");
		}
		
		// While playing, pressing resumes and releasing pauses. Outside play the pause flag is
		// forced off, and the radio stops once the game is over.
		if(Manager.Instance.isBegan && !Manager.Instance.isGameOver)
		{
			if(Input.GetMouseButtonDown(0))
			{
				Manager.Instance.isPaused = false;
			}
			
			if(Input.GetMouseButtonUp(0))
			{
				Manager.Instance.isPaused = true;
				radio.audio.mute = true;
			}
		}
		else
		{
			Manager.Instance.isPaused = false;
			if(Manager.Instance.isGameOver && radio.audio.isPlaying)
			{
				radio.audio.Stop();
			}
		}
		
		// A paused frame stops emission, shows the pause hint and top bar once, and skips all
		// movement.
		if(Manager.Instance.isPaused)
		{
			if(normalPS.enableEmission)
			{
				normalPS.enableEmission = false;
			}
			
			if(!releaseToPause.activeInHierarchy)
			{
				releaseToPause.SetActive(true);
				TopBarController.sharedTopBar.Show();
			}
			return;
		}
		
		if(Manager.Instance.isBegan && !Manager.Instance.isGameOver && !normalPS.enableEmission)
		{
			normalPS.enableEmission = true;
		}

		if(releaseToPause.activeInHierarchy)
		{
			releaseToPause.SetActive(false);
			TopBarController.sharedTopBar.Hide();
		}
		
		Vector3 newPos;
		
		// The first frame at zero health sets game over, plays the sound and text tweens, and
		// calls GameOver. The text rises to y 1 in half a second and, after a 2-second delay,
		// drops to y -3 with a bounce.
		if(hb.health <= 0) {
			if(!Manager.Instance.isGameOver)
			{
				Manager.Instance.isGameOver = true;
				gameOverSound.ManagedPlay();
				fuuuuText.SetActive(true);
				
				newPos = fuuuuText.transform.localPosition;
				HOTween.To(fuuuuText.gameObject.transform, 0.5f, 
					new TweenParms().Prop("localPosition", new Vector3(newPos.x, 1, newPos.z))
				);
				HOTween.To(fuuuuText.gameObject.transform, 0.5f, 
					new TweenParms().Delay(2).Prop("localPosition", new Vector3(newPos.x, -3, newPos.z)).Ease(EaseType.EaseOutBounce)
				);
				
				GameOver();
			}
			return;
		}
		
        // Before the first touch the player tracks the hand's x; that touch starts the run and
        // destroys the hand.
        if (!Manager.Instance.isBegan)
        {
			// keep player above hand
			newPos = transform.position;
			newPos.x = hand.transform.position.x;
			transform.position = newPos;
			
            if (Input.GetMouseButtonDown(0))
            {
                Manager.Instance.isBegan = true;
				normalPS.enableEmission = true;

				if (tutorial.activeSelf)
				{
					tutorial.SetActive(false);
				}

                Destroy(hand);
				hand = null;
            }
        }
        
		if(Manager.Instance.isBegan)
		{
			if(Input.GetMouseButtonDown(0))
			{
				radio.audio.mute = false;
			}
			if(Input.GetMouseButtonUp(0))
			{
				radio.audio.mute = true;
			}
		}
		
		// keep player on top of line.
		newPos = transform.position;
		
		if(Manager.Instance.isBegan && !Manager.Instance.isGameOver)
		{
			// The scroll slows as the player drops below its start height and speeds up above it:
			// with startSpeed 3 and the player 1 unit below the start, the speed is 2.
			float speed = startSpeed - (centerPlayerPos.y - newPos.y);
			Vector2 tile = maskQuad.renderer.material.mainTextureOffset;
			tile.y -= speed*Time.deltaTime;
	
			// The texture's x offset follows the sideways shift from the start position, plus
			// offsetMargin.
			tile.x = ((centerPlayerPos.x - newPos.x) + offsetMargin);
			maskQuad.renderer.material.mainTextureOffset = tile;
			
			llr.speed = speed;
		}
		
		if(!Manager.Instance.isBegan || Manager.Instance.isGameOver || Manager.Instance.isPaused)
		{
			return;
		}
		
		ChangeEmitterColor(Manager.Instance.data.character.color);
		
		smoothCamera2D.UpdateFollow();
		
		Vector3 mousePos = useCamera.ScreenToWorldPoint(Input.mousePosition);
	
		newPos.x = mousePos.x;
		newPos.y = mousePos.y + 0.5f;
		float extentsOffset = 0.5f;
	
		// X is clamped to the line group's bounds widened by 0.5 on each side: center 0 and extent
		// 2 allow -2.5 to 2.5.
		float xExtentMin = (llr.groupBounds.center.x - llr.groupBounds.extents.x) - extentsOffset;
		if(newPos.x < xExtentMin)
		{
			newPos.x = xExtentMin;
		}
		float xExtentMax = (llr.groupBounds.center.x + llr.groupBounds.extents.x) + extentsOffset;
		
		if(newPos.x > xExtentMax)
		{
			newPos.x = xExtentMax;
		}
		transform.position = newPos;
		
		// After more than 0.05 seconds off the line, health is set to 0, and the next frame ends
		// the run.
		if (status == PlayerStatus.OutOfLine)
		{
			if (outTime > 0.05f)
			{
				hb.health = 0;
			}
			else
			{
				outTime += Time.deltaTime;
			}
		}
		else
		{
			outTime = 0f;
		}
	}


	/**
	 * Changes status when player walks off the line.
	 */
	void OnTriggerExit2D(Collider2D col) {
		// Before the run starts, leaving a line does not count.
		if(!Manager.Instance.isBegan)
		{
			return;
		}
		
		string goTag = col.gameObject.tag;
		if (goTag == "Line")
		{
			status = PlayerStatus.OutOfLine;
		}
	}
	
	/// <summary>
	/// Destroys the point object passed as the tween's completion parameter.
	/// </summary>
	void PointComplete(TweenEvent e) {
		GameObject go = e.parms[0] as GameObject;
		Destroy(go);
	}
	
	void SubmitScore() {
	
		// Submits only when newHiscore holds, which compares against the stored score before
		// SaveLevel updates it.
		if(!Manager.Instance.newHiscore)
		{
			return;
		}

		// The time is inverted so that a faster run gives a larger value: 12.345 seconds becomes
		// 12345 ms and then 999987655.
		long iOSTime = 1000000000 - Mathf.RoundToInt(sm.time * 1000);
		OKScore score = new OKScore(iOSTime, int.Parse(Manager.Instance.currentLeaderBoardID));
		
		score.displayString = sm.timeTM.text;
		
		System.Action<bool, string> newhighscorecallback = delegate(bool success, string errorMessage) {
		};
		
		score.SubmitScoreNatively(newhighscorecallback);
	}
	
	void SaveLevel() {
		SubmitScore();

		// Creates the current level's record when it is missing, then updates its best time and
		// score.
		Level level = Manager.Instance.data.GetOrCreateLevelForNumber(Manager.Instance.currentLevelNumber);
		level.isNew = false;
		// A stored time of 0 means no time yet, so any time replaces it.
		if(level.time > sm.time || level.time == 0)
		{
			newRecord = true;
			level.time = sm.time;
		}
		
		if(level.score < Manager.Instance.score)
		{
			level.score = Manager.Instance.score;
		}
		
		// Finishing a level unlocks the next one, creating its record when missing, but only when
		// its level file is there.
		if(Resources.Load("Levels/level" + (Manager.Instance.currentLevelNumber + 1), typeof(TextAsset)) == null)
		{
			return;
		}
		Level nextLevel = Manager.Instance.data.GetOrCreateLevelForNumber(Manager.Instance.currentLevelNumber + 1);
		nextLevel.isLocked = false;
		nextLevel.isNew = true;
		
	}
	
	/// <summary>
	/// About two seconds after the finish, the success text appears, along with the new record time
	/// if there is one; three seconds later GameOver runs.
	/// </summary>
	IEnumerator AfterExplosion() {
		yield return new WaitForSeconds(2f);
		
		successText.SetActive(true);

		if (newRecord) {
			Level l = Manager.Instance.data.GetOrCreateLevelForNumber(Manager.Instance.currentLevelNumber);
			newRecordTimeText.GetComponent<TextMesh>().text = l.displayTime;
			newRecordText.SetActive(true);
		}
		
		yield return new WaitForSeconds(3f);
		
		GameOver();
	}
	
	void OnTriggerEnter2D(Collider2D col) {
		string goTag = col.gameObject.tag;
		if (goTag == "Point")
		{
			// The collider is turned off first so this object sends no further triggers, even when
			// its point was handled before.
			col.gameObject.collider2D.enabled = false;
			
			PointController pc = col.gameObject.GetComponent<PointController>();

			if (lastHitPoints.Contains(pc.forPoint))
			{
				return;
			}

			var pos = col.gameObject.transform.position;
			// The point rises half a unit and turns over half a second, then PointComplete
			// destroys it.
			HOTween.To(col.gameObject.transform, 0.5f, 
				new TweenParms().Prop("position", new Vector3(pos.x, pos.y+0.5f, pos.z))
					.Prop("rotation", new Vector3(350, pos.y, pos.z), true)
					.OnComplete(PointComplete, new object[] { col.gameObject })
			);
			
			switch(pc.connectionPointType)
			{
				case ConnectionPoint.Normal:
					Manager.Instance.score += 1;
					normalSound.ManagedPlay();
				break;
				case ConnectionPoint.Coin:
					coinSound.ManagedPlay();
					Manager.Instance.coins += 1;
				break;
				// A switch point flips the next line's type between 1 and 2 in the parsed level
				// JSON, leaving other types unchanged. It then re-parses the level so the renderer
				// builds the changed path, so the current line must have a following one.
				case ConnectionPoint.Wissel:
				
					SimpleJSON.JSONNode levelJSON = Manager.Instance.currentParsedLevelJSON;
			        SimpleJSON.JSONArray lineArray = levelJSON["lines"].AsArray;
					LineController lineController = pc.forPoint.lineParent.GetComponent<LineController>();
			
			        SimpleJSON.JSONNode nextLine = lineArray[lineController.index+1];
					
			        int direction = nextLine["type"].AsInt;
			
			        if (direction == 1) {
			            direction = 2;
			        }else if(direction == 2){
			            direction = 1;
			        }
					
					nextLine["type"] = direction + string.Empty;
					
					llr.ParseLevel(levelJSON);
					
				break;
				// The finish stops emission and marks the run finished and over, which stops
				// Update from moving the player. It then places the burst at the "Mask Quad"
				// child, saves, and starts AfterExplosion.
				case ConnectionPoint.Finish:
					normalPS.enableEmission = false;
					Manager.Instance.reachedFinish = true;
					Manager.Instance.isGameOver = true;
					levelUpSound.ManagedPlay();
					
					finishParticle.transform.position = transform.Find("Mask Quad").position;
					finishParticle.SetActive(true);
					
					SaveLevel();
					
					StartCoroutine(AfterExplosion());
				break;
			}
			
			// Recorded for every point type, so later triggers for the same line point return
			// early.
			lastHitPoints.Add(pc.forPoint);
		}
	}
	
	void OnTriggerStay2D(Collider2D col) {
		if(!Manager.Instance.isBegan)
		{
			return;
		}
		
		string goTag = col.gameObject.tag;
		// Staying in a line trigger restores InLine on each physics step, which lets Update reset
		// outTime.
		if (goTag == "Line")
		{
			status = PlayerStatus.InLine;
		}
	}
}
