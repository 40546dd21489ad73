/*
 * When an animation event fires, spawns a bag prefab slightly nearer in z, plays a drop sound, and
 * two seconds later loads the Main scene and hides the box camera; the bag and this object are
 * destroyed after three seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InstantiateBag : MonoBehaviour
{
    private GameObject preBag;

    // Use this for initialization
    void Start()
    {
        // Loaded in Start, so the animation event must fire after Start runs.
        preBag = Resources.Load<GameObject>("daiziPrefab");
    }


    /// <summary>
    /// 动画播放完成调用改方法
    /// </summary>
    public void animatorEvent()
    {
        Debug.Log("zzzAnimatorEvent");
        AndroidTool.single.Ad2Func();
        GameObject go = Instantiate<GameObject>(preBag);

        go.transform.position -= new Vector3(0, 0, 0.15f);
        SoundManager.Instance.playEffect("drops");
        StartCoroutine(loadScene());
        Destroy(go, 3f);
        Destroy(this.gameObject, 3f);
    }

    // Update is called once per frame
    void Update()
    {
    }

    IEnumerator loadScene()
    {
        yield return new WaitForSeconds(2f);

        SceneLoader.Instance.loadScene("Main", null);
        GameManager.Instance.hideboxCamera();
    }
}
