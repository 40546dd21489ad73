/*
 * A tappable puzzle piece that flies to its slot when tapped in turn. On each left click it
 * raycasts, and a tap counts when the hit collider carries the tag at this piece's number in the
 * current level's array and number equals GameManager.Index, so pieces go in number order.
 * placePiece then runs showNextTip, which advances Index and swaps the hint sprite, and speedMove,
 * which hovers, drops and asks GameManager whether the level is complete. A tap on this piece out
 * of turn plays the setRotate wobble instead, guarded by the shared isCanloseRotate flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class block : MonoBehaviour
{
    /// <summary>
    /// Slot this piece flies to; placePiece copies its position and rotation, and on the piano
    /// level its localScale too.
    /// </summary>
    public GameObject m_Target;

    /// <summary>
    /// Zero-based position of this piece in the level's tag array and in the placing order; it must
    /// be a valid index into that array, e.g. 0 to 8 on feiji, or the lookup throws.
    /// </summary>
    public int number;

    private int index;

    Vector3 targetPosition;

    Vector3 scale;

    float x;

    float y;

    float z;

    float w;

    /// <summary>
    /// Set when the piece reaches its hover point; the drop loop in speedMove runs only while it is
    /// true.
    /// </summary>
    bool isDropping;

    /*
     * 获取相应的 feiji Tag
     */
    private string[] feijiTag = new string[]
    {
        "feiji_01",
        "feiji_02",
        "feiji_03",
        "feiji_04",
        "feiji_05",
        "feiji_06",
        "feiji_07",
        "feiji_08",
        "feiji_09",
    };

    private string[] xiaolu = new string[]
    {
        "xiaolu_01",
        "xiaolu_02",
        "xiaolu_03",
        "xiaolu_04",
        "xiaolu_05",
        "xiaolu_06",
        "xiaolu_07",
        "xiaolu_08",
        "xiaolu_09",
        "xiaolu_10",
    };


    private string[] caomei = new string[]
    {
        "caomei_01",
        "caomei_02",
        "caomei_03",
        "caomei_04",
        "caomei_05",
        "caomei_06",
        "caomei_07",
        "caomei_08",
        "caomei_09",
    };

    private string[] xiaoji = new string[]
    {
        "xiaoji_1",
        "xiaoji_2",
        "xiaoji_3",
        "xiaoji_4",
        "xiaoji_5",
        "xiaoji_6",
        "xiaoji_7",
        "xiaoji_8",
        "xiaoji_9",
        "xiaoji_10"
    };

    /// <summary>
    /// This and the other sized but empty arrays below are filled in Start; each length is that
    /// level's piece count and matches its threshold in GameManager.gameComplate.
    /// </summary>
    private string[] gangqin = new string[36];

    private string[] chengbao = new string[26];

    private string[] love = new string[]
    {
        "Box001",
        "Box002",
        "Box003",
        "Box004",
        "Box005",
        "Box006",
        "Box007",
        "Box008",
        "Box009",
        "Box010",
        "Box011",
        "Box012",
        "Box013"
    };

    private string[] cow = new string[]
    {
        "niu_01",
        "niu_02",
        "niu_03",
        "niu_04",
        "niu_05",
        "niu_06",
        "niu_07",
        "niu_08",
        "niu_09",
        "niu_10",
        "niu_11"
    };

    private string[] lu = new string[13];

    private string[] rabbit = new string[]
    {
        "rabbit_01",
        "rabbit_02",
        "rabbit_03",
        "rabbit_04",
        "rabbit_05",
        "rabbit_06",
        "rabbit_07",
        "rabbit_08",
        "rabbit_09"
    };

    private string[] redCow = new string[16];

    private string[] blueCow = new string[17];

    private string[] wuGui = new string[]
    {
        "wugui_01",
        "wugui_02",
        "wugui_03",
        "wugui_04",
        "wugui_05",
        "wugui_06",
        "wugui_07"
    };


    void Start()
    {
        // Names are padded to two digits: i = 1 gives gangqin_01 and i = 36 gives gangqin_36,
        // stored at i - 1 so number 0 maps to the _01 tag.
        for (int i = 1; i <= gangqin.Length; i++)
        {
            if (i < 10)
            {
                gangqin[i - 1] = "gangqin_0" + i;
            }
            else
            {
                gangqin[i - 1] = "gangqin_" + i;
            }
        }

        // Same pattern, but the chengBao level's tags use the hongqi prefix, from hongqi_01 to
        // hongqi_26.
        for (int i = 1; i <= chengbao.Length; i++)
        {
            if (i < 10)
            {
                chengbao[i - 1] = "hongqi_0" + i;
            }
            else
            {
                chengbao[i - 1] = "hongqi_" + i;
            }
        }

        for (int i = 1; i <= lu.Length; i++)
        {
            if (i < 10)
            {
                lu[i - 1] = "lu_0" + i;
            }
            else
            {
                lu[i - 1] = "lu_" + i;
            }
        }

        for (int i = 1; i <= redCow.Length; i++)
        {
            if (i < 10)
            {
                redCow[i - 1] = "redCow_0" + i;
            }
            else
            {
                redCow[i - 1] = "redCow_" + i;
            }
        }

        for (int i = 1; i <= blueCow.Length; i++)
        {
            if (i < 10)
            {
                blueCow[i - 1] = "blueCow_0" + i;
            }
            else
            {
                blueCow[i - 1] = "blueCow_" + i;
            }
        }
    }
    

    // Update is called once per frame
    void Update()
    {
        
        // Every block in the scene runs this on the same click and casts its own ray, so each one
        // decides for itself whether the hit concerns it.
        if (Input.GetMouseButtonDown(0))
        {
            // Taps are ignored once the level is won or while GameManager has raycasts turned off.
            if (GameManager.Instance.isGameOver || !GameManager.Instance.isCanSetRay)
            {
                return;
            }
            // Camera.main needs an active camera tagged MainCamera; the raycast has no layer mask
            // and reports only the nearest collider.
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
         
            if (Physics.Raycast(ray, out hit))
            {
                #region 当前玩法
                // Each level section below has the same shape and only the one matching curLevel
                // runs; the hit tag is looked up by this piece's number in that level's array.
                if (GameManager.Instance.curLevel == (int) GameManager.Wan.feiji)
                {
                    if (hit.collider.CompareTag(feijiTag[number]) &&
                        number == GameManager.Instance.Index)
                    {
                        placePiece();
                    }
                    else if (hit.collider.name == this.name && GameManager.Instance.isCanloseRotate)
                    {
                        // A tap on this piece by object name that is not its turn wobbles it,
                        // unless a wobble is already running; clearing the shared flag at once
                        // blocks wobbles on every block until setRotate sets it back about three
                        // seconds later.
                        StartCoroutine(setRotate());
                        GameManager.Instance.isCanloseRotate = false;
                        SoundManager.Instance.playEffect("downLose");
                    }
                }

                if (GameManager.Instance.curLevel == (int) GameManager.Wan.xiaoMa)
                {
                    if (hit.collider.CompareTag(xiaolu[number]) &&
                        number == GameManager.Instance.Index)
                    {
                        placePiece();
                    }
                    else if (hit.collider.name == this.name && GameManager.Instance.isCanloseRotate)
                    {
                        StartCoroutine(setRotate());
                        GameManager.Instance.isCanloseRotate = false;
                        SoundManager.Instance.playEffect("downLose");
                    }
                }

                if (GameManager.Instance.curLevel == (int) GameManager.Wan.caomei)
                {
                    if (hit.collider.CompareTag(caomei[number]) &&
                        number == GameManager.Instance.Index)
                    {
                        placePiece();
                    }
                    else if (hit.collider.name == this.name && GameManager.Instance.isCanloseRotate)
                    {
                        StartCoroutine(setRotate());
                        GameManager.Instance.isCanloseRotate = false;
                        SoundManager.Instance.playEffect("downLose");
                    }
                }

                if (GameManager.Instance.curLevel == (int) GameManager.Wan.piano)
                {
                    if (hit.collider.CompareTag(gangqin[number]) &&
                        number == GameManager.Instance.Index)
                    {
                        placePiece();
                    }
                    else if (hit.collider.name == this.name && GameManager.Instance.isCanloseRotate)
                    {
                        StartCoroutine(setRotate());
                        GameManager.Instance.isCanloseRotate = false;
                        SoundManager.Instance.playEffect("downLose");
                    }
                }

                if (GameManager.Instance.curLevel == (int) GameManager.Wan.chengBao)
                {
                    if (hit.collider.CompareTag(chengbao[number]) &&
                        number == GameManager.Instance.Index)
                    {
                        placePiece();
                    }
                    else if (hit.collider.name == this.name && GameManager.Instance.isCanloseRotate)
                    {
                        StartCoroutine(setRotate());
                        GameManager.Instance.isCanloseRotate = false;
                        SoundManager.Instance.playEffect("downLose");
                    }
                }

                if (GameManager.Instance.curLevel == (int) GameManager.Wan.xiaoji)
                {
                    if (hit.collider.CompareTag(xiaoji[number]) &&
                        number == GameManager.Instance.Index)
                    {
                        placePiece();
                    }
                    else if (hit.collider.name == this.name && GameManager.Instance.isCanloseRotate)
                    {
                        // The sound and flag come before StartCoroutine here; the effect is the
                        // same as above, since all three happen in the same frame.
                        SoundManager.Instance.playEffect("downLose");
                        GameManager.Instance.isCanloseRotate = false;
                        StartCoroutine(setRotate());
                    }
                }

                if (GameManager.Instance.curLevel == (int) GameManager.Wan.love)
                {
                    if (hit.collider.CompareTag(love[number]) &&
                        number == GameManager.Instance.Index)
                    {
                        placePiece();
                    }
                    else if (hit.collider.name == this.name && GameManager.Instance.isCanloseRotate)
                    {
                        SoundManager.Instance.playEffect("downLose");
                        GameManager.Instance.isCanloseRotate = false;
                        StartCoroutine(setRotate());
                    }
                }

                if (GameManager.Instance.curLevel == (int) GameManager.Wan.cow)
                {
                    if (hit.collider.CompareTag(cow[number]) &&
                        number == GameManager.Instance.Index)
                    {
                        placePiece();
                    }
                    else if (hit.collider.name == this.name && GameManager.Instance.isCanloseRotate)
                    {
                        SoundManager.Instance.playEffect("downLose");
                        GameManager.Instance.isCanloseRotate = false;
                        StartCoroutine(setRotate());
                    }
                }

                if (GameManager.Instance.curLevel == (int) GameManager.Wan.lu)
                {
                    if (hit.collider.CompareTag(lu[number]) &&
                        number == GameManager.Instance.Index)
                    {
                        placePiece();
                    }
                    else if (hit.collider.name == this.name && GameManager.Instance.isCanloseRotate)
                    {
                        SoundManager.Instance.playEffect("downLose");
                        GameManager.Instance.isCanloseRotate = false;
                        StartCoroutine(setRotate());
                    }
                }

                if (GameManager.Instance.curLevel == (int) GameManager.Wan.rabbit)
                {
                    if (hit.collider.CompareTag(rabbit[number]) &&
                        number == GameManager.Instance.Index)
                    {
                        placePiece();
                    }
                    else if (hit.collider.name == this.name && GameManager.Instance.isCanloseRotate)
                    {
                        SoundManager.Instance.playEffect("downLose");
                        GameManager.Instance.isCanloseRotate = false;
                        StartCoroutine(setRotate());
                    }
                }

                if (GameManager.Instance.curLevel == (int) GameManager.Wan.redCow)
                {
                    if (hit.collider.CompareTag(redCow[number]) &&
                        number == GameManager.Instance.Index)
                    {
                        placePiece();
                    }
                    else if (hit.collider.name == this.name && GameManager.Instance.isCanloseRotate)
                    {
                        SoundManager.Instance.playEffect("downLose");
                        GameManager.Instance.isCanloseRotate = false;
                        StartCoroutine(setRotate());
                    }
                }

                if (GameManager.Instance.curLevel == (int) GameManager.Wan.blueCow)
                {
                    if (hit.collider.CompareTag(blueCow[number]) &&
                        number == GameManager.Instance.Index)
                    {
                        placePiece();
                    }
                    else if (hit.collider.name == this.name && GameManager.Instance.isCanloseRotate)
                    {
                        SoundManager.Instance.playEffect("downLose");
                        GameManager.Instance.isCanloseRotate = false;
                        StartCoroutine(setRotate());
                    }
                }

                if (GameManager.Instance.curLevel == (int) GameManager.Wan.wuGui)
                {
                    if (hit.collider.CompareTag(wuGui[number]) &&
                        number == GameManager.Instance.Index)
                    {
                        placePiece();
                    }
                    else if (hit.collider.name == this.name && GameManager.Instance.isCanloseRotate)
                    {
                        SoundManager.Instance.playEffect("downLose");
                        GameManager.Instance.isCanloseRotate = false;
                        StartCoroutine(setRotate());
                    }
                }

                #endregion
            }
        }
    }

    /// <summary>
    /// The piece takes the target's rotation at once, then flies over. Index is advanced in
    /// showNextTip before the move starts, so the next piece can be tapped while this one is still
    /// in flight.
    /// </summary>
    public void placePiece()
    {
        // Read once at tap time; later movement of the target does not change where the piece
        // goes.
        targetPosition = m_Target.transform.position;
        SoundManager.Instance.playEffect("down0");
        // The scale is recorded here and applied in speedMove only on the piano level.
        scale = m_Target.transform.localScale;
        // The rotation snaps at once, before any movement starts.
        this.transform.rotation = m_Target.transform.rotation;
        x = m_Target.transform.rotation.x;
        y = m_Target.transform.rotation.y;
        z = m_Target.transform.rotation.z;
        w = m_Target.transform.rotation.w;

        // StartCoroutine runs showNextTip up to its single yield straight away, so Index is
        // already raised when speedMove starts and a second tap on this piece fails the number ==
        // Index check.
        StartCoroutine(showNextTip());
        // 4 units per second for the flight to the hover point.
        StartCoroutine(speedMove(this.transform, targetPosition, 4.0f));
    }


    /*
     * 当玩家选择错误的飞机的时候旋转飞机
     */
    IEnumerator setRotate()
    {
        // These are raw quaternion components, not Euler angles. The final line rebuilds the exact
        // starting rotation from them; the tweens turn from the Euler angles.
        x = this.transform.rotation.x;
        y = this.transform.rotation.y;
        z = this.transform.rotation.z;
        w = this.transform.rotation.w;
        Vector3 euler = this.transform.localEulerAngles;
        // Each target is absolute, built from the Euler angles saved above: first +10 on x, then
        // -90 on x, then back to the start x with -20 on z, each over 1 s.
        var tween = transform.DOLocalRotate(new Vector3(euler.x + 10, euler.y, euler.z), 1f);
        // The waits match the 1 s tween durations, so each step ends before the next begins; the
        // whole wobble takes about 3 s.
        yield return new WaitForSeconds(1f);
        tween = transform.DOLocalRotate(new Vector3(euler.x - 90, euler.y, euler.z), 1f);
        yield return new WaitForSeconds(1f);
        tween = transform.DOLocalRotate(new Vector3(euler.x, euler.y, euler.z - 20), 1f);
        yield return new WaitForSeconds(1f);
        transform.rotation = new Quaternion(x, y, z, w);
        // Re-enabled only after the rotation is restored, so no new wobble starts from a tilted
        // pose.
        GameManager.Instance.isCanloseRotate = true;
        tween.SetAutoKill(true);
    }

    public IEnumerator speedMove(Transform self, Vector3 target, float speed)
    {
        // target is a copy of the caller's Vector3, so raising it here leaves targetPosition
        // unchanged; the piece first flies to a point 1 unit above the slot.
        target.y += 1;
        if (GameManager.Instance.curLevel == (int) GameManager.Wan.piano)
        {
            // On piano the slot's scale is applied in one step when the flight starts, not
            // blended.
            self.localScale = scale;
        }

        // Hover phase: MoveTowards never overshoots, so the piece ends exactly on the point.
        // Example: 6 units away at 4 units per second takes about 1.5 s.
        while (self.position != target && !isDropping)
        {
            self.position = Vector3.MoveTowards(self.position, target, speed * Time.deltaTime);

            yield return null;
        }

        // The drop starts only if the hover point was reached; lowering target by 1 returns it to
        // the slot's own position.
        if (self.position == target)
        {
            isDropping = true;
            target.y -= 1;
            SoundManager.Instance.playEffect("down");
        }

        // Drop phase: 1 unit at 5 units per second, about 0.2 s.
        while (self.position != target && isDropping)
        {
            print("zzz==" + target.y);
            self.position = Vector3.MoveTowards(self.position, target, 5f * Time.deltaTime);
            yield return 0;
        }

        // Runs after every landing, but gameComplate wins only when Index equals the level's piece
        // count. Example: feiji has 9 tags; placing number 8 raises Index to 9, so that piece's
        // landing ends the level.
        GameManager.Instance.gameComplate();
    }


    public IEnumerator showNextTip()
    {
        // After this, Index names the next piece to be placed.
        GameManager.instance.Index++;

        // Every third placement, at Index 3, 6, 9 and so on, calls AndroidTool.single.Ad2Func.
        if (GameManager.instance.Index != 0 && GameManager.instance.Index % 3 == 0)
        {
            AndroidTool.single.Ad2Func();
        }

        // Shows the hint for the piece now due, e.g. airPlane[1] after the first feiji piece; once
        // Index reaches the hint array's length the update is skipped and the last hint stays.
        if (GameManager.Instance.curLevel == (int) GameManager.Wan.feiji &&
            GameManager.instance.Index < tips.Instance.airPlane.Length)
        {
            tips.Instance.tipsBg.sprite = tips.Instance.airPlane[GameManager.instance.Index];
        }

        if (GameManager.Instance.curLevel == (int) GameManager.Wan.xiaoMa &&
            GameManager.instance.Index < tips.Instance.xiaoma.Length)
        {
            tips.Instance.tipsBg.sprite = tips.Instance.xiaoma[GameManager.instance.Index];
        }

        if (GameManager.Instance.curLevel == (int) GameManager.Wan.caomei &&
            GameManager.instance.Index < tips.Instance.caomei.Length)
        {
            tips.Instance.tipsBg.sprite = tips.Instance.caomei[GameManager.instance.Index];
        }

        if (GameManager.Instance.curLevel == (int) GameManager.Wan.piano &&
            GameManager.instance.Index < tips.Instance.piano.Length)
        {
            tips.Instance.tipsBg.sprite = tips.Instance.piano[GameManager.instance.Index];
        }

        // The chengBao level reads the hongqi hint array, matching its tag names.
        if (GameManager.Instance.curLevel == (int) GameManager.Wan.chengBao &&
            GameManager.instance.Index < tips.Instance.hongqi.Length)
        {
            tips.Instance.tipsBg.sprite = tips.Instance.hongqi[GameManager.instance.Index];
        }

        if (GameManager.Instance.curLevel == (int) GameManager.Wan.xiaoji &&
            GameManager.instance.Index < tips.Instance.xiaoji.Length)
        {
            tips.Instance.tipsBg.sprite = tips.Instance.xiaoji[GameManager.instance.Index];
        }

        if (GameManager.Instance.curLevel == (int) GameManager.Wan.love &&
            GameManager.instance.Index < tips.Instance.Love.Length)
        {
            tips.Instance.tipsBg.sprite = tips.Instance.Love[GameManager.instance.Index];
        }

        if (GameManager.Instance.curLevel == (int) GameManager.Wan.cow &&
            GameManager.instance.Index < tips.Instance.cow.Length)
        {
            tips.Instance.tipsBg.sprite = tips.Instance.cow[GameManager.instance.Index];
        }

        if (GameManager.Instance.curLevel == (int) GameManager.Wan.lu &&
            GameManager.instance.Index < tips.Instance.lu.Length)
        {
            tips.Instance.tipsBg.sprite = tips.Instance.lu[GameManager.instance.Index];
        }

        if (GameManager.Instance.curLevel == (int) GameManager.Wan.rabbit &&
            GameManager.instance.Index < tips.Instance.rabbit.Length)
        {
            tips.Instance.tipsBg.sprite = tips.Instance.rabbit[GameManager.instance.Index];
        }

        if (GameManager.Instance.curLevel == (int) GameManager.Wan.redCow &&
            GameManager.instance.Index < tips.Instance.redCow.Length)
        {
            tips.Instance.tipsBg.sprite = tips.Instance.redCow[GameManager.instance.Index];
        }

        if (GameManager.Instance.curLevel == (int) GameManager.Wan.blueCow &&
            GameManager.instance.Index < tips.Instance.blueCow.Length)
        {
            tips.Instance.tipsBg.sprite = tips.Instance.blueCow[GameManager.instance.Index];
        }

        if (GameManager.Instance.curLevel == (int) GameManager.Wan.wuGui &&
            GameManager.instance.Index < tips.Instance.wuGui.Length)
        {
            tips.Instance.tipsBg.sprite = tips.Instance.wuGui[GameManager.instance.Index];
        }


        // The only yield comes last, so all the work above is done during the StartCoroutine call
        // in placePiece.
        yield return null;
    }
}
