/*
 * Runs the round and its UI panels. Scenes start paused with timeScale 0, and each step of the
 * objective, start and resume countdowns comes from a separate call until the last step calls
 * pauseState(false). While play runs, Update works out the remaining whole seconds from scaled
 * time and startTime, refreshes the labels, and copies a higher saved Score into Best. When time
 * reaches zero it shows the time-up panel, then four real seconds later reverses it and fills the
 * game-over panel. Pause state, start time and the countdown step are static, so they outlive
 * scene loads.
 */
using UnityEngine;

public class EventManagerScript : MonoBehaviour {

	
	public GameObject MainCamera;
	public GameObject ScorePanel;
	public GameObject Best;
	public GameObject Score;
	public GameObject Timer;
	public GameObject PauseButton;
	public GameObject GameOverPanel;
	public GameObject ScoreContainer;
	public GameObject GameOverPanelScore;
	public GameObject GameOverPanelBestScore;
	public GameObject GameOverPanelTips;
	public GameObject GameOverPanelHeader;
	public GameObject GameOverPanelRetry;
	public GameObject GamePlayPanel;
	public GameObject TimeupPanel;
	public GameObject ScoreTimeUP;
	public GameObject BestTimeUP;
	public GameObject HitsTimeUP;
	public GameObject CommentTimeUP;
	public GameObject mouseTrail;
	public GameObject mouseCapsule;
	public GameObject PausePanel;
	public GameObject PausePanelTime;
	public GameObject PausePanelTips;
	/// <summary>
	/// Set by pauseState and OnTimeUp; OnApplicationPause reads it to decide whether to open the
	/// pause panel.
	/// </summary>
	public static bool isPaused;
	public GameObject TwoXGameObject;
	public int maxTimeInLevel = 60;
	public int timeupPanelDisplayTime = 8; 
	/// <summary>
	/// Remaining whole seconds of the round, computed in Update and also shown on the pause panel.
	/// </summary>
	int timeToDisplay = 0;
	int timeToDisplayReal = 0;
	/// <summary>
	/// Whole seconds of scaled Time.time at which the round clock started; the tutorial keeps
	/// moving it to now so the clock stands still.
	/// </summary>
	public static int startTime;
	/// <summary>
	/// Whole real seconds at time-up; real time is used because OnTimeUp pauses and freezes scaled
	/// time.
	/// </summary>
	static int counterReal = 0;
	
	public bool calledOnce = false;
	public bool calledOnceReverse = false;
	
	public GameObject OnStartCounter;
	public GameObject OnStartLabelFirst;
	
	public string [] TipsMessage;
	
	public GameObject AudioHandler;
	
	public GameObject Grid; 	

	public GameObject ObjectiveDisplayPanel;
	public static bool isGameOver;
	
	public GameObject ObjectHandler;
	
	public GameHandler LauncherScheduler1;
	
	public GameObject trailGameObjectForTutorial;
	public static bool isTutorialActive; 
	
	public static int bestScoreCounter;
	
	/// <summary>
	/// Step counter shared by CountDownFirst and CountDown; each sets it back to 1 when its
	/// sequence ends.
	/// </summary>
	static int countDownVar = 1;

	void Awake()
	{
		// Pausing first sets timeScale to 0, so scaled time does not advance until a countdown
		// finishes.
		pauseState(true);		
		
		if(Application.loadedLevelName == "MainMenu"){
		
			GameObject g = GameObject.Find("Sound");
			
			
			// GetInt returns 0 for a missing key, so a first run has sound on; values other than 0
			// and 1 leave sprite and volume unchanged.
			if(PlayerPrefs.GetInt("SoundState") == 0)
			{
				g.GetComponent<UISprite>().spriteName = "Sound-ON" ;
				AudioListener.volume = 1 ;
			}else if (PlayerPrefs.GetInt("SoundState") == 1)
			{
				g.GetComponent<UISprite>().spriteName = "Sound-OFF" ;
				AudioListener.volume = 0 ;
			}
		}
	}
	
	
	void Start () {
	
		PlayerPrefs.SetInt ("numberOfGamePlayed", PlayerPrefs.GetInt("numberOfGamePlayed")+1);
		PauseButton.SetActive (false);
		isPaused = true;
	
		if(Application.loadedLevelName == "GamePlay")
		{
			DisplayObjective();
			countDownVar = 1;
			AudioHandler.GetComponent<AudioHandlerScript>().PlayAudioclip(0,1);
		}
				
		GameOverPanel.SetActive(false);
		// Time.time stands still while timeScale is 0, so the clock in effect starts when a
		// countdown unpauses.
		startTime = (int)Time.time;
		
		//Pause the game in the beginning
		 
		pauseState(true);
		
		MouseTrailActive(false);
		
		// FindWithTag returns a single object, so only one leftover Bomb is removed.
		GameObject b = GameObject.FindWithTag("Bomb");
		
		if(b)
		{
			Destroy (b);
		}
	}
	
	void Update () {
	
		if(isTutorialActive){
			timeToDisplay = maxTimeInLevel ;
			startTime = (int)Time.time;
			// The player's first press ends the tutorial.
			if(Input.GetMouseButtonDown(0)) isTutorialActive = false;
		}else{
			// Example: maxTimeInLevel 60, startTime 10, Time.time 25.7 gives 60 - (25 - 10) = 45.
			timeToDisplay = maxTimeInLevel -  ((int)Time.time - startTime)  ;
			if(trailGameObjectForTutorial) trailGameObjectForTutorial.SetActive(false) ;
		}
		
		// An exact match on 0 holds because OnTimeUp pauses and freezes Time.time, keeping the
		// value at 0; calledOnce stops a second call.
		if(timeToDisplay == 0 && !calledOnce)
		{
			counterReal = (int)Time.realtimeSinceStartup;
			calledOnce = true;
			OnTimeUp(true);
		}

		// Four real seconds after time-up, the panel is reversed and the game-over screen shown,
		// once only through calledOnceReverse.
		if((int)Time.realtimeSinceStartup - counterReal == 4 && calledOnce && !calledOnceReverse){
			OnTimeUp(false);
					calledOnceReverse = true;
		}
				
		if(Score)
		{
		Score.GetComponent<UILabel>().text =   CubeTrigger.score.ToString();
		Best.GetComponent<UILabel>().text = "BEST: "+ PlayerPrefs.GetInt("Best").ToString();
		} 
		
		// Example: 60 shows "1:00" and 45 shows "0:45".
		if(timeToDisplay == 60)
		{
			if(Timer) Timer.GetComponent<UILabel>().text = "1:00"; 

		}else if (Timer) Timer.GetComponent<UILabel>().text =  "0:"+timeToDisplay.ToString();
		
		if(timeToDisplay <= 5)
		{
			Timer.GetComponent<TweenColor>().enabled = true;
		}
		
		// Best is raised from the saved Score key, not from CubeTrigger.score; bestScoreCounter
		// counts each raise.
		if(PlayerPrefs.GetInt("Best")<PlayerPrefs.GetInt("Score"))
		{
			PlayerPrefs.SetInt("Best", PlayerPrefs.GetInt("Score"));
			bestScoreCounter++;
		}
		
		if(isPaused)
		{
			MouseTrailActive(false);
		}
		
	}
	
	public void OnPauseClick()
	{

	
		// Pausing hides the play area and shows the remaining time and a tip. Resuming does not
		// unpause directly: it starts CountDown, which unpauses only on its last step.
		if(!isPaused)
		{
				pauseState(true);
				PausePanel.SetActive(true);
				Grid.SetActive(false);
				PauseButton.SetActive(false);
				Timer.SetActive(false);
				
			
				if(CubeTrigger.isPowerUpActive == true) TwoXGameObject.SetActive(false); 
				
				PausePanelTime.GetComponent<UILabel>().text = timeToDisplay.ToString();
				
				// The integer Random.Range leaves out the upper bound, so indexes run from 0 to
				// Length - 1; TipsMessage needs at least one entry.
				PausePanelTips.GetComponent<UILabel>().text = TipsMessage[Random.Range(0, TipsMessage.Length)];

				ScoreContainer.GetComponent<UIPlayTween>().tweenGroup = 0;
				ScoreContainer.GetComponent<UIPlayTween>().playDirection = AnimationOrTween.Direction.Forward;
				ScoreContainer.GetComponent<UIPlayTween>().Play(true);
				
				pauseState(true); 
				
				if(mouseTrail) MouseTrailActive(false);
				

		}else{
				PausePanel.SetActive(false);
				PauseButton.SetActive(true);
				Timer.SetActive(true);
				Grid.SetActive(true);
				
				if(CubeTrigger.isPowerUpActive == true) TwoXGameObject.SetActive(true);
				
				ScoreContainer.GetComponent<UIPlayTween>().tweenGroup = 0;
				ScoreContainer.GetComponent<UIPlayTween>().playDirection = AnimationOrTween.Direction.Reverse;
				ScoreContainer.GetComponent<UIPlayTween>().Play(true);
			
				// Trace from countDownVar 1: successive calls show 1, 2, 3, "Go", and the fifth
				// call resets to 1 and unpauses.
				CountDown();
			
		}
	}
	
	/// <summary>
	/// Both objects must be assigned, because pauseState calls this from Awake.
	/// </summary>
	public void MouseTrailActive (bool status)
	{

		mouseTrail.SetActive(status);
		mouseCapsule.SetActive (status);
		
	} 
	
	
	public void OnQuit()
	{
	
		Application.LoadLevel ("MainMenu");
	
	}
	
	public void CallChartboost()
	{
	
		gameObject.GetComponent<adscall>().CallChartboost();
	
	}
	
	/// <summary>
	/// Called with true when time runs out, and with false four real seconds later to tween the
	/// panel back and show game over.
	/// </summary>
	public void OnTimeUp(bool forward)
	{
		GamePlayPanel.SetActive(false);
        ScoreTimeUP.GetComponent<UILabel>().text = CubeTrigger.score.ToString() ; 
		BestTimeUP.GetComponent<UILabel>().text = PlayerPrefs.GetInt("Best").ToString() ;
		HitsTimeUP.GetComponent<UILabel>().text = CubeTrigger.hitCount.ToString() ; 
		
		// Example: 45 gives "Try Again !", 55 "Good !", 65 "Excellent !", and 70 or more "Awesome
		// !".
		if(CubeTrigger.score<50)
		{
			CommentTimeUP.GetComponent<UILabel>().text = "Try Again !" ; 
		}else if (CubeTrigger.score>=50 && CubeTrigger.score<60)
		{
			CommentTimeUP.GetComponent<UILabel>().text = "Good !" ; 
		}else if (CubeTrigger.score>=60 && CubeTrigger.score<70)
		{
			CommentTimeUP.GetComponent<UILabel>().text = "Excellent !" ;
		}else {
		CommentTimeUP.GetComponent<UILabel>().text = "Awesome !" ; 
		}
		
		// Both calls pause, so Time.time stays frozen while the panels show.
		pauseState(true);		
		if(forward)
		{

			TimeupPanel.SetActive(true);
			TimeupPanel.GetComponent<UIPlayTween>().tweenGroup = 0;
			TimeupPanel.GetComponent<UIPlayTween>().Play(true);

			TimeupPanel.GetComponent<UIPlayTween>().tweenGroup = 1;
			TimeupPanel.GetComponent<UIPlayTween>().Play(true);
			
			
		}
		
		if(!forward)
		{
			TimeupPanel.GetComponent<UIPlayTween>().tweenGroup = 0;
			TimeupPanel.GetComponent<UIPlayTween>().playDirection = AnimationOrTween.Direction.Reverse;
			TimeupPanel.GetComponent<UIPlayTween>().Play(true);

		
			TimeupPanel.GetComponent<UIPlayTween>().tweenGroup = 1;
			TimeupPanel.GetComponent<UIPlayTween>().playDirection = AnimationOrTween.Direction.Reverse;
			TimeupPanel.GetComponent<UIPlayTween>().Play(true);
		
			isPaused =  true;
		
			// 0 sets the header to failed; 1 sets it to cleared and switches the retry sprite to
			// next; other values leave both as they were.
			int levelStatus = ObjectHandler.GetComponent<ObjectiveHandler>().CheckIfLevelCleared();
				
			MouseTrailActive(false);
				
			GameOverPanel.SetActive(true);
						
			MainCamera.GetComponent<adscall>().CallChartboost();
		
			GameOverPanelScore.GetComponent<UILabel>().text =   CubeTrigger.score.ToString(); 
			GameOverPanelBestScore.GetComponent<UILabel>().text =   "Best Score: "+ PlayerPrefs.GetInt("Best").ToString();
		
			GameOverPanelTips.GetComponent<UILabel>().text = TipsMessage[Random.Range(0, TipsMessage.Length)];
		
			if(levelStatus == 0)
			{
				GameOverPanelHeader.GetComponent<UILabel>().text = "Level Failed" ; 
			}else if(levelStatus == 1)
			{
				GameOverPanelHeader.GetComponent<UILabel>().text = "Level Cleared" ; 
				GameOverPanelRetry.GetComponent<UISprite>().spriteName = "next" ;
			}
		
			LauncherScheduler1.GetComponent<GCManagerScript>().reportScoreToBoard();
		}
	}
	
	public void OnNewGame()
	{
		PlayerPrefs.SetInt ("numberOfGamePlayed", PlayerPrefs.GetInt("numberOfGamePlayed")+1);
		// Static fields such as countDownVar and CubeTrigger.score survive the scene load, so they
		// are reset here.
		countDownVar = 1;
		PauseButton.SetActive(false);
		pauseState(true);
		Application.LoadLevel ("GamePlay");
		StopAllCoroutines();
		Grid.SetActive(true);
		startTime = (int)Time.time;
		CubeTrigger.score = 0;
		calledOnce = false;
		Time.timeScale = 0 ;
		
		if(Application.loadedLevelName == "GamePlay"){
			DisplayObjective();
			countDownVar = 1;
			AudioHandler.GetComponent<AudioHandlerScript>().PlayAudioclip(0,1);
		}
				
		GameOverPanel.SetActive(false);
		
		MouseTrailActive(false);
	}
	
	public void OnGameCenter()
	{
		Social.ShowLeaderboardUI();
	}
	
	public void DisplayObjective()
	{
		ObjectiveDisplayPanel.SetActive(true);
	}
	
	public void MoveTargetPanel()
	{
		// A zero delay starts the objective panel tween at once, together with the grid slide.
		ObjectiveDisplayPanel.GetComponent<TweenPosition>().delay = 0;
		ObjectiveDisplayPanel.GetComponent<UIPlayTween>().Play(true);
		Grid.GetComponent<TweenPosition>().Play();
	}
	
	/// <summary>
	/// Trace from countDownVar 1: the first call makes it 2 and keeps the text, the second sets "30
	/// SECONDS", the third "Go", and the fourth resets to 1, hides the label and unpauses.
	/// </summary>
	public void CountDownFirst()
	{
		ObjectiveDisplayPanel.SetActive(false);
		
		if(OnStartLabelFirst)
		{
		PauseButton.SetActive(false);
		OnStartLabelFirst.SetActive(true);
		OnStartLabelFirst.GetComponent<UIPlayTween>().tweenGroup = 0;
		OnStartLabelFirst.GetComponent<UIPlayTween>().Play(true);
			
		OnStartLabelFirst.GetComponent<UIPlayTween>().tweenGroup = 1;
		OnStartLabelFirst.GetComponent<UIPlayTween>().Play(true);
			
			countDownVar++;
		
			if(countDownVar>2)
			{
				OnStartLabelFirst.GetComponent<UILabel>().text = "30 SECONDS";
			}
			
			if(countDownVar>3)
			{
				OnStartLabelFirst.GetComponent<UILabel>().text = "Go";
			}
						
			if(countDownVar >4)
			{
				countDownVar = 1;
				OnStartLabelFirst.GetComponent<UILabel>().text = "30 SECONDS";
				ObjectiveDisplayPanel.SetActive(false);
				pauseState(false);
				PauseButton.SetActive(true);
				OnStartLabelFirst.SetActive(false);
					// The play count goes up in Start and OnNewGame; the tutorial shows while the
					// saved count is 3 or less.
					if(PlayerPrefs.GetInt("numberOfGamePlayed") <= 3){
						ShowTutorial();
					}
			}
		}

	}
	
	public void ShowTutorial(){
	
		isTutorialActive = true;
		trailGameObjectForTutorial.SetActive(true);
		// Moves the trail to x 15, y 15 and back in 0.8-second ping-pong loops until Update hides
		// it after the first press.
		iTween.MoveTo (trailGameObjectForTutorial, iTween.Hash("x", 15f,"y",15f,"time",0.8f,"looptype","pingpong","easetype","easeInOutSine"));
	}
	
	public void CountDown()
	{
		OnStartCounter.SetActive(true);
		OnStartCounter.GetComponent<UILabel>().text = countDownVar.ToString();
		OnStartCounter.GetComponent<UIPlayTween>().tweenGroup = 0;
		OnStartCounter.GetComponent<UIPlayTween>().Play(true);

		OnStartCounter.GetComponent<UIPlayTween>().tweenGroup = 1;
		OnStartCounter.GetComponent<UIPlayTween>().Play(true);
		
		countDownVar++;
		
		if(countDownVar >4)
		{
			OnStartCounter.GetComponent<UILabel>().text = "Go" ; 
		}
		
		if(countDownVar >5)
		{
				countDownVar = 1;
				OnStartCounter.GetComponent<UILabel>().text = countDownVar.ToString();
			
				pauseState(false);
				OnStartCounter.SetActive(false);
				
		}
	
	}
	
	public void PointsDisplay()
	{
	}
	
	public void OnSoundToggle()
	{
		// Only a stored 1 counts as muted, so any other value switches sound off.
		if(PlayerPrefs.GetInt("SoundState") == 1)
		{
			PlayerPrefs.SetInt("SoundState", 0);
			GameObject.Find("Sound").GetComponent<UISprite>().spriteName = "Sound-ON" ;
			AudioListener.volume = 1 ;
		}
		else
		{
			PlayerPrefs.SetInt("SoundState", 1);
			GameObject.Find("Sound").GetComponent<UISprite>().spriteName = "Sound-OFF" ;
			AudioListener.volume = 0 ;
		}
	}
	
	/// <summary>
	/// True freezes scaled time, hides the trail and pauses an attached AudioSource; false undoes
	/// each step.
	/// </summary>
	private void pauseState(bool state){ 
	
		if(state) {
			isPaused = true;
			MouseTrailActive(false);
			Time.timeScale = 0;
			if(gameObject.GetComponent<AudioSource>())
			{
				audio.Pause ();
				}
			}
			
		else if(!state) {
			isPaused = false;
			MouseTrailActive(true);
			Time.timeScale = 1 ;
			if(gameObject.GetComponent<AudioSource>())
			{
				audio.Play ();
				}
			}
		} 
		
		void OnApplicationPause(bool _pauseStatus)
	{
		// Backgrounding during play opens the pause panel; returning does not resume, so the
		// player goes through the countdown.
		if(_pauseStatus)
		{ if(!isPaused){
			 OnPauseClick();
			} 
			
		}
				
	} 
	
}
