/*
 * Runs the map view of the menu. It closes the master-selection bag, places the player's saved
 * master pawn and the enemy masters along a path of tiles, and animates the camera, start box and
 * katana with DOTween and HOTween. setMasters places the boss and moves the camera according to
 * globalGameState. On tween completion it calls endSetMasters, which sets breakMaster and then
 * either plays breakEnemyMaster (after a battle) or katanaIn, and finally appearProgress. Tiles
 * are indexed as totalTileNumber - 1 - gameBattleCount, so the path is walked from the end of
 * tileVectorArray towards index 0 as battles increase. The chosen master is persisted under
 * "savedMasterPawn", and katanaCameraPosition must be set before katanaIn tweens to it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Holoville.HOTween;
using UnityEngine;

public partial class RockManager : MonoBehaviour
{
	/// <summary>
	/// Enters the "language" state and shows the close button near the bottom edge. It then shrinks
	/// the button to 0.4 and bounces it back to its former scale, re-enabling tap on completion.
	/// </summary>
	public void setCloseLanguageButton()
	{
		this._gameState = "language";
		this._closeLanguageButton.gameObject.SetActiveRecursively(true);
		// y is -h/2 + h/2 * 0.1, which is 10% of the half-height above the bottom; for
		// screenVector.y = 1136 that is -568 + 56.8 = -511.2.
		Vector3 endValue = new Vector3(0f, -(this.screenVector.y / 2f) + this.screenVector.y / 2f * 0.1f, 0f);
		// Captured before the scale is forced to 0.4, so the tween returns the button to its
		// prefab scale.
		Vector3 localScale = this._closeLanguageButton.localScale;
		this._closeLanguageButton.localPosition = endValue;
		this._closeLanguageButton.localScale = new Vector3(0.4f, 0.4f, 0.4f);
		HOTween.To(this._closeLanguageButton, 0.5f, new TweenParms().Prop("localScale", localScale).Ease(EaseType.EaseOutBounce).OnComplete(this._menu.setEnableTap));
	}

	public void closeLanguageButtonOff()
	{
		// Parks the button far off screen at x = 3000 as well as deactivating it.
		this._closeLanguageButton.transform.localPosition = new Vector3(3000f, 0f, 0f);
		this._closeLanguageButton.gameObject.SetActiveRecursively(false);
	}

	private void closeButtonAppear()
	{
		this.coinIn();
		this.speedOut();
		this._selectMasterButton.SetActiveRecursively(false);
		this._menu.setEnableTap();
	}

	public void closeButtonDisappear()
	{
		this._menu.bagState = "close";
		this._menu.setEnableTap();
		this._menu.closeBagAnimation();
		this.vsButtonOn();
	}

	/// <summary>
	/// Both inner branches load the saved master (default 0) and place it identically; in the
	/// "resumeToMenu" state nothing is placed here.
	/// </summary>
	public void setPawnSelectedMasterOnStart(Transform _t, int cardNum)
	{
		UnityEngine.Debug.Log("======= setPawnSelectedMasterOnStart ========");
		UnityEngine.Debug.Log("globalGameState " + this.globalGameState);
		if (this.globalGameState != "resumeToMenu")
		{
			if (this.globalGameState == "battleToMenu")
			{
				this.savedMasterPawn = this._saveData.loadDataInt("savedMasterPawn", 0);
				UnityEngine.Debug.Log("savedMasterPawn " + this.savedMasterPawn.ToString());
				this.setPawnSelectedMaster(_t, this.savedMasterPawn);
			}
			else
			{
				this.savedMasterPawn = this._saveData.loadDataInt("savedMasterPawn", 0);
				UnityEngine.Debug.Log("savedMasterPawn " + this.savedMasterPawn.ToString());
				this.setPawnSelectedMaster(_t, this.savedMasterPawn);
			}
		}
	}

	/// <summary>
	/// Shared teardown for every closeBag variant: it hides the selection UI, destroys the deck
	/// pawns and returns the camera and start box to their map poses.
	/// </summary>
	private void closeBagAfter()
	{
		this._leaf3.Stop();
		this.coinOut();
		this.speedIn();
		this._quitButton.SetActive(true);
		this._menu.masterSelectClose();
		this._menu.setIsMasterSelect();
		this._cameraMasterSelect.SetActiveRecursively(false);
		this._selectMasterButton.transform.localPosition = new Vector3(1000f, -560f, 0f);
		this._selectMasterButton.SetActiveRecursively(false);
		// Object.Destroy is deferred to the end of the frame, so childCount stays fixed during
		// this loop and indexing by i reaches every child. DestroyUI runs first so each pawn's UI
		// is removed with it.
		for (int i = 0; i < this._masterDeckContainer.childCount; i++)
		{
			PawnController pawn = this._masterDeckContainer.GetChild(i).GetComponent<PawnController>();
			pawn.DestroyUI();
			UnityEngine.Object.Destroy(pawn.gameObject);
		}
		// Kills running start-box tweens without completing them, so they cannot fight the DOMove
		// below.
		this._startBox.transform.DOKill(false);

		this._camera.transform.DORotate(new Vector3(314.5f, 0f, 0f), 0.5f).SetEase(Ease.InOutCirc);
		this._camera.transform.DOScale(new Vector3(1f, 1f, 1f), 0.2f);
		this._camera.transform.DOMove(this.defaultCameraPosition, 0.5f, false).SetEase(Ease.InOutCubic);
		// This 0.6 s slide is the longest tween here, and its completion runs
		// closeButtonDisappear, which closes the bag animation and turns the vs button on.
		this._startBox.transform.DOMove(new Vector3(-0.55f, 0.09f, 0f), 0.6f).SetEase(Ease.OutCubic).OnComplete(this.closeButtonDisappear);
	}
	/// <summary>
	/// A null selectMaster closes the bag without changing the saved master. Otherwise the card
	/// number is persisted and the pawn shown on _selectedMaster is rebuilt with it.
	/// </summary>
	public void closeBag(PawnController selectMaster)
	{
		int cardInt = 0;
		if (selectMaster != null)
		{
			cardInt = selectMaster._cardNumber;
			UnityEngine.Debug.Log(this._cardData.GetName(cardInt));
			UnityEngine.Debug.Log(selectMaster);
			this.savedMasterPawn = cardInt;
			this._saveData.saveDataInt("savedMasterPawn", this.savedMasterPawn);
			this._selectedMaster.deleteObject();
			this.setPawnSelectedMaster(this._selectedMaster.transform, cardInt);
		}
		this._masterSelectView.gameObject.SetActive(false);
		this._SE.playSE("click1");
		this.closeBagAfter();
		// Invoke looks the method up by name, so the string must keep matching bagButtonAppear;
		// the buttons return one second after teardown.
		base.Invoke("bagButtonAppear", 1f);
	}



	/// <summary>
	/// Same as closeBag with the card number given directly, so there is no path that keeps the old
	/// master.
	/// </summary>
	public void closeBagByID(int _ID)
	{
		int cardInt = _ID;
		UnityEngine.Debug.Log(this._cardData.GetName(cardInt));
		this.savedMasterPawn = cardInt;
		this._saveData.saveDataInt("savedMasterPawn", this.savedMasterPawn);
		this._selectedMaster.deleteObject();
		this.setPawnSelectedMaster(this._selectedMaster.transform, cardInt);
		this._masterSelectView.gameObject.SetActive(false);
		this._SE.playSE("click1");
		this.closeBagAfter();
		base.Invoke("bagButtonAppear", 1f);
	}

	private void bagButtonAppear()
	{
		this._bagButton.SetActive(true);
		this._quitButton.SetActive(true);
		this.game_startButtonOn();
	}

	/// <summary>
	/// Saves the choice and tears down like closeBag, but the new pawn is built 0.3 s later by the
	/// coroutine. _menu.closeBagAndButtonAppear then takes the place of bagButtonAppear.
	/// </summary>
	public void closeBagWithDiorama(int _num)
	{
		int cardInt = _num;
		this.savedMasterPawn = cardInt;
		this._saveData.saveDataInt("savedMasterPawn", this.savedMasterPawn);
		this._selectedMaster.deleteObject();
		this.closeBagAfter();
		base.StartCoroutine(this.SelectedMasterInstantiate(0.3f, cardInt));
	}

	private IEnumerator SelectedMasterInstantiate(float time, int cardNum)
	{
		yield return new WaitForSeconds(time);
		this.setPawnSelectedMaster(this._selectedMaster.transform, cardNum);
		this._menu.closeBagAndButtonAppear();
		yield break;
	}

	/// <summary>
	/// Places the boss (card 50) on tileVectorArray[0], the far end of the path, and moves or holds
	/// the camera. Its tween callback hands endSetMasters the tile for the next enemy, and it
	/// records katanaCameraPosition for katanaIn.
	/// </summary>
	public void setMasters(Vector3[] tileVectorArray)
	{
		if (this.globalGameState != "battleToMenu")
		{

			this._gameState = "mapView";
		}
		UnityEngine.Debug.Log("===== setMasters ===== ");
		UnityEngine.Debug.Log("gameBattleCount ******* " + this.gameBattleCount.ToString());
		UnityEngine.Debug.Log("globalGameState ******* " + this.globalGameState);
		Vector3 size = new Vector3(1f, 1f, 1f);
		Vector3 tile = tileVectorArray[0];

		if (this.globalGameState == "battleToMenu" || this.globalGameState == "resumeToMenu")
		{
			// After a battle, no boss is created once gameBattleCount equals totalTileNumber - 2;
			// nextAppearMaster creates it then.
			if (this.globalGameState == "resumeToMenu" || this.gameBattleCount != this._menu.totalTileNumber - 2)
			{
				this.enemyBoss = this.setPawnFromCardNumber(50, this._masterContainer, tile, false, false, false, size, 3, true, true);
			}
		}
		else
		{
			// A fresh entry creates the boss with the fourth flag true, the same slot
			// endSetMasters passes isGravity to, and plays the boxDown animation.
			this.enemyBoss = this.setPawnFromCardNumber(50, this._masterContainer, tile, true, false, false, size, 3, true, true);
			this.boxDown();
		}

		UnityEngine.Debug.Log("globalGameState " + this.globalGameState);
		UnityEngine.Debug.Log("gameBattleCount " + this.gameBattleCount.ToString());
		Vector3 eulerAngles;
		Vector3 localPosition;

		if (this.globalGameState == "battleToMenu")
		{
			eulerAngles = this._camera.transform.eulerAngles;

			// A zero-length rotate to the current angles changes nothing; it only fires
			// endSetMasters with the player's current tile through the tween callback.
			this._camera.transform.DORotate(eulerAngles, 0f)
				.SetEase(Ease.InOutCubic)
				.OnComplete(delegate ()
				{
					this.endSetMasters(tileVectorArray[this._menu.totalTileNumber - 1 - this.gameBattleCount]);
				});
		}
		else if (this.globalGameState == "resumeToMenu")
		{
			localPosition = base.transform.localPosition;

			// Moving to the current local position for 0.5 s acts as a half-second wait. The tile
			// passed is one index further along the path than in the battle branch.
			this.transform.DOLocalMove(localPosition, 0.5f)
				.SetEase(Ease.InOutCubic)
				.OnComplete(delegate ()
				{
					this.endSetMasters(tileVectorArray[this._menu.totalTileNumber - 1 - this.gameBattleCount - 1]);
				});
		}
		else
		{
			// Example with totalTileNumber 8 and gameBattleCount 0: _count is 7. A tile at (4, 2,
			// 0) scales to (1, 0.5, 0) and, with the offsets, becomes (0.996, -0.09, -0.577).
			int _count = this._menu.totalTileNumber - 1 - this.gameBattleCount;
			UnityEngine.Debug.Log("_count " + _count.ToString());
			Vector3 cameraPosition = tileVectorArray[_count];
			UnityEngine.Debug.Log("pos1 " + cameraPosition.ToString());
			cameraPosition.x *= 0.25f;
			cameraPosition.y *= 0.25f;
			cameraPosition.z *= 0.25f;
			cameraPosition.x += -0.004f;
			cameraPosition.y += -0.59f;
			cameraPosition.z += -0.577f;
			UnityEngine.Debug.Log("camPosition " + cameraPosition.ToString());
			this.map_camera_position = cameraPosition;
			this.map_camera_rotation = this._camera.transform.eulerAngles;
			// enemyCount is only logged.
			int enemyCount = this._menu.totalTileNumber - 2;
			UnityEngine.Debug.Log("_enemyCount " + enemyCount.ToString());

			this._camera.transform.DOMove(this.map_camera_position, 1.2f)
				.SetDelay(0.4f)
				.SetEase(Ease.InOutCubic)
				.OnComplete(delegate ()
				{
					// The next enemy stands one tile further, at index _count - 1.
					this.endSetMasters(tileVectorArray[_count - 1]);
				});
		}
		// Computed synchronously, so katanaCameraPosition is ready before any endSetMasters
		// callback reaches katanaIn. With tile (4, 2, 0) it becomes (1, 0.5, 0) + (0.09, -0.16,
		// 0.149) = (1.09, 0.34, 0.149).
		int playerTileIndex = this._menu.totalTileNumber - 1 - this.gameBattleCount;
		Vector3 playerTilePosition = tileVectorArray[playerTileIndex];
		UnityEngine.Debug.Log("tilePos " + playerTilePosition.ToString());
		playerTilePosition *= 0.25f;
		UnityEngine.Debug.Log("tilePos " + playerTilePosition.ToString());
		UnityEngine.Debug.Log("mapMasterPositionCount " + playerTileIndex.ToString());
		UnityEngine.Debug.Log("mapMaster pos " + tileVectorArray[playerTileIndex].ToString());
		Vector3 katanaOffset = new Vector3(0.09f, -0.16f, 0.149f);
		this.katanaCameraPosition = playerTilePosition + katanaOffset;
	}

	/// <summary>
	/// After the delay this plays the break effect at pos0, slides mapMaster onto its current tile
	/// and bobs its "pawn" child, then calls nextAppearMaster.
	/// </summary>
	private IEnumerator breakEnemyMaster(float time, Vector3 pos0)
	{
		yield return new WaitForSeconds(time);
		GameObject effectPoint = new GameObject();
		// pos0 is read in the local space of mapMaster's parent. Reparenting afterwards keeps the
		// world position, which is what the effect uses.
		effectPoint.transform.parent = this.mapMaster.transform.parent;
		effectPoint.transform.localPosition = pos0;
		effectPoint.transform.parent = base.transform.parent;
		this.destroyPawnEffectMap(effectPoint.transform.position);
		this.mapMaster.holdRigidbody();
		UnityEngine.Debug.Log("breakMaster.breakPawn();");
		Transform child = this.mapMaster.transform.Find("pawn");
		// Keeps mapMaster's own z and takes x and y from the current tile.
		Vector3 slideTarget = new Vector3(this._menu.tileVectorArray[this._menu.totalTileNumber - 1 - this.gameBattleCount].x, this._menu.tileVectorArray[this._menu.totalTileNumber - 1 - this.gameBattleCount].y, this.mapMaster.transform.localPosition.z);
		Vector3 dipPosition = new Vector3(0f, 0f, -0.1f);
		// Pulls every delay 0.2 s earlier: the slide runs 0.8–1.6 s, the dip to z -0.1 runs
		// 0.8–1.2 s and the return runs 1.2–1.6 s.
		float startEarly = 0.2f;

		HOTween.To(this.mapMaster.transform, 0.8f, new TweenParms().Prop("localPosition", slideTarget).Delay(1f - startEarly).Ease(EaseType.EaseInOutCubic));

		HOTween.To(child, 0.4f, new TweenParms().Prop("localPosition", dipPosition).Delay(1f - startEarly).Ease(EaseType.Linear));

		HOTween.To(child, 0.4f, new TweenParms().Prop("localPosition", new Vector3(0f, 0f, 0f)).Delay(1.4f - startEarly).Ease(EaseType.Linear).OnComplete(this.nextAppearMaster));
		yield break;
	}


	/// <summary>
	/// Indexes by gameBattleCount, so callers must keep it within _enemyMasterList's length.
	/// </summary>
	public int GetEnemyMaster()
	{
		return this._enemyMasterList[this.gameBattleCount];
	}

	/// <summary>
	/// Spawns the next enemy one tile ahead while gameBattleCount &lt;= totalTileNumber - 2; every
	/// branch then runs katanaIn. With totalTileNumber 8 and count 6, it creates
	/// _enemyMasterList[6] on tile 0, the boss tile that setMasters left empty.
	/// </summary>
	private void nextAppearMaster()
	{
		UnityEngine.Debug.Log("nextAppearMaster >>>>>");
		UnityEngine.Debug.Log("gameBattleCount ------------ " + this.gameBattleCount.ToString());
		if (this.gameBattleCount <= this._menu.totalTileNumber - 2)
		{
			Vector3 pos = this._menu.tileVectorArray[this._menu.totalTileNumber - 1 - this.gameBattleCount - 1];
			Vector3 defSize = new Vector3(1f, 1f, 1f);
			int cardNum = this._enemyMasterList[this.gameBattleCount];
			this.breakMaster = this.setPawnFromCardNumber(cardNum, this._masterContainer, pos, true, false, false, defSize, 3, true, true);

			this.katanaIn();
		}
		else if (this.gameBattleCount == this._menu.totalTileNumber - 1)
		{

			this.katanaIn();
		}
		else
		{

			this.katanaIn();
		}
	}

	private void deleteProgress()
	{
		// Destroy is deferred, so the fixed childCount lets the loop reach every child.
		for (int i = 0; i < this._progressContainer.childCount; i++)
		{
			UnityEngine.Object.Destroy(this._progressContainer.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// Builds one box per enemy (totalTileNumber - 1 boxes) and slides the column in from off
	/// screen after 0.9 s. Boxes below gameBattleCount are drawn filled.
	/// </summary>
	private void appearProgress()
	{
		// Starts at -0.6 of the screen width; the tween ends at -0.425.
		Vector3 localPosition = new Vector3(-(this.screenVector.x / 2f) * 1.2f, 0f, -500f);
		this._progressContainer.localPosition = localPosition;
		UnityEngine.Debug.Log("------- appearProgress ---------");
		UnityEngine.Debug.Log("gameBattleCount\u3000" + this.gameBattleCount.ToString());
		int masterGap = 0;
		for (int i = 0; i < this._menu.totalTileNumber - 1; i++)
		{
			int cardInt = this._enemyMasterList[i];
			string groupType = this._cardData.GetGroupType(cardInt);
			if (groupType == "master")
			{
				// Each "master" entry, the current one included, lifts it and every later box by
				// 10 more. For example, i = 0 non-master gives -250, then i = 1 master gives -250
				// + 50 + 10 = -190.
				masterGap += 10;
			}
			Vector3 boxPosition = new Vector3(0f, -250 + 50 * i + masterGap, 0f);
			UISprite boxSprite = this._common.InstantObject(this._resource.progressBox, this._progressContainer, boxPosition).transform.Find("sprite").GetComponent<UISprite>();
			if (this.gameBattleCount > i)
			{
				boxSprite.spriteName = "smallProgressBox_fill";
			}
			else
			{
				boxSprite.spriteName = "smallProgressBox_empty";
			}
			boxSprite.MakePixelPerfect();
		}
		Vector3 endValue = new Vector3(-(this.screenVector.x / 2f) * 0.85f, 0f, -500f);

		HOTween.To(this._progressContainer, 0.4f, new TweenParms().Prop("localPosition", endValue).Ease(EaseType.EaseOutQuint).Delay(0.9f));
	}

	/// <summary>
	/// Places the player's saved master pawn (mapMaster) on its tile for the current state and,
	/// after a battle or resume, locks the camera.
	/// </summary>
	public void setMasters2(Vector3[] tileVectorArray)
	{
		UnityEngine.Debug.Log("=== setMasters2 ===");
		Vector3 size = new Vector3(1f, 1f, 1f);
		int battleCount = this.gameBattleCount;
		if (this.globalGameState == "battleToMenu")
		{
			if (this.gameBattleCount > 0)
			{
				// After a battle the pawn starts one tile back; breakEnemyMaster later slides it
				// onto the current tile.
				battleCount--;
			}

			this.mapMaster = this.setPawnFromCardNumber(this.savedMasterPawn, this._masterContainer, tileVectorArray[this._menu.totalTileNumber - 1 - battleCount], false, false, false, size, 2, true, false);

			// Near the end of the path the camera locks to the fixed tile 2 instead of following
			// the pawn. With 8 tiles, that happens for gameBattleCount 5 and above.
			if (this.gameBattleCount > this._menu.totalTileNumber - 1 - 3)
			{
				this._cameraController.cameraLockPos(tileVectorArray[2]);
			}
			else
			{
				this._cameraController.cameraLock(this.mapMaster.transform);
			}
		}
		else if (this.globalGameState == "resumeToMenu")
		{

			this.mapMaster = this.setPawnFromCardNumber(this.savedMasterPawn, this._masterContainer, tileVectorArray[this._menu.totalTileNumber - 1 - battleCount], false, false, false, size, 2, true, false);

			if (this.gameBattleCount > this._menu.totalTileNumber - 1 - 3)
			{
				this._cameraController.cameraLockPos(tileVectorArray[2]);
			}
			else
			{
				this._cameraController.cameraLock(this.mapMaster.transform);
			}
		}
		else if (this.globalGameState == "menu")
		{

			this.mapMaster = this.setPawnFromCardNumber(this.savedMasterPawn, this._masterContainer, tileVectorArray[this._menu.totalTileNumber - 1 - battleCount], false, false, false, size, 2, true, false);
		}
		else
		{

			this.mapMaster = this.setPawnFromCardNumber(this.savedMasterPawn, this._masterContainer, tileVectorArray[this._menu.totalTileNumber - 1 - battleCount], false, false, false, size, 2, true, false);
		}
	}

	public void katanaStop()
	{
		this._katanaAnim.Stop();
	}

	/// <summary>
	/// Re-enables the menu and sets breakMaster for the coming fight, then starts the katana or
	/// post-battle sequence and builds the progress column.
	/// </summary>
	private void endSetMasters(Vector3 _vec)
	{
		this._menu.isEnable = true;

		UnityEngine.Debug.Log("--------- endSetMasters ------------");
		Vector3 size = new Vector3(1f, 1f, 1f);
		Vector3 tile = _vec;
		bool isGravity = true;
		if (this.globalGameState == "battleToMenu")
		{
			// After a battle the enemy is created without gravity.
			isGravity = false;
		}
		UnityEngine.Debug.Log("gameBattleCount " + this.gameBattleCount.ToString());
		UnityEngine.Debug.Log("_menu.totalTileNumber  " + (this._menu.totalTileNumber - 1).ToString());
		if (this.gameBattleCount < this._menu.totalTileNumber - 2)
		{
			UnityEngine.Debug.Log("gameBattleCount +++ " + this.gameBattleCount.ToString());
			int cardInt = this._enemyMasterList[this.gameBattleCount];
			UnityEngine.Debug.Log("enemyNum " + cardInt.ToString());

			// In both battleToMenu branches no pawn is created here; the next enemy comes from
			// nextAppearMaster once breakEnemyMaster finishes.
			if (this.globalGameState == "battleToMenu" && this.gameBattleCount > 0)
			{
				cardInt = this._enemyMasterList[this.gameBattleCount - 1];
			}
			else if (this.globalGameState == "battleToMenu" && this.gameBattleCount == 0)
			{
				cardInt = this._enemyMasterList[this.gameBattleCount];
			}
			else if (this.globalGameState == "resumeToMenu")
			{
				cardInt = this._enemyMasterList[this.gameBattleCount];
				this.breakMaster = this.setPawnFromCardNumber(cardInt, this._masterContainer, tile, isGravity, false, false, size, 3, true, true);
			}
			else
			{
				this.breakMaster = this.setPawnFromCardNumber(cardInt, this._masterContainer, tile, isGravity, false, false, size, 3, true, true);
			}
		}
		else
		{
			// From totalTileNumber - 2 on, the opponent is the boss that setMasters created.
			this.breakMaster = this.enemyBoss;
		}
		if (this.globalGameState == "battleToMenu")
		{
			base.StartCoroutine(this.breakEnemyMaster(0f, tile));
		}
		else if (this.globalGameState == "resumeToMenu")
		{
			this.katanaIn();
		}
		else
		{
			this.katanaIn();
		}
		this.appearProgress();
	}

	/// <summary>
	/// Restarts the start box, katana animation and sound from their beginning with Stop then Play.
	/// It then flies the katana from a fixed start to katanaCameraPosition, and tap is enabled only
	/// when that tween ends.
	/// </summary>
	private void katanaIn()
	{
		UnityEngine.Debug.Log("== katanaIn ==");
		this._katana.gameObject.SetActiveRecursively(true);
		this._gameState = "mapView";
		this.StartButtonAppear();
		UnityEngine.Debug.Log("_camera.transform.localPosition " + this._camera.transform.localPosition.ToString());
		UnityEngine.Debug.Log("katanaPosDifference1 " + this.katanaPosDifference1.ToString());
		Vector3 pos = new Vector3(0f, -1.5f, 0.1f);
		UnityEngine.Debug.Log("katanaPos " + pos.ToString());
		this._katana.transform.localPosition = pos;
		Animation startBoxAnimation = this._startBoxUI.GetComponent<Animation>();
		startBoxAnimation.Stop();
		startBoxAnimation.Play();
		this._katanaAnim.Stop();
		this._katanaAnim.Play();
		this._katanaAnim.transform.GetComponent<AudioSource>().Play();
		HOTween.To(this._katana.transform, 0.4f, new TweenParms().Prop("localPosition", this.katanaCameraPosition).Ease(EaseType.EaseOutBack).Delay(0.4f).OnComplete(this.endKatanaIn));
	}

	private void endKatanaIn()
	{
		this._menu.enableTap = true;
	}

	private void boxDown()
	{
		this._box2.GetComponent<Animation>().Play("boxDown");
		this._box2plane.SetActiveRecursively(true);
	}

	private void boxDown2()
	{
		this._box2.GetComponent<Animation>().Play("boxDown2");
		this._box2plane.SetActiveRecursively(true);
	}

	private void StartButtonAppear()
	{
		this._startButton.gameObject.SetActive(true);
	}

	/// <summary>
	/// Snaps the camera, start box and light straight to the opened pose that openBoxShortCut
	/// animates, apart from a different camera position. The short tiles are built 0.2 s later.
	/// </summary>
	private void openBoxImmediately()
	{
		this._bagButton.SetActive(false);
		this._quitButton.SetActive(false);
		this.game_startButtonOff();
		this._startBox.transform.eulerAngles = new Vector3(0f, 14f, 0f);
		this._startBox.transform.localPosition = new Vector3(-1.2f, 0.09f, 0f);
		this._camera.transform.localPosition = new Vector3(-0.2f, -1.7f, -0.78f);
		this._camera.transform.eulerAngles = new Vector3(315f, 10f, -15f);
		this.setKatanaPosition(this._camera.transform.localPosition);
		this._mapLight.transform.eulerAngles = new Vector3(310f, 346f, 2.8f);
		this._startBoxUI.SetActive(false);
		this._leaf1.Stop();
		this._leaf2.Play();
		this.boxDown();
		this.card3DClear();
		// Started by name, so the string must keep matching makeShortTIles exactly, including its
		// casing.
		base.StartCoroutine("makeShortTIles", 0.2f);
	}

	private IEnumerator makeShortTIles(float time)
	{
		yield return new WaitForSeconds(time);
		this._menu.makeTilesShort();
		yield break;
	}


	/// <summary>
	/// Animated form of opening the box. The camera's 0.7 s move ends in endOpenBoxShortCut, which
	/// needs mapMaster already placed by setMasters2.
	/// </summary>
	public void openBoxShortCut()
	{
		this._leaf1.Stop();
		this._leaf2.Play();

		this.card3DClear();

		this._bagButton.SetActive(false);
		this._quitButton.SetActive(false);
		this.game_startButtonOff();
		this._startBoxUI.SetActive(false);
		this._mapLight.transform.eulerAngles = new Vector3(310f, 346f, 2.8f);

		HOTween.To(this._startBox.transform, 0.3f, new TweenParms().Prop("eulerAngles", new Vector3(0f, 14f, 0f)).Ease(EaseType.EaseInOutCubic).Delay(0f));
		this.boxDown2();

		Vector3 endValue = new Vector3(-0.25f, -2.68f, -1.87f);

		HOTween.To(this._camera.transform, 0.7f, new TweenParms().Prop("localPosition", endValue).Delay(0f).Ease(EaseType.EaseInCubic).OnComplete(this.endOpenBoxShortCut));
		HOTween.To(this._camera.transform, 0.7f, new TweenParms().Prop("eulerAngles", new Vector3(315f, 10f, -15f)).Delay(0f).Ease(EaseType.EaseInCubic));
		HOTween.To(this._startBox.transform, 0.7f, new TweenParms().Prop("localPosition", new Vector3(-1.2f, 0.09f, 0f)).Ease(EaseType.EaseInOutCubic).Delay(0f));
	}

	private void endOfStartTile()
	{
		this._mapLight.transform.eulerAngles = new Vector3(310f, 346f, 2.8f);
	}

	private void endOpenBoxShortCut()
	{

		// Moves the camera to the controller's lock position for mapMaster, then brings the katana
		// in.
		Vector3 lockTargetPosition = this._cameraController.getLockTargetPosition(this.mapMaster.transform);

		HOTween.To(this._camera.transform, 1f, new TweenParms().Prop("localPosition", lockTargetPosition).Delay(0f).Ease(EaseType.EaseOutCubic).OnComplete(this.katanaIn));
	}

	/// <summary>
	/// Stores the x and y offsets of the camera from the katana's default and destination positions
	/// and keeps the katana's current z. With cameraPos (-0.2, -1.7) and a default of (0, -1.5),
	/// the first offset is (-0.2, -0.2, z).
	/// </summary>
	private void setKatanaPosition(Vector3 cameraPos)
	{

		this.katanaPosDifference1 = new Vector3(cameraPos.x - this.katanaDefaultPos.x, cameraPos.y - this.katanaDefaultPos.y, this._katana.transform.localPosition.z);
		this.katanaPosDifference2 = new Vector3(cameraPos.x - this.katanaDestinationPos.x, cameraPos.y - this.katanaDestinationPos.y, this._katana.transform.localPosition.z);
	}
}
