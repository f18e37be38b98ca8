/*
 * Shows the players found during matchmaking. SetData or RefreshView stores the latest
 * s2c_match_players message. Once OpenView's window loads, GetUIWindowViewBase caches the view,
 * hides the currency bar and renders the stored message.
 */
using UnityEngine;

public class MatchingCtrl : UISingleton<MatchingCtrl>, ISystemCtrl
{
	public UIMatchingView m_UIMatchingView = null;
	private ZalviTix.s2c_match_players dat = null;
	/// <summary>
	/// Slot total shown after the player count.
	/// </summary>
	private int IconNum = 6;
	public bool bMatching;
	
	public MatchingCtrl()
	{
	}

	public void SetData(ZalviTix.s2c_match_players _dat)
	{
		dat = _dat;
	}
	
	public void OpenView(UIASSETS_ID type)
	{
		UISingleton<UIViewUtil>.Instance.OpenWindow(type, GetUIWindowViewBase);
	}
	
	private void GetUIWindowViewBase(GameObject obj)
	{
		m_UIMatchingView = obj.GetComponent<UIMatchingView>();
		UISingleton<CurrencyResCtrl>.Instance.Hide ();
		RefreshView (dat);
	}

	public void RefreshView(ZalviTix.s2c_match_players _dat)
	{
		dat = _dat;
		// bMatching is set even when nothing can be drawn yet; BeforeOnDestroy clears it.
		bMatching = true;
		// The stored data is kept when the view is null, so GetUIWindowViewBase can draw it after
		// load.
		if (dat == null || m_UIMatchingView == null)
		{
			return;
		}

		// type 0 uses the personalList slots and any other type the TeamList slots; each entry's
		// slotid picks its slot index.
		if (dat.type == 0) {
			m_UIMatchingView.tuanzhan.SetActive(false);
			m_UIMatchingView.luandou.SetActive(true);
			for (int num = 0; num < dat.dat.Length; num ++) {
				m_UIMatchingView.personalList[dat.dat[num].slotid].Init(dat.dat[num]);
			}
		}else {
			m_UIMatchingView.tuanzhan.SetActive(true);
			m_UIMatchingView.luandou.SetActive(false);
			for (int num = 0; num < dat.dat.Length; num ++) {
				m_UIMatchingView.TeamList[dat.dat[num].slotid].Init(dat.dat[num]);
			}
		}
		// Example: 4 entries show as 4/6.
		m_UIMatchingView.SetMatchNum (dat.dat.Length + "/" + IconNum);
	}

	public void BeforeOnDestroy()
	{
		bMatching = false;
		// Turns off the effect object on every slot of both lists.
		if (m_UIMatchingView.TeamList != null) {
			for (int num = 0; num < m_UIMatchingView.TeamList.Count; num ++) {
				m_UIMatchingView.TeamList[num].effect.SetActive(false);
			}
		}
		if (m_UIMatchingView.personalList != null) {
			for (int num = 0; num < m_UIMatchingView.personalList.Count; num ++) {
				m_UIMatchingView.personalList[num].effect.SetActive(false);
			}
		}
	}
}
