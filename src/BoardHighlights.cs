using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the selected piece's allowed squares and marks the two squares of the last move. Its
/// objects are made from the prefabs when first needed and reused after that.
/// </summary>
public class BoardHighlights : MonoBehaviour
{
    public static BoardHighlights Instance { set; get; }

    public GameObject highlightPrefab;                  // Shown on each allowed square.
    public GameObject positionPrefab;                   // Marks each square of the last move.

    private List<GameObject> highlights = new List<GameObject>();
    private List<GameObject> positionHighlights = new List<GameObject>();

    private void Start()
    {
        Instance = this;
    }

    /// <summary>
    /// Returns the index-th object of the list, making it from the prefab when the list is short.
    /// </summary>
    private GameObject getHighlightObject(List<GameObject> list, GameObject prefab, int index)
    {
        if (index == list.Count)
        {
            GameObject go = Instantiate(prefab, Vector3.zero, Quaternion.identity);
            go.transform.SetParent(transform);
            list.Add(go);
        }
        list[index].SetActive(true);
        return list[index];
    }

    public void highlightAllowedMoves(bool[,] moves)
    {
        int n = 0;
        for (int i = 0; i < 8; i++)
            for (int j = 0; j < 8; j++)
                if (moves[i, j])
                    getHighlightObject(highlights, highlightPrefab, n++).transform.position = new Vector3(i + 0.5f, 0f, j + 0.5f);   // The tile centre.
    }

    public void hideHighlights()
    {
        foreach (GameObject go in highlights)
            go.SetActive(false);
    }

    public void highlightPositions(Vector3 from, Vector3 to)
    {
        getHighlightObject(positionHighlights, positionPrefab, 0).transform.position = from;
        getHighlightObject(positionHighlights, positionPrefab, 1).transform.position = to;
    }

    public void hidePostionHighlights()
    {
        foreach (GameObject go in positionHighlights)
            go.SetActive(false);
    }

    public void destroyHighlights()
    {
        highlights.AddRange(positionHighlights);
        foreach (GameObject go in highlights)
            Destroy(go);
        highlights.Clear();
        positionHighlights.Clear();
    }
}
