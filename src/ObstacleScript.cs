/*
 * Each frame while the game runs, this checks the obstacle's x distance ahead of the horse. On
 * first getting within mf_maxDistance, it sets a static flag that asks for the next obstacle to be
 * generated. It destroys itself once it is 10 units behind the horse, and it can spin like a drum
 * or a hay bale.
 */
using UnityEngine;

public class ObstacleScript : MonoBehaviour
{
    GameObject mg_Player;
    public float mf_maxDistance;

    bool mb_check = true;//to check whether to generate new obstacle or not

    int mi_rotationSpeed = 2;
    public bool mb_canRotate_Hay;
    public bool mb_canRotate_Drum;
    int mi_rotationCounter;

    void Start()
    {
        // An object named "Horse_Prefab" must exist at Start, because Update reads its position
        // every frame.
        mg_Player = GameObject.Find("Horse_Prefab");
        mb_check = true;
    }
    void Update()
    {
        if (PlayerScript.mb_gameOver || PlayerScript.mb_ApplicationIsPause)
            return;
        // Clearing mb_check makes the request happen at most once per obstacle.
        if (gameObject.transform.position.x - mg_Player.transform.position.x < mf_maxDistance && mb_check)
        {
            ObstaclesGeneration.mb_generateObstacle = true;
            mb_check = false;
        }
        if (gameObject.transform.position.x - mg_Player.transform.position.x < -10.0f)
        {
            Destroy(gameObject);
        }

        //rotate
        if (mb_canRotate_Drum)
        {
            mi_rotationCounter++;
            // The angle grows 2 degrees per frame, so the spin speed depends on the frame rate:
            // 120 degrees per second at 60 fps.
            gameObject.transform.eulerAngles = new Vector3(0, 0, mi_rotationCounter * mi_rotationSpeed);
        }
        if (mb_canRotate_Hay)
        {
            mi_rotationCounter++;
            gameObject.transform.eulerAngles = new Vector3(-mi_rotationCounter * mi_rotationSpeed, 90, 0);
        }
    }
}
