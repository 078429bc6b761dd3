using UnityEngine;
using Steamworks;
/// <summary>
/// Requests Steam stats at start, logs store callbacks and sets achievements by number.
/// </summary>
public class steamScript : MonoBehaviour {
	private bool m_bRequestedStats;
	protected Callback<UserAchievementStored_t> m_UserAchievementStored;
	private CGameID m_GameID;
	
	// Use this for initialization
	void Start () {
		if (SteamManager.Initialized){
			m_GameID = new CGameID(SteamUtils.GetAppID());
			string name = SteamFriends.GetPersonaName();
			if (!m_bRequestedStats)
			{
				bool bSuccess = SteamUserStats.RequestCurrentStats();
				
				// This function should only return false if we weren't logged in, and we already checked that.
				// But handle it being false again anyway, just ask again later.
				m_bRequestedStats = bSuccess;
				if (m_bRequestedStats) Debug.Log ("Steam Requested Stats Call -> Success");
			}
		}
		// Kept in a field so the callback stays registered. It is created even when Steam is not
		// initialized.
		m_UserAchievementStored = Callback<UserAchievementStored_t>.Create(OnAchievementStored);
	}
	private void OnAchievementStored(UserAchievementStored_t pCallback)
	{
		Debug.Log ("Achievement '" + pCallback.m_rgchAchievementName + "' callback");
		
		// make sure it's for us
		if ((ulong)m_GameID == pCallback.m_nGameID)
		{
			// A max progress of 0 marks a full unlock rather than a progress update.
			if (pCallback.m_nMaxProgress == 0)
			{
				Debug.Log ("Achievement '" + pCallback.m_rgchAchievementName + "' unlocked!");
			}
			else
			{
				Debug.Log ("Achievement '" + pCallback.m_rgchAchievementName + "' progress callback, (" + pCallback.m_nCurProgress + "," + pCallback.m_nMaxProgress + ")");
			}
		}
	}
	// Update is called once per frame
	void Update () {
		
	}
	public void setAchivement (int achivementNum){
		// 0 gives "odysseus_S1E1_ach01" and 9 gives "odysseus_S1E1_ach10".
		string achivementName="odysseus_S1E1_ach"+(achivementNum+1).ToString("00");
		if (SteamManager.Initialized)
		{
			Debug.Log ("Steam ach:"+achivementName);
			SteamUserStats.SetAchievement(achivementName);
			// StoreStats is needed for the set achievement to reach Steam.
			SteamUserStats.StoreStats();
		}
		
	}
}
