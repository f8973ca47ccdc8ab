/*
 * Runs the mage skill panel. Escape or the close button hides the panel through closeWindow, which
 * re-enables the close and skill buttons, clears Global.SkillBackFlag and calls Global.Resume.
 * Each of six level-up buttons starts a coroutine that reads Global.GetLevelPow once, raises one
 * skill level and passes the matching XP cost to Global.XPMageuse. The coroutine then sets the
 * other five level-up buttons by whether the XP left still covers that same cost, saves
 * Global.saveData and refreshes icons and labels. After Global.BUTTON_TIME2 it sets its own button
 * the same way. Start must cache GameMgr._backSkillMage before Update and closeWindow use it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class SkillMageMgr : MonoBehaviour
{
	/// <summary>
	/// Icons assigned in the Inspector. Each level-up coroutine writes its skill's sprite onto both
	/// the skill button and the detail image.
	/// </summary>
	public Sprite sprLocked;
	public Sprite sprFireBall;
	public Sprite sprAvatar;
	public Sprite sprHiddenArt;
	public Sprite sprCoinMissile;
	public Sprite sprTeleport;
	public Sprite sprStealDiamonds;
	/// <summary>
	/// Inspector multiplier applied both to the level gained and to the XP cost of each level-up.
	/// For example, a level power of 2 and a rate of 1.5 add 3 levels.
	/// </summary>
	public float rate;

	#region MonoBehaviour methods

	void Awake()
	{
	}

	void Start()
	{
		// GameObject.Find only returns active objects, so "backSkillMage" must be active in the
		// scene when Start runs. It is cached in GameMgr._backSkillMage and then hidden. Update
		// and closeWindow rely on that cached reference.
		GameMgr._backSkillMage = GameObject.Find ("backSkillMage");
		GameMgr._backSkillMage.SetActive (false);
	}
	
	private void Update() {
		// Escape only closes the panel when it sits at x = 0, which counts as on-screen.
		// closeWindow parks it at x = 10000. Escape is also ignored while "tomeiPanel" is at x =
		// 0, which is where OnClickCloseSkillMage holds it during its delayed close. This stops a
		// second close from starting.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (GameMgr._backSkillMage.transform.localPosition.x == 0.0f) {
				if(GameObject.Find("tomeiPanel").transform.localPosition.x != 0.0f ){		
					closeWindow();
					// Set only after an Escape close, not after a button close.
					Global.MsgBoxBackCount = 10;
				}			
			}
		}
	}

	#endregion
	
	
	/// <summary>
	/// Moves "tomeiPanel" to the origin first. That makes Update skip Escape until
	/// GoToCloseSkillMage has finished and moved it back out.
	/// </summary>
	public void OnClickCloseSkillMage()
	{
	
		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
		
		// Started by name, so the string must match the method name exactly. Renaming the
		// coroutine without updating this string leaves the button doing nothing at runtime.
		StartCoroutine("GoToCloseSkillMage");
	}
	
	private IEnumerator GoToCloseSkillMage()
	{
	
		// Waits Global.BUTTON_TIME before closing. "tomeiPanel" stays at x = 0 for that whole
		// time.
		yield return new WaitForSeconds(Global.BUTTON_TIME);
	
		closeWindow();
	
		// Returns "tomeiPanel" to x = 10000, which re-opens the Escape path in Update.
		GameObject.Find ("tomeiPanel").transform.localPosition = new Vector3( 10000.0f, 0.0f, 0.0f );
			
	}
	
	/// <summary>
	/// Shared close path for Escape and the close button. The panel is moved off-screen through a
	/// fresh Find by name before SetActive(false). The order matters because GameObject.Find cannot
	/// locate it once it is inactive. Global.Resume runs last, after every button and flag has been
	/// restored.
	/// </summary>
	private void closeWindow() {
		GameObject.Find ("backSkillMage").transform.localPosition = new Vector3( 10000.0f, 0.0f, 0.0f );
		
		ButtonObj canPress_ButtonObj = MyCanvas.Find<ButtonObj>("ButtonCloseSkillMage");
		canPress_ButtonObj.Enabled = true;		
		
		canPress_ButtonObj = MyCanvas.Find<ButtonObj>("ButtonSkill");
		canPress_ButtonObj.Enabled = true;	

		Global.SkillBackFlag = false;		
		
		GameMgr._backSkillMage.SetActive (false);
		Global.Resume();
	}
	

	public void OnClickUnlockFireBall()
	{
		// Coroutine started by string name. It must stay identical to the method name below, as
		// with every OnClickUnlock handler here.
		StartCoroutine("GoToUnlockFireBall");
		
		
	}

	/// <summary>
	/// Level-up for the fire ball skill; the five other coroutines repeat these steps for their own
	/// skill. levelPow is read once and used for the level gain, the cost and both affordability
	/// checks. Those checks therefore compare against the cost of the purchase just made.
	/// </summary>
	private IEnumerator GoToUnlockFireBall()
	{
		float levelPow = Global.GetLevelPow();
	
		
		Global.saveData.FireBallLV += levelPow * rate;
		
		// Cost percentage is 100 minus 4 per level of MiracleItemLVMage33, truncated to int first,
		// so 5.9 counts as 5. It is floored at 23. Level 5 gives 80. Level 19 gives 24. Level 20
		// would give 20 and is raised to 23.
		int xpRate = 100 - 4 * (int)Global.saveData.MiracleItemLVMage33;
		if (xpRate < 23) {
			xpRate = 23;
		}
		
		// Cost is levelPow * xpRate * rate. For example, 2 * 80 * 1.5 = 240. The level was already
		// raised, so it goes up whether or not XP covered this cost.
		Global.XPMageuse( levelPow * xpRate * rate );		
		// Decides whether another purchase at the same cost is affordable, then sets the five
		// other level-up buttons together. This button is left alone until after the wait.
		if (Global.saveData.XPMage < levelPow * xpRate * rate) {
			GameObject.Find ("ButtonUnlockAvatar").GetComponent<ButtonObj>().Enabled = false;
			GameObject.Find ("ButtonUnlockHiddenArt").GetComponent<ButtonObj>().Enabled = false;
			GameObject.Find ("ButtonUnlockCoinMissile").GetComponent<ButtonObj>().Enabled = false;
			GameObject.Find ("ButtonUnlockTeleport").GetComponent<ButtonObj>().Enabled = false;
			GameObject.Find ("ButtonUnlockStealDiamonds").GetComponent<ButtonObj>().Enabled = false;
		}
		else {
			GameObject.Find ("ButtonUnlockAvatar").GetComponent<ButtonObj>().Enabled = true;
			GameObject.Find ("ButtonUnlockHiddenArt").GetComponent<ButtonObj>().Enabled = true;
			GameObject.Find ("ButtonUnlockCoinMissile").GetComponent<ButtonObj>().Enabled = true;
			GameObject.Find ("ButtonUnlockTeleport").GetComponent<ButtonObj>().Enabled = true;
			GameObject.Find ("ButtonUnlockStealDiamonds").GetComponent<ButtonObj>().Enabled = true;
		}
		
		// Persists the new level and XP before any UI is touched, so later UI lookups do not
		// affect what is saved.
		FileController<SaveData>.save(Global.saveData);
		
		GameObject.Find ("ButtonSkillFireBall").GetComponent<Image>().sprite = sprFireBall;
		// The skill button is only enabled while FireBallStatus is 0. Any other value leaves its
		// enabled state as it was.
		if( Global.saveData.FireBallStatus == 0 ) {
			MyCanvas.Find<ButtonObj>("ButtonSkillFireBall").Enabled = true;
		}
		
		MyCanvas.Find<Image>("ImageFireBall").sprite = sprFireBall;
		// Shows the level now and the level after one more purchase. FireBallLV 10 with a gain of
		// 3 becomes 13 and reads "13 >> 16".
		GameObject.Find ("TextFireBallEffect").GetComponent<TextObj>().SetLabelFormat("{0} >> {1}", 
				Global.saveData.FireBallLV, Global.saveData.FireBallLV + levelPow * rate);

		// At 10,000,000 XP or more the rounded value uses scientific format, so 12345678 shows as
		// "1.23E+7". Below that the plain rounded number is shown.
		if( Global.saveData.XPMage >= 1e7f ) {
			MyCanvas.Find<TextObj>("TextXP").SetLabelFormat("XP: {0}", 
				Mathf.Round(Global.saveData.XPMage).ToString("0.##E+0") );		
		}
		else {
			MyCanvas.Find<TextObj>("TextXP").SetLabelFormat("XP: {0}", 
				Mathf.Round(Global.saveData.XPMage) );				
		}
					
		// Delay before this button is relabelled and re-evaluated. The other five were already set
		// without waiting.
		yield return new WaitForSeconds(Global.BUTTON_TIME2);
		
		// Label text uses two spaces between the words. Each coroutine writes this exact string.
		MyCanvas.Find<ButtonObj>("ButtonUnlockFireBall").FormatLabel("LEVEL  UP");
		
		// Same comparison as before the wait, using the cost computed at the start. It is not
		// recomputed from the current level power.
		if (Global.saveData.XPMage < levelPow * xpRate * rate) {
			GameObject.Find ("ButtonUnlockFireBall").GetComponent<ButtonObj>().Enabled = false;
		}
		else {
			GameObject.Find ("ButtonUnlockFireBall").GetComponent<ButtonObj>().Enabled = true;
		}
		
					
		
	}
	
	
	public void OnClickUnlockAvatar()
	{
		// Starts by name; must match GoToUnlockAvatar exactly.
		StartCoroutine ("GoToUnlockAvatar"); 
	}
	
	/// <summary>
	/// Same steps as the fire ball coroutine, applied to AvatarLV, AvatarStatus and the avatar
	/// sprite. The buttons toggled before the wait are the five other than ButtonUnlockAvatar.
	/// </summary>
	private IEnumerator GoToUnlockAvatar()
	{
		float levelPow = Global.GetLevelPow();
		
		
		Global.saveData.AvatarLV += levelPow * rate;
		
		int xpRate = 100 - 4 * (int)Global.saveData.MiracleItemLVMage33;
		if (xpRate < 23) {
			xpRate = 23;
		}
		// Same cost formula, so the avatar level-up costs the same XP as a fire ball level-up at
		// equal level power.
		Global.XPMageuse( levelPow * xpRate * rate );
		
		if (Global.saveData.XPMage < levelPow * xpRate * rate) {
			GameObject.Find ("ButtonUnlockFireBall").GetComponent<ButtonObj>().Enabled = false;
			GameObject.Find ("ButtonUnlockHiddenArt").GetComponent<ButtonObj>().Enabled = false;
			GameObject.Find ("ButtonUnlockCoinMissile").GetComponent<ButtonObj>().Enabled = false;
			GameObject.Find ("ButtonUnlockTeleport").GetComponent<ButtonObj>().Enabled = false;
			GameObject.Find ("ButtonUnlockStealDiamonds").GetComponent<ButtonObj>().Enabled = false;
		}
		else {
			GameObject.Find ("ButtonUnlockFireBall").GetComponent<ButtonObj>().Enabled = true;
			GameObject.Find ("ButtonUnlockHiddenArt").GetComponent<ButtonObj>().Enabled = true;
			GameObject.Find ("ButtonUnlockCoinMissile").GetComponent<ButtonObj>().Enabled = true;
			GameObject.Find ("ButtonUnlockTeleport").GetComponent<ButtonObj>().Enabled = true;
			GameObject.Find ("ButtonUnlockStealDiamonds").GetComponent<ButtonObj>().Enabled = true;
		}
		
		
		
		FileController<SaveData>.save(Global.saveData);
		
		GameObject.Find("ButtonSkillAvatar").GetComponent<Image>().sprite = sprAvatar;
		if( Global.saveData.AvatarStatus == 0 ) {
			MyCanvas.Find<ButtonObj>("ButtonSkillAvatar").Enabled = true;
		}
		
		MyCanvas.Find<Image>("ImageAvatar").sprite = sprAvatar;
		// Label reads the raised AvatarLV and that value plus one more gain.
		GameObject.Find ("TextAvatarEffect").GetComponent<TextObj>().SetLabelFormat("{0} >> {1}", 
				Global.saveData.AvatarLV, Global.saveData.AvatarLV + levelPow * rate);		

		if( Global.saveData.XPMage >= 1e7f ) {
			MyCanvas.Find<TextObj>("TextXP").SetLabelFormat("XP: {0}", 
				Mathf.Round(Global.saveData.XPMage).ToString("0.##E+0") );		
		}
		else {
			MyCanvas.Find<TextObj>("TextXP").SetLabelFormat("XP: {0}", 
				Mathf.Round(Global.saveData.XPMage) );				
		}
		
		yield return new WaitForSeconds(Global.BUTTON_TIME2);
		
		
		MyCanvas.Find<ButtonObj>("ButtonUnlockAvatar").FormatLabel("LEVEL  UP");
		
		if (Global.saveData.XPMage < levelPow * xpRate * rate) {
			GameObject.Find ("ButtonUnlockAvatar").GetComponent<ButtonObj>().Enabled = false;
		}
		else {
			GameObject.Find ("ButtonUnlockAvatar").GetComponent<ButtonObj>().Enabled = true;
		}
		
	}
		
	public void OnClickUnlockHiddenArt()
	{
		// Starts by name; must match GoToUnlockHiddenArt exactly.
		StartCoroutine ("GoToUnlockHiddenArt"); 
	}
	
	/// <summary>
	/// Same steps, applied to HiddenArtLV, HiddenArtStatus and its sprite. ButtonUnlockHiddenArt is
	/// left out of the first toggle.
	/// </summary>
	private IEnumerator GoToUnlockHiddenArt()
	{
		float levelPow = Global.GetLevelPow();
		
		
		Global.saveData.HiddenArtLV += levelPow * rate;
		
		int xpRate = 100 - 4 * (int)Global.saveData.MiracleItemLVMage33;
		if (xpRate < 23) {
			xpRate = 23;
		}
		Global.XPMageuse( levelPow * xpRate * rate );
		
		if (Global.saveData.XPMage < levelPow * xpRate * rate) {
			GameObject.Find ("ButtonUnlockFireBall").GetComponent<ButtonObj>().Enabled = false;
			GameObject.Find ("ButtonUnlockAvatar").GetComponent<ButtonObj>().Enabled = false;
			GameObject.Find ("ButtonUnlockCoinMissile").GetComponent<ButtonObj>().Enabled = false;
			GameObject.Find ("ButtonUnlockTeleport").GetComponent<ButtonObj>().Enabled = false;
			GameObject.Find ("ButtonUnlockStealDiamonds").GetComponent<ButtonObj>().Enabled = false;
		}
		else {
			GameObject.Find ("ButtonUnlockFireBall").GetComponent<ButtonObj>().Enabled = true;
			GameObject.Find ("ButtonUnlockAvatar").GetComponent<ButtonObj>().Enabled = true;
			GameObject.Find ("ButtonUnlockCoinMissile").GetComponent<ButtonObj>().Enabled = true;
			GameObject.Find ("ButtonUnlockTeleport").GetComponent<ButtonObj>().Enabled = true;
			GameObject.Find ("ButtonUnlockStealDiamonds").GetComponent<ButtonObj>().Enabled = true;
		}
		
		
		
		// Saved right after the level and XP change, as in the other coroutines.
		FileController<SaveData>.save(Global.saveData);
		
		GameObject.Find("ButtonSkillHiddenArt").GetComponent<Image>().sprite = sprHiddenArt;
		if( Global.saveData.HiddenArtStatus == 0 ) {
			MyCanvas.Find<ButtonObj>("ButtonSkillHiddenArt").Enabled = true;
		}
		
		MyCanvas.Find<Image>("ImageHiddenArt").sprite = sprHiddenArt;
		GameObject.Find ("TextHiddenArtEffect").GetComponent<TextObj>().SetLabelFormat("{0} >> {1}", 
				Global.saveData.HiddenArtLV, Global.saveData.HiddenArtLV + levelPow * rate);		

		if( Global.saveData.XPMage >= 1e7f ) {
			MyCanvas.Find<TextObj>("TextXP").SetLabelFormat("XP: {0}", 
				Mathf.Round(Global.saveData.XPMage).ToString("0.##E+0") );		
		}
		else {
			MyCanvas.Find<TextObj>("TextXP").SetLabelFormat("XP: {0}", 
				Mathf.Round(Global.saveData.XPMage) );				
		}		

		// After this wait, only ButtonUnlockHiddenArt is relabelled and re-enabled or disabled.
		yield return new WaitForSeconds(Global.BUTTON_TIME2);	
		
		
		MyCanvas.Find<ButtonObj>("ButtonUnlockHiddenArt").FormatLabel("LEVEL  UP");
		
		if (Global.saveData.XPMage < levelPow * xpRate * rate) {
			GameObject.Find ("ButtonUnlockHiddenArt").GetComponent<ButtonObj>().Enabled = false;
		}
		else {
			GameObject.Find ("ButtonUnlockHiddenArt").GetComponent<ButtonObj>().Enabled = true;
		}
		
		
	}	
	
	
	public void OnClickUnlockCoinMissile()
	{
		// Starts by name; must match GoToUnlockCoinMissile exactly.
		StartCoroutine ("GoToUnlockCoinMissile"); 
	}
	
	/// <summary>
	/// Same steps, applied to CoinMissileLV, CoinMissileStatus and its sprite.
	/// ButtonUnlockCoinMissile is set only after the wait.
	/// </summary>
	private IEnumerator GoToUnlockCoinMissile()
	{
		float levelPow = Global.GetLevelPow();
		
		
		Global.saveData.CoinMissileLV += levelPow * rate;
		
		int xpRate = 100 - 4 * (int)Global.saveData.MiracleItemLVMage33;
		if (xpRate < 23) {
			xpRate = 23;
		}
		Global.XPMageuse( levelPow * xpRate * rate );
		
		if (Global.saveData.XPMage < levelPow * xpRate * rate) {
			GameObject.Find ("ButtonUnlockFireBall").GetComponent<ButtonObj>().Enabled = false;
			GameObject.Find ("ButtonUnlockAvatar").GetComponent<ButtonObj>().Enabled = false;
			GameObject.Find ("ButtonUnlockHiddenArt").GetComponent<ButtonObj>().Enabled = false;
			GameObject.Find ("ButtonUnlockTeleport").GetComponent<ButtonObj>().Enabled = false;
			GameObject.Find ("ButtonUnlockStealDiamonds").GetComponent<ButtonObj>().Enabled = false;
		}
		else {
			GameObject.Find ("ButtonUnlockFireBall").GetComponent<ButtonObj>().Enabled = true;
			GameObject.Find ("ButtonUnlockAvatar").GetComponent<ButtonObj>().Enabled = true;
			GameObject.Find ("ButtonUnlockHiddenArt").GetComponent<ButtonObj>().Enabled = true;
			GameObject.Find ("ButtonUnlockTeleport").GetComponent<ButtonObj>().Enabled = true;
			GameObject.Find ("ButtonUnlockStealDiamonds").GetComponent<ButtonObj>().Enabled = true;
		}
		
		
		
		FileController<SaveData>.save(Global.saveData);
		
		GameObject.Find("ButtonSkillCoinMissile").GetComponent<Image>().sprite = sprCoinMissile;
		// The skill button is enabled only when CoinMissileStatus is 0.
		if( Global.saveData.CoinMissileStatus == 0 ) {
			MyCanvas.Find<ButtonObj>("ButtonSkillCoinMissile").Enabled = true;
		}
		
		MyCanvas.Find<Image>("ImageCoinMissile").sprite = sprCoinMissile;
		GameObject.Find ("TextCoinMissileEffect").GetComponent<TextObj>().SetLabelFormat("{0} >> {1}", 
				Global.saveData.CoinMissileLV, Global.saveData.CoinMissileLV + levelPow * rate);		

		if( Global.saveData.XPMage >= 1e7f ) {
			MyCanvas.Find<TextObj>("TextXP").SetLabelFormat("XP: {0}", 
				Mathf.Round(Global.saveData.XPMage).ToString("0.##E+0") );		
		}
		else {
			MyCanvas.Find<TextObj>("TextXP").SetLabelFormat("XP: {0}", 
				Mathf.Round(Global.saveData.XPMage) );				
		}	

		yield return new WaitForSeconds(Global.BUTTON_TIME2);
		
		
		MyCanvas.Find<ButtonObj>("ButtonUnlockCoinMissile").FormatLabel("LEVEL  UP");
		
		if (Global.saveData.XPMage < levelPow * xpRate * rate) {
			GameObject.Find ("ButtonUnlockCoinMissile").GetComponent<ButtonObj>().Enabled = false;
		}
		else {
			GameObject.Find ("ButtonUnlockCoinMissile").GetComponent<ButtonObj>().Enabled = true;
		}
		
		
	}			
	
	
	public void OnClickUnlockTeleport()
	{
		// Starts by name; must match GoToUnlockTeleport exactly.
		StartCoroutine ("GoToUnlockTeleport"); 
	}
	
	/// <summary>
	/// Same steps, applied to TeleportLV, TeleportStatus and its sprite. ButtonUnlockTeleport is
	/// set only after the wait.
	/// </summary>
	private IEnumerator GoToUnlockTeleport()
	{
		float levelPow = Global.GetLevelPow();
		
		
		Global.saveData.TeleportLV += levelPow * rate;
		
		int xpRate = 100 - 4 * (int)Global.saveData.MiracleItemLVMage33;
		if (xpRate < 23) {
			xpRate = 23;
		}
		Global.XPMageuse( levelPow * xpRate * rate );
		
		if (Global.saveData.XPMage < levelPow * xpRate * rate) {
			GameObject.Find ("ButtonUnlockFireBall").GetComponent<ButtonObj>().Enabled = false;
			GameObject.Find ("ButtonUnlockAvatar").GetComponent<ButtonObj>().Enabled = false;
			GameObject.Find ("ButtonUnlockHiddenArt").GetComponent<ButtonObj>().Enabled = false;
			GameObject.Find ("ButtonUnlockCoinMissile").GetComponent<ButtonObj>().Enabled = false;
			GameObject.Find ("ButtonUnlockStealDiamonds").GetComponent<ButtonObj>().Enabled = false;
		}
		else {
			GameObject.Find ("ButtonUnlockFireBall").GetComponent<ButtonObj>().Enabled = true;
			GameObject.Find ("ButtonUnlockAvatar").GetComponent<ButtonObj>().Enabled = true;
			GameObject.Find ("ButtonUnlockHiddenArt").GetComponent<ButtonObj>().Enabled = true;
			GameObject.Find ("ButtonUnlockCoinMissile").GetComponent<ButtonObj>().Enabled = true;
			GameObject.Find ("ButtonUnlockStealDiamonds").GetComponent<ButtonObj>().Enabled = true;
		}
		
		
		
		FileController<SaveData>.save(Global.saveData);
		
		GameObject.Find("ButtonSkillTeleport").GetComponent<Image>().sprite = sprTeleport;
		if( Global.saveData.TeleportStatus == 0 ) {
			MyCanvas.Find<ButtonObj>("ButtonSkillTeleport").Enabled = true;
		}
		
		MyCanvas.Find<Image>("ImageTeleport").sprite = sprTeleport;
		GameObject.Find ("TextTeleportEffect").GetComponent<TextObj>().SetLabelFormat("{0} >> {1}", 
				Global.saveData.TeleportLV, Global.saveData.TeleportLV + levelPow * rate);		

		// Same 1e7 threshold for switching the XP text to scientific format.
		if( Global.saveData.XPMage >= 1e7f ) {
			MyCanvas.Find<TextObj>("TextXP").SetLabelFormat("XP: {0}", 
				Mathf.Round(Global.saveData.XPMage).ToString("0.##E+0") );		
		}
		else {
			MyCanvas.Find<TextObj>("TextXP").SetLabelFormat("XP: {0}", 
				Mathf.Round(Global.saveData.XPMage) );				
		}	
		
		yield return new WaitForSeconds(Global.BUTTON_TIME2);
		
		
		MyCanvas.Find<ButtonObj>("ButtonUnlockTeleport").FormatLabel("LEVEL  UP");
		
		if (Global.saveData.XPMage < levelPow * xpRate * rate) {
			GameObject.Find ("ButtonUnlockTeleport").GetComponent<ButtonObj>().Enabled = false;
		}
		else {
			GameObject.Find ("ButtonUnlockTeleport").GetComponent<ButtonObj>().Enabled = true;
		}
		
		
	}			
		
	public void OnClickUnlockStealDiamonds()
	{
		// Starts by name; must match GoToUnlockStealDiamonds exactly.
		StartCoroutine ("GoToUnlockStealDiamonds"); 
	}
	
	/// <summary>
	/// Same steps, applied to StealDiamondsLV, StealDiamondsStatus and its sprite.
	/// ButtonUnlockStealDiamonds is set only after the wait.
	/// </summary>
	private IEnumerator GoToUnlockStealDiamonds()
	{
		float levelPow = Global.GetLevelPow();
	
		
		Global.saveData.StealDiamondsLV += levelPow * rate;

		int xpRate = 100 - 4 * (int)Global.saveData.MiracleItemLVMage33;
		if (xpRate < 23) {
			xpRate = 23;
		}		
		Global.XPMageuse( levelPow * xpRate * rate );	
		
		// Toggles the five other level-up buttons by whether the remaining XP covers the same cost
		// again.
		if (Global.saveData.XPMage < levelPow * xpRate * rate) {
			GameObject.Find ("ButtonUnlockFireBall").GetComponent<ButtonObj>().Enabled = false;
			GameObject.Find ("ButtonUnlockAvatar").GetComponent<ButtonObj>().Enabled = false;
			GameObject.Find ("ButtonUnlockHiddenArt").GetComponent<ButtonObj>().Enabled = false;
			GameObject.Find ("ButtonUnlockCoinMissile").GetComponent<ButtonObj>().Enabled = false;
			GameObject.Find ("ButtonUnlockTeleport").GetComponent<ButtonObj>().Enabled = false;
		}
		else {
			GameObject.Find ("ButtonUnlockFireBall").GetComponent<ButtonObj>().Enabled = true;
			GameObject.Find ("ButtonUnlockAvatar").GetComponent<ButtonObj>().Enabled = true;
			GameObject.Find ("ButtonUnlockHiddenArt").GetComponent<ButtonObj>().Enabled = true;
			GameObject.Find ("ButtonUnlockCoinMissile").GetComponent<ButtonObj>().Enabled = true;
			GameObject.Find ("ButtonUnlockTeleport").GetComponent<ButtonObj>().Enabled = true;
		}
		
	
		FileController<SaveData>.save(Global.saveData);
		
		GameObject.Find("ButtonSkillStealDiamonds").GetComponent<Image>().sprite = sprStealDiamonds;
		if( Global.saveData.StealDiamondsStatus == 0 ) {
			MyCanvas.Find<ButtonObj>("ButtonSkillStealDiamonds").Enabled = true;
		}
		
		
		MyCanvas.Find<Image>("ImageStealDiamonds").sprite = sprStealDiamonds;
		GameObject.Find ("TextStealDiamondsEffect").GetComponent<TextObj>().SetLabelFormat("{0} >> {1}", 
				Global.saveData.StealDiamondsLV, Global.saveData.StealDiamondsLV + levelPow * rate);		

		if( Global.saveData.XPMage >= 1e7f ) {
			MyCanvas.Find<TextObj>("TextXP").SetLabelFormat("XP: {0}", 
				Mathf.Round(Global.saveData.XPMage).ToString("0.##E+0") );		
		}
		else {
			MyCanvas.Find<TextObj>("TextXP").SetLabelFormat("XP: {0}", 
				Mathf.Round(Global.saveData.XPMage) );				
		}		
		
		yield return new WaitForSeconds(Global.BUTTON_TIME2);
		
		
		MyCanvas.Find<ButtonObj>("ButtonUnlockStealDiamonds").FormatLabel("LEVEL  UP");
		
		// Compares against the cost computed before the wait, as the other coroutines do.
		if (Global.saveData.XPMage < levelPow * xpRate * rate) {
			GameObject.Find ("ButtonUnlockStealDiamonds").GetComponent<ButtonObj>().Enabled = false;
		}
		else {
			GameObject.Find ("ButtonUnlockStealDiamonds").GetComponent<ButtonObj>().Enabled = true;
		}
		
	}				
	
	
}
