/*
 * Creates popups from prefabs named after their UIBase type, parents them under the "UI Root"
 * object and tracks them in a dictionary keyed by the type's full name. A separate history list
 * holds popups that can be reactivated later. A single shared top-popup reference decides what
 * CloseTopPopup closes. Show, both Close overloads, RemovePopup, AddHistoryPopup and
 * ShowHistoryPopup each set or clear that reference.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopupManager : Singleton<PopupManager>
{
	/// <summary>
	/// Popup acted on by CloseTopPopup. It is set by Show with enableBackBtn, by AddHistoryPopup
	/// and by ShowHistoryPopup. Closing or removing a popup whose name doesn't start with
	/// "TutorialPopup" clears it.
	/// </summary>
	GameObject m_topPopup;
	/// <summary>
	/// Looked up by name on the first Show and reused by every later call.
	/// </summary>
	GameObject m_UIRoot;
	/// <summary>
	/// Kept in insertion order; ShowHistoryPopup reactivates the last entry, and AddHistoryPopup
	/// refuses duplicates.
	/// </summary>
	List<GameObject> m_historyPopupList = new List<GameObject>();
	/// <summary>
	/// Keyed by typeof(T).ToString(), so at most one popup of each type is tracked at a time.
	/// </summary>
	Dictionary<string, GameObject> m_popupList = new Dictionary<string, GameObject>();

	void OnDestroy()
	{
		m_historyPopupList.Clear();
		m_historyPopupList = null;
		m_popupList.Clear();
		m_popupList = null;
		m_topPopup = null;
	}

	/// <summary>
	/// Only forgets the tracked popups; it neither closes nor destroys them.
	/// </summary>
	public void Clear()
	{
		m_historyPopupList.Clear();
		m_popupList.Clear();
		m_topPopup = null;
	}

	/// <summary>
	/// Loads the prefab at Defines.PREFAB_PATH plus the type name, instantiates it under the UI
	/// root and calls Show on its T component. Returns null if the prefab, the instance or the
	/// component is missing.
	/// </summary>
	public T Show<T>(bool enableBackBtn = false) where T : UIBase
	{
		string path = Defines.PREFAB_PATH + typeof(T).ToString();
		Object rawObj = Resources.Load(path);
		if (rawObj == null)
		{
			Debug.Log("PopupManager:: Show - rawObj is null. path: " + path);
			return null;
		}
		GameObject obj = Object.Instantiate(rawObj) as GameObject;
		if (obj == null)
		{
			Debug.Log("PopupManager:: Show - obj is null. path: " + path);
			return null;
		}
		if (m_UIRoot == null)
			m_UIRoot = GameObject.Find("UI Root");
		// Reparenting keeps the world transform, so the local scale is reset to 1 right after.
		obj.transform.parent = m_UIRoot.transform;
		obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		T popup = obj.GetComponent<T>();
		if (popup == null)
		{
			Debug.Log("PopupManager:: Show - popup is null. path: " + path);
			return null;
		}
		popup.Show();
		// If a popup of this type is already tracked, the new instance is still shown and
		// returned. It is not registered, and the top popup stays as it was.
		if (m_popupList.ContainsKey(typeof(T).ToString()))
		{
			Debug.Log("PopupManager:: Show - m_popupList is Already Exist. path : " + typeof(T).ToString());
		}
		else
		{
			m_popupList.Add(typeof(T).ToString(), obj);
			if (enableBackBtn == true)
				m_topPopup = obj;
		}
		return popup;
	}

	/// <summary>
	/// Expects the key Show used, the type's full name; unknown keys are ignored.
	/// </summary>
	public void Close(string key)
	{
		if (m_popupList.ContainsKey(key) == false)
			return;

		UIBase popup = m_popupList[key].GetComponent<UIBase>();
		if (popup != null)
			popup.Close();

		m_popupList.Remove(key);

		// A popup whose name starts with "TutorialPopup" leaves the top-popup reference as it is;
		// any other popup clears it.
		if (popup.name.StartsWith("TutorialPopup") == false)
			m_topPopup = null;
	}

	public void Close<T>() where T : UIBase
	{
		string key = typeof(T).ToString();
		if (m_popupList.ContainsKey(key) == false)
			return;

		UIBase popup = m_popupList[key].GetComponent<UIBase>();
		if (popup != null)
			popup.Close();

		m_popupList.Remove(key);

		if (popup.name.StartsWith("TutorialPopup") == false)
			m_topPopup = null;
	}

	/// <summary>
	/// Stops tracking the popup without calling its Close.
	/// </summary>
	public void RemovePopup(string key)
	{
		if (m_popupList.ContainsKey(key) == false)	return;
		if (m_popupList[key].name.StartsWith("TutorialPopup") == false)
			m_topPopup = null;
		m_popupList.Remove(key);
	}

	/// <summary>
	/// Also makes the object the top popup. An object already in the list changes nothing, not even
	/// the top popup.
	/// </summary>
	public void AddHistoryPopup(GameObject obj)
	{
		if( m_historyPopupList.Contains(obj) == true )
			return;
		m_historyPopupList.Add(obj);
		m_topPopup = obj;
	}

	public void RemoveHistoryPopup(GameObject obj)
	{
		if( m_historyPopupList.Contains(obj) == false )
			return;
		m_historyPopupList.Remove(obj);
	}

	/// <summary>
	/// Reactivates the most recent history entry without removing it from the list; an empty list
	/// does nothing.
	/// </summary>
	public void ShowHistoryPopup()
	{
		if( m_historyPopupList.Count <= 0 )
			return;
		GameObject obj = m_historyPopupList[m_historyPopupList.Count-1];
		obj.SetActive(true);
		m_topPopup = obj;
	}

	public bool IsContainPopup<T>() where T : UIBase
	{
		if (m_popupList.ContainsKey(typeof(T).ToString()))
			return true;
		return false;
	}

	public int GetCurrentPopupCount()
	{
		return m_popupList.Count;
	}

	/// <summary>
	/// Does nothing when no top popup is set.
	/// </summary>
	public void CloseTopPopup()
	{
		if( m_topPopup == null )
			return;
		UIBase popup = m_topPopup.GetComponent<UIBase>();
		if(popup != null)
			popup.Close();
	}
}
