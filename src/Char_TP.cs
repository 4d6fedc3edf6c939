/*
 * Moves the player with a CharacterController from joystick and WASD input, while the game is not
 * paused. Handles footstep audio, a timed jump, accumulated gravity and animator run state. CanHit
 * gates attacks to one per second and picks the attack trigger. Jump requests also arrive through
 * the static Control.Jump flag, which this script clears.
 */
using UnityEngine;
using System.Collections;

public class Char_TP : MonoBehaviour {
	public AudioClip walk;
	public AudioClip betonWalk;			
	public float gravityForce;
	public float speedMove;
	public float speedRotation;	
	public float jumpTime;
	public float jumpSpeed;
	private float jumpT;
	private int jump;
	private int anim;
	private float g;
	private CharacterController controller;
	private float TpY=0;
	public Vector3 reP;
	public Vector3 reR;
	public float stepsVolume;
	private Animation charAnimation;
	public Animator plAnimator;
	bool playerAttacks;
	public AudioSource audioSource;
	public int energyToHit = 10;
	public int energyToJump = 10;
	// Use this for initialization
	void Awake () {
		audioSource=GetComponent<AudioSource> ();
		charAnimation=	GetComponent <Animation> ();
		controller = GetComponent < CharacterController > ();
		anim=0;
		jump=0;
		reP=transform.position;
		reR=transform.eulerAngles;		
	}
	
	void Start(){
		reP=transform.position;
		reR=transform.eulerAngles;
	}
	
	// Update is called once per frame
	void Update () {
		
		if (!MainConroller.Instance.pause) {
			
			
			RaycastHit hit;
			if(Physics.Raycast(transform.position,-Vector3.up, out hit)      ){
			    // Ground on layer 0 plays betonWalk and any other layer plays walk. The clip
			    // restarts only when it actually changes.
			    if(hit.collider.gameObject.layer == 0 && audioSource.clip !=  betonWalk  ){
					audioSource.clip = betonWalk;
					audioSource.Play();
				}else if(hit.collider.gameObject.layer != 0 && audioSource.clip !=  walk){
					audioSource.clip = walk;
					audioSource.Play();
				}

			}
     
			

			// If height did not change since last frame, gravity resets to gravityForce. While
			// rising or falling it grows by gravityForce each frame: with 1, falling frames pull
			// 2, 3, 4 and so on.
			if (transform.position.y == TpY) {
				g = gravityForce;
			}else{
				g+=gravityForce;
			}

			TpY=transform.position.y;
		
			anim=0;

			if (Control.Jump || Input.GetKey(KeyCode.Space)) {
				// A jump starts only within 2 units of ground and when no jump is running.
				if(GroundChek() && jump == 0){
					jump=1;
					jumpT = 0;
				}
				Control.Jump=false;
			}
			
			if (jump!=0){
				// With jumpTime 1, the player rises for the first 0.5 s, then only gravity acts
				// until 1 s, when the jump ends.
				if (jumpT <= jumpTime*0.5f) {				
					controller.Move (transform.up * jumpSpeed * Time.deltaTime);
				}else if (jumpT <= jumpTime) {
					
				}else{				
					jump=0;
				}
				anim=3;
				jumpT +=Time.deltaTime;
			}
			
			// вперед
			if (JoystickTest.JoyXY().y>0 || Input.GetKey (KeyCode.W))  {
				// Speed scales with JoyXY().y, which already includes W and S. At y of 1 with the
				// walk clip, the pitch below is 2.5.
				controller.Move (transform.forward * speedMove * Time.deltaTime * JoystickTest.JoyXY().y);
				GetComponent<AudioSource>().volume=1*stepsVolume;
				if(JoystickTest.JoyXY().y>0.5f){//бег
					if(audioSource.clip ==  walk){
					audioSource.pitch=1.5f+JoystickTest.JoyXY().y;
					}else{
					audioSource.pitch=0.1f+JoystickTest.JoyXY().y+Random.value*0.1f;
					}
					plAnimator.SetFloat("Run", 0.2f);
				}else{			//иди		
					if(audioSource.clip ==  walk){
					audioSource.pitch=1+JoystickTest.JoyXY().y;
					}else{
					audioSource.pitch=0.5f+JoystickTest.JoyXY().y;
					}
					plAnimator.SetFloat("Run", 0.2f);
				}
			}
			// назад
			if (JoystickTest.JoyXY().y<0 || Input.GetKey (KeyCode.S)) {
				// Negative y turns the forward vector around, so the same call moves backward.
				controller.Move (transform.forward * speedMove * Time.deltaTime * JoystickTest.JoyXY().y);
				audioSource.volume=1*stepsVolume;
				plAnimator.SetFloat("Run", 0.2f);
				anim=1;
			}
			// вліво
			if (JoystickTest.JoyXY().x<0 ||Input.GetKey (KeyCode.A)) {
				// Turning rate scales with the x axis. The strafe that follows runs at 30% of
				// speedMove.
				transform.eulerAngles=new Vector3(0, transform.eulerAngles.y + speedRotation * JoystickTest.JoyXY().x * Time.deltaTime, 0);		
				controller.Move (transform.right * speedMove*0.3f * Time.deltaTime * JoystickTest.JoyXY().x);
				anim=2;
			}	
			// вправо
			if (JoystickTest.JoyXY().x>0 ||Input.GetKey (KeyCode.D)) {						
				transform.eulerAngles=new Vector3(0, transform.eulerAngles.y + speedRotation * JoystickTest.JoyXY().x * Time.deltaTime, 0);
				controller.Move (transform.right *speedMove*0.3f * Time.deltaTime * JoystickTest.JoyXY().x);
				anim=2;
			}
			
			controller.Move (Vector3.down * g * Time.deltaTime);
					
			// Steps go silent and the run blend drops only when both axes are exactly zero.
			if (JoystickTest.JoyXY().x==0 ){
				if(JoystickTest.JoyXY().y==0 ){
					  audioSource.volume=0f;
					 plAnimator.SetFloat("Run", 0f);
				}
			}	
			
		}
	}



	/// <summary>
	/// Holds playerAttacks true for one scaled second, which blocks further CanHit calls until
	/// then.
	/// </summary>
	private IEnumerator AttackTimerT()
	{
		playerAttacks = true;
		yield return new WaitForSeconds(1);
		playerAttacks= false;
	}


	private void AttackTimer()
	{
		playerAttacks= false;
	}

	/// <summary>
	/// Returns false during the one-second attack window. Otherwise it starts the window and fires
	/// the trigger for id: 0 and 2 share "Attack". Any other id still returns true but fires
	/// nothing.
	/// </summary>
	internal bool CanHit(int id)
	{
		if (!playerAttacks) 
		{
			StartCoroutine(AttackTimerT());

			switch (id)
			{
			case 0: 
				plAnimator.SetTrigger("Attack");
				break;
			case 1: 
				plAnimator.SetTrigger("AttackDown");
				break;
			case 2: 
				plAnimator.SetTrigger("Attack");
				break;
			case 3:
				plAnimator.SetTrigger("AttackZah");
				break;
			case 4: 
				plAnimator.SetTrigger("AttackZah2");
				break;
			}


			return true;
		}
		return false;
	}


	private bool GroundChek(){
		// Counts as grounded when a downward ray hits something closer than 2 units.
		Ray jumpCheck = new Ray(this.transform.position,Vector3.down);
		RaycastHit rch;
		if(Physics.Raycast(jumpCheck , out rch   )    ){
			if(rch.distance<2){
			   return true;			
			}
		}
		return false;
	}

}
