/*
 * Builds a chain of spawn groups along one scroll direction. Before the main camera renders, it
 * checks whether the camera is near the end of the furthest group. If it is, it creates the next
 * group from the front queue item and snaps that group onto the previous one. Ordering, snapping,
 * end detection and cleanup all go to the ISpawnDirectionLogic that Initialize picks. Prefabs are
 * loaded from a Resources path and grouped by tag for queue items to draw from. When the queue
 * runs dry, segmentsEnded fires once until another group spawns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace lannevan.platform2d {
    public class SpawnManager : MonoBehaviour {
        [SerializeField]
        public List<GroupQueueItem> m_queue;

        /// <summary>
        /// Kept ordered from nearest to furthest along the spawn direction; the last entry is the
        /// furthest, and new groups snap to it.
        /// </summary>
        private List<SpawnGroup> _spawnedGroups;
        /// <summary>
        /// Prefab arrays keyed by GameObject tag, filled by RefreshPrefabQueue and handed to each
        /// GroupQueueItem.Create.
        /// </summary>
        private Dictionary<string, GameObject[]> _prefabs;
        private Bounds _cameraBounds;
        private float _screenAspect;
        [SerializeField]
        private SpawnDirection _spawnDirection;
        private ISpawnDirectionLogic _spawnLogic;
        /// <summary>
        /// Set when the queue runs out and cleared on each successful spawn, so segmentsEnded is
        /// emitted once per run-out and not on every later empty call.
        /// </summary>
        private bool _segmentsHaveEnded;
        [SerializeField]
        private string _prefabLocation;

        /// <summary>
        /// These two margins are passed to CheckForCleanup and HasRunOutOfSegment; the direction
        /// logic decides how each is measured against the camera bounds.
        /// </summary>
        public float distanceOffscreenToDispose = 2.0f;
        public float distanceOffscreenToSpawn = 1.24f;

        public SpawnManager() {
            // This action will get called when
            // all segments are out of queue.
            segmentsEnded = new Bombe.Signal();

            if (m_queue == null) {
                m_queue = new List<GroupQueueItem>();
            }
        }

        public Bombe.Signal segmentsEnded { get; private set; }

        private void Start() {
            // The aspect ratio is cached once, and OrthographicBounds uses this value rather than
            // reading the screen each time.
            _screenAspect = (float)Screen.width / Screen.height;

            Initialize();
            // Runs the end-of-segment check straight away instead of waiting for the first render
            // callback.
            CameraPreRender(Camera.main);
        }

        private void OnEnable() {
            // The subscription is paired with the removal in OnDisable, so a disabled manager
            // stops spawning.
            Camera.onPreRender += CameraPreRender;
        }

        private void OnDisable() {
            Camera.onPreRender -= CameraPreRender;
        }

        private void OnDestroy() {
            // Walks backwards so removals never shift entries still to be visited; it only empties
            // the list and does not destroy the groups' objects.
            int i = _spawnedGroups.Count;
            while(i-- > 0) {
                SpawnGroup group = _spawnedGroups[i];
                _spawnedGroups.Remove(group);
            }
        }

        private void CameraPreRender(Camera cam) {

            // onPreRender fires for every camera, so only the main camera counts, and an empty
            // list has no furthest group to extend.
            if (cam == Camera.main && _spawnedGroups.Count > 0) {
                // The cached bounds are also what LateUpdate passes to cleanup.
                _cameraBounds = OrthographicBounds(cam);
                SpawnGroup group = _spawnedGroups[_spawnedGroups.Count - 1];

                // Check to see if the camera is near the end of the current scrolling segment
                if (_spawnLogic.HasRunOutOfSegment(_cameraBounds, group, distanceOffscreenToSpawn)) {
                    SpawnNext();
                }
            }
        }

        private void LateUpdate() {
            _spawnLogic.CheckForCleanup(_cameraBounds, _spawnedGroups, distanceOffscreenToDispose);
        }

        public Bounds OrthographicBounds(Camera camera) {
			// orthographicSize is half the view height; a size of 5 with a 16:9 aspect gives
			// bounds 10 high and about 17.78 wide, centred on the camera with zero depth.
			float cameraHeight = camera.orthographicSize * 2;

            Bounds bounds = new Bounds(
                camera.transform.position,
                new Vector3(cameraHeight * _screenAspect, cameraHeight, 0));

            return bounds;
        }

        public SpawnGroup GetFurthest() {
            // Returns null before Initialize has built the list, and also when no groups exist.
            if (_spawnedGroups == null || _spawnedGroups.Count == 0) {
                return null;
            }

            return _spawnedGroups[_spawnedGroups.Count - 1];
        }

        private void Initialize() {
            // Check to ensure _direction is valid and default it to SpawnDirection.Right if not
            if (!Enum.IsDefined(typeof(SpawnDirection), _spawnDirection)) {
                _spawnDirection = SpawnDirection.Right;
            }

            _prefabs = new Dictionary<string, GameObject[]>();
            if (_prefabLocation != null) {
                RefreshPrefabQueue();
            }

            switch (_spawnDirection) {
                case SpawnDirection.Right:
                    _spawnLogic = new SpawnDirectionRight();
                    break;
				case SpawnDirection.Left:
					_spawnLogic = new SpawnDirectionLeft();
					break;
				case SpawnDirection.Up:
					_spawnLogic = new SpawnDirectionUp();
					break;
            }

            // Sort by distance to current direction so we can optimize our hit detection
            SpawnGroup[] groups = GameObject.FindObjectsOfType<SpawnGroup>();
            // Groups already in the scene are sorted before being stored, so the list's last entry
            // is the furthest and spawning continues from it.
            _spawnLogic.SortClosestToFurthest(groups);
            _spawnedGroups = new List<SpawnGroup>(groups);
        }

        public SpawnGroup SpawnNext(bool checkForRemoval = true) {
            // A spawn needs both a prefab path and a queued item; otherwise control falls through
            // to the end signal.
            if (_prefabLocation != null && m_queue.Count > 0) {
                GroupQueueItem queueItem = m_queue[0];
                // The front item can produce several groups, and it leaves the queue only once
                // IsComplete reports true.
                GameObject nextGroupGo = queueItem.Create(_prefabs);

                if (nextGroupGo != null) {
                    SpawnGroup group = nextGroupGo.GetComponent<SpawnGroup>();

                    if (_spawnedGroups.Count > 0) {
                        SpawnGroup prevGroup = _spawnedGroups[_spawnedGroups.Count - 1];
                        // The new group is placed against the current furthest group before it
                        // takes that place itself.
                        _spawnLogic.SnapGroups(prevGroup, group);
                    }

                    _spawnedGroups.Add(group);
                    _segmentsHaveEnded = false;

                    // Passing false spawns from the front item without ever removing it, even when
                    // it is complete.
                    if (checkForRemoval && queueItem.IsComplete()) {
                        m_queue.Remove(queueItem);
                    }

                    return group;
                }
                else {
                    // A failed Create returns null without emitting segmentsEnded or changing the
                    // queue, so the same item is tried again on the next check.
                    Debug.Log("Spawning didn't work on object...");
                    return null;
                }
            }

            // The end is signalled once each time the queue runs out.
            if (!_segmentsHaveEnded) segmentsEnded.Emit();
            _segmentsHaveEnded = true;
            return null;
        }

        protected void RefreshPrefabQueue() {
            if (_prefabs != null) {
                _prefabs.Clear();
            }
            else {
                _prefabs = new Dictionary<string, GameObject[]>();
            }

            // Resources paths are relative to a Resources folder, so "Assets/Resources/Segments"
            // becomes "Segments".
            GameObject[] prefabs = Resources.LoadAll<GameObject>(_prefabLocation.Replace("Assets/Resources/", string.Empty));
            Dictionary<string, List<GameObject>> prefabDictionary = new Dictionary<string, List<GameObject>>();

            // Sort all segments by their tag.
            int i = prefabs.Length;
            // Iterates in reverse, so each tag's array ends up in reverse load order.
            while (i-- > 0) {
                GameObject segment = prefabs[i];
                if (!prefabDictionary.ContainsKey(segment.tag)) {
                    prefabDictionary[segment.tag] = new List<GameObject>();
                }
                prefabDictionary[segment.tag].Add(segment);
            }

            foreach (string key in prefabDictionary.Keys) {
                // Each tag's list becomes a fixed array in _prefabs.
                _prefabs.Add(key, prefabDictionary[key].ToArray());
                prefabDictionary[key].Clear();
            }

            prefabDictionary.Clear();
        }

        public void SnapAllGroups() {
            // Needs at least two groups; it snaps each one to its predecessor from front to back,
            // so a moved group carries the later groups with it.
            if (_spawnedGroups.Count > 1) {
                SpawnGroup prevGroup = _spawnedGroups[0];

                for (int i = 1; i < _spawnedGroups.Count; i++) {
                    SpawnGroup group = _spawnedGroups[i];
                    _spawnLogic.SnapGroups(prevGroup, group);
                    prevGroup = group;
                }
            }
        }

        public SpawnDirection spawnDirection {
            get { return _spawnDirection; }
            set {
                // Re-initializes only on an actual change; Initialize rebuilds the prefab map, the
                // direction logic and the group list from the scene.
                if (_spawnDirection != value) {
                    _spawnDirection = value;
                    Initialize();
                }
            }
        }

        public string prefabLocation {
            get { return _prefabLocation; }
            set {
                // The new path takes effect at once, because the prefab map is reloaded here.
                _prefabLocation = value;
                RefreshPrefabQueue();
            }
        }
    }
}
