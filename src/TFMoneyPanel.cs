/*
 * Loads the money panel prefab asynchronously. It instantiates the prefab under the given parent,
 * adds a TFMoneyPanel component and sets the requested panel depth. Label1 and Label2 are set
 * once, from the c and d fields of TcpPlayerBaseData. The added component's Start routes button
 * clicks: AddOne opens the spot gold panel and AddTwo opens the pay panel. The static field holds
 * only the most recently created panel, and DeleteMoneyPanel destroys that one.
 */
using UnityEngine;

public class TFMoneyPanel : MonoBehaviour
{
    static GameObject panel;
    void Start()
    {
        TFGlobal.SetPanelButtonClickEvent(gameObject, ClickMoneyPanel);
    }
    void ClickMoneyPanel()
    {
        UIButton currentClickButton = UIButton.current;
        if (currentClickButton.name == "AddOne")
        {
            XHScenePanelManager.instance.OpenSpotGoldPanel();
        }
        else if (currentClickButton.name == "AddTwo")
        {
            XHScenePanelManager.instance.OpenPayPanel();
        }
    }
    public static void CreateMoneyPanel(Transform parent, int depth = 2)
    {
        TFResources.LoadUIPrefabs("TCombat/MoneyPanel", delegate (UnityEngine.Object target)
        {
            panel = TFGlobal.InstantiateUIObject(target, parent);
            panel.AddComponent<TFMoneyPanel>();
            panel.GetComponent<UIPanel>().depth = depth;

            panel.transform.Find("Panel/Label1").GetComponent<UILabel>().text = Singleton<TcpPlayerBaseData>.instance.c.ToString();
            panel.transform.Find("Panel/Label2").GetComponent<UILabel>().text = Singleton<TcpPlayerBaseData>.instance.d.ToString();
        });
    }
    public static void DeleteMoneyPanel()
    {
        Destroy(panel);
    }
}
