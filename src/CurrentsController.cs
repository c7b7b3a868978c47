/*
 * Builds a water current from a Ferr2D path terrain. Start walks the first collider outline inward
 * from both ends and pairs opposite edges into quads. For each quad it can add a trigger collider
 * with an AreaEffector2D pushing along the path, a particle emitter, and a spaced ambient sound
 * emitter. It also solidifies the last segment and adds one bounce-back object over the final
 * quad. CurrentBehaviour calls OnPlayerEnter and OnPlayerExit to keep a count of occupied
 * segments; the first entry and the last exit notify DoryController and switch the last segment
 * and bounce-back between trigger and solid.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using System.Collections.Generic;
using System.Linq;

public class CurrentsController : MonoBehaviour
{
	/// <summary>
	/// Number of segment triggers the player currently touches; 0 means outside the current.
	/// </summary>
	int _nNumInside = 0;
	float _generalAngle = 0;
	GameObject _bounceBack;
	
	public GameObject m_particlePrefab;
	public bool m_showGizmos = false;
	
	/// <summary>
	/// Number of vertex triplets faded at each end of the mesh by UpdateMesh.
	/// </summary>
	[Range(0,50)]
	public int m_smoothLength = 4;
	
	private float _forceMagnitude = 1f;
	public bool m_showParticles = true;
	public bool m_createColliders = true;
	public bool m_doryTumble = true;
	public bool m_shouldPlayVO = true;
	public bool m_playSFX = true;
	
	/// <summary>
	/// PlayLipSyncRandom receives these when the player enters through the first segment.
	/// </summary>
	private string[] _dialogEvents = { "DX/Gameplay/SpeedBoost1", "DX/Gameplay/SpeedBoost2", "DX/Gameplay/SpeedBoost3" };
	
	[HideInInspector]
	public float m_forceMagnitude {
		get { return _forceMagnitude; }
		// Pushes the value to every child effector. Zero disables each effector collider and hides
		// the bounce-back. A nonzero value re-enables disabled colliders and, when the player is
		// not inside, restores the bounce-back as solid.
		set {
			_forceMagnitude = value;
			var effectors = gameObject.GetComponentsInChildren<AreaEffector2D>();
			foreach(var effector in effectors) {
				effector.forceMagnitude = _forceMagnitude;
				if(_forceMagnitude == 0) {
					effector.GetComponent<Collider2D>().enabled = false;
					_bounceBack.SetActive(false);
				}
				else if(effector.GetComponent<Collider2D>().enabled == false){
					effector.GetComponent<Collider2D>().enabled = true;
					if(_nNumInside == 0) {
						_bounceBack.SetActive(true);
						_bounceBack.GetComponent<Collider2D>().isTrigger = false;
					}
					//Restart any bounce backs if we actually are on
				}
			}
		}
	}
	
	public int numInside {
		get { return _nNumInside; }
		set { _nNumInside = value; }
	}
	
	void Awake() {
		//disable spritepathrenderer collider here
		gameObject.GetComponent<Ferr2DT_PathTerrain>().createCollider = false;
		// Start copies the stored force into each effector it creates.
		if(FindObjectOfType<LevelManager>() != null) {
			m_forceMagnitude = FindObjectOfType<LevelManager>().m_currentForce;
		}
	}
	
	// Use this for initialization
	void Start () {
		var terrain = gameObject.GetComponent<Ferr2DT_PathTerrain>();
		var verts = new Vector2[4];
		// Only the first outline is used. Index j on one side is paired with c = Count-1-j on the
		// other side.
		var vertLists = terrain.GetColliderVerts();
		int j = 0;
		int c = vertLists[0].Count-1;
		Vector3 lastPos = Vector3.zero;
		// The loop makes (Count-2)/2 quads. For example, with 10 points j runs 0..3, giving quads
		// (0,1,8,9), (1,2,7,8), (2,3,6,7) and (3,4,5,6).
		while(j < (vertLists[0].Count-2)/ 2) {
			verts[0] = vertLists[0][j];
			verts[1] = vertLists[0][j+1];
			verts[2] = vertLists[0][c-1];
			verts[3] = vertLists[0][c];
			j++;
			c--;
			
			//calculate angle with
			var horz = new Vector2(verts[0].x+1, verts[0].y) - verts[0];
			var vert = verts[1] - verts[0];
			
			float angle = Vector2.Angle(horz, vert);
			if(verts[1].y < verts[0].y) {
				angle *= -1;
			}
			
			_generalAngle = angle;
			
			if(m_createColliders) {
				//create game object with child of polygon collider2d
				var go = new GameObject("Area Effector Collider");
				go.transform.parent = gameObject.transform;
				go.transform.localPosition = Vector3.zero;
				var coll = go.AddComponent<PolygonCollider2D>();
				coll.points = verts;
				coll.isTrigger = true;
				coll.usedByEffector = true;
				var effector = go.AddComponent<AreaEffector2D>();
				effector.forceAngle = angle;
				effector.forceMagnitude = m_forceMagnitude;
				effector.drag = 1;
				// The push applies only to objects on the Character layer.
				effector.colliderMask = LayerMask.GetMask("Character");
				go.AddComponent<CurrentBehaviour>();
			}
			
			if(m_showParticles) {
				//Create particle system at center of this and add rotation
				var part = Instantiate(m_particlePrefab);
				part.transform.parent = this.gameObject.transform;
				// verts[0] and verts[3] lie across the current from each other. The emitter sits
				// at their midpoint, with a radius of half their distance and a rate equal to the
				// full width.
				Vector2 center = new Vector2((verts[0].x + verts[3].x) / 2, (verts[0].y + verts[3].y) / 2);
				part.transform.localPosition = new Vector3(center.x, center.y, 0f);
				part.transform.Rotate(new Vector3(0,0,angle-90));
				float radius = Vector2.Distance(verts[0], verts[3]) / 2;
				var ps = part.GetComponentsInChildren<ParticleSystem>();
				foreach(var p in ps) {
					var shape = p.shape;
					shape.radius = radius;
					var emission = p.emission;
					emission.rate = new ParticleSystem.MinMaxCurve(radius * 2);
				}
			}
			
			if(m_playSFX) {
				// A sound emitter is only added when this quad's midpoint is more than 18 units
				// from the last one placed. lastPos starts at the origin, so the first quad gets
				// one unless it lies within 18 units of world zero.
				Vector3 lerped = Vector3.Lerp(verts[0], verts[2], .5f);
				Vector3 currPos = gameObject.transform.TransformPoint(lerped);
				float dist = Vector3.Distance(lastPos, currPos);
				if(dist > 18f) {
					var audioEmitter = new GameObject("CurrentSFX", new Type[] { typeof(PlayFabricOnObject) });
					audioEmitter.GetComponent<PlayFabricOnObject>().m_fabricEvent = "SFX/3DEmitters/CurrentAmbiLoop";
					audioEmitter.transform.parent = gameObject.transform;
					audioEmitter.transform.localPosition = lerped;
					lastPos = currPos;
				}
			}
				
		}
		
		if(m_createColliders) {
			//at bounceback collider load one bounceback collider and attach to gameobject
			var effectors = gameObject.GetComponentsInChildren<AreaEffector2D>();
			// The final segment starts solid so it blocks the player. OnPlayerEnter turns it back
			// into a trigger. This needs at least one effector, which means at least 4 outline
			// points.
			effectors[effectors.Length-1].GetComponent<Collider2D>().isTrigger = false;
		}

		// verts still holds the last quad from the loop, so the bounce-back covers the final
		// segment.
		_bounceBack = new GameObject("Bounce Back", new Type[] { typeof(CurrentBounceBack) });
		_bounceBack.transform.parent = gameObject.transform;
		Vector2 bounceBackCenter = Vector2.Lerp(verts[0], verts[2], .5f);
		_bounceBack.transform.localPosition = new Vector3(bounceBackCenter.x, bounceBackCenter.y, 0);
		if(m_createColliders) {
			var collider = _bounceBack.AddComponent<PolygonCollider2D>();
			// The points are made relative to bounceBackCenter because the object was moved there.
			var localverts = new Vector2[] { verts[0] - bounceBackCenter, verts[1] - bounceBackCenter, verts[2] - bounceBackCenter, verts[3] - bounceBackCenter };
			collider.points = localverts;
			// The Enemy is set with m_bubbleLostOnContact at 0 and an empty m_collisionSFX.
			_bounceBack.AddComponent<Enemy>().m_bubbleLostOnContact = 0;
			_bounceBack.GetComponent<Enemy>().m_collisionSFX = string.Empty;
			_bounceBack.transform.localScale = Vector3.one * 1f;
		}

		UpdateMesh();
	}
	
	/// <summary>
	/// Only the first entry notifies DoryController and turns the last segment and the bounce-back
	/// into triggers so the player can pass. Voice lines play only when that entry is through the
	/// first effector. The count always increments.
	/// </summary>
	public void OnPlayerEnter(GameObject effectorEntered) {
		if(_nNumInside == 0) {
			Singleton<DoryController>.Instance.OnCurrentEnterExit(true, m_doryTumble);
			
			//disable the last collider now
			var effectors = gameObject.GetComponentsInChildren<AreaEffector2D>();
			effectors[effectors.Length-1].GetComponent<Collider2D>().isTrigger = true;

			if(m_shouldPlayVO && effectors[0].gameObject == effectorEntered) {
				Singleton<DoryLipSyncController>.Instance.PlayLipSyncRandom(_dialogEvents);
			}
			_bounceBack.GetComponent<Collider2D>().isTrigger = true;
		}
		_nNumInside++;
	}
	
	/// <summary>
	/// On the final exit the last segment becomes solid again. The bounce-back is re-solidified
	/// separately by CurrentBounceBack.
	/// </summary>
	public void OnPlayerExit() {
		_nNumInside--;
		if(_nNumInside == 0) {
			Singleton<DoryController>.Instance.OnCurrentEnterExit(false, true);
			var effectors = gameObject.GetComponentsInChildren<AreaEffector2D>();
			effectors[effectors.Length-1].GetComponent<Collider2D>().isTrigger = false;
		}
	}
	
	void OnDrawGizmos() {
		// Runs before the m_showGizmos check, so the mesh alpha refreshes in the editor even with
		// gizmos hidden.
		UpdateMesh();
		if(!m_showGizmos) {
			return;
		}
		Ferr2DT_PathTerrain terrain = gameObject.GetComponent<Ferr2DT_PathTerrain>();
		Gizmos.matrix = terrain.transform.localToWorldMatrix;
		List<Vector2> verts;
		if(terrain.smoothPath)
			verts = terrain.Path.GetVertsSmoothed(terrain.splitDist, terrain.splitCorners, false);
		else
			verts = terrain.Path.GetVertsRaw();
		for(int i = 0; i < verts.Count; ++ i) {
			Vector2 vert = verts[i];
			Gizmos.DrawWireCube(new Vector3(vert.x, vert.y), Vector3.one);
		}
		List<Color> colors = new List<Color>{
			Color.black, 	Color.blue, Color.cyan, 	Color.gray, Color.green,
			Color.magenta, 	Color.red, 	Color.white, 	Color.yellow
		};
		List<List<Vector2>> vertsListList = terrain.GetColliderVerts();
		int currIndex = 0;
		for( int u = 0; u < vertsListList.Count; ++ u) {
			for(int j = 0; j < vertsListList[u].Count; ++j) {
				Gizmos.color = colors[currIndex];
				// The colour index stops at the last colour instead of wrapping.
				currIndex = (currIndex + 1 >= colors.Count) ? currIndex : currIndex + 1;
				Vector2 vert = vertsListList[u][j];
				Gizmos.DrawWireCube(new Vector3(vert.x, vert.y), Vector3.one);
				
			}
		}
		
		//Draw the God lines as well		
		int i1 = 0;
		int i2 = vertsListList[0].Count -1;
		// Draws the same end-to-end pairing of points that Start uses for its quads.
		while(i1 < (vertsListList[0].Count /2)) {
			Vector2 v1 = vertsListList[0][i1];
			Vector2 v2 = vertsListList[0][i2];
			Gizmos.DrawLine(new Vector3(v1.x, v1.y, 0), new Vector3(v2.x, v2.y, 0));
			i1++;
			i2--;
		}
		
		
	}
	
	public void UpdateMesh(float startAlpha = 1f) {
		Mesh mesh = null;
		// In play mode, MeshFilter.mesh gives this object its own mesh instance, so runtime fades
		// leave the shared asset unchanged.
		if(Application.isPlaying)
			mesh = gameObject.GetComponent<MeshFilter>().mesh;
		else
			mesh = gameObject.GetComponent<MeshFilter>().sharedMesh;
		Color[] cols = mesh.colors;
		for(int i = 0; i < cols.Length; i++) {
			cols[i].a = startAlpha;
		}
		int lhsStart = 0;
		// The last 12 colours keep startAlpha, and the right side fills downward from there. For
		// example, with m_smoothLength 4 and alpha 1, t is 0, 0.125, 0.25 and 0.375. Indices 0–11
		// are set in threes, and indices Length-13 down to Length-24 get the same values.
		int rhsStart = cols.Length - 12;
		float halfStart = startAlpha * 0.5f;
		for(int i = 0; i < m_smoothLength; i++) {
			float t = (float)i / (float)m_smoothLength * halfStart;
			cols[lhsStart++].a = t;
			cols[lhsStart++].a = t;
			cols[lhsStart++].a = t;
			cols[rhsStart -= 1].a = t;
			cols[rhsStart -= 1].a = t;
			cols[rhsStart -= 1].a = t;
		}
		mesh.colors = cols;
	}
}
