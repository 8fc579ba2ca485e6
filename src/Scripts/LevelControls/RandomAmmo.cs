/*
 * Each ammo pickup shows one weapon chosen at random from the indices whose "BoughtWeapon" key
 * equals 1; PlayerControl reads randomWeapon when the pickup is touched.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomAmmo : MonoBehaviour
{
    [HideInInspector]
    public int randomWeapon;
    public GameObject[] weapons;
    /// <summary>
    /// Filled in Start with the indices of owned weapons.
    /// </summary>
    public List<int> randomList;

    private void Start()
    {
        for (int i = 0; i< weapons.Length; i++)
        {
            if (PlayerPrefs.GetInt("BoughtWeapon"+i.ToString()) == 1)
            {
                randomList.Add(i);
            }
        }

        randomWeapon = randomList[Random.Range(0, randomList.Count)];
        weapons[randomWeapon].SetActive(true);
    }
}
