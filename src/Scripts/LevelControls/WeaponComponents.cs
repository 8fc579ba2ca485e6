/*
 * Holds one weapon's settings and scene references for WeaponsControl: gun mode, timings, damage,
 * range, pellet count, clips, sounds and effect transforms. Muzzle, arrow, shell and barrels are
 * checked before use in WeaponsControl, so they can stay empty on weapons that lack them.
 */
using UnityEngine;

public class WeaponComponents : MonoBehaviour {

    //all weapon components on hierarchy
    [System.Serializable]
    public class WComponents
    {
        public Animations animations;
        public Sounds sounds;

        public Transform shellPoint;
        public GameObject shellPrefab;
        public ParticleSystem flamerParticle;
        public Transform muzzle;
        public Transform arrow;
        public Transform miniGunbarrels;
    }

    //all weapon animations
    [System.Serializable]
    public class Animations
    {
        public AnimationClip idle;
        public AnimationClip fire;
        public AnimationClip hide;
    }

    //all weapon sounds
    [System.Serializable]
    public class Sounds
    {
        public AudioClip ready;
        public AudioClip fire;
    }

    public GunMode gunMode;
    public WComponents components;
    public float readyTime = 1f;
    public float fireTime = 1f;
    public float fireSpeed = 1f;
    public float fireDistance = 100f;
    public float firePower = 50f;
    //spread for shotgun
    public int maxBulletsShot = 1;
}
