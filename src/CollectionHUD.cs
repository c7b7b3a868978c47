/*
 * Shows a row of collectible slots. Each index pairs a disabled sprite with a collected sprite,
 * and collecting an item swaps the two.
 */
using UnityEngine;

public class CollectionHUD : MonoBehaviour 
{
    public GameObject[] m_disabledSprites;
    public GameObject[] m_collectedSprites;

    void Start()
    {
        for (int i = 0; i < m_collectedSprites.Length; i++)
        {
            // All collected sprites start hidden, so only the disabled sprites show until items
            // are found.
            m_collectedSprites[i].SetActive(false);
        }
    }

    public void ItemCollected(int index)
    {
        // The index must be valid for both arrays. An index of -1 or one past the end throws.
        m_disabledSprites[index].SetActive(false);
        m_collectedSprites[index].SetActive(true);
    }
}
