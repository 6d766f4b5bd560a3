/*
 * Before other scripts run, fits the main orthographic camera to the screen shape. The
 * width/height aspect ratio is checked against ascending thresholds, and the first one it falls
 * under picks a camera size and a small downward shift of the camera.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour
{
	public static float m_OffsetWallLeftRight = -2f;

	private void Awake()
	{
		float num = Camera.main.orthographicSize * Screen.width / Screen.height;
		num = Camera.main.orthographicSize * 10f / num;
		// The float cast avoids integer division. For example, 1080x1920 gives 0.5625, which falls
		// under the 0.566 threshold: size 15, lowered 0.5.
		float aspect = (float)Screen.width / Screen.height;
		// The narrowest screens get the largest size, 17.3, and the biggest drop, 1 unit.
		if (aspect < 0.48913043478260876)
		{
			Camera.main.orthographicSize = 17.3f;
			Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y - 1f, Camera.main.transform.position.z);
		}
		else if (aspect < 0.5027932960893855)
		{
			Camera.main.orthographicSize = 16.5f;
			Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y - 1f, Camera.main.transform.position.z);
		}
		else if (aspect < 0.5660377358490566)
		{
			Camera.main.orthographicSize = 15f;
			Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y - 0.5f, Camera.main.transform.position.z);
		}
		else if (aspect < 0.6122448979591836)
		{
			Camera.main.orthographicSize = 15f;
			Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y - 0.5f, Camera.main.transform.position.z);
		}
		else if (aspect < 0.6289308176100629)
		{
			Camera.main.orthographicSize = 15f;
			Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y - 0.5f, Camera.main.transform.position.z);
		}
		else if (aspect < 0.6896551724137931)
		{
			Camera.main.orthographicSize = 15f;
			Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y - 0.5f, Camera.main.transform.position.z);
		}
		else if (aspect < 0.7692307692307693)
		{
			Camera.main.orthographicSize = 15f;
			Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y - 0.5f, Camera.main.transform.position.z);
		}
		else
		{
			// Aspects of 0.769 or more end here with size 17.
			Camera.main.orthographicSize = 17f;
			Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y - 0.5f, Camera.main.transform.position.z);
		}
	}

	private void Update()
	{
	}
}
