/*
 * Adds nothing itself beyond requiring a Renderer on the same GameObject.
 */
using UnityEngine;

[RequireComponent( typeof( Renderer ) )]
public class RendererSorting : MonoBehaviour
{
}
