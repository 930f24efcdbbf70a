/*
 * Shows a scrolling list of past hands. Add clones the item template into grid, fills the clone
 * through HandHistoryItem.Init and scrolls to the bottom after about 0.1 s.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class HandHistoryView : MonoBehaviour {

    public HandHistoryItem item;
    public ScrollRect scrollView;
    public GameObject grid;

    Button btnClose;

	void Awake()
	{
       btnClose = transform.Find("Close Button").GetComponent<Button>();
       btnClose.onClick.AddListener(Close);
	}

	void Start () {

	}
	
	void Update () {
		
	}

    public void Add(string cards, string winner, ulong chips)
    {
        // The template is switched on only while it is cloned, so each clone starts active while
        // the template itself stays hidden.
        this.item.gameObject.SetActive (true);
        GameObject newObj = Instantiate (this.item.gameObject);
        newObj.transform.SetParent (this.grid.transform);
        newObj.transform.localScale = item.transform.localScale;
        newObj.GetComponent<HandHistoryItem> ().Init (cards, winner, chips);
        item.gameObject.SetActive (false);
        StartCoroutine (moveScroll ());
    }

    /// <summary>
    /// Starts at index 1, which keeps the grid's first child and destroys all the others.
    /// </summary>
    void clearList()
    {
        for (int i = 1; i < grid.transform.childCount; i++) {
            Destroy(grid.transform.GetChild(i).gameObject);
        }
    }

    IEnumerator moveScroll()
    {
        float currentTime = Time.time;
        while (Time.time < currentTime + 0.1f) {
            yield return 0;
        }
        scrollView.verticalNormalizedPosition = 0;
    }

    public void Open()
    {
        gameObject.SetActive(true);
    }

    public void Close()
    {
        if (gameObject.activeSelf) {
            gameObject.SetActive(false);
        }
    }
}
