/*
 * Drives a player who always runs forward. Each frame, Update plays footsteps, regenerates health,
 * decays the side push, reads tilt steering, moves the CharacterController with gravity and sways
 * the camera. Collision callbacks apply zombie damage (vest first, then health), set the push
 * direction from walls, zombies and jumpers, and switch to game over or the continue state.
 * Trigger callbacks refill ammo and toggle the fog flag. Health, Vest, GameOver and
 * HorizontalValue are static so other scripts can read them, and Start resets them.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerControl : MonoBehaviour {

	public static float Health = 100f;
	public static float Vest = 100f;
    public static bool GameOver;
    /// <summary>
    /// Sideways steering input. Update overwrites it from tilt only when ControlMode is 0;
    /// otherwise it keeps its last value.
    /// </summary>
    public static float HorizontalValue;
	private CharacterController controller;
    public float speed = 6.0F;
    public float jumpSpeed = 8.0F;
    public float gravity = 20.0F;
    private float pushPower = 2f;
    Vector3 moveDirection = Vector3.zero;
    /// <summary>
    /// Push set by collisions. Update eases it back to zero and uses it to tilt the camera and bend
    /// the movement.
    /// </summary>
    Vector3 pushDir;

    //camera angle and bob related
    public Camera mainCamera;
    public float cameraLerpAngle = 1f;


    public WeaponsControl WControlScript;
    public GamePlayUI gamePlayUIScript;
    public Animator myAnimator;

    public AudioSource hitAudioSource;
    //steps
    public AudioSource stepsAudioSource;
    public AudioClip[] stepAudioClips;



    /// <summary>
    /// Countdown in seconds to the next footstep clip.
    /// </summary>
    float stepTimer = 1f;
    //walk effect
    float CameraMotion(float speed, float angle)
    {
        // PingPong swings between 0 and angle, and subtracting angle/2 centres it, so angle 2
        // gives a sway from -1 to 1 degrees.
        return Mathf.PingPong(Time.time * speed, angle) - angle / 2;
    }
    //is fog active ?
    [HideInInspector]
    public bool skyFogActive;



    void Start()
    {
        controller = GetComponent<CharacterController>();
        GameOver = false;
        Health = 100;
        // The vest starts full only when MainMenuUI.vestActive is set; otherwise damage goes
        // straight to health.
        Vest = MainMenuUI.vestActive ? 100 : 0;
    }

    void Update()
    {
		// Hits subtract random amounts that can take the vest below zero. This clamp brings it
		// back to exactly 0, which is the value OnControllerColliderHit checks before it switches
		// damage to health.
		Vest = Mathf.Clamp (Vest, 0, 100);
        if(GameOver)
        {
            // On game over, mutes the player's audio, hands the pose to the Animator and skips all
            // movement.
            transform.GetComponent<AudioSource>().mute = true;
            myAnimator.enabled = true;
            return;
        }

        //play steps
	    if (stepTimer == 0)
	        {
	        // MoveTowards lands exactly on 0, so this branch fires every 0.3 seconds with a random
	        // step clip.
	        stepTimer = 0.3f;
	        stepsAudioSource.clip = stepAudioClips[Random.Range (0, stepAudioClips.Length)];
	        stepsAudioSource.Play ();
	        }
	    else
	            {
	            stepTimer = Mathf.MoveTowards(stepTimer, 0, Time.deltaTime);
	            }

        //health regenerate
        Health = Mathf.MoveTowards(Health, 100, Time.deltaTime*5);

        //push dir 
        pushDir = Vector3.Lerp(pushDir, Vector3.zero, Time.deltaTime*5);

        //gyro controller input
        if (PlayerPrefs.GetInt("ControlMode") == 0)
        {
            HorizontalValue = Input.acceleration.x * 4f;
        }

        //movement security if grounded
        if (controller.isGrounded)
        {
            // Always moves along local forward while steering sideways. A tilt of 1 gives
            // HorizontalValue 4 and a sideways component of 1.6 before scaling by speed.
            moveDirection = new Vector3(HorizontalValue/2.5f, 0, 1) + pushDir * pushPower;
            moveDirection = transform.TransformDirection(moveDirection);
            moveDirection *= speed;

            if (Input.GetButton("Jump"))
            {
                moveDirection.y = jumpSpeed;
            }
        }

        // moveDirection is rebuilt only while grounded, so gravity keeps accumulating while in the
        // air.
        moveDirection.y -= gravity * Time.deltaTime;
        controller.Move(moveDirection * Time.deltaTime);

        //lerp camera
        mainCamera.transform.localRotation = Quaternion.Lerp(mainCamera.transform.localRotation, Quaternion.Euler(CameraMotion(8, 2) + pushDir.y * -10, pushDir.x * -50, CameraMotion(4,2) + (controller.velocity.x * cameraLerpAngle)), Time.deltaTime * 10);
    }

    //get ammo and fog
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("ammo"))
        {
            if(MainMenuUI.ammoBoostActive == true)
            {
                // Replaces the bullet count rather than adding to it: 15-30 with the ammo boost,
                // 10-15 without.
                WeaponsControl.CurrentBullets = Random.Range(15, 31);
            }
            else
            {
                WeaponsControl.CurrentBullets = Random.Range(10, 16);
            }
            // Switches to the weapon shown on this pickup by its RandomAmmo component.
            WControlScript.CurrentWeaponActive(other.GetComponent<RandomAmmo>().randomWeapon);

        }


        //fog area
        if(other.CompareTag("StartFog"))
        {
            skyFogActive = true;
        }

        if (other.CompareTag("FinishFog"))
        {
            skyFogActive = false;
        }
    }


    //zombie pushes player with collide
    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        // Local left in world space, used below to tell which side the obstacle is on.
        Vector3 left = transform.TransformDirection(Vector3.left);
        Vector3 toOther = hit.transform.position - transform.position;

        // Hits while paused deal no damage.
        if (hit.collider.CompareTag("flesh") && GamePlayUI.gameStatus != GameStatus.Paused)
        {
			if(Vest == 0)
            {
				Health -= Random.Range(25f, 50f);
			}
			else
            {
				Vest -= Random.Range(10f, 20f);
			}

			// Zero health ends the game when ContinueGameActive is set; otherwise, if still
			// playing, it moves to the WVideo state.
			if(Health <= 0)
            {
                //ContinueGame
                if (gamePlayUIScript.ContinueGameActive == true)
                {
                    GameOver = true;
                    GamePlayUI.gameStatus = GameStatus.Finished;
                }
                else if (GamePlayUI.gameStatus == GameStatus.Playing)
                {
                    GamePlayUI.gameStatus = GameStatus.WVideo;
                }
			}
            //vibration
			if (PlayerPrefs.GetInt ("VibrationActive") == 0 && hitAudioSource.isPlaying == false)
            {
                Handheld.Vibrate();
                hitAudioSource.Play();
            }
        }

        if (hit.transform.CompareTag("wall") || hit.transform.CompareTag("flesh"))
        {
            // A negative dot product means the obstacle is on the right, so the local push goes
            // left (-0.5); otherwise it goes right.
            if (Vector3.Dot(left, toOther) < 0)
            {
                pushDir = new Vector3(-0.5f, 0, 0);
            }
            else
            {
                pushDir = new Vector3( 0.5f, 0, 0);
            }
        }
        
        if (hit.transform.CompareTag("jumper"))
        {
            // With pushPower 2, this adds an upward part to moveDirection on the next grounded
            // frame and pitches the camera.
            pushDir = new Vector3( 0, 1, 0);
        }
    }
}
