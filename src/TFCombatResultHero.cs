/*
 * Builds the victory screen. A copy of the main camera draws stars, fireworks, a light burst and
 * hero models over the scene, while reward items and, for a TC result, experience panels and
 * player level labels are filled into this UI object. Stars light up in turn according to starNum,
 * and heroes slide in from the right; for a TC result each hero gets a name, experience gain,
 * progress bar and optional level-up effect when its slide ends. The cloned camera is destroyed
 * with this component.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class TFCombatResultHero : MonoBehaviour 
{
    public List<int> lsHeroId = new List<int>();

    public int starNum = 3;    

    private Camera heroCamera;

    private GameObject pfbResultExpNode;

    private UnityEngine.Object pfbHero_Upgrade;

    public  bool isTCResult;

	void Start () 
	{       
        GameObject gMainCamera = UnityEngine.Camera.main.gameObject;

        heroCamera = TFGlobal.InstantiateTarget(gMainCamera, new Vector3(20, 0, -10)).GetComponent<Camera>();

        // The clone clears only depth and has depth 7, so it draws on top of cameras with lower
        // depth without wiping their image.
        heroCamera.clearFlags = CameraClearFlags.Depth;
        heroCamera.depth = 7;

        if (isTCResult)
        {
            TFResources.LoadUIPrefabs("TCombat/ResultExpNode", delegate(UnityEngine.Object target)
            {
                pfbResultExpNode = target as GameObject;
            }, true);
            TFResources.LoadEffect("Add/hero_Upgrade", delegate(UnityEngine.Object target)
            {
                pfbHero_Upgrade = target;
            }, false);
           
        }

        TFResources.LoadEffect("Add/win_Star", delegate(UnityEngine.Object target)
        {
            CreateStar(target);
        }, false);

        TFResources.LoadEffect("Add/win_Firework", delegate(UnityEngine.Object target)
        {
            GameObject gb = TFGlobal.InstantiateTarget(target, heroCamera.transform);
            gb.transform.localPosition = new Vector3(0, 4.5f, 0);
        }, false);

        CreateResultReward();

        CreateResultHero();      
	}

    void CreateStar(UnityEngine.Object target)
    {
        List<Vector3> lsStarPos = new List<Vector3>()
		{
            new Vector3(-1.45f, 1.9f, 0),
			new Vector3(0, 2.1f, 0),
            new Vector3(1.45f, 1.9f, 0)
		};
        List<Vector3> lsStarRotate = new List<Vector3>()
        {
            new Vector3(0, 0, 15),
            new Vector3(0, 0, 0),
            new Vector3(0, 0, -15)
        };
        for (int i = 0; i < 3; i++)
        {
            GameObject gb = TFGlobal.InstantiateTarget(target, heroCamera.transform);
            gb.transform.localPosition = lsStarPos[i];
            gb.transform.localEulerAngles = lsStarRotate[i];
            // star_an is reparented to the star's parent, so it no longer moves or is removed
            // along with the star. Stars at or past starNum keep it, and lit stars destroy it
            // after i × 0.3 seconds.
            GameObject gSelect = gb.transform.Find("shenglixingxing/shenglixingxing/star_an").gameObject;
            gSelect.transform.parent = gb.transform.parent;
            // Stars at index starNum and above stay unlit: their sequence component and the
            // shenglixingxing_guan child are removed.
            if (i >= starNum)
            {
                Destroy(gb.GetComponent<TFEffectSequence>());
                Destroy(gb.transform.Find("shenglixingxing_guan").gameObject);
            }
            else
            {
                TFEffectSequence tSequence = gb.GetComponent<TFEffectSequence>();
                // Staggers each lit star: with starNum 3 the first steps start at 0.2, 0.5 and 0.8
                // seconds, and each second step follows 0.15 seconds later.
                tSequence.lsSequence[0].delay = i * 0.3f + 0.2f;
                tSequence.lsSequence[1].delay = tSequence.lsSequence[0].delay + 0.15f;
                gb.transform.Find("shenglixingxing").GetComponent<Animator>().enabled = true;
                Destroy(gSelect, i * 0.3f);
            }
        }

        // The light burst waits starNum × 0.3 seconds, 0.9 for three stars, just after the last
        // lit star starts.
        StartCoroutine(OpenWinLight(starNum * 0.3f));
    }

    IEnumerator OpenWinLight(float delay)
    {
        yield return new WaitForSeconds(delay);
        TFResources.LoadEffect("Add/win_Light", delegate(UnityEngine.Object target)
        {
            GameObject gb = TFGlobal.InstantiateTarget(target, heroCamera.transform);
            gb.transform.localPosition = new Vector3(0, 2, 0);
        }, false);
    }

    void CreateResultReward()
    {
        TFResources.LoadUIPrefabs("XHUI/Public/ItemBasic",delegate(UnityEngine.Object target)
        {
            GameObject gbItemBasic = target as GameObject;
            List<XHItemSingle> lsSignle = new List<XHItemSingle>();
            foreach (ResultReward tmpReward in Singleton<TcpResultReward>.instance.lsTcReward)
            {
                // Rewards with id 4 or 5 are left out of the item row.
                if (tmpReward.id != 4 && tmpReward.id != 5)
                {
                    lsSignle.Add( TFDataHelper.ParseItemSingle(tmpReward));
                }
            }
            Transform tRewardParent = transform.Find("Grid");
            // Shifts the grid left by (count − 1) × 50, half the 100 passed to the fill call; for
            // example, three items move it 100 units.
            tRewardParent.transform.localPosition = tRewardParent.transform.localPosition - new Vector3((lsSignle.Count - 1) * 50, 0, 0);
			XHUIFillFunction.FillHasReward (lsSignle, Vector3.zero, 100, tRewardParent, gbItemBasic,new Vector3(0.7f,0.7f,1), null, true);
        },true);
    }

    void CreateResultHero()
    {
        float heroInterval = 1.1f;
        Vector3 orginPos = Vector3.zero;
        if (isTCResult)
        {
            orginPos = new Vector3(7, -0.9f, 5);
        }
        else
        {
            // Heroes sit lower when there are no rewards (y −1.5) than when a reward row is shown
            // (y −1.2), and a TC result uses −0.9. All start at x 7 and slide toward the centre.
            orginPos = Singleton<TcpResultReward>.instance.lsTcReward.Count == 0 ? new Vector3(7, -1.5f, 5) :
                new Vector3(7, -1.2f, 5);
        }
        for (int i = 0; i < lsHeroId.Count; i++)
        {
            // Declared inside the loop, so each load callback reads its own hero id.
            int heroPathId = lsHeroId[i];
            TFResources.LoadCharacter("Hero/" + heroPathId, delegate(UnityEngine.Object target)
            {
                GameObject gHero = TFGlobal.InstantiateTarget(target);
                gHero.transform.parent = heroCamera.transform;
                gHero.transform.localScale = Vector3.one * 0.9f;
                gHero.transform.localPosition = orginPos;
                // Spaces heroes 1.1 apart around x 0: with three heroes, i of 0, 1 and 2 gives
                // −1.1, 0 and 1.1, and the slides start 0.15 seconds apart.
                float offsetX = heroInterval * ( i - (lsHeroId.Count - 1) * 0.5f);
                gHero.transform.DOLocalMoveX(offsetX,0.3f).SetDelay(0.15f * i).SetEase(Ease.OutCubic).OnComplete(delegate()
                {
                    if (isTCResult)
                    {
                        // Takes a point 0.3 below the hero and maps it into UI space so the
                        // experience panel sits under the model.
                        Vector3 worldPos = WorldToUIPostion(gHero.transform.position - new Vector3(0,0.3f,0));
                        GameObject gResultExp = TFGlobal.InstantiateUIObject(pfbResultExpNode, transform, 1);
                        gResultExp.transform.position = worldPos;
                        gResultExp.transform.Find("nameLabel").GetComponent<UILabel>().text = Singleton<TcpTCResult>.instance.dicResultHero[heroPathId].heroName;
                        gResultExp.transform.Find("expLabel").GetComponent<UILabel>().text = "EXP+" + Singleton<TcpTCResult>.instance.heroExpAdd;
                        // Fill ratio is the hero's current experience over that level's maximum.
                        gResultExp.transform.Find("ProgressBar").GetComponent<UISlider>().value = 
                            (float)Singleton<TcpTCResult>.instance.dicResultHero[heroPathId].exp / (float)Singleton<TcpTCResult>.instance.dicResultHero[heroPathId].expMax;
                        if (Singleton<TcpTCResult>.instance.dicResultHero[heroPathId].lvup == 1)
                        {
                            GameObject gbLvup = TFGlobal.InstantiateTarget(pfbHero_Upgrade, heroCamera.transform);
                            gbLvup.transform.localPosition = gHero.transform.localPosition;   
                        }
                    }
                }); 
                List<SpriteRenderer> lsSprite = TFGlobal.GetAllSprite(gHero);
                foreach (SpriteRenderer tr in lsSprite)
                {
                    // Each later hero's sprites sort 20 orders lower, so where heroes overlap the
                    // earlier ones draw in front.
                    tr.sortingOrder += i * -20;
                }
            }, false);
        }
		if (isTCResult) {
			transform.Find ("Label1").GetComponent<UILabel> ().text = Singleton<TcpPlayerBaseData>.instance.lv.ToString ();
			transform.Find ("Label2").GetComponent<UILabel> ().text = Singleton<TcpTCResult>.instance.exp + "/" + Singleton<TcpTCResult>.instance.expMax;
			transform.Find ("Label3").GetComponent<UILabel> ().text = Singleton<TcpTCResult>.instance.masterExpAdd.ToString ();
		}
    }

    Vector3 WorldToUIPostion(Vector3 worldPos)
    {
        // Goes from hero-camera world space to screen pixels, then into the UICamera.currentCamera
        // world space. z is reset because ScreenToWorldPoint places the result at the screen
        // point's z distance from that camera.
        Vector3 viewPort = heroCamera.WorldToScreenPoint(worldPos);
        Vector3 UiPos = UICamera.currentCamera.ScreenToWorldPoint(viewPort);
        UiPos.z = 0;
        return UiPos;
    }

    void OnDestroy ()
	{       
        if (null != heroCamera)
        {
            Destroy(heroCamera.gameObject);
        }
	}
}
