/*
 * On each accepted contact, posts every listed Fabric event by name through the Fabric
 * EventManager singleton, in array order.
 */
using UnityEngine;
using Fabric;

[RequireComponent(typeof(Collider2D))]
public class OnCollisionEnter2DPlayFabric : OnCollisionEnter2DBase
{
    public string[] m_fabricEventNames;

    protected override void ValidContactOccurredHandler(GameObject other)
    {
        for (int i = 0; i < m_fabricEventNames.Length; i++)
        {
            EventManager.Instance.PostEvent(m_fabricEventNames[i]);
        }
    }
}
