/*
 * Loads the "Advanced" effect prefab under the shared 2D effect parent, replays its particles on a
 * timer, and removes both the effect and this window when "HeroInfoBoxCollider" is clicked.
 */
using UnityEngine;

/// <summary>
/// 升阶成功展示
/// </summary>
public class XHAdvancedView : XHDestroyWindow {

    private ParticleSystem[] particle;
    private Transform effect;

    void Start() {

        LoaderInfo.CallBack achSuccess = delegate(UnityEngine.Object target) {
            
            effect = XHPublicFunction.CreateObj(XHScenePanelManager.instance.effect2DParent, target as GameObject, new Vector3(0, 8, 0),"Advanced");
            particle = effect.GetComponentsInChildren<ParticleSystem>();
            // The particles restart every 2 seconds, starting at once, until the object is
            // destroyed.
            InvokeRepeating("InvenkEffect", 0, 2);
        };

        TFResources.LoadUIPrefabs("XHUI/UIEffect/Advanced/Advanced",achSuccess, true);
    }

    private void InvenkEffect() {
        for (int i = 0; i < particle.Length; i++) {
            particle[i].Play();
        }
    }
	
    public void StartPreform(XHHeroAttribute hero) {
	    
	}

    private void UIButtonHandle(GameObject obj)
    {
        switch (obj.name)
        {
            case "HeroInfoBoxCollider":
                // The effect lives under a separate parent rather than this window, so it must be
                // destroyed on its own; it stays null until the load callback has run.
                if (effect != null) Destroy(effect.gameObject);
                Destroy(gameObject);
                break;

            default:
                break;
        }
    }
}
