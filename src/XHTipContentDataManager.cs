using UnityEngine;

/// <summary>
/// Empty component; attaching it has no effect.
/// </summary>
public class XHTipContentDataManager : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
