using UnityEngine;

public class ScreenshotScript : MonoBehaviour
{
	[SerializeField] private RectTransform screen;
	
	private void Start()
	{

	}

	void Update()
	{
		// Space calls Screenshot and logs once per key press.
		if (Input.GetKeyDown(KeyCode.Space))
		{
            Screenshot();
            Debug.Log("Screenshotted");
		}
	}

	private void Screenshot()
	{
	}
}
