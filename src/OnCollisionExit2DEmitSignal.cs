/*
 * Emits a signal when a 2D collision or trigger contact ends with an object whose tag is accepted;
 * either kind of contact can be switched off.
 */
using Bombe;
using UnityEngine;

[RequireComponent (typeof (Collider2D))]
public class OnCollisionExit2DEmitSignal : MonoBehaviour
{
    public string[] m_validTags;
	
	public bool m_testCollisions = true;
	public bool m_testTriggers = true;

    public Signal<Collision2D> OnCollisionSignal = new Signal<Collision2D>();
    public Signal<GameObject> OnTriggerSignal = new Signal<GameObject>();
	
	private void OnCollisionExit2D( Collision2D collision )
	{
		Debug.Log ("OnCollisionExit2DEmitSignal::OnCollisionEnter2D() ");
		if( m_testCollisions == false )
		{
			return;
		}
		if( IsTagValid( collision.gameObject.tag ) )
		{
		    OnCollisionSignal.Emit( collision );
		}
	}

    private void OnTriggerExit2D(Collider2D other)
	{
		if( m_testTriggers == false )
		{
			return;
		}
        if( IsTagValid( other.gameObject.tag ) )
		{
	        // The trigger signal carries this component's own GameObject, not the other
	        // collider's.
	        OnTriggerSignal.Emit(this.gameObject);
		}
    }

    private bool IsTagValid(string otherTag)
	{
        // A null tag list accepts every tag, while an empty list accepts none.
        if (m_validTags == null)
		{
            return true;
		}

        for (var i = 0; i < m_validTags.Length; i++)
        {
            if (m_validTags[i] == otherTag)
            {
			    return true;
		    }
		}
		return false;
	}
}
