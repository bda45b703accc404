/*
 * Opens a fixed Steam community page in the system browser when called.
 */
using UnityEngine;

public class ExitToSteam : MonoBehaviour {
    public void OpenURL()
    {
        Application.OpenURL("http://steamcommunity.com/sharedfiles/filedetails/?id=130964833");
    }
}
