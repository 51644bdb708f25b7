/*
 * Holds inspector-assigned prefabs, parents and layout numbers, plus coroutines that spawn effects
 * under this transform through XHPublicFunction.CreateObj. They lay out a row of grid cells,
 * reveal XHMark children one by one and delay particle playback. SetCamera widens the main
 * camera's orthographic size to fit a minimum visible width. Info and Student are nested plain
 * data classes; Info owns a list of Student.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class XHJsonTest : MonoBehaviour {
    public Transform parent;
    public Shader shader;
    public GameObject texturePrefab;
    public Material material;
    public SpriteRenderer sprite;
    public TypewriterEffect writerEffect;
    public GameObject effectPrefab;
    private int index = 0;
    public GameObject effectBoom;
    public GameObject effectStorag;
    public GameObject effectFly;
    /// <summary>
    /// Seconds AddEffect waits after spawning its objects before it activates the fly effects.
    /// </summary>
    public float effectTimes = 0f;
    /// <summary>
    /// 共有多少个格子
    /// </summary>
    public int totle = 0;
    /// <summary>
    /// 格子间隔
    /// </summary>
    public int interval = 0;
    /// <summary>
    /// Gap between cells, used with bgWidth only to compute CreateGrid's start x; the step between
    /// cells comes from interval.
    /// </summary>
    public int value = 0;
    public int bgWidth = 0;
    public GameObject gridPrefab;
    public Transform rewardParent;
    public GameObject rewardPrefab;
	void Start () {
	}

    IEnumerator Shoort()
    {
        yield return new WaitForSeconds(2f);
    }

    /// <summary>
    /// Visible width is 2 * orthographicSize * aspect. With size 5 at a 9:16 aspect (0.5625) it is
    /// 5.625, below 9.6, so the size becomes 9.6 / 1.125 = 8.53; at 16:9 it is about 17.8 and stays
    /// unchanged.
    /// </summary>
    void SetCamera()
    {
        float orthographic = Camera.main.orthographicSize;
        float widthRatio = (float)Screen.width / (float)Screen.height;
        float defaultWidth = orthographic * 2 *widthRatio;
        if (defaultWidth < 9.6f)
        {
            //宽度小于9.6 拉伸
            orthographic = 9.6f / (2 * widthRatio);
            Camera.main.orthographicSize = orthographic;
            Debug.Log("orthographicSize :" + orthographic);
        }
    }

    IEnumerator PosShoot()
    {
        yield return new WaitForSeconds(0.5f);
    }

	void Update () {
        if (Input.GetMouseButtonDown(2))
        {
        }
	}

    IEnumerator ShootWaitGrid()
    {
        GameObject obj = Instantiate(effectPrefab) as GameObject;
        obj.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
        obj.transform.parent = parent;
        // Takes this object's screen point from the UI camera and turns it into a main-camera
        // world point; z = 1 sets that conversion's distance from the camera.
        Vector3 pos = UICamera.currentCamera.WorldToScreenPoint(transform.position);
        pos.z = 1f;
        pos = Camera.main.ScreenToWorldPoint(pos);
        obj.transform.localPosition = new Vector3(pos.x, pos.y, 1f);
        yield return new WaitForSeconds(0.2f);
    }

    /// <summary>
    /// Builds six spots in two columns: i=0 gives (0.43, 0.88), i=1 gives (1.20, 0.88), and i=2
    /// wraps to (0.43, 0.11). Each spot gets a storage effect scaled to 0.15 and a fly effect that
    /// is kept for later.
    /// </summary>
    IEnumerator AddEffect()
    {
        Vector3 pos = Vector3.zero;
        int index = 0;
        int count = 0;
        List<Transform> flyList = new List<Transform>();
        for (int i = 0; i < 6; i++)
        {
            // The index != 0 test stops the first pass from counting as a finished row.
            if (index != 0 && index % 2 == 0)
            {
                index = 0;
                count++;
            }
            pos = new Vector3(0.43f + index * 0.77f, 0.88f - count * 0.77f, 0);
            Transform effectObj = XHPublicFunction.CreateObj(transform, effectStorag, pos, "Storag");
            effectObj.localScale = new Vector3(0.15f, 0.15f, 0.15f);
            effectObj = XHPublicFunction.CreateObj(transform, effectFly, pos, "Fly");
            flyList.Add(effectObj);
            index++;
        }

        yield return new WaitForSeconds(effectTimes);
        // Indexes exactly six entries, matching the six added by the first loop.
        for (int i = 0; i < 6; i++)
        {
            flyList[i].gameObject.SetActive(true);
        }
    }

    IEnumerator WaitEffect()
    {
        yield return new WaitForSeconds(1f);
        // One second in, a fly effect appears at a fixed point, then AddBoomEffect adds the boom
        // 0.02 s later.
        Transform effectObj = XHPublicFunction.CreateObj(transform, effectFly, new Vector3(2.35f, -1f, 0), "Fly");
        StartCoroutine(AddBoomEffect());
    }

    IEnumerator AddBoomEffect()
    {
        yield return new WaitForSeconds(0.02f);
        XHPublicFunction.CreateObj(transform, effectBoom, new Vector3(2.3f, 0.82f, 0), "Boom");
    }

    IEnumerator CreateGrid()
    {
        // Logs the full row width; with totle=3, bgWidth=100 and value=10 that is 300 + 20 = 320.
        Debug.Log(totle * bgWidth + (totle-1) * value);
        // The sum is integer arithmetic, so halving truncates before the float conversion; the
        // same example gives -(200 + 20) / 2 = -110.
        float startX = -((totle - 1) *bgWidth + (totle - 1) * value) / 2;
        Vector3 pos = new Vector3(startX, 0, 0);
        for (int i = 0; i < totle; i++)
        {
            // The wait comes before each creation, so the first cell appears after 0.2 s and the
            // rest follow every 0.2 s.
            yield return new WaitForSeconds(0.2f);
            pos = new Vector3(startX + i * interval, 0, 0);
            Transform grid = XHPublicFunction.CreateObj(transform, gridPrefab, pos, "grid_" + i);
        }
    }

    IEnumerator ShowReward()
    {
        // Passing true includes inactive children, so hidden marks are found and switched on in
        // hierarchy order, 0.2 s apart.
        XHMark[] mark = gameObject.GetComponentsInChildren<XHMark>(true);
        for(int i=0;i<mark.Length;i++)
        {
            mark[i].gameObject.SetActive(true);
            yield return new WaitForSeconds(0.2f);
        }
    }

    IEnumerator ShowRewardEffect()
    {
        Transform effectObj = XHPublicFunction.CreateObj(parent, effectPrefab, Vector3.zero, "RewardEffect");
        // Particle systems are gathered from the new effect right away, then played about 7 s
        // later, after the reward object has appeared at the 1 s mark.
        ParticleSystem[] particle = effectObj.GetComponentsInChildren<ParticleSystem>();
        yield return new WaitForSeconds(1.0f);
        effectObj = XHPublicFunction.CreateObj(rewardParent, rewardPrefab, Vector3.zero, "Reward");
        yield return new WaitForSeconds(6f);
        for (int i = 0; i < particle.Length; i++)
        {
            particle[i].Play();
        }
    }

    /// <summary>
    /// The constructor starts Students as an empty list, so callers can add to it without a null
    /// check.
    /// </summary>
    public class Info
    {
        public Info()
        {
            this.Students = new List<Student>();
        }

        public string Grade { get; set; }
        public string Class { get; set; }
        public List<Student> Students { get; set; }

    }

    /// <summary>
    /// Property bag holding a name, a number and three subject scores.
    /// </summary>
    public class Student
    {
        public Student() 
        {
        }

        public string Name { get; set; }
        public int Number { get; set; }
        public int Physics { get; set; }
        public int Chemistry { get; set; }
        public int Biology { get; set; }

    }


}
