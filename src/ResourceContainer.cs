/*
 * Holds a set of prefab and texture references in public fields so that they can be assigned in
 * the Unity Inspector and read from one component. Start and Update are empty, so the component
 * does nothing on its own. Each reference stays exactly as assigned.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
public class ResourceContainer : MonoBehaviour {
	/// <summary>
	/// Nothing here assigns these fields in code, so each one is null until it is set in the
	/// Inspector or by other code. A missing assignment only shows up when something tries to use
	/// that field.
	/// </summary>
	public GameObject _fireball;
	public GameObject _bindAir;
	public GameObject _quickAura;
	public GameObject _skillStatusPrefab;
	public GameObject _itemButtonPrefab;
	public GameObject _itemPrefab;
	public GameObject _clockUpPrefab;
	public GameObject _boardPrefab;
	public GameObject _weaponButtonPrefab;
	public GameObject _reloadGagePrefab;
	public GameObject eventWindowPrefab;
	public GameObject blankWindowPrefab;
	public GameObject battlePanelAllyPrefab;
	public GameObject battlePanelEnemyPrefab;
	public GameObject battleStagePrefab;
	public GameObject damageCountPrefab;
	public GameObject skillEffect1Prefab;
	public GameObject skillEffect2Prefab;
	public GameObject skillEffect3Prefab;
	public GameObject eventScenarioPrefab;
	public GameObject movableMarkerPrefab;
	public GameObject skillCardPrefab;
	public GameObject startBattleButtonPrefab;
	public GameObject selectedPartyMarkerPrefab;
	public GameObject areaClearPrefab;
	public GameObject targetMarkPrefab;
	public GameObject selectMarkerPrefab;
	public GameObject buffPrefab;
	public GameObject equipMarkPrefab;
	public GameObject cardContainerPrefab;
	public GameObject manaContainerPrefab;
	public GameObject shieldBuffIconPrefab;
	public GameObject attackBuffIconPrefab;
	public GameObject shieldEffectPrefab;
	public GameObject attackEffectPrefab;
	public GameObject yellowEffectPrefab;
	public GameObject debuffIconPrefab;
	public GameObject manaGenerateIconPrefab;
	public GameObject lightningPrefab;
	public GameObject flamePrefab;
	public GameObject scoreBoardPrefab;
	public GameObject forceIconPrefab;
	public GameObject turnBannerPrefab;
	public GameObject shieldBreakPrefab;
	public GameObject cardDetailPrefab;
	public GameObject attackDownPrefab;
	public GameObject organizeButtonPrefab;
	public GameObject _circlePrefab;
	public GameObject _pawnPrefab;

	public GameObject coverPrefab;
	public GameObject tileAnbientPrefab;
	public GameObject torch1Prefab;
	public GameObject torch2Prefab;
	public GameObject footAuraPrefab;

	public GameObject masterShieldBuffIconPrefab;
	/// <summary>
	/// These two fields are typed Texture rather than GameObject, so the Inspector accepts only
	/// texture assets in them.
	/// </summary>
	public Texture allyBaseTexture;
	public Texture enemyBaseTexture;
	public GameObject costAveragePrefab;
	public GameObject progressBox;
	public GameObject progressPopup;
	public GameObject base4Prefab;
	public GameObject wakeUpEffectPrefab;
	public GameObject attackUpEffectPrefab;
	public GameObject shieldUpEffectPrefab;
	public GameObject freezeEffectPrefab;
	public GameObject poisonEffectPrefab;
	public GameObject drawCardEffectPrefab;
	/// <summary>
	/// fireballPrefab is a separate field from _fireball above, and freezeboltPrefab2 is separate
	/// from freezeboltPrefab, so each must be assigned on its own.
	/// </summary>
	public GameObject fireballPrefab;
	public GameObject fireballHitPrefab;
	public GameObject lightningHitPrefab;
	public GameObject boltPrefab;
	public GameObject coinPrefab;
	public GameObject smokeEffectPrefab;
	public GameObject freezeboltPrefab;
	public GameObject freezeboltPrefab2;
	public GameObject cannonBallPrefab;
	public GameObject shurikenPrefab;
	public GameObject arrowPrefab;
	public GameObject arrowRainPrefab;
	public GameObject bonePrefab;
	public GameObject poisonPrefab;
	public GameObject buildupPrefab;
	public GameObject lancePrefab;
	public GameObject kasaPrefab;
	public GameObject miyamotoWavePrefab;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
