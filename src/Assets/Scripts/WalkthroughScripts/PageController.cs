using UnityEngine;

public class PageController : MonoBehaviour {
    public GameObject[] pages;  // Array to store the page prefabs
    private int currentPageIndex = 0;

    private void Start() {
        ShowPage(currentPageIndex);  // Display the first page initially
    }

    /// <summary>
    /// Exactly one page is active at a time. An out-of-range index hides them all.
    /// </summary>
    private void ShowPage(int index) {
        for (int j = 0; j < pages.Length; j++) {
            pages[j].SetActive(j == index);  // Activate the selected page and deactivate others
        }
    }

    public void NextPage() {
        // Stops at the last page, and there is no way back. With an empty array, nothing happens.
        if (currentPageIndex < pages.Length - 1) {
            currentPageIndex++;
            ShowPage(currentPageIndex);
        }
    }

    public int GetCurrentPageIndex()
    {
        return currentPageIndex;
    }
}
