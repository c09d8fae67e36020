/*
 * This scrolls the material's texture horizontally at 0.01 offset units per second. It stops
 * during game over, pause, or while the popup manager is active.
 */
using UnityEngine;

public class ScrollingBg : MonoBehaviour {
    public GameObject _popupmanager;
	private float scrollingoffset;

    void Update()
    {
        if (PlayerScript.mb_gameOver || PlayerScript.mb_ApplicationIsPause)
            return;
        if (_popupmanager.activeInHierarchy)
            return;
		// The offset drawn is the value from before this frame's increment. Reaching 3 takes about
		// 300 seconds, after which the offset goes back to 0.
		float currentdistance = scrollingoffset;
		scrollingoffset += 0.01f * Time.deltaTime;
		if (currentdistance >= 3f)
			scrollingoffset = 0f;
		renderer.material.mainTextureOffset = new Vector2(currentdistance,0);
    }
}
