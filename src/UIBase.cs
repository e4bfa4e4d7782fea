/*
 * Base for popups. Start scales the object by the screen ratio. Close destroys the popup, removes
 * it from the manager and its history, shows the history popup, then fires any close callback.
 */
using UnityEngine;

public class UIBase : MonoBehaviour {

	public delegate void CloseCallback();
	private CloseCallback m_closeCallback;

	public virtual void Start()
	{
		Vector3 scale = new Vector3(1f, 1f, 1f);
		scale.x *= Singleton<GameManager>.instance.GetScreenRatio();
		scale.y *= Singleton<GameManager>.instance.GetScreenRatio();
		
		transform.localScale = scale;
		TweenScale tweenScale = gameObject.transform.GetComponent<TweenScale>();
		if(tweenScale != null)
		{
			// Makes a scale tween end at the ratio-scaled size instead of one.
			tweenScale.to = scale;
		}

	}

	public virtual void Show()
	{
	}

	public virtual void Close()
	{
		SoundManager.instance.PlayEffect(eEffectSoundType.PopupClose);
		Destroy(gameObject);
		// Destroy takes effect at the end of the frame, so the name is still readable here. The
		// key drops the last seven characters, the length of Unity's "(Clone)" suffix.
		string key = gameObject.name.Substring(0, gameObject.name.Length - 7);
		Singleton<PopupManager>.instance.RemovePopup(key);
		Singleton<PopupManager>.instance.RemoveHistoryPopup(gameObject);
		Singleton<PopupManager>.instance.ShowHistoryPopup();

		if(m_closeCallback != null)
			m_closeCallback();
	}

	public virtual void Hide()
	{
		gameObject.SetActive(false);
	}

	public virtual void SetCloseCallback(CloseCallback callback)
	{
		m_closeCallback = callback;
	}
}
