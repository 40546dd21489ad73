/*
 * Persistent singleton that holds the shared game state: the current level in curLevel, the count
 * of pieces placed in Index, and the flags that block checks before it reacts to a tap. block
 * raises Index as pieces are placed and calls gameComplate when one lands. gameComplate compares
 * Index with the current level's piece count, and on a match win sets isGameOver and shows the win
 * panel.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class GameManager : SingletonMono<GameManager>
{
    enum feiji
    {
        feiji_01,
    }

    /*
     * 玩法列表
     */
    public enum Wan
    {
        feiji,
        xiaoMa,
        caomei,
        piano,
        chengBao,
        xiaoji,
        love,
        cow,
        lu,
        rabbit,
        redCow,
        blueCow,
        wuGui,
    }

    public GameObject m_Player;

    public int curLevel = (int) Wan.xiaoji;

    /// <summary>
    /// Pieces placed so far in the current level; block accepts only the piece whose number equals
    /// it.
    /// </summary>
    public int Index;

    public bool canRotate;

    public bool isCanMoveCamera = true;

    public GameObject chengbao27;

    public Transform boxCamera;
    public Transform instantiateBox;

    public Camera mainCamera;

    public bool isCanslide;

    public bool iscanInstantiate;

    public bool isCanShowMainCamera;

    public bool isCanSetRay;

    /// <summary>
    /// Shared by all blocks: cleared while a wrong-tap wobble plays, so only one runs at a time.
    /// </summary>
    public bool isCanloseRotate;

    public bool isGameOver;

    public bool isCanUpdate;

    public Material nullMaterial;

    public override void Awake()
    {
        base.Awake();
        // The whole GameObject, with its child objects, survives scene loads, so Start runs once
        // for it.
        DontDestroyOnLoad(this);
    }

    void Start()
    {
        isCanMoveCamera = true;
        // The child lookups happen only when the first scene is Menu; otherwise boxCamera and
        // instantiateBox keep inspector values, which the show and hide methods rely on.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Menu")
        {
            boxCamera = transform.Find("TwoCamera");
            instantiateBox = transform.Find("instantiateBox");
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void showboxCamera()
    {
        boxCamera.gameObject.SetActive(true);
    }

    public void hideboxCamera()
    {
        boxCamera.gameObject.SetActive(false);
    }

    public void showInstantiatebox()
    {
        instantiateBox.gameObject.SetActive(true);
    }

    public void hideInstantiatebox()
    {
        instantiateBox.gameObject.SetActive(false);
    }

    public void gameComplate()
    {
        // Each threshold equals the length of that level's tag array in block, e.g. piano needs 36
        // placements; other curLevel values do nothing.
        switch (curLevel)
        {
            case (int) GameManager.Wan.feiji:
                if (Index == 9)
                {
                    win();
                }

                break;
            case (int) GameManager.Wan.xiaoMa:
                if (Index == 10)
                {
                    win();
                }

                break;
            case (int) GameManager.Wan.caomei:
                if (Index == 9)
                {
                    win();
                }

                break;
            case (int) GameManager.Wan.piano:
                if (Index == 36)
                {
                    win();
                }

                break;
            case (int) GameManager.Wan.chengBao:
                if (Index == 26)
                {
                    win();
                }

                break;
            case (int) GameManager.Wan.xiaoji:
                if (Index == 10)
                {
                    win();
                }

                break;
            case (int) GameManager.Wan.love:
                if (Index == 13)
                {
                    win();
                }

                break;
            case (int) GameManager.Wan.cow:
                if (Index == 11)
                {
                    win();
                }

                break;
            case (int) GameManager.Wan.lu:
                if (Index == 13)
                {
                    win();
                }

                break;
            case (int) GameManager.Wan.rabbit:
                if (Index == 9)
                {
                    win();
                }

                break;
            case (int) GameManager.Wan.redCow:
                if (Index == 16)
                {
                    win();
                }

                break;
            case (int) GameManager.Wan.blueCow:
                if (Index == 17)
                {
                    win();
                }

                break;
            case (int) GameManager.Wan.wuGui:
                if (Index == 7)
                {
                    win();
                }

                break;
        }
    }

    /// <summary>
    /// Ends the level and opens the win panel.
    /// </summary>
    void win()
    {
        isGameOver = true;
        // Transform.Find also finds inactive children, so the panel can start hidden; Canvas
        // itself must be active for GameObject.Find.
        GameObject.Find("Canvas").transform.Find("gameWin").gameObject.SetActive(true);
    }
}
