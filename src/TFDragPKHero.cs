/*
 * Lets the player drag a hero onto a grid of blocks. While the left button or touch is held, the
 * object follows the pointer and the block under it is highlighted. On release, the hero is seated
 * on that block or the drop fails. A caller adds the component with CreateDragInstance, then picks
 * the callbacks with OnClickUIButtonDrag or OnClickCharaDrag. All steps share curHeroBlock and the
 * manager's curDragChara.
 */
using UnityEngine;

public class TFDragPKHero : MonoBehaviour
{
	#region Member.
	/// <summary>
	/// Block under the pointer and highlighted; null until a block is matched, and again after the
	/// pointer leaves the inside area.
	/// </summary>
	private TFHeroBlock curHeroBlock;
	private TFHeroBlock preHeroBlock;
	#endregion

	#region Method.
	public delegate void PutCharaEvent ();

	public PutCharaEvent OnPutSuccess;
	public PutCharaEvent OnPutFail;

	void Awake ()
	{
		// Starts the object under the pointer before the first Update runs.
		this.transform.position = TFGlobal.TouchPosToWorldPos ();

		//	禁用多点触控.
		Input.multiTouchEnabled = false;
	}

	void Update ()
	{
		if (Input.GetMouseButton (0)) {
			//	set drag material transform position.
			this.transform.position = TFGlobal.TouchPosToWorldPos ();
			if (this.isInsideArea ()) {
				//	display valid target area.
				this.DisplayPutCharaTipValidArea ();
			} else {
				//	hide invalid target area.
				this.HidePutCharaTipInvalidArea ();
			}
		} else if (Input.GetMouseButtonUp (0)) {
			//	match drag select block.
			this.MathcPutCharaBlock ();
			// Removes only this component; on a failed drop, MathcPutCharaBlock has already
			// destroyed the whole object.
			Destroy (this);
		}
	}
	/// <summary>
	/// Treats lsCharaHitArea as rows of six, so i % 6 is the column, and lights only columns below
	/// attackArea.x. attackArea.y picks rows: 1 touches indices 6 to 11 only, 3 touches all, and 2
	/// depends on the block row blockId / 3 (row 0 hides indices below 6, row 2 hides 12 and up).
	/// Example: with x 2, index 8 is column 2 and is hidden.
	/// </summary>
	private void DisplayAttackArea ()
	{
		if (null == curHeroBlock) {
			return;
		}
		for (int i = 0; i < TFPKManager.instance.lsCharaHitArea.Count; i++) {
			if (TFPKManager.instance.curDragChara.tcpHeroData.attackArea.y == 1) {
				if (i > 5 && i < 12) {
					if (i % 6 < TFPKManager.instance.curDragChara.tcpHeroData.attackArea.x) {
						TFPKManager.instance.lsCharaHitArea [i].SetActive (true);
					} else {
						TFPKManager.instance.lsCharaHitArea [i].SetActive (false);
					}
				}
			} else if (TFPKManager.instance.curDragChara.tcpHeroData.attackArea.y == 2) {
				if (curHeroBlock.blockId / 3 == 0) {
					if (i > 5) {
						if (i % 6 < TFPKManager.instance.curDragChara.tcpHeroData.attackArea.x) {
							TFPKManager.instance.lsCharaHitArea [i].SetActive (true);
						} else {
							TFPKManager.instance.lsCharaHitArea [i].SetActive (false);
						}		
					} else {
						TFPKManager.instance.lsCharaHitArea [i].SetActive (false);
					}
				} else if (curHeroBlock.blockId / 3 == 2) {
					if (i < 12) {
						if (i % 6 < TFPKManager.instance.curDragChara.tcpHeroData.attackArea.x) {
							TFPKManager.instance.lsCharaHitArea [i].SetActive (true);
						} else {
							TFPKManager.instance.lsCharaHitArea [i].SetActive (false);
						}		
					} else {
						TFPKManager.instance.lsCharaHitArea [i].SetActive (false);
					}
				} else {
					if (i % 6 < TFPKManager.instance.curDragChara.tcpHeroData.attackArea.x) {
						TFPKManager.instance.lsCharaHitArea [i].SetActive (true);
					} else {
						TFPKManager.instance.lsCharaHitArea [i].SetActive (false);
					}
				}
			} else if (TFPKManager.instance.curDragChara.tcpHeroData.attackArea.y == 3) {
				if (i % 6 < TFPKManager.instance.curDragChara.tcpHeroData.attackArea.x) {
					TFPKManager.instance.lsCharaHitArea [i].SetActive (true);
				} else {
					TFPKManager.instance.lsCharaHitArea [i].SetActive (false);
				}
			}
		}
	}
	//	display valid target area.
	public void DisplayPutCharaTipValidArea ()
	{
		//	find another valid block material
		foreach (TFHeroBlock item in TFPKManager.instance.lsPlayerBlockInside) {
			// Takes the first block whose box holds the pointer; if none does, the earlier match
			// is kept.
			if (this.IsTransformInsideBoxT2 (item.transform.position)) {
				// Repaints only when the block changes, not on every frame spent over the same
				// block.
				if (item != curHeroBlock) {
					TFPKManager.instance.SetHeroTipBlockEnable (true);
					TFPKManager.instance.SetHeroTipBlockPostion (item.transform.position);
					preHeroBlock = curHeroBlock;
					if (null != preHeroBlock && null != preHeroBlock.chara) {
						preHeroBlock.chara.SetCharacterColor (Color.white);
					}
					if (null != item.chara) {
						item.chara.SetCharacterColor (Color.red);
					}
					curHeroBlock = item;
					DisplayAttackArea ();
				}
				break;
			}
		}
	}
	//	hide invalid target area.
	public void HidePutCharaTipInvalidArea ()
	{
		if (null != curHeroBlock) {
			//	hide tip goes inside block diamond board.
			TFPKManager.instance.SetHeroTipBlockEnable (false);
			//	reset color of the character on the current block.
			if (null != curHeroBlock && null != curHeroBlock.chara) {
				curHeroBlock.chara.SetCharacterColor (Color.white);
			}
			//	clear matched select block.
			curHeroBlock = null;
			preHeroBlock = null;
		}
	}
	public void MathcPutCharaBlock ()
	{
		if (null != curHeroBlock) {
			if (null != curHeroBlock.chara) {
				// The block's previous occupant is taken out of the combat panel before the
				// dragged hero replaces it.
				TFPKCombatPanel.instance.RemovePlayerFightHero (curHeroBlock.chara);
			}
			curHeroBlock.chara = TFPKManager.instance.curDragChara;
			TFPKManager.instance.curDragChara.block = curHeroBlock;
			// Seats the hero at heroOffsetPos from the block centre, then sets its depth from that
			// final position.
			this.transform.position = curHeroBlock.transform.position - TFPKManager.instance.heroOffsetPos;
			TFPKManager.instance.curDragChara.SetHeroDepth (this.transform.position);
			// Callbacks run before curDragChara is cleared below, and the success callback from
			// OnClickUIButtonDrag reads that field.
			if (null != OnPutSuccess) {
				OnPutSuccess ();
			}
		} else {
			Destroy (this.gameObject);
			if (null != OnPutFail) {
				OnPutFail ();
			}
		}
		TFPKManager.instance.SetHeroBlockEnable (false);
		TFPKManager.instance.SetHeroTipBlockEnable (false);
		TFPKManager.instance.curDragChara = null;
	}
	#endregion

	#region New Method.
	/// <summary>
	/// Setup for a hero dragged in from a UI button: success adds it to the combat panel, and
	/// failure does nothing.
	/// </summary>
	public void OnClickUIButtonDrag ()
	{
		OnPutSuccess = delegate() {
			TFPKCombatPanel.instance.AddPlayerFightHero (TFPKManager.instance.curDragChara);
		};
		OnPutFail = delegate() {

		};
	}
	/// <summary>
	/// Setup for moving a placed hero: it becomes curDragChara and its old block is emptied, so a
	/// failed drop removes it from the combat panel.
	/// </summary>
	public void OnClickCharaDrag (TFPKHero cur)
	{
		TFPKManager.instance.curDragChara = cur;
		TFPKManager.instance.SetHeroBlockEnable (true);
		OnPutSuccess = delegate() {
			
		};
		OnPutFail = delegate() {
			TFPKCombatPanel.instance.RemovePlayerFightHero (TFPKManager.instance.curDragChara);
		};
		TFPKCombatPanel.instance.selectIndex = cur.uiButtonIndex;
		cur.block.chara = null;
	}
	/// <summary>
	/// insideRect holds the minimum x and y in x and y, and the maximum x and y in z and w; edges
	/// count as inside.
	/// </summary>
	private bool isInsideArea ()
	{
		if (this.transform.position.x >= TFPKManager.instance.insideRect.x) {
			if (this.transform.position.y >= TFPKManager.instance.insideRect.y) {
				if (this.transform.position.x <= TFPKManager.instance.insideRect.z) {
					if (this.transform.position.y <= TFPKManager.instance.insideRect.w) {
						return true;
					}
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Block hit box reaches 0.55 either side in x and 0.625 either side in y, edges included.
	/// </summary>
	private bool IsTransformInsideBoxT2 (Vector3 pos)
	{
		if (this.transform.position.x >= (pos.x - 0.55f)) {
			if (this.transform.position.x <= (pos.x + 0.55f)) {
				if (this.transform.position.y >= (pos.y - 0.625f)) {
					if (this.transform.position.y <= (pos.y + 0.625f)) {
						return true;
					}
				}
			}
		}
		return false;
	}
	#endregion

	public static TFDragPKHero CreateDragInstance (GameObject target)
	{
		TFDragPKHero instance = target.AddComponent<TFDragPKHero> ();
		return instance;
	}
}
