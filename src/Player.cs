/*
 * Controls the bouncing player of a vertical climbing game. FixedUpdate turns filtered tilt and
 * the horizontal axis into sideways velocity and applies gravity to movVy. On each new record
 * height it also updates score, the dead line, extra lives and achievements, and it moves the
 * camera to follow. Update picks the animation, eases the sprite scale toward the speed level,
 * moves the player by touch or mouse drag, switches to game over or stage clear, and refreshes the
 * HUD. Trigger contacts with stars, ripples and enemies, at most one per frame, set the bounce
 * velocity, speed level and score, and each Star reads starType.
 */
using UnityEngine;

public enum GAMESTATE { PLAY, GAMEOVER, STAGECLEAR }

public class Player : MonoBehaviour {
	// Constant
	private const float jumpUpSpeedBas = 10f;
	private const float jumpUpSpeedMax = 16f;
	/// <summary>
	/// Scales the keyboard horizontal axis in FixedUpdate and is also subtracted once per speed
	/// level from a star bounce.
	/// </summary>
	private const float jumpDownSpeedAX = 3f;
	private const float gravityDown = 0.2f;

	// Material
	public Material[] starMaterial;

	// Particle objects
	public ParticleSystem starDestroy;
	public ParticleSystem RippleDestroy;
	public ParticleSystem EnemyDestroy;
	
	// Game scripts
	private zFoxSoundManager fms;
	
	// Animator
	private Animator animator;
	private SpriteRenderer spr;

	// Game variable
	private GAMESTATE gameState;
	private int dirX, dirY;
	private int dirOldX, dirOldY;
	private float chrScale;
	private float movVx;
	[System.NonSerialized]
	public float movVy;
	private float camOy;
	private bool damageAction;
	private bool hitCheck;
	[System.NonSerialized]
	public int starType;
	/// <summary>
	/// Speed level from 1 to 5; it sets bounce height, score multiplier, drawn scale and the HUD
	/// marks.
	/// </summary>
	private int speed;
	private int score;
	private int life;
	private float heightMax;
	private float deadLine;
	private float lifeAddLine;

	// Achivement variable
	private int destroyStarCount;
	
	// Use behavior variable
	private bool hitObjectTriggerEnabled;
	private float moveTouchX;
	private float moveMouseX;
		
	////////////////////////////////////////////////////////////
	// Unity function
	////////////////////////////////////////////////////////////
	private void Start(){
		// Load saveData
		SaveData.Load();

		// Game scripts
		fms = zFoxSoundManager.GetInstance ("zFoxSoundManager");
		
		// Animation
		animator = GetComponent<Animator>();
		spr = transform.FindChild("Circle").GetComponent<SpriteRenderer>();
		
		// Controller LPFilter
		GetComponent<zFoxInputAccelatorLPF>().LowPassFilter = SaveData.ControllerLPF;
		GetComponent<zFoxInputAccelatorLPF>().LowPassKernelWidthInSeconds = 0.05f * SaveData.ControllerVX;
		
		gameState = GAMESTATE.PLAY;
		dirX = 1;
		dirY = 0;
		dirOldX = 0;
		dirOldY = 0;
		chrScale = 1.0f;
		movVx = 0;
		movVy = 0;
		camOy = 0;
		damageAction = false;
		hitCheck = true;
		starType = 0;
		speed = 1;
		score = 0;
		life = 3;
		heightMax = 0;
		deadLine = 0;
		lifeAddLine = 300f;
		
		// achivement variale
		destroyStarCount = 0;
		
		hitObjectTriggerEnabled = false;
		moveTouchX = 0f;
		moveMouseX = 0f;
		
		zFoxFadeFilter.instance.FadeIn( Color.black, 1 );

		zFoxSoundManager.GetInstance ("zFoxSoundManager").PlayDontOverride("BGM","BGM_GameA",true);
	}
	
	
	private void Update(){
		hitCheck = true;
		hitObjectTriggerEnabled = true;		
		
		// Player direction set
		switch (gameState){
		case GAMESTATE.PLAY:
			if (movVx != 0){
				dirX = (movVx >= 0) ? 1 : -1;
			}
			dirY = (movVy >= 0) ? 1 : -1;
				
			// The damage animation is replayed every frame until a star or ripple hit clears
			// damageAction.
			if (damageAction == true){
				animator.Play("Player_Damage");
			}else if (dirOldX != dirX || dirOldY != dirY){
				if (dirY > 0f){
					if (dirX < 0f){
						animator.Play("Player_Leftup");
					}else{
						animator.Play("Player_Rightup");
					}
				}else {
					if (dirX < 0f){
						animator.Play("Player_Leftdown");
					}else{
						animator.Play("Player_Rightdown");
					}
				}
			}
			
			dirOldX = dirX;
			dirOldY = dirY;
			
			// Moves 0.1 per frame toward speed, so going from speed 1 to 3 takes about 20 frames;
			// the drawn scale is 0.5 plus this.
			if (speed<chrScale) {
				chrScale-=0.1f;
			}else if (speed>chrScale){
				chrScale+=0.1f;
			}
			transform.localScale = new Vector3(0.5f+chrScale, 0.5f+chrScale, 1);
			
			// Touch move
			if (Input.touchCount > 0) {
				// Began stores the touch x, while Moved and Stationary pass the pixel change since
				// the last frame to Move, so every active touch adds its own drag.
				for(int i = 0; i < Input.touchCount; ++i) {
					TouchPhase phase = Input.GetTouch(i).phase;
					if (phase == TouchPhase.Began) {
						moveTouchX = Input.touches[i].position.x; 
					}else if (phase == TouchPhase.Moved || phase == TouchPhase.Stationary) {
						Move (Input.touches[i].position.x - moveTouchX );
						moveTouchX = Input.touches[i].position.x; 
					}else if (phase == TouchPhase.Ended ) {
					}else if (phase == TouchPhase.Canceled) {
					}
				}
			}else if(Input.GetMouseButtonDown(0)) {
				moveMouseX = Input.mousePosition.x; 
			}else if(Input.GetMouseButton(0)){
				Move(Input.mousePosition.x - moveMouseX); 
				moveMouseX = Input.mousePosition.x; 
			}else if(Input.GetMouseButtonUp(0)){
			}
			
			// GAMEOVER check
			if (transform.position.y < (deadLine-1)){
				gameState = GAMESTATE.GAMEOVER;
			}
			// STAGECLEAR check
			if (heightMax > 1010f){
				score += 1000000;
				gameState = GAMESTATE.STAGECLEAR;
			}
			
			break;
		case GAMESTATE.GAMEOVER:	
			// GAMEOVER return Menu
			if (transform.position.y < Camera.main.transform.position.y - 30){
				SaveData.AddHiscore("noname", score , (int)heightMax, destroyStarCount);
				fms.Stop ("BGM","BGM_GameA");
				fms.PlayDontOverride("BGM","BGM_Hiscore",false);
				Application.LoadLevel("Menu_HiScore");
			}
			break;
		case GAMESTATE.STAGECLEAR:
			// STAGECLEAR return Menu
			if (transform.position.y < Camera.main.transform.position.y - 5 || transform.position.y > Camera.main.transform.position.y + 5){
				SaveData.AddHiscore("noname", score , (int)heightMax, destroyStarCount);
				fms.Stop ("BGM","BGM_GameA");
				fms.PlayDontOverride("BGM","BGM_Hiscore",false);
				Application.LoadLevel("Menu_HiScore");
			}
			break;
		}
		
		// Hud update
		var hudTextScore = GameObject.Find("HUD_ScoreText").GetComponent<TextMesh> ();
		hudTextScore.text = string.Format("Score {0}",score);
		var hudTextHeight = GameObject.Find("HUD_HeightText").GetComponent<TextMesh> ();
		hudTextHeight.text = string.Format("Height {0} / {1}",(int)transform.position.y, (int)heightMax);
		for (int i=1;i<=5;i++){
			GameObject spNum = GameObject.Find(string.Format("SpeedMark{0}",i));
			// Mark i is shown when i is at most speed, so speed 3 shows marks 1 to 3; lives use
			// the same rule below.
			spNum.GetComponent<SpriteRenderer>().enabled = (i < speed+1)? true : false;
		}
		for (int i=1;i<=5;i++){
			GameObject spNum = GameObject.Find(string.Format("PlayerLife{0}",i));
			spNum.GetComponent<SpriteRenderer>().enabled = (i < life+1)? true : false;
		}
	}
	
	/// <summary>
	/// Converts a horizontal drag in pixels to a sideways step: the drag as a share of screen
	/// width, times 7, clamped to 0.5 units either way. A 100-pixel drag on a 1000-pixel screen
	/// gives 0.7, clamped to 0.5.
	/// </summary>
	private void Move(float mv){
		mv = (mv / Screen.width) * 7f;
		
		// Player move speed limit
		if (mv < (-1*0.5f)) {
			mv = -1*0.5f;
		}
		if (mv > (1*0.5f)) {
			mv = 1*0.5f;
		}
		
		// Player move area limit
		if ((transform.position.x < -2.5f && mv < 0) || (transform.position.x > 2.5f && mv > 0)) {
			mv = 0;
		}

		transform.Translate( mv, 0, 0);
	}
	
	private void FixedUpdate(){
		// Player left-right Move
		float dr = GetComponent<zFoxInputAccelatorLPF>().lowPassValue.x;
		// dr is the filtered tilt x; the camera rolls -20 degrees per unit, so dr 0.2 gives -4
		// degrees and a sideways speed of 2.
		Camera.main.transform.rotation = Quaternion.Euler( 0, 0, -dr * 20);
		movVx = dr * jumpUpSpeedBas;
		movVx += Input.GetAxis("Horizontal") * jumpDownSpeedAX;
		
		if ((transform.position.x < -2.5f && movVx <0) || (transform.position.x > 2.5f && movVx >0)) {
			movVx = 0;
		}
		
		// Player Gravity
		if (movVy > (-1*jumpUpSpeedMax)){
			movVy -= gravityDown;
		}
		
		// Player Velocity
		rigidbody2D.velocity = new Vector3(movVx,movVy,0);
		
		// Speed-UP.lockon.render
		spr.enabled = (speed >=5)? true : false;
		
		// Speed reset
		if (speed >= 5 && movVy <= 0){
			speed= 1;
		}

		// HeightMax calc
		if (heightMax < transform.position.y) {
			heightMax = transform.position.y;
			
			if (transform.position.y > jumpUpSpeedBas) {
				// Rounds the record down to a multiple of 10 and subtracts 10, so a record of 57.3
				// gives 40.
				deadLine = ((int)heightMax / (int)jumpUpSpeedBas)* (int)jumpUpSpeedBas - jumpUpSpeedBas ;
				GameObject dl = GameObject.Find("DeadLine");
				LineRenderer deadLine_lr = dl.GetComponent<LineRenderer>();
				deadLine_lr.transform.position = new Vector3(0,deadLine,0);
				
			}
			
			score += 10;
			
			// Life extend
			if (heightMax >= lifeAddLine) {
				if (life < 5) {
					life ++;
				}
				lifeAddLine += 1000;
			}
			
			if (heightMax >= 30){
				SaveData.SetAchivementFlag(ACHIVEMENTFLAG.HEIGHT30);
			}
			if (heightMax >= 100){
				SaveData.SetAchivementFlag(ACHIVEMENTFLAG.HEIGHT100);
			}
			if (heightMax >= 300){
				SaveData.SetAchivementFlag(ACHIVEMENTFLAG.HEIGHT300);
			}
			if (heightMax >= 500){
				SaveData.SetAchivementFlag(ACHIVEMENTFLAG.HEIGHT500);
			}
			if (heightMax >= 1000){
				SaveData.SetAchivementFlag(ACHIVEMENTFLAG.HEIGHT1000);
			}
		}
		// Camera Move
		if (transform.position.y > 3f && gameState != GAMESTATE.GAMEOVER && gameState != GAMESTATE.STAGECLEAR) {
			if( dirY > 0){
				if (camOy<2) {
					camOy +=0.05f;
				}
			}else {
				if (camOy>-2) {
					camOy -=0.05f;
				}
			}
			Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, transform.position.y + camOy, Camera.main.transform.position.z); 
		} 
	}
	
	// Have to put "isTrigger" in collider component to make 2D trigger detection.
	private void OnTriggerEnter2D(Collider2D other){
		HitObjectTrigger(other);
	}
	private void OnTriggerStay2D(Collider2D other){
		HitObjectTrigger(other);
	}	
	private void OnTriggerExit2D(Collider2D other){
		HitObjectTrigger(other);
	}	
	/// <summary>
	/// Enter, stay and exit all land here, and the per-frame gate lets only the first of them act.
	/// Stage clear still takes hits; game over does not.
	/// </summary>
	private void HitObjectTrigger(Collider2D other){
		if (gameState == GAMESTATE.GAMEOVER){
			return;
		}
		if (!hitObjectTriggerEnabled){
			return;
		}
		hitObjectTriggerEnabled = false;
		
		if (other.name=="Star1" || other.name=="Star2" || other.name=="Star3" || other.name=="Star4" ){
			// A star bounces the player only when movVy is below 5, so a fast upward pass goes
			// through it; the fifth name character is its color digit.
			if (hitCheck == true && movVy < 5){
				int hitStarType = int.Parse(other.name[4].ToString());
				// Star color check
				if (hitStarType == starType){
					// Player Speed-Up
					if (speed < 5){
						speed ++;
						if (speed >= 5){
							SaveData.SetAchivementFlag(ACHIVEMENTFLAG.SPEEDSTAR);
						}
					}
				}else{
					speed = 1;
				}
				starType = hitStarType;
				damageAction = false;
				score += 500 * speed;
				// Bounce speed is 10 per level minus 3 per level above 1: speed 1 gives 10, speed
				// 3 gives 21, and speed 5 gives 35.
				movVy = jumpUpSpeedBas * speed;
				if (speed > 1){
					movVy -= jumpDownSpeedAX * speed;
				}
	
				// change player particle color
				var starEffect = GetComponentInChildren<ParticleSystem>();
				// hitStarType is 1 to 4, so materials are indexed from 0 to 3.
				starEffect.renderer.material = starMaterial[hitStarType-1];
				starEffect.Play();
				
				// Star destroy
				var ses = Instantiate(starDestroy, other.transform.position, Quaternion.identity) as ParticleSystem;
				ses.transform.parent = Camera.main.transform;
				ses.renderer.material = starMaterial[hitStarType-1];
				Destroy(ses.gameObject, 3);
				
				// Star lifecount
				other.gameObject.GetComponent<Star>().lifeCount--;
				if (other.gameObject.GetComponent<Star>().lifeCount <= 0){
					Destroy(other.gameObject);
				}
				
				// achivement destroy star count
				destroyStarCount ++;
				if (destroyStarCount >= 10){
					SaveData.SetAchivementFlag(ACHIVEMENTFLAG.STRAGET10);
				}
				if (destroyStarCount >= 100){
					SaveData.SetAchivementFlag(ACHIVEMENTFLAG.STRAGET100);
				}
				
				fms.PlayOneShot("SE","SE_Player_Jump");
				
				hitCheck = false;
			}
		}else if (other.name=="Ripple"){
			damageAction = false;
			if (speed < 5){
				speed ++;
				if (speed >= 5){
					SaveData.SetAchivementFlag(ACHIVEMENTFLAG.SPEEDSTAR);
				}
				movVy = jumpUpSpeedBas * speed;
			}
			score += 1000*speed;
			
			var se = Instantiate(RippleDestroy, transform.position, Quaternion.identity) as ParticleSystem;
			se.transform.parent = transform;
			Destroy(se.gameObject, 1.5f);
			
			Destroy(other.gameObject);
			fms.PlayOneShot("SE","SE_3");
		}else if (other.name=="EnemyA1"){
			// At speed 5 the enemy is removed without harm. Otherwise the player loses a life,
			// drops to speed 1 and has movVy flipped and doubled, so rising at 8 becomes falling
			// at 16.
			if (speed < 5){
				damageAction = true;
				speed = 1;
				movVy *= -2;
				life --;
				if (life <= 0){
					gameState = GAMESTATE.GAMEOVER;
					life = 0;
				}
				Handheld.Vibrate();
				var ps = GetComponentInChildren<ParticleSystem>();
				ps.Stop();
				fms.PlayOneShot("SE","SE_2");
			}
			
			var se = Instantiate(EnemyDestroy, other.transform.position, Quaternion.identity) as ParticleSystem;
			se.transform.parent = Camera.main.transform;
			Destroy(se.gameObject, 3);
			
			Destroy(other.gameObject);
		}
	}
}
