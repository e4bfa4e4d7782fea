// Stand-in for the Android Native plugin's camera (AndroidCamera): a plain stand-in for a service, not the real plugin.
// SaveScreenshotToGallery succeeds one frame later: OnScreenShotReady gets a small texture, then OnImageSaved reports success.
using System;
using UnityEngine;

public class GallerySaveResult
{
	public bool IsSucceeded;
}

public class AndroidCamera : SA_Singleton<AndroidCamera>
{
	public event Action<GallerySaveResult> OnImageSaved;
	public event Action<Texture2D> OnScreenShotReady;

	public void SaveScreenshotToGallery(string name)
	{
		EngineHost.NextFrame(delegate
		{
			// The texture comes first: the game's camera popup only opens while its camera flag is still set.
			Texture2D texture = new Texture2D(72, 128, TextureFormat.RGB24, false);
			if (OnScreenShotReady != null)
				OnScreenShotReady(texture);

			Console.WriteLine("[phone] screenshot saved to gallery");
			GallerySaveResult result = new GallerySaveResult();
			result.IsSucceeded = true;
			if (OnImageSaved != null)
				OnImageSaved(result);
		});
	}
}
