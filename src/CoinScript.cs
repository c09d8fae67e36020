/*
 * When the horse's jaw or body enters the trigger, the coin adds one to a static count. It then
 * spawns a particle effect at that collider, destroys the effect after one second, and deactivates
 * itself.
 */
using UnityEngine;

public class CoinScript : MonoBehaviour {
    /// <summary>
    /// Because the count is static, it is shared by all coins and survives scene loads.
    /// </summary>
    public static int cointcount = 0;
    public GameObject mb_particlePrefab;
   
   
 

    void Awake()
    {
     
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "horseJaw" || other.gameObject.name == "Horse_Prefab")
        {
            cointcount += 1;
            GameObject go = Instantiate(mb_particlePrefab) as GameObject;
            go.transform.position = other.transform.position;
            Destroy(go ,1.0f);
            gameObject.SetActive(false);
        }
    }
}
