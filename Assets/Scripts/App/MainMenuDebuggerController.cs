/*
 * Test helper that runs one step per doTest call against the MainMenuView on the same object. The
 * steps set the inbox count to 0, 56 and 200, then open the quit dialog.
 */
using UnityEngine;

public class MainMenuDebuggerController : MonoBehaviour
{

    MainMenuView mainmenu;

    /// <summary>
    /// Counts doTest calls. It starts at zero and is never reset, so the sequence runs only once.
    /// </summary>
    int steps;


    // Use this for initialization
    void Start()
    {
        this.mainmenu = GetComponent<MainMenuView>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void doTest()
    {
        switch (steps)
        {
            case 0:
                this.mainmenu.SetInboxNewMessagesCount(0);
                break;
            case 1:
                this.mainmenu.SetInboxNewMessagesCount(56);
                break;
            case 2:
                this.mainmenu.SetInboxNewMessagesCount(200);
                break;
            case 3:
                this.mainmenu.OpenQuitDialog();
                break;
            default:
                Debug.LogWarningFormat("unknown step {0:d}", this.steps);

                break;
        }
        this.steps++;
    }
}
