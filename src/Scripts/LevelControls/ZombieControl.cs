/*
 * Each frame walks the enemy straight at the player over the ground, at half speed while
 * MainMenuUI.slowZombieActive is set; the weapon hit that first takes health to zero or below
 * counts one kill and destroys it.
 */
using UnityEngine;

public class ZombieControl : MonoBehaviour
{
    [HideInInspector]
    public Transform player;
    [HideInInspector]
    public PlayerControl pscript;
    public float health = 100f;
    public float speed = 2f;

    void Start()
    {
        //zombies left behind are dropped
        GetComponent<DestroyObject>().player = player;
    }

    void Update()
    {
        //walk to the player, slower with the perk
        float step = MainMenuUI.slowZombieActive ? speed / 2 : speed;
        Vector3 target = new Vector3(player.position.x, transform.position.y, player.position.z);
        transform.position = Vector3.MoveTowards(transform.position, target, step * Time.deltaTime);
    }

    //hit by a weapon
    public void Damage(float power)
    {
        // Later hits on a dead enemy stop here, so a kill counts only once.
        if (health <= 0)
        {
            return;
        }
        health -= power;
        if (health <= 0)
        {
            GamePlayUI.EnemysKill++;
            Destroy(gameObject);
        }
    }
}
