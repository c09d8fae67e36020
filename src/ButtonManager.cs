using UnityEngine;

/// <summary>
/// Base of PopupManager. A mouse-button release is cast as a ray through the orthographic menu
/// camera, and the object hit is handed to OnSelectedEvent, as PopUpHandler does for Btn_Pause.
/// </summary>
public class ButtonManager : MonoBehaviour
{
	RaycastHit hit;

	void Update()
	{
		if (Input.GetMouseButtonUp(0))
		{
			Ray ray = GameObject.Find("OrthoGraphicMenuCamera").GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hit, Mathf.Infinity))
			{
				OnSelectedEvent(hit.collider.gameObject);
			}
		}
	}

	public virtual void OnSelectedEvent(GameObject item)
	{
	}
}
