// Stand-in for the Menu and Main scene files: builds their objects as the editor set them. The
// models and art are not here; pieces are blank boxes and hint pictures blank sprites.
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

static class Scenes
{
    // In GameManager.Wan order: the tag of piece n (from 1), the piece count, the hint array.
    static readonly (string tag, int count, string hints)[] levels =
    {
        ("feiji_{0:00}", 9, "airPlane"),
        ("xiaolu_{0:00}", 10, "xiaoma"),
        ("caomei_{0:00}", 9, "caomei"),
        ("gangqin_{0:00}", 36, "piano"),
        ("hongqi_{0:00}", 26, "hongqi"),
        ("xiaoji_{0}", 10, "xiaoji"),
        ("Box{0:000}", 13, "Love"),
        ("niu_{0:00}", 11, "cow"),
        ("lu_{0:00}", 13, "lu"),
        ("rabbit_{0:00}", 9, "rabbit"),
        ("redCow_{0:00}", 16, "redCow"),
        ("blueCow_{0:00}", 17, "blueCow"),
        ("wugui_{0:00}", 7, "wuGui"),
    };

    internal static void build(string name)
    {
        if (name == "Menu")
        {
            buildMenu();
        }
        else if (name == "Main")
        {
            buildMain();
        }
    }

    static void buildMenu()
    {
        GameObject managerObject = new GameObject("GameManager");
        child(managerObject, "TwoCamera");
        child(managerObject, "instantiateBox");
        GameManager manager = managerObject.AddComponent<GameManager>();
        manager.isCanSetRay = true;
        manager.isCanloseRotate = true;
        InstantiateBag bag = new GameObject("bag").AddComponent<InstantiateBag>();
        bag.StartCoroutine(playBagAnimation(bag));
    }

    // The Animator's part: the bag's animation calls its event once it has played.
    static IEnumerator playBagAnimation(InstantiateBag bag)
    {
        yield return new WaitForSeconds(1f);
        bag.animatorEvent();
    }

    // Pieces stand in rows of six below the middle of the screen, their slots above it, turned
    // and scaled otherwise.
    static void buildMain()
    {
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        GameObject canvas = new GameObject("Canvas");
        tips hint = child(canvas, "tips").AddComponent<tips>();
        hint.tipsBg = child(hint.gameObject, "tipsBg").AddComponent<Image>();
        int level = GameManager.Instance.curLevel;
        if (level < levels.Length)
        {
            Sprite[] sprites = new Sprite[levels[level].count];
            for (int i = 0; i < sprites.Length; i++)
            {
                string tag = string.Format(levels[level].tag, i + 1);
                sprites[i] = new Sprite { name = tag };
                GameObject slot = new GameObject("slot " + tag);
                slot.transform.position = new Vector3(i % 6 - 2.5f, 1 + i / 6, 0);
                slot.transform.rotation = Quaternion.Euler(new Vector3(0, 45, 0));
                slot.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                GameObject piece = new GameObject(tag) { tag = tag };
                piece.transform.position = new Vector3(i % 6 - 2.5f, -1 - i / 6, 0);
                piece.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.8f, 0.8f);
                block part = piece.AddComponent<block>();
                part.number = i;
                part.m_Target = slot;
            }

            typeof(tips).GetField(levels[level].hints).SetValue(hint, sprites);
            hint.tipsBg.sprite = sprites[0];
        }

        GameObject win = child(canvas, "gameWin");
        win.SetActive(false);
        win.AddComponent<gameWin>();
        child(child(win, "Image"), "close").AddComponent<Button>();
        child(win, "nextLevel").AddComponent<Button>();
        child(win, "home").AddComponent<Button>();
    }

    static GameObject child(GameObject parent, string name)
    {
        GameObject made = new GameObject(name);
        made.transform.SetParent(parent.transform);
        return made;
    }
}
