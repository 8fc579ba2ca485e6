/*
 * Holds the player's active weapon and fires it. CurrentWeaponActive enables one weapon object and
 * caches its WeaponComponents, AudioSource and Animation. Update waits out readyWeaponTime, counts
 * fireTimer down between shots and, while the static Shooting flag is set, fires according to the
 * gun mode. Fire plays the effects, raycasts for "flesh" hits that receive a Damage message, and
 * spends one bullet from the shared CurrentBullets. At zero bullets HideWeapon puts the weapon
 * away until SetWeaponAmmo refills it and reactivates it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WeaponsControl : MonoBehaviour
{
    /// <summary>
    /// Fire input read by Update; while it is true, the active weapon fires whenever it is ready.
    /// </summary>
    public static bool Shooting;
    public GameObject bloodParticle;
    public GameObject[] weapons;
    public int grenade;
    public bool canswitch = true;


    /// <summary>
    /// Minigun spin from 0 to 1. It drives barrel rotation and sound volume, and the minigun fires
    /// only at full spin.
    /// </summary>
    float rotateBarrels;
    int currentWeapon;
    /// <summary>
    /// Shared bullet count: pickups overwrite it, new waves add to it and each shot takes one.
    /// </summary>
    public static int CurrentBullets = 6;
    float TheDammage = 100;
    /// <summary>
    /// Seconds left before the weapon can fire after a switch, copied from its readyTime.
    /// </summary>
    float readyWeaponTime = 1f;
    WeaponComponents myWeapon; 
    AudioSource myWeaponSound;
    Animation myWeaponAnim;
    /// <summary>
    /// Seconds until the next shot. MoveTowards lands exactly on 0, which is the value Fire
    /// requires.
    /// </summary>
    float fireTimer;

    /// <summary>
    /// Set once HideWeapon has stowed an empty weapon; SetWeaponAmmo then activates it again.
    /// </summary>
    bool noWeapon;
    Vector3 forwardDir;

    //current gun can be change
    public void CurrentWeaponActive(int index)
    {
        foreach (GameObject weapon in weapons)
        {
            weapon.SetActive(false);
        }
        currentWeapon = index;
        //setup weapon
        foreach (GameObject weapon in weapons)
        {
            if (weapon == weapons[index])
            {
                noWeapon = false;
                myWeapon = weapon.GetComponent<WeaponComponents>();
                myWeaponSound = weapon.GetComponent<AudioSource>();
                myWeaponAnim = weapon.GetComponent<Animation>();
                myWeaponSound.volume = 1f;
                myWeapon.GetComponent<AudioSource>().clip = myWeapon.components.sounds.ready;
                if(myWeapon.gunMode == GunMode.Flamer)
                {
                    myWeapon.components.flamerParticle.emissionRate = 0;
                }
                if (myWeapon.components.miniGunbarrels)
                {
                    myWeapon.components.miniGunbarrels.GetComponent<AudioSource>().volume = 0;
                }
                weapon.SetActive(true);
                // Restarting this countdown delays the first shot after every switch by the
                // weapon's readyTime.
                readyWeaponTime = myWeapon.readyTime;
            }
            else
            {
                weapon.SetActive(false);
            }

        }
    }

    //if weapon is hide
    public IEnumerator HideWeapon()
    {
        myWeapon.GetComponent<Animation>().CrossFade(myWeapon.components.animations.hide.name);
        yield return new WaitForSeconds(0.5f);

	    if(CurrentBullets == 0 || PlayerControl.GameOver)
	    {
            noWeapon = true;
            myWeapon.gameObject.SetActive(false);
        }
    }

    //fire muzzledirs
    public IEnumerator ShowMuzzle()
    {
        myWeapon.components.muzzle.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.02f);
        myWeapon.components.muzzle.gameObject.SetActive(false);

    }
    //shell efect
    IEnumerator EjectShell()
    {
        yield return new WaitForSeconds(0.05f);
        GameObject shellInstance = (GameObject)Instantiate(myWeapon.components.shellPrefab, myWeapon.components.shellPoint.position, myWeapon.components.shellPoint.rotation);
        shellInstance.transform.parent = this.transform;
        shellInstance.GetComponent<Rigidbody>().AddRelativeForce(60, 100, 0);
        shellInstance.GetComponent<Rigidbody>().AddRelativeTorque(500, 20, 800);
        Destroy(shellInstance, 0.5f);
    }

    public void Fire()
    {
        // Does nothing until the cooldown has reached exactly zero.
        if (fireTimer == 0)
        {
            // fireSpeed scales the fire animation's playback speed.
            myWeaponAnim[myWeapon.components.animations.fire.name].speed = myWeapon.fireSpeed;
            myWeaponAnim.Play(myWeapon.components.animations.fire.name);
            if (myWeapon.components.muzzle)
            {
                StartCoroutine(ShowMuzzle());
            }
            if (myWeapon.components.shellPrefab)
            {
                StartCoroutine(EjectShell());
            }
            myWeaponSound.clip = myWeapon.components.sounds.fire;
            myWeaponSound.Play();

            //default firedir is camera.forward
            //shotgun is spreaded random
            RaycastHit hit;

            // One ray per pellet. A single-shot weapon aims exactly along the camera's forward
            // direction; a multi-pellet weapon jitters x and y by up to 0.2, which is about 11
            // degrees per axis.
            for (int i = 0; i < myWeapon.maxBulletsShot; i++)
            {
                if (myWeapon.maxBulletsShot == 1)
                {
                    forwardDir = Camera.main.transform.TransformDirection(Vector3.forward);
                }
                else
                {
                    forwardDir = Camera.main.transform.TransformDirection(new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(-0.2f, 0.2f), 1));
                }
                //hit zombie
                if (Physics.Raycast(transform.position, forwardDir, out hit, myWeapon.fireDistance))
                {
                    if (hit.collider.CompareTag("flesh"))
                    {
                        // The hit object needs a Damage method taking a float; by default
                        // SendMessage logs an error when no receiver exists.
                        hit.collider.SendMessage("Damage", myWeapon.firePower);
                        GameObject blood = (GameObject)Instantiate(bloodParticle, hit.point, Quaternion.LookRotation(hit.normal));
                        Destroy(blood, 2);
                    }
                }
            }

            //range bullet firen
            CurrentBullets -= 1;

            if (myWeapon.components.arrow)
            {
                // The arrow is hidden after a shot, and Update shows it again once fireTimer drops
                // below 0.5.
                myWeapon.components.arrow.gameObject.SetActive(false);
            }
            if (CurrentBullets == 0)
            {
                // The weapon is put away as soon as its last bullet is fired.
                StartCoroutine("HideWeapon");
            }
            fireTimer = myWeapon.fireTime;
        }
    }

    /// <summary>
    /// Awake runs before any Start, so the starting ammo and weapon exist before other scripts
    /// begin; the weapon index defaults to 5 when nothing is saved.
    /// </summary>
    void Awake()
    {
        if (MainMenuUI.ammoBoostActive == true)
        {
            CurrentBullets = Random.Range(15, 31);
        }
        else
        {
            CurrentBullets = Random.Range(10, 16);
        }
        CurrentWeaponActive(PlayerPrefs.GetInt("CurrentWeapon", 5));
    }

    //ammo for a new wave, one bullet for each zombie
    public void SetWeaponAmmo(int wave)
    {
        // For example, wave 4 adds 12 bullets, one per zombie.
        CurrentBullets += wave * 3;
        if (noWeapon)
        {
            CurrentWeaponActive(currentWeapon);
        }
    }

    void Update()
    {
        // No weapon is cached yet, so there is nothing to update.
        if (myWeapon == null)
        {
            return;
        }

        // With no bullets, all timers and effects freeze until ammo returns.
        if (CurrentBullets==0)
        {
            return;
        }

        // On game over, hides the weapon and skips firing.
        if (PlayerControl.GameOver)
        {
            StartCoroutine("HideWeapon");
            return;
        }

        //gun is ready
        if (readyWeaponTime == 0)
        {
            //if fired, wait
            if (fireTimer != 0)
            {
                fireTimer = Mathf.MoveTowards(fireTimer, 0, Time.deltaTime);
                if (myWeapon.components.arrow)
                {
                    if (fireTimer < 0.5f)
                    {
                        myWeapon.components.arrow.gameObject.SetActive(true);
                    }
                }
            }
            //or if not fired
            else
            {

                // While idle, chainsaw and flamer sounds fade out at 3 per second and the idle
                // animation returns; the flamer's emission follows the volume, so the flame dies
                // with the sound.
                switch (myWeapon.gunMode)
                {
                    case GunMode.Chainsaw:
                        myWeaponSound.volume = Mathf.MoveTowards(myWeaponSound.volume, 0, Time.deltaTime * 3f);
                        myWeaponAnim.CrossFade(myWeapon.components.animations.idle.name);
                        break;
                    case GunMode.Flamer:
                        myWeaponSound.volume = Mathf.MoveTowards(myWeaponSound.volume, 0, Time.deltaTime * 3f);
                        myWeapon.components.flamerParticle.emissionRate = myWeaponSound.volume;
                        myWeaponAnim.CrossFade(myWeapon.components.animations.idle.name);
                        break;
                }

            }
            //miniGun update
            if (myWeapon.gunMode == GunMode.MiniGun)
            {
                // The barrels turn by rotateBarrels * 5 degrees per frame, and their sound volume
                // matches the spin.
                myWeapon.components.miniGunbarrels.GetComponent<AudioSource>().volume = rotateBarrels;
                myWeapon.components.miniGunbarrels.Rotate(0, 0, rotateBarrels * -5f);
            }
            //if Shooting -> if Chainsaw or Flamer
            if (Shooting && CurrentBullets > 0)
            {
                switch (myWeapon.gunMode)
                {
                    case GunMode.Gun:
                        Fire();
                        break;
                    case GunMode.Chainsaw:
                        // The volume rises to 1 in about a third of a second while firing.
                        myWeaponSound.volume = Mathf.MoveTowards(myWeaponSound.volume, 1, Time.deltaTime * 3f);
                        Fire();
                        break;
                    case GunMode.MiniGun:
                        // Spins up over one second and fires only at full spin; releasing the
                        // trigger spins it down at the same rate.
                        rotateBarrels = Mathf.MoveTowards(rotateBarrels, 1, Time.deltaTime);
                        myWeapon.components.miniGunbarrels.GetComponent<AudioSource>().volume = rotateBarrels;
                        if (rotateBarrels == 1)
                        {
                            Fire();
                        }
                        break;
                    case GunMode.Flamer:
                        myWeaponSound.volume = Mathf.MoveTowards(myWeaponSound.volume, 1, Time.deltaTime * 3f);
                        // Emission rises to at most 10 at full volume.
                        myWeapon.components.flamerParticle.emissionRate = myWeaponSound.volume * 10;
                        Fire();
                        break;
                }
            }
            else
            {
                rotateBarrels = Mathf.MoveTowards(rotateBarrels, 0, Time.deltaTime);
            }
        }
        else
        {
            // Counts down the draw time after a switch; firing is blocked until it reaches exactly
            // 0.
            readyWeaponTime = Mathf.MoveTowards(readyWeaponTime, 0, Time.deltaTime);
        }


    }
}
