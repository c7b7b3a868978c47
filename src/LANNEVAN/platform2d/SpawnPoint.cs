/*
 * Memberless component, marked to run in edit mode as well.
 */
using UnityEngine;

namespace lannevan.platform2d {
    [ExecuteInEditMode]
    public class SpawnPoint : MonoBehaviour {
        public SpawnPoint() {}
    }
}
