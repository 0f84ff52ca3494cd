/*
 * Hides its button where leaderboards are unsupported; otherwise a click opens the leaderboard and
 * logs a "setting" analytics event.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class RankBtn : MonoBehaviour
{
	void Start ()
	{
		if(!GameApplication.Instance.leaderboardSupported)
		{
			gameObject.SetActive(false);
		}

		gameObject.GetComponent<Button>().onClick.AddListener(OnGameCenterClick);
	}


	void OnGameCenterClick()
	{
		GameApplication.Instance.ShowLeaderboard();

		GameApplication.Instance.UnityAnalyticsCustom("setting", new Dictionary<string, object>(){
            { "type","GameCenter"}
        });
	}
}
