using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows a rewarded video; when it has been watched to the end, AdfuriMovRewaMgr pays out the
/// reward of that pattern (1 treasure box, 2 continue).
/// </summary>
public class UniAdScript : MonoBehaviour
{
	public void StartUniAd(int pattern)
	{
		if (!Advertisement.isInitialized) {
			Advertisement.Initialize(Global.UNIAD_GAMEID);
		}
		ShowOptions options = new ShowOptions();
		options.resultCallback = result => {
			if (result == ShowResult.Finished) {
				GameObject.Find("AdfuriMovRewaMgr").GetComponent<AdfuriMovRewaMgr>().AfterAd(pattern);
			}
		};
		Advertisement.Show("rewardedVideo", options);
	}
}
