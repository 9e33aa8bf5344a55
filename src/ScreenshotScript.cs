/*
 * Pressing Space saves a PNG of the region covered by the screen RectTransform into
 * Application.persistentDataPath.
 */
using System.IO;
using UnityEngine;

public class ScreenshotScript : MonoBehaviour
{
	[SerializeField] private RectTransform screen;
	
	private void Start()
	{

	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Space))
		{
            Screenshot();
            Debug.Log("Screenshotted");
		}
	}

	/// <summary>
	/// Saves the area of the screen rect as a PNG in the persistent data folder.
	/// </summary>
	private void Screenshot()
	{
		Rect area = screen.rect;
		Texture2D screenTexture = new Texture2D((int)area.width, (int)area.height, TextureFormat.RGB24, true);
		// ReadPixels copies from the current render target to the texture's origin. The source
		// corner is the world position plus the rect's offset from its pivot.
		screenTexture.ReadPixels(new Rect(screen.position.x + area.x, screen.position.y + area.y, area.width, area.height), 0, 0);
		screenTexture.Apply();

		byte[] dataToSave = screenTexture.EncodeToPNG();
		Destroy(screenTexture);

		// File names use local time to the second, so two shots within the same second write to
		// the same file.
		string destination = Path.Combine(Application.persistentDataPath, System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
		File.WriteAllBytes(destination, dataToSave);
	}
}
