using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The desk of one grade. Work put on it is done one piece after another while it works. The
/// player's desk reports each finished piece with its grade's salary and exp; a junior's desk
/// pays only when the player presses the junior, and reports the end of its work.
/// </summary>
public class Desk : MonoBehaviour
{
	public delegate void ClickMyDeskCallback();
	public delegate void RemoveWorkCallback(int grade, int workCount, int remainWorkCount, int rewardMoney, int rewardExp);

	// Work a piece needs; the player does workSpeed * workAbility a second, a junior
	// 1 + upgradeLowRankWorkAbility, and a tap on the player's desk 1 + touchWorkAbility.
	private const float WORK_AMOUNT = 3f;
	private const float FEVER_TIME_WORK_RATE = 3f;

	// 기본 값
	public eGrade grade;
	public int m_workCount;

	// The grade of the one who gave each piece, oldest first.
	List<int> m_workList = new List<int>();
	bool m_isWorking;
	bool m_isFeverTime;
	float m_progress;

	ClickMyDeskCallback m_clickMyDeskCallback;
	RemoveWorkCallback m_removeWorkCallback;

	void Update()
	{
		if(!m_isWorking)
			return;

		if(Singleton<GameManager>.instance.isGamePause || Singleton<GameManager>.instance.isGameEnd)
			return;

		PlayerInfo info = Singleton<GameManager>.instance.myPlayerInfo;
		float rate = IsMyDesk() ? info.workSpeed * info.workAbility : 1 + info.upgradeLowRankWorkAbility;
		if(m_isFeverTime)
			rate *= FEVER_TIME_WORK_RATE;

		m_progress += rate * Time.deltaTime;
		if(m_progress >= WORK_AMOUNT)
		{
			m_progress -= WORK_AMOUNT;
			FinishWork(false);
		}
	}

	public void SetClickMyDeskCallback(ClickMyDeskCallback callback)
	{
		m_clickMyDeskCallback = callback;
	}

	public void SetRemoveWorkCallback(RemoveWorkCallback callback)
	{
		m_removeWorkCallback = callback;
	}

	public void AddWork(eGrade giverGrade, int workCount)
	{
		for(int i = 0; i < workCount; i++)
			m_workList.Add((int)giverGrade);
		m_workCount = m_workList.Count;
	}

	public void DoWork()
	{
		m_isWorking = (m_workCount > 0);
	}

	// The player presses a working junior: one piece is done at once and paid.
	public void HardWorkLowRank()
	{
		if(Singleton<GameManager>.instance.isGamePause || Singleton<GameManager>.instance.isGameEnd)
			return;

		if(m_workCount > 0)
			FinishWork(true);
	}

	public void StartFeverTime()
	{
		m_isFeverTime = true;
	}

	public void EndFeverTime()
	{
		m_isFeverTime = false;
	}

	public void Clear()
	{
		m_workList.Clear();
		m_workCount = 0;
		m_isWorking = false;
		m_progress = 0f;
	}

	// "<desk grade>,<giver grade>,<giver grade>,..." or empty when there is no work.
	public string GetWorkListStr()
	{
		if(m_workCount == 0)
			return string.Empty;

		return (int)grade + "," + string.Join(",", m_workList);
	}

	public void SetWorkListStr(string str)
	{
		// The first entry is the grade of the desk the work was saved from.
		Clear();
		string[] workStr = str.Split(new char[] { ',' });
		for(int i = 1; i < workStr.Length; i++)
			m_workList.Add(int.Parse(workStr[i]));
		m_workCount = m_workList.Count;

		// The player's work count is not saved; it follows the work on the player's desk.
		if(IsMyDesk())
		{
			PlayerInfo info = Singleton<GameManager>.instance.myPlayerInfo;
			info.AddWork(m_workCount - info.currWorkCount);
		}
	}

	// Tap handler of the desk.
	public void OnClickDesk()
	{
		if(Singleton<GameManager>.instance.isGamePause || Singleton<GameManager>.instance.isGameEnd)
			return;

		if(!IsMyDesk())
			return;

		// Back at the desk the player works, and the tap speeds the work on.
		if(m_workCount > 0)
		{
			m_isWorking = true;
			m_progress += 1 + Singleton<GameManager>.instance.myPlayerInfo.touchWorkAbility;
		}

		if(m_clickMyDeskCallback != null)
			m_clickMyDeskCallback();
	}

	bool IsMyDesk()
	{
		return (int)grade == Singleton<GameManager>.instance.myPlayerInfo.grade;
	}

	void FinishWork(bool isHardWork)
	{
		m_workList.RemoveAt(0);
		m_workCount = m_workList.Count;
		if(m_workCount == 0)
		{
			m_isWorking = false;
			m_progress = 0f;
		}

		GradeData data = Singleton<GameManager>.instance.GetGradeData(grade);
		if(IsMyDesk())
		{
			Singleton<GameManager>.instance.myPlayerInfo.FinishWork(1);
			if(m_removeWorkCallback != null)
				m_removeWorkCallback((int)grade, 1, m_workCount, data.rewardMoney, data.rewardExp);
		}
		else if(isHardWork || m_workCount == 0)
		{
			// A junior earns on presses only; the end of its work comes with no pay.
			if(m_removeWorkCallback != null)
				m_removeWorkCallback((int)grade, isHardWork ? 1 : 0, m_workCount, data.rewardMoney, data.rewardExp);
		}
	}
}
