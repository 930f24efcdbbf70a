/*
 * Shows a horizontally scrolling row of player entries, cloned from a hidden template that is
 * child 0 of the grid. Init resizes the row to match an id array exactly, Add appends clones, and
 * Clear removes every child except the template. Init and Add both end by scrolling back to the
 * left.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class OnlineFriendsView : MonoBehaviour {

  private ScrollRect scroll;
  private GridLayoutGroup grid;
  private FriendItem item;

  private void Awake() {
    grid = transform.Find("table/grid").GetComponent<GridLayoutGroup>();
    scroll = transform.Find("table").GetComponent<ScrollRect>();
    item = transform.Find("table/grid/Image").GetComponent<FriendItem>();

  }

  public void Init(uint[] data) {
    // Child 0 is the template, so the clone count is childCount minus one.
    int gridCount = grid.transform.childCount - 1;
    // The template is briefly activated so that its clones start active, then hidden again after
    // the loop.
    item.gameObject.SetActive(true);
    if (gridCount  < data.Length) {
      for (int i = 0; i < data.Length - gridCount; i++) {
        GameObject obj = Instantiate(item.gameObject);
        obj.transform.SetParent(grid.transform);
        obj.transform.localScale = item.transform.localScale;
      }
    } else if (gridCount > data.Length) {
      // Removes the surplus clones from the end: with 5 clones and 3 ids, children 5 and 4 are
      // destroyed, leaving children 1 to 3.
      for (int i = gridCount; i > data.Length; i--) {
        Destroy(grid.transform.GetChild(i).gameObject);
      }
    }

    for (int i = 0; i < data.Length; i++) {
      // Clones start at child index 1, so id i goes to child i + 1.
      grid.transform.GetChild(i + 1).GetComponent<FriendItem>().Init(data[i]);
    }
    item.gameObject.SetActive(false);
    StartCoroutine(moveScroll());
  }

  public void Add(uint[] uids){
    foreach (uint uid in uids) {
      item.gameObject.SetActive(true);
      GameObject obj = Instantiate(item.gameObject);
      obj.transform.SetParent(grid.transform);
      obj.transform.localScale = item.transform.localScale;
      obj.GetComponent<FriendItem>().Init(uid);
      item.gameObject.SetActive(false);
    }
    StartCoroutine(moveScroll());
  }

  public void Clear() {
    // Starting at 1 leaves the template at index 0 untouched.
    for (int i = 1; i < grid.transform.childCount; i++) {
      Destroy(grid.transform.GetChild(i).gameObject);
    }
  }

  /// <summary>
  /// Yields once per frame until 0.1 seconds of game time have passed, then sets the horizontal
  /// position to 0, the left end of the scroll view.
  /// </summary>
  private IEnumerator moveScroll() {
    float currentTime = Time.time;
    while (Time.time < currentTime + 0.1f) {
      yield return 0;
    }
    scroll.horizontalNormalizedPosition = 0;
  }
}
