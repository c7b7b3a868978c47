/*
 * Runs prop moment 9-1: the first selected prop rains down from every child SpawnPrefabWithinCube
 * while the trigger lines and the prop's name play. FadeOutRain then raises the spawners'
 * m_rateOfSpawn, and Update keeps raising it until one of them reaches m_slowSpawnRate. Each
 * spawned container gets the prop, a random upward push and a collision emitter that reacts when
 * Dory is struck.
 */
using UnityEngine;
using Bombe;
using Fabric;

public class PropMoment_9_1 : PropMoment {
	public float m_minPropForce;
	public float m_maxPropForce = 100;
	public PhysicsMaterial2D m_propPhysicsMaterial;
	
	public float m_slowSpawnRate = 1.25f;
	
	private SpawnPrefabWithinCube[] _spawners;
	private bool _fadeOutRain;
	
	protected override void BeginPropMomentHandler(GameObject other) {
		if(_hasMomentBeenTriggered) return;

		_selectedPropPrefab = Singleton<GameManager>.Instance.selectedProps[0];
		MakeItRain();
		
		_propNameVOAudioClip = _selectedPropPrefab.GetComponent<PropNameVOReference>().m_propNameVOAudioClip;
		
		_disposer.Add(_script.Run(new Sequence(
			new Sequence(
				new PlayFabric(m_triggerVO[0], EventAction.PlaySound),
				new PlayFabric(_propNameVOAudioClip, EventAction.PlaySound),
				new CallFunction(FadeOutRain),
				new PlayFabric(m_triggerVO[1], EventAction.PlaySound),
				new CallFunction(PropMomentComplete)
			)
		)));

		base.BeginPropMomentHandler(other); // do universal begin stuff now
	}	
	
	protected void MakeItRain() {
		_spawners = GetComponentsInChildren<SpawnPrefabWithinCube>();
		
		// Every spawner found is connected to ObjectSpawnedHandler and switched to automatic
		// spawning; FadeOutRain and Update rely on this array being filled first.
		for(int i=0; i<_spawners.Length; i++) {
			_spawners[i].objectSpawnedSignal.Connect(ObjectSpawnedHandler);
			_spawners[i].m_spawnAutomatically = true;
		}
	}	
	
	private void ObjectSpawnedHandler(GameObject propContainer) {
		GameObject prop = AddPropToContainer(propContainer, null);
		
		// setup emitter
		OnCollisionEnter2DEmitSignal emitScript = prop.AddComponent<OnCollisionEnter2DEmitSignal>();
		emitScript.m_testTriggers = false;
		emitScript.m_validTags = new string[] {"Player"};
		emitScript.OnCollisionSignal.Connect(DoryHitPropHandler);
		
		// add physicsmaterial
		prop.GetComponent<Collider2D>().sharedMaterial = m_propPhysicsMaterial;
		
		// setup layer mask
		prop.layer = LayerMask.NameToLayer("IgnoreWalls");
		propContainer.layer = LayerMask.NameToLayer("IgnoreWalls");
		
		// add force to make prop react to crating
		propContainer .GetComponent<Rigidbody2D>().AddForce(new Vector2(0, Random.Range(m_minPropForce, m_maxPropForce)));
	}
	
	public void FadeOutRain() {
		Debug.Log("PropMoment_9_1::FadeOutRain() ");
		_fadeOutRain = true;
		
		for(int i=0; i<_spawners.Length; i++) {
			// Offsets spawner i by i times 0.1 so the rates become staggered: three spawners at
			// 1.0 become 1.0, 1.1 and 1.2.
			_spawners[i].m_rateOfSpawn += (i*0.1f);
		}
	}
	
	private void DoryHitPropHandler(Collision2D c) {
		Fabric.EventManager.Instance.PostEvent("SFX/NPC/DoryImpact");
		Singleton<DoryController>.Instance.animator.Play("HitOnHeadByProp",0,0.0f);
	}
	
	void Update () {
		if(!_fadeOutRain) return;
		
		for(int i=0; i<_spawners.Length; i++) {
			_spawners[i].m_rateOfSpawn += 0.01f;
			
			// Rates rise 0.01 per frame, not per second, and raising stops for all spawners on the
			// first frame any one reaches the threshold, so 1.2 takes about five frames to reach
			// 1.25.
			if(_spawners[i].m_rateOfSpawn >= m_slowSpawnRate) {
				_fadeOutRain = false;
			}
		}
	}
}
