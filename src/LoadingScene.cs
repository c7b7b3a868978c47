/*
 * Defines a Unity component whose Start method, run before its first frame, does nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using AssetBundles;

public class LoadingScene : MonoBehaviour {
    void Start () {

    }
}
