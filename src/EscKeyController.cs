/*
 * Holds global input flags; ReleaseCheck clears pressEscKey once Escape is no longer held, so a
 * flagged press counts once until the key is released.
 */
using UnityEngine;

public static class EscKeyController  {
    /// <summary>
    /// ESCboolŠ—‚¢‚é
    /// </summary>
    public static bool pressEscKey;
    /// <summary>ƒVƒ^[ƒ“‚Ì”»’è</summary>
    public static bool monsterdetail;

    /// <summary>
    /// ”»’è‚ÌÄŠm”F
    /// </summary>
    public static void ReleaseCheck()
    {
        // Android reads the key by KeyCode and other platforms by the "escape" name; both paths
        // only clear the flag.
        if (pressEscKey )
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                    if (Input.GetKey(KeyCode.Escape) == false)
                    {
                        pressEscKey = false;
                    }
            }
            else
            {
                    if (!Input.GetKey("escape"))
                    {
                        pressEscKey = false;
                    }

            }



        }
       
    }
}
