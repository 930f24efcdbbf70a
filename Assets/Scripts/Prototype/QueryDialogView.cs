/*
 * Two-choice dialog built from named child objects. Awake finds the buttons and texts by path and
 * wires them, and Open shows the dialog with a title and message. Every button hides the dialog.
 * Yes and No close it before invoking onYes or onNo, so a callback that calls Open again leaves
 * the dialog visible.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class QueryDialogView : MonoBehaviour
{

    /* declare callback */
    public delegate void NoHandler();
    public delegate void YesHandler();

    /* declare UI component */
    Text txtMessage;
    Text txtTitle;
    Button btnClose;
    Button btnYes;
    Button btnNo;

    public YesHandler onYes;
    public NoHandler onNo;
    // Use this for initialization

    void Awake()
    {
        // These paths must match the child names. A wrong name makes Find return null, and the
        // GetComponent call on that null then throws.
        btnClose = transform.Find("Close Button").GetComponent<Button>();
        btnNo = transform.Find("No Button").GetComponent<Button>();
        btnYes = transform.Find("Yes Button").GetComponent<Button>();
        txtMessage = transform.Find("bg2/Message Text").GetComponent<Text>();
        txtTitle = transform.Find("Title Text").GetComponent<Text>();


        btnClose.onClick.AddListener(Close);
        btnNo.onClick.AddListener(didNo);
        btnYes.onClick.AddListener(didYes);
    }
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    void didYes()
    {
        Close();
        if (onYes != null)
        {
            onYes();
        }
        else
        {
            // A missing onYes is logged, while a missing onNo is silently ignored.
            Debug.LogWarning("onYes");
        }
    }

    void didNo()
    {
        Close();
        if (onNo != null)
        {
            onNo();
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void Open(string title, string message)
    {
        gameObject.SetActive(true);
        txtTitle.text = title;
        txtMessage.text = message;
    }
}
