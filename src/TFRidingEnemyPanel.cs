/*
 * Shows an enemy lineup preview. The enemy's name, level and zdl go into labels, and ten frame
 * positions are read from the layout. The shared hero toggle prefab is then cloned once for the
 * master at frame 0 and once per hero at the frame given by its cz. The clones are stripped of
 * toggle behavior so they only display. CloseButton destroys the panel, and StartButton asks the
 * main scene manager for riding data.
 */
using UnityEngine;
using System.Collections.Generic;

// 镇妖战斗
public class TFRidingEnemyPanel : MonoBehaviour
{
    private List<Vector3> lsFramePos = new List<Vector3>();

	void Start () {	   
        InitData();
	}

    private void InitData()
    {
        TFGlobal.SetPanelButtonClickEvent(this.gameObject, this.ClickRidingPanelButton);

        // 敌人信息赋值
        UILabel nameLabel = transform.Find("Text/NameLabel").GetComponent<UILabel>();
        nameLabel.text = Singleton<TcpRidingHero>.instance.playerData.name;
        UILabel lvLabel = transform.Find("Text/LVLabel").GetComponent<UILabel>();
        lvLabel.text = Singleton<TcpRidingHero>.instance.playerData.lv.ToString();
        UILabel combatLabel = transform.Find("Text/CombatLabel").GetComponent<UILabel>();
        combatLabel.text = Singleton<TcpRidingHero>.instance.playerData.zdl.ToString();                     

        FindFramePostion();
        CreateRidingEnemy();
    }

    private void ClickRidingPanelButton()
    {
        UIButton btn = UIButton.current;
        if (btn.name == "CloseButton")
        {
            Destroy(this.gameObject);
        }
        else if (btn.name == "StartButton")
        {
            TFMainSceneManager.instance.RequestRidingData();
        }
    }

    private void FindFramePostion()
    {
        // Records Sprite0 to Sprite9 in order, so the list index equals the frame number. All ten
        // children must exist for this loop to finish.
        for (int i = 0; i < 10; i++)
        {
            Transform frame = transform.Find("framebg/Sprite" + i);
            lsFramePos.Add(frame.localPosition);
        }
    }

    private void CreateRidingEnemy()
    {
        Transform grid = transform.Find("Grid");

        TFResources.LoadUIPrefabs("TCombat/SelectHeroToggle", (target) =>
        {
            // The master always uses frame 0, and each other hero uses its cz as the index into
            // lsFramePos, so cz must be between 0 and 9.
            CreateItemEnemy(target, grid, Singleton<TcpRidingHero>.instance.masterData, 0);
            foreach (RidingHeroData item in Singleton<TcpRidingHero>.instance.dicAllHero.Values)
            {                
                CreateItemEnemy(target, grid, item, item.cz);
            }           
        }, true);       
    }

    private void SetSelectHeroIconData(GameObject herotoggle, RidingHeroData item)
    {
        herotoggle.transform.Find("Target/Profess").GetComponent<UISprite>().spriteName = "profess_" + item.occur;
        herotoggle.transform.Find("Target/HeroBox").GetComponent<UISprite>().spriteName = "item_" + TFCharacter.GetSpriteColor(item.color);
        herotoggle.transform.Find("Target/LvSprite").GetComponent<UISprite>().spriteName = "mark_" + TFCharacter.GetSpriteColor(item.color);
        herotoggle.transform.Find("LV").GetComponent<UILabel>().text = item.lv.ToString();
        GameObject starObj = herotoggle.transform.Find("Star/star").gameObject;
        UILabel nameLabel = herotoggle.transform.Find("NameLabel").GetComponent<UILabel>();
        nameLabel.text = item.heroName;
        UITexture ticon = herotoggle.transform.Find("Target/Texture").GetComponent<UITexture>();
        TFResources.LoadImage("Hero/Head/" + item.heroId, (target) =>
        {
            if (null != target)
            {
                ticon.mainTexture = target as Texture;
            }
        });

        SetHeroStar(starObj, item.star);
    }

    private void SetHeroStar(GameObject target, int num)
    {
        // A star count of 0 leaves the template inactive and creates no clones.
        if (num == 0)
        {
            return;
        }
        target.SetActive(true);
        string img = "star";
        // Stars wrap every five. The count shown is num % 5, with 0 turned into 5, so 3 shows 3, 5
        // shows 5, 7 shows 2 and 10 shows 5. Clones are placed 15 units apart starting at x = 0
        // under the template's parent.
        int col = num % 5;
        col = col == 0 ? 5 : col;
        for (int i = 0; i < col; ++i)
        {
            Vector3 pos = new Vector3(i * 15, 0, 0);
            GameObject starObj = TFGlobal.InstantiateUIObject(target, target.transform.parent, pos, 1);
            starObj.GetComponent<UISprite>().spriteName = img;
        }
    }

    private void CreateItemEnemy(Object pfbItem, Transform grid, RidingHeroData heroData, int posId)
    {
        // Each icon sits 2 units above its frame's recorded position and is scaled to 0.6 so it
        // fits inside the frame.
        GameObject herotoggle = TFGlobal.InstantiateUIObject(pfbItem, grid, lsFramePos[posId] + new Vector3(0, 2, 0), 1);
        herotoggle.transform.localScale = new Vector3(0.6f, 0.6f, 1);

        SetSelectHeroIconData(herotoggle, heroData);

        // Removing the toggle component and its check sprite turns the cloned prefab into a
        // display-only icon. The removal takes effect at the end of the frame.
        Destroy(herotoggle.GetComponent<UIToggle>());
        Destroy(herotoggle.transform.Find("CheckSprite").gameObject);
    }
}
