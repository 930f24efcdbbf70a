/*
 * Test helper that runs one scripted step per doTest call on the LoadingView on the same object.
 * The first call starts the loading display, the second does nothing, and later calls only log a
 * warning.
 */
using UnityEngine;

public class LoadingDebuggerController : MonoBehaviour
{
    LoadingView loadingView;
    int step = 0;

	// Use this for initialization
	void Start () {
        loadingView = GetComponent<LoadingView>();
	}

    // Update is called once per frame
    void Update()
    {

    }

    public void doTest()
    {
        switch (this.step)
        {
            case 0:
                this.loadingView.LoadingStart();
                break;
            case 1:
                break;
            default:
                Debug.LogWarningFormat("unknown step {0:d}", this.step);
                break;
        }

        this.step++;
    }
}
