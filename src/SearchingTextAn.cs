/*
 * Shows a looping "searching for AR Core" message on this object's TextMesh, adding one, two, then
 * three trailing dots each second before starting over. Awake picks Chinese text for any Chinese
 * system language and English otherwise, and stores the choice in the shared static languageState
 * before Start schedules the updates.
 */
using UnityEngine;

public class SearchingTextAn : MonoBehaviour {

    private int textState;
    public static int languageState=0; // 0:English   1: Chinese

    void Awake ()
    {
        if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional) {
            languageState = 1;
        } else {
            languageState = 0;
        }

    }
    // Use this for initialization
    void Start ()
    {
        // The first update runs at once, then every 1.0 seconds.
        InvokeRepeating ("TextUpdate", 0, 1.0f);
    }
    void TextUpdate ()
    {

        if (textState == 0) {

            if (languageState == 1) {
                GetComponent<TextMesh> ().text = "     正在搜索AR Core.   ";
            } else {
                GetComponent<TextMesh> ().text = "Searching for AR Core.";
            }


        } else if (textState == 1) {

            if (languageState == 1) {
                GetComponent<TextMesh> ().text = "     正在搜索AR Core..  ";
            } else {
                GetComponent<TextMesh> ().text = "Searching for AR Core..";
            }


        } else if (textState == 2) {
            if (languageState == 1) {
                GetComponent<TextMesh> ().text = "     正在搜索AR Core... ";
            } else {
                GetComponent<TextMesh> ().text = "Searching for AR Core...";
            }
            // Setting -1 lets the increment below bring the state back to 0, so it cycles 0, 1, 2,
            // 0.
            textState = -1;

        }
        textState++;
    }
}
