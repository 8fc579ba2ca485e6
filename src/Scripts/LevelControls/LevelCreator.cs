/*
 * Sets up the chosen level when the scene starts and then runs an endless wave loop. Start reads
 * the saved level index and calls InstatiateLevel, which switches on that level's root, lighting,
 * fog and ambient sound, then spawns the first wave. Update counts the objects tagged "flesh"
 * every frame. When one or none are left, it raises the wave, records a new best wave, shows the
 * wave text, and spawns waveLevel * 3 zombies through SpawnZombie and CreateZombie. The same level
 * index, 1 to 4, picks the array slots that InstatiateLevel reads and the spawn-point group that
 * CreateZombie uses.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelCreator : MonoBehaviour
{
    /// <summary>
    /// Groups the level's looping and one-shot audio sources so they can be assigned in the
    /// Inspector; InstatiateLevel picks which loop each level starts.
    /// </summary>
    [System.Serializable]
    public class MySoundManager
    {
        public AudioSource Rain;
        public AudioSource Dock_horn;
        public AudioSource Dock_water;
        public AudioSource Canal_alarm;
        public AudioSource Wave_dramatic;
    }

    /// <summary>
    /// Level roots at indices 0 to 3. Each case in InstatiateLevel activates one of them and
    /// deactivates the other three, so at least four entries are needed.
    /// </summary>
    public Transform[] levels;
    /// <summary>
    /// Spawn points grouped by level: 0-2 for level 1, 3-5 for level 2, 6-8 for level 3 and 9-11
    /// for level 4, so CreateZombie needs at least twelve entries.
    /// </summary>
    public Transform[] spawnPositions;
    /// <summary>
    /// Prefabs are picked uniformly at random, and each one needs a ZombieControl component because
    /// CreateZombie writes to it right after instantiating.
    /// </summary>
    public GameObject[] zombies;
    /// <summary>
    /// Read at index level - 1, as is fogColors.
    /// </summary>
    public Material[] skyBoxes;
    public Color[] fogColors;
    public MySoundManager sounds;
    public Transform player;
    public GameObject rainPrefab;
    public Text waveText;

    /// <summary>
    /// Current wave number; each wave spawns waveLevel * 3 zombies, so wave 5 spawns 15.
    /// </summary>
    int waveLevel = 1; //zombies plus wave
    int currentLevel = 1; //1-canal, 2-yaklassic, 3-laboratory, 4-dock
    /// <summary>
    /// Seconds accumulated in Update; only used to derive gameTime.
    /// </summary>
    float time;
    [HideInInspector]
    public float gameTime;
    /// <summary>
    /// Refilled every frame by the tag search in Update; only its length is used.
    /// </summary>
    GameObject[] spawnZombies;


    /// <summary>
    /// Instantiates one random zombie prefab near a random spawn point of the given level, hands
    /// its ZombieControl the player transform and PlayerControl, and parents it under this object.
    /// A level outside 1-4 spawns nothing.
    /// </summary>
    public void CreateZombie(int level)
    {
        switch (level)
        {
            case 1: //canal
                // The integer Random.Range excludes the maximum, so this picks point 0, 1 or 2.
                // Points 0 and 1 scatter zombies up to 0.5 units on x and 7 units on z; point 2
                // uses the reverse, so spawns fall along narrow strips.
                int point = UnityEngine.Random.Range(0, 3);
                if (point == 0)
                {
                    GameObject Zombie = Instantiate(zombies[UnityEngine.Random.Range(0, zombies.Length)], new Vector3(spawnPositions[0].position.x + Random.Range(-0.5f, 0.5f), spawnPositions[0].position.y, spawnPositions[0].position.z + Random.Range(-7f,7f)), Quaternion.Euler(0, 0, 0)) as GameObject;
                    Zombie.GetComponent<ZombieControl>().player = player;
                    Zombie.GetComponent<ZombieControl>().pscript = player.GetComponent<PlayerControl>();
                    Zombie.transform.parent = this.transform;
                }
                else if (point == 1)
                {
                    GameObject Zombie = Instantiate(zombies[UnityEngine.Random.Range(0, zombies.Length)], new Vector3(spawnPositions[1].position.x + Random.Range(-0.5f, 0.5f), spawnPositions[1].position.y, spawnPositions[1].position.z + Random.Range(-7f, 7f)), Quaternion.Euler(0, 0, 0)) as GameObject;
                    Zombie.GetComponent<ZombieControl>().player = player;
                    Zombie.GetComponent<ZombieControl>().pscript = player.GetComponent<PlayerControl>();
                    Zombie.transform.parent = this.transform;
                }
                else
                {
                    GameObject Zombie = Instantiate(zombies[UnityEngine.Random.Range(0, zombies.Length)], new Vector3(spawnPositions[2].position.x + Random.Range(-7f, 7f), spawnPositions[2].position.y, spawnPositions[2].position.z + Random.Range(-0.5f, 0.5f)), Quaternion.Euler(0, 0, 0)) as GameObject;
                    Zombie.GetComponent<ZombieControl>().player = player;
                    Zombie.GetComponent<ZombieControl>().pscript = player.GetComponent<PlayerControl>();
                    Zombie.transform.parent = this.transform;
                }
                break;

            case 2: //yaklassic
                // Returns 3, 4 or 5. The spawn is offset up to 3 units on x and z and keeps the
                // point's height.
                int point1 = Random.Range(3, 6);
                GameObject Zombie1 = Instantiate(zombies[UnityEngine.Random.Range(0, zombies.Length)], new Vector3(spawnPositions[point1].position.x + Random.Range(-3f, 3f), spawnPositions[point1].position.y, spawnPositions[point1].position.z + Random.Range(-3f, 3f)), Quaternion.Euler(0, 0, 0)) as GameObject;
                Zombie1.GetComponent<ZombieControl>().player = player;
                Zombie1.GetComponent<ZombieControl>().pscript = player.GetComponent<PlayerControl>();
                Zombie1.transform.parent = this.transform;
                break;

            case 3: //laboratory
                // Returns spawn point 6, 7 or 8.
                int point2 = Random.Range(6, 9);
                GameObject Zombie2 = Instantiate(zombies[UnityEngine.Random.Range(0, zombies.Length)], new Vector3(spawnPositions[point2].position.x + Random.Range(-3f, 3f), spawnPositions[point2].position.y, spawnPositions[point2].position.z + Random.Range(-3f, 3f)), Quaternion.Euler(0, 0, 0)) as GameObject;
                Zombie2.GetComponent<ZombieControl>().player = player;
                Zombie2.GetComponent<ZombieControl>().pscript = player.GetComponent<PlayerControl>();
                Zombie2.transform.parent = this.transform;
                break;

            case 4: //dock
                // Returns spawn point 9, 10 or 11.
                int point3 = Random.Range(9, 12);
                GameObject Zombie3 = Instantiate(zombies[UnityEngine.Random.Range(0, zombies.Length)], new Vector3(spawnPositions[point3].position.x + Random.Range(-3f, 3f), spawnPositions[point3].position.y, spawnPositions[point3].position.z + Random.Range(-3f, 3f)), Quaternion.Euler(0, 0, 0)) as GameObject;
                Zombie3.GetComponent<ZombieControl>().player = player;
                Zombie3.GetComponent<ZombieControl>().pscript = player.GetComponent<PlayerControl>();
                Zombie3.transform.parent = this.transform;
                break;
        }
    }


    /// <summary>
    /// Spawns count zombies in the level read by Start; a count of zero or less spawns none.
    /// </summary>
    public void SpawnZombie(int count)
    {
        for (int i = 0; i<count; i++)
        {
            CreateZombie(currentLevel);
        }
    }


    /// <summary>
    /// Applies the level's skybox, fog color and fog range, starts its looping ambient sound,
    /// toggles the rain object and activates only that level's root. Levels 2 and 4 reuse their fog
    /// color as ambient light; levels 1 and 3 use grey.
    /// </summary>
    public void InstatiateLevel(int level)
    {
        switch (level)
        {
            case 1:
                RenderSettings.skybox = skyBoxes[0];
                RenderSettings.fogColor = fogColors[0];
                RenderSettings.ambientLight = Color.grey;
                RenderSettings.fogStartDistance = 20;
                RenderSettings.fogEndDistance = 25;

                sounds.Canal_alarm.loop = true;
                sounds.Canal_alarm.Play();
                rainPrefab.SetActive(false);

                levels[0].gameObject.SetActive(true);
                levels[1].gameObject.SetActive(false);
                levels[2].gameObject.SetActive(false);
                levels[3].gameObject.SetActive(false);
            break;

            case 2:
                RenderSettings.skybox = skyBoxes[1];
                RenderSettings.fogColor = fogColors[1];
                RenderSettings.ambientLight = fogColors[1];
                RenderSettings.fogStartDistance = 60;
                RenderSettings.fogEndDistance = 65;

                sounds.Rain.loop = true;
                sounds.Rain.Play();
                rainPrefab.SetActive(true);

                levels[0].gameObject.SetActive(false);
                levels[1].gameObject.SetActive(true);
                levels[2].gameObject.SetActive(false);
                levels[3].gameObject.SetActive(false);
            break;

            case 3:
                RenderSettings.skybox = skyBoxes[2];
                RenderSettings.fogColor = fogColors[2];
                RenderSettings.ambientLight = Color.grey;
                RenderSettings.fogStartDistance = 26;
                RenderSettings.fogEndDistance = 28;

                sounds.Rain.loop = true;
                sounds.Rain.Play();
                rainPrefab.SetActive(true);

                levels[0].gameObject.SetActive(false);
                levels[1].gameObject.SetActive(false);
                levels[2].gameObject.SetActive(true);
                levels[3].gameObject.SetActive(false);
            break;

            case 4:
                RenderSettings.skybox = skyBoxes[3];
                RenderSettings.fogColor = fogColors[3];
                RenderSettings.ambientLight = fogColors[3];
                RenderSettings.fogStartDistance = 60;
                RenderSettings.fogEndDistance = 65;

                sounds.Dock_water.loop = true;
                sounds.Dock_water.Play();
                rainPrefab.SetActive(false);
                // Starts the horn 20 seconds after the level loads and repeats it every 20
                // seconds. The call goes by method name, so renaming PlayHornSound stops the horn
                // without any error.
                InvokeRepeating("PlayHornSound", 20, 20);

                levels[0].gameObject.SetActive(false);
                levels[1].gameObject.SetActive(false);
                levels[2].gameObject.SetActive(false);
                levels[3].gameObject.SetActive(true);
            break;
        }
    }

    public void PlayHornSound()
    {
        sounds.Dock_horn.Play();
    }

    void Start()
    {
        // Falls back to level 1 when nothing is saved. A value outside 1-4 leaves no level root
        // active and makes CreateZombie spawn nothing.
        currentLevel = PlayerPrefs.GetInt("ChoosedLevel",1);
        InstatiateLevel(currentLevel);

        //if wave = 5 mode active
        if (MainMenuUI.startWaveActive == true)
        {
            // With the menu's wave-5 start flag set, the first wave spawns 15 zombies instead of
            // 3.
            waveLevel = 5;
        }
        else
        {
            waveLevel = 1;
        }

        waveText.text = "Wave " + waveLevel.ToString();
        SpawnZombie(waveLevel * 3);
    }

    void Update()
    {
        // Searches the whole scene for every object tagged "flesh" on each frame.
        spawnZombies = GameObject.FindGameObjectsWithTag("flesh");
        // A new wave starts while one zombie may still be alive. If the spawned prefabs carry the
        // "flesh" tag, the new wave raises the count above one again, and the next wave waits
        // until it drops back.
        if (spawnZombies.Length <= 1)
        {
            sounds.Wave_dramatic.Play();
            waveLevel += 1;
            // The record is written as soon as the wave number passes it; for example, with 7
            // stored, reaching wave 8 saves 8.
            if (waveLevel > PlayerPrefs.GetInt("BestWave", 1))
            {
                PlayerPrefs.SetInt("BestWave", waveLevel);
            }
            waveText.text = "Wave " + waveLevel.ToString();
            // The wave text object needs an Animator with a "startwave" trigger.
            waveText.gameObject.GetComponent<Animator>().SetTrigger("startwave");
            SpawnZombie(waveLevel * 3);
            // SetWeaponAmmo adds waveLevel * 3 bullets, the same as the number of zombies just
            // spawned.
            player.GetComponent<WeaponsControl>().SetWeaponAmmo(waveLevel);
        }

        time += Time.deltaTime;
        gameTime = Mathf.Clamp(2 - time, 0.5f, 2);
    }
}
