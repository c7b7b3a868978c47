/*
 * Prop moment that runs once, regardless of m_allowMultipleActivations. It spawns a copy of the
 * first selected prop in the main container and makes that prop's collider a trigger. It then
 * plays the first trigger voiceover, then the prop's name voiceover, then completes the moment.
 * The base handler runs last, emitting m_momentStarted after the sequence has started.
 */
using UnityEngine;
using Bombe;

public class PropMoment_10_1 : PropMoment
{
  protected override void BeginPropMomentHandler(GameObject other)
  {
    if(_hasMomentBeenTriggered)
    {
      return;
    }
    SpawnProp();
    // GetComponentInChildren also checks the container itself and returns the first Collider2D it
    // finds.
    m_propContainer.GetComponentInChildren<Collider2D>().isTrigger = true;

    _propNameVOAudioClip = _selectedPropPrefab.GetComponent<PropNameVOReference>().m_propNameVOAudioClip;
    _disposer.Add(_script.Run(new Sequence(
      new Sequence(
        new PlayFabric(m_triggerVO[0]),
        new PlayFabric(_propNameVOAudioClip),
        new CallFunction(PropMomentComplete)
      )
    )));

    base.BeginPropMomentHandler(other);
  }

  public override void SpawnProp()
  {
    _selectedPropPrefab = Singleton<GameManager>.Instance.selectedProps[0];
    // With no prefab passed, AddPropToContainer places a new instance of the selected prefab.
    AddPropToContainer(m_propContainer.gameObject);
  }
}
