/*
 * Counts hidden collectibles as their collision signals fire, updates the HUD slot for each one,
 * plays a voice line and exit animation, and emits lastItemFoundSignal once the count reaches
 * m_numItemsNeeded. The HUD slot index is the item's position in m_collectibleItems, so the HUD
 * arrays must follow the same order.
 */
using UnityEngine;
using Fabric;

public class CollectionManager : Singleton<CollectionManager> 
{
    public GameObject[] m_collectibleItems;
    public CollectionHUD m_collectionHUD;
    public int m_numItemsNeeded = 6;
    public bool m_lastItemClearsHUD = true;

    /// <summary>
    /// Emitted when the needed count is reached. Listeners can use SilentLastItemWasFound later to
    /// update the HUD without emitting again.
    /// </summary>
    public Bombe.Signal lastItemFoundSignal = new Bombe.Signal();
    protected int _numItemsFoundSoFar;
    /// <summary>
    /// Slot of the item that reached the count. It stays -1 until then.
    /// </summary>
    private int _lastItemFoundIndex = -1;
    /// <summary>
    /// Voice cues indexed by the number of items found minus one: first, three middle variants,
    /// penultimate and final.
    /// </summary>
    private string[] m_collectionSFX = {"DX/Collect/First",
                                        "DX/Collect/MiddleA",
                                        "DX/Collect/MiddleB",
                                        "DX/Collect/MiddleC",
                                        "DX/Collect/Penultimate",
                                        "DX/Collect/Final"};
        
	void Start () 
    {
        for(int i = 0; i < m_collectibleItems.Length; i++)
        {
            // Each item's collision signal is connected once, so an item can be counted at most
            // once.
            m_collectibleItems[i].GetComponent<OnCollisionEnter2DEmitSignal>().
                    OnTriggerSignal.Connect(ItemCollected).Once();
        }
	}

    public void ShowHUD()
    {
        m_collectionHUD.gameObject.SetActive(true);
    }

    public void HideHUD()
    {
        m_collectionHUD.gameObject.SetActive(false);
    }

    public virtual void ItemCollected(GameObject other)
    {
        _numItemsFoundSoFar++;
        Debug.Log("CollectionManager::ItemCollected() _numItemsFoundSoFar:" + _numItemsFoundSoFar + " obj:" + other.name);
        // For example, with 6 needed, the sixth item takes this branch and the first five take the
        // else branch.
        if (_numItemsFoundSoFar >= m_numItemsNeeded)
        {
            _lastItemFoundIndex = System.Array.IndexOf(m_collectibleItems, other);

            // When m_lastItemClearsHUD is false, the last slot is left unchanged here.
            // SilentLastItemWasFound marks it later.
            if (m_lastItemClearsHUD)
                m_collectionHUD.ItemCollected(_lastItemFoundIndex);

            LastItemWasFound();
        }
        else
        {
            m_collectionHUD.ItemCollected(System.Array.IndexOf(m_collectibleItems, other));
        }

        // Runs after the HUD update and after any last-item handling.
        PlayCollectionAni(other);
    }

    protected void PlayCollectionAni(GameObject obj)
    {
        string lipSyncEventNameCue = string.Empty;

        // Counts 2 to 4 pick a random middle cue. Random.Range with integers excludes the upper
        // bound, so the index is 1, 2 or 3. Count 1 gives index 0, 5 gives 4 and 6 gives 5. A
        // count above 6 would index past the array.
        if (_numItemsFoundSoFar > 1 && _numItemsFoundSoFar <= 4)
            lipSyncEventNameCue = m_collectionSFX[Random.Range(1,4)];
        else
            lipSyncEventNameCue = m_collectionSFX[_numItemsFoundSoFar - 1];
        
        Singleton<DoryLipSyncController>.Instance.PlayLipSync(lipSyncEventNameCue);
        
        Fabric.EventManager.Instance.PostEvent("SFX/UI/FishFound");

        // Items with a Spine skeleton swim away and are destroyed. All other items get the
        // Collected trigger on a child Animator.
        SkeletonAnimation ani = obj.GetComponent<SkeletonAnimation>();
        if (ani != null)
        {
            // Looping is turned off so the Complete event fires once when SwimAway ends, which
            // destroys the object.
            ani.loop = false;
            try
            {
                ani.AnimationName = "SwimAway";
    	        ani.state.Complete += delegate(Spine.AnimationState a, int b, int c)
    	        {
    	            Destroy(obj);
    	        };
            }
            catch (System.ArgumentException)
            {
                Debug.LogError("This crab doesn't have a SwimAway animation: " + ani.gameObject.name, ani.gameObject);
            }
        }
        else 
        {
            Animator anim = obj.GetComponentInChildren<Animator>();
            // If no Animator exists on the object or its children, this throws.
            anim.SetTrigger("Collected");
        }
    }

    virtual protected void LastItemWasFound()
    {
        // Listeners run before the HUD hide is scheduled.
        lastItemFoundSignal.Emit();
        if (m_lastItemClearsHUD)
            LeanTween.delayedCall(1.0F, Singleton<CollectionManager>.Instance.HideHUD);

    }

    /// <summary>
    /// Marks the last found slot and hides the HUD after one second without emitting the signal. It
    /// must be called after the needed count is reached, because an index of -1 throws.
    /// </summary>
    public void SilentLastItemWasFound()
    {
        m_collectionHUD.ItemCollected(_lastItemFoundIndex);
        LeanTween.delayedCall(1.0F, Singleton<CollectionManager>.Instance.HideHUD);
    }
}
