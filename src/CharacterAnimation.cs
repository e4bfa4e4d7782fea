using UnityEngine;

/// <summary>
/// Frame animation of the UISprite on the same object: while enabled it shows namePrefix_1,
/// namePrefix_2, ... namePrefix_frameCount in turn, frameTime seconds each, and starts over.
/// </summary>
public class CharacterAnimation : MonoBehaviour
{
	public string namePrefix = string.Empty;
	public int frameCount = 2;
	public float frameTime = 0.5f;

	UISprite m_sprite;
	string m_currPrefix;
	int m_frame;
	float m_time;

	void OnEnable()
	{
		// Callers show namePrefix_1 themselves before they enable the animation.
		m_frame = 1;
		m_time = 0f;
	}

	void Update()
	{
		if(string.IsNullOrEmpty(namePrefix) || frameCount < 1)
			return;

		if(m_sprite == null)
			m_sprite = GetComponent<UISprite>();
		if(m_sprite == null)
			return;

		// A new prefix starts again from its first frame.
		if(namePrefix != m_currPrefix)
		{
			m_currPrefix = namePrefix;
			m_frame = 1;
			m_time = 0f;
			m_sprite.spriteName = namePrefix + "_1";
			return;
		}

		m_time += Time.deltaTime;
		if(m_time < frameTime)
			return;

		m_time -= frameTime;
		m_frame = (m_frame % frameCount) + 1;
		m_sprite.spriteName = namePrefix + "_" + m_frame;
	}
}
