using UnityEngine;
using Disney.DMOAnalytics;


/// <summary>
/// Attached analytics to this when you want to debug/simulate the messages going to the Native Analytics base class
/// </summary>
public class Analytics : MonoBehaviour
{
}
