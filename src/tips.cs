using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hint panel: tipsBg shows the picture of the piece to tap next, one array of pictures a
/// level.
/// </summary>
public class tips : SingletonMono<tips>
{
    public Image tipsBg;

    public Sprite[] airPlane, xiaoma, caomei, piano, hongqi, xiaoji, Love, cow, lu, rabbit, redCow, blueCow, wuGui;
}
