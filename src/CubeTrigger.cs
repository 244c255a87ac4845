/*
 * Reacts to balls entering this trigger and also runs the timed power-ups. Each entry plays a
 * sound, throws the ball forward, reports achievements and advances objective counters. A "Bomb"
 * then costs points, ends any power-up and clears nearby layer-8 objects. Any other ball adds
 * score and may start one of three power-ups, which Update turns off after eight real seconds.
 * score, hitCount and isPowerUpActive are static, so every instance of this component shares them,
 * and only one power-up can run at a time.
 */
using UnityEngine;

public class CubeTrigger : MonoBehaviour
{
public float throwSpeed = 100.0f;
public float shakeTime = 0.08f;      
private GameObject target;
public static  int score = 0;
public static int hitCount = 0;
 public int freezHitCount;
 public int bombHitCount;
 public int TwoXHitCount;
public GameObject ScoreBall;
    public GameObject Flash;
public GameObject PointsGameObject;
public GameObject Points2xGameObject;
public GameHandler LauncherScheduler1;
public int scoreMultiplier;
public GameObject camera;
/// <summary>
/// 1 raises the frost effect, 0 fades it out, and 2, the value Start sets, leaves it untouched.
/// </summary>
public int frostEnabled;
	public GameObject CircleEffect;
	public GameObject HitEffect;
	public GameObject Explosion;
	public GameObject BallTouchEffect;
public GameObject instance2;
public GameObject instance3;
public GameObject instance4;
public GameObject GCManagerScriptGameObject;
public GameObject AudioHandler;
public GameObject DirectionalLight;
public GameObject LLL;
public GameObject RRR;
public GameObject ObjectHandlerGameObject;
public string ballHitIndex;
public static bool isPowerUpActive;
public bool calledOnce;
/// <summary>
/// Real time when the current power-up began; realtimeSinceStartup ignores Time.timeScale, so the
/// slow-down does not stretch the eight seconds.
/// </summary>
public float realTime;
public bool PowerUp_2XActive;
public int AllPowerupCount;



		void Start () {
	
	target = GameObject.Find("aim");
	scoreMultiplier = 1;
	camera.GetComponent<FrostEffect>().enabled = false;
	frostEnabled = 2;
	isPowerUpActive= false;
	calledOnce = false;
	
}

void Update () {
	
	if(frostEnabled == 1)
	{
		// deltaTime is scaled, so at timeScale 0.5 frost climbs from 0 to 0.4 in about 0.8 real
		// seconds.
		camera.GetComponent<FrostEffect>().FrostAmount = Mathf.MoveTowards(camera.GetComponent<FrostEffect>().FrostAmount , 0.4f  , Time.deltaTime);
		
	}
	
	
	if(frostEnabled == 0){
		// Fades at half the rising rate, so 0.4 reaches 0 in about 0.8 seconds at normal speed.
		camera.GetComponent<FrostEffect>().FrostAmount = Mathf.MoveTowards(camera.GetComponent<FrostEffect>().FrostAmount , 0 , (Time.deltaTime) / 2);
		
	}

	// calledOnce limits this to one run per power-up. Start leaves realTime at 0 and calledOnce
	// false, so it also runs once about eight seconds after startup.
	if( Time.realtimeSinceStartup >= realTime + 8 && !calledOnce){
		isPowerUpActive = false;

			PowerUp_SlowDown(isPowerUpActive);
			PowerUp_2X(isPowerUpActive);
			PowerUp_LR(isPowerUpActive);
	
							calledOnce = true;
			}
		
		// Score is written to PlayerPrefs every frame, so bomb penalties are saved as well.
		PlayerPrefs.SetInt ("Score", score);
	
}

	void  OnTriggerEnter( Collider other  ){
	// Every entering collider counts as a hit, bombs included.
	hitCount++;
	
	AudioSource.PlayClipAtPoint(AudioHandler.GetComponent<AudioHandlerScript>().m_arraudioclip[4],new Vector3(0,0,0));
  // Replaces the incoming velocity, so each hit ball leaves straight forward at throwSpeed.
  other.gameObject.rigidbody.velocity = Vector3.forward * throwSpeed;
		
		

		//television screen score animation play
		ScoreBall.GetComponent<UIPlayTween>().Play(true);
		other.gameObject.rigidbody.useGravity = true;
		
		// Counts hits only while the 2X power-up is running.
		if(PowerUp_2XActive){
			TwoXHitCount++;
		}
		
			// These checks see the score before this hit changes it. Like the threshold checks below,
			// they report again on every later hit, so a jump past 50, 100 or 150 still reports.
			if(score >= 100 ){
				GCManagerScriptGameObject.GetComponent<GCManagerScript>().ReportAchievementAndShowBanner("FootballNinja");
					}
			if(score >= 50 ){
				GCManagerScriptGameObject.GetComponent<GCManagerScript>().ReportAchievementAndShowBanner("FootballNinjaJunior");
					}
			if(score >= 150 ){
				GCManagerScriptGameObject.GetComponent<GCManagerScript>().ReportAchievementAndShowBanner("UltimateFootballNinja");
					}
			// Exact equality with the hit count raised above, so these two report only on the 50th
			// and 100th hit.
			if(hitCount == 100 ){
				GCManagerScriptGameObject.GetComponent<GCManagerScript>().ReportAchievementAndShowBanner("FootballFrenzy");
					}
			if(hitCount == 50 ){
				GCManagerScriptGameObject.GetComponent<GCManagerScript>().ReportAchievementAndShowBanner("SuperHits");
					}
			if(freezHitCount >= 2){
				GCManagerScriptGameObject.GetComponent<GCManagerScript>().ReportAchievementAndShowBanner("LuckyNinja");			
				}
			if(bombHitCount >= 10){
				GCManagerScriptGameObject.GetComponent<GCManagerScript>().ReportAchievementAndShowBanner("BombMagnet");			
				}
			if(TwoXHitCount >= 20  ){
				GCManagerScriptGameObject.GetComponent<GCManagerScript>().ReportAchievementAndShowBanner("DoubleMagic");			
				}
			if(AllPowerupCount >= 3 ){
				GCManagerScriptGameObject.GetComponent<GCManagerScript>().ReportAchievementAndShowBanner("OverAchiever");			
				}
			if(EventManagerScript.bestScoreCounter >= 3  ){
				GCManagerScriptGameObject.GetComponent<GCManagerScript>().ReportAchievementAndShowBanner("RecordBreaker");
				}
		
		
		ballHitIndex  = other.gameObject.tag;
		
		
		ObjectiveHandler objhandler = ObjectHandlerGameObject.GetComponent<ObjectiveHandler>();
		
		// Objective 3 advances on every hit whatever the tag, up to its target; the label then
		// reads, for example, "4/10". Objective needs at least four entries.
		if(objhandler.Objective[3].earnedPoint < objhandler.Objective[3].targetPoint ){
			 objhandler.Objective[3].earnedPoint ++;
			
			objhandler.Objective[3].ObjectiveGameObject.GetComponentInChildren<UILabel>().text = objhandler.Objective[3].earnedPoint.ToString() + "/" + objhandler.Objective[3].targetPoint.ToString();
		}
		
		if(objhandler.Objective[3].earnedPoint >= objhandler.Objective[3].targetPoint){
		
			objhandler.Objective[3].ObjectiveGameObject.GetComponent<TweenAlpha>().Play();
	
	}
		
	for(int i = 0 ; i < objhandler.numberOfObjectivesEnabled   ; i++ ){
		// An objective matches when its ballIndex followed by "Ball" equals the tag, so a
		// ballIndex of "Red" matches tag "RedBall".
		if(objhandler.Objective[i].ballIndex + "Ball" == other.gameObject.tag ){
			if(
				objhandler.Objective[i].earnedPoint < objhandler.Objective[i].targetPoint )
				{
			
			objhandler.Objective[i].earnedPoint ++;
		}
			objhandler.Objective[i].ObjectiveGameObject.GetComponentInChildren<UILabel>().text = objhandler.Objective[i].earnedPoint.ToString() + "/" + objhandler.Objective[i].targetPoint.ToString();
		}
		 // This check covers every enabled objective, not only the matching one, so each completed
		 // objective replays its fade on later hits.
		 if(objhandler.Objective[i].earnedPoint >=objhandler.Objective[i].targetPoint){
		
			objhandler.Objective[i].ObjectiveGameObject.GetComponent<TweenAlpha>().Play();
	
	}
		
		
	}
	
	if(other.gameObject.tag == "Bomb")
	
		{
		bombHitCount++;
		
			// A bomb ends whichever power-up is running by calling all three off paths.
			isPowerUpActive = false;
			PowerUp_SlowDown(isPowerUpActive);
			PowerUp_2X(isPowerUpActive);
			PowerUp_LR(isPowerUpActive);
		AudioHandler.GetComponent<AudioHandlerScript>().PlayAudioclip (7,0.4f);
		
		
		instance4 = Instantiate(HitEffect , other.transform.position ,other.transform.rotation) as GameObject;
      	Destroy(instance4 , 2.0f);
		
		// Destroy waits until the end of the frame, so the bomb's position can still be read in
		// the sphere clearing below.
		Destroy(other.gameObject);
		PointsGameObject.SetActive(true);			
		PointsGameObject.GetComponent<UIPlayTween>().tweenGroup = 0;
		PointsGameObject.GetComponent<UIPlayTween>().Play(true);
		PointsGameObject.GetComponent<UIPlayTween>().tweenGroup = 1;
		PointsGameObject.GetComponent<UIPlayTween>().Play(true);
		
		
		
		// Below 5 the score is kept and "Injured" is shown; at 5 or more it drops by 5, so 7
		// becomes 2 and 3 stays 3, and a bomb never makes it negative.
		if(score < 5)
				{
				PointsGameObject.GetComponent<UILabel>().text = ("Injured");
				}
				
		if( score >= 5 )
		{
		PointsGameObject.GetComponent<UILabel>().text = ("-5 Points");
		}			
		
		if(score > 4)
		{
		score -= 5 ;
		
		
		}
		
		Flash.GetComponent<UIPlayTween>().Play(true);
		gameObject.GetComponent<CameraShake>().shake = shakeTime;
		
		// k runs from 0 through 10, so the same sphere around the bomb is cleared eleven times.
		for(int k = 0; k <= 10 ; k++)
			{
			GetAllObjectsInsideSphere(other.gameObject);
			}

        
		}
	
	else
	{

	// Added before any power-up starts, so the ball that gives 2X still scores with the old
	// multiplier.
	score += scoreMultiplier;
	
		
		
		// A power-up ball starts its effect only if none is running; otherwise it scores as a
		// normal ball. Unlike the other two, this one does not destroy the ball.
		if(other.gameObject.tag== "PowerUp_LR" && !isPowerUpActive ) {
			
			AllPowerupCount++;
			// Starting a power-up resets the eight-second timer and lets Update end it again.
			realTime = Time.realtimeSinceStartup;
			isPowerUpActive = true;
			
			calledOnce = false;
			
			PowerUp_LR(isPowerUpActive);
			AudioHandler.GetComponent<AudioHandlerScript>().PlayAudioclip (8,1);
			instance3 = Instantiate(BallTouchEffect , other.transform.position ,other.transform.rotation) as GameObject;
			}
			
	if(other.gameObject.tag== "PowerUp_SlowDown" && !isPowerUpActive )	{
		
		freezHitCount++;
		AllPowerupCount++;
		
			realTime = Time.realtimeSinceStartup;
			
			isPowerUpActive = true;
			
			calledOnce = false;
			
			PowerUp_SlowDown(isPowerUpActive);
			
			AudioHandler.GetComponent<AudioHandlerScript>().PlayAudioclip (3,1);
			
			instance3=	Instantiate(Explosion , other.transform.position ,other.transform.rotation) as GameObject;
            Destroy(other.gameObject);
			
			}
				
	if(other.gameObject.tag == "PowerUp_2X" && !isPowerUpActive ) {
		
		PowerUp_2XActive = true;
		
		AllPowerupCount++;
		
		realTime = Time.realtimeSinceStartup;
		
			isPowerUpActive = true;
			
			calledOnce = false;
			
			PowerUp_2X(isPowerUpActive);
			
			AudioHandler.GetComponent<AudioHandlerScript>().PlayAudioclip (3,1);
			
			instance3=	Instantiate(Explosion , other.transform.position ,other.transform.rotation) as GameObject;
            Destroy(other.gameObject);
			}
			
			
		
		
}



}

	/// <summary>
	/// The parameter hides the static field of the same name; true starts the slow-down and false
	/// ends it.
	/// </summary>
	public void PowerUp_SlowDown(bool isPowerUpActive){
		
		
		if(isPowerUpActive)
			{
			
        Points2xGameObject.SetActive(true);	
		Points2xGameObject.GetComponent<TweenPosition>().ResetToBeginning();
		// All three power-ups share this label; tween group 0 plays on start and group 1 on end.
		Points2xGameObject.GetComponent<UILabel>().text = ("Freezed");		
		Points2xGameObject.GetComponent<UIPlayTween>().tweenGroup = 0;
		Points2xGameObject.GetComponent<UIPlayTween>().Play(true);
		
		
		camera.GetComponent<FrostEffect>().enabled = true;	
			
			frostEnabled = 1;
			
			// Halves game speed until the off path sets timeScale back to 1.
			Time.timeScale = 0.50f;
			
			}
			else if(!isPowerUpActive )
				{	
		
		Points2xGameObject.GetComponent<UIPlayTween>().tweenGroup = 1;
		Points2xGameObject.GetComponent<UIPlayTween>().Play(true);
		
		frostEnabled=0;
		
				Time.timeScale = 1.0f;
				isPowerUpActive = false;
			}
		}
		
	
	public void PowerUp_2X(bool isPowerUpActive){
		
		
		if(isPowerUpActive)
		{
			
			// The scene dims to 0.1 during 2X, and the off path restores 0.5.
			DirectionalLight.GetComponent<Light>().intensity = 0.1f;
		
		Points2xGameObject.SetActive(true);
		Points2xGameObject.GetComponent<TweenPosition>().ResetToBeginning();
		Points2xGameObject.GetComponent<UILabel>().text = ("2X Score");		
		Points2xGameObject.GetComponent<UIPlayTween>().tweenGroup = 0;
		Points2xGameObject.GetComponent<UIPlayTween>().Play(true);
		
		scoreMultiplier = 2;
		// The effect is kept in instance2 so the off path can destroy it.
		instance2=	Instantiate(CircleEffect , CircleEffect.transform.position ,CircleEffect.transform.rotation) as GameObject;
		
			}
			else if(!isPowerUpActive )	{
				
				DirectionalLight.GetComponent<Light>().intensity = 0.5f;
				
				Destroy(instance2);
				PowerUp_2XActive = false;
				
		Points2xGameObject.GetComponent<UIPlayTween>().tweenGroup = 1;
		Points2xGameObject.GetComponent<UIPlayTween>().Play(true);
		
				isPowerUpActive = false;
				scoreMultiplier =1;
			}
		}
		
		
		
		public void PowerUp_LR(bool isPowerUpActive){
		
		
		if(isPowerUpActive)	{
		
		Points2xGameObject.SetActive(true);	
		Points2xGameObject.GetComponent<TweenPosition>().ResetToBeginning();
		Points2xGameObject.GetComponent<UILabel>().text = ("Frenzy");		
		// LLL and RRR are shown only while this power-up runs.
		LLL.SetActive(true);	
		RRR.SetActive(true);	
		Points2xGameObject.GetComponent<UIPlayTween>().tweenGroup = 0;
		Points2xGameObject.GetComponent<UIPlayTween>().Play(true);
		
		}
			else if(!isPowerUpActive )
				{
				
		Points2xGameObject.GetComponent<UIPlayTween>().tweenGroup = 1;
		Points2xGameObject.GetComponent<UIPlayTween>().Play(true);
		LLL.SetActive(false);	
		RRR.SetActive(false);	
				isPowerUpActive = false;
				
			}
		}


		public void GetAllObjectsInsideSphere(GameObject other){

				// Collects every collider within 500 units of the object and destroys those on
				// layer 8.
				Collider[] hitColliders = Physics.OverlapSphere(other.transform.position , 500);

				for(int i = 0 ; i <= hitColliders.Length - 1 ; i++)
				{
					if(hitColliders[i].gameObject.layer == 8){
					Destroy(hitColliders[i].gameObject);
					}
					}
			
			}
			
		
		
		 public void waitTime()
         {
		}
	}
