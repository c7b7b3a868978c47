/*
 * Makes an object drift around a fixed centre point using Perlin noise. Start picks random noise
 * seeds and records the current local position as the centre. Update advances the noise inputs
 * every frame but writes a new position at most once every updateEvery seconds, and by default
 * only while a child renderer is visible.
 */
using UnityEngine;

namespace LANNEVAN.Animation
{
	public class MovePerlin:MonoBehaviour
	{
		public float 	updateEvery;
		public Vector2 	range;
		public Vector2 	speed;

		protected float _countX;
		protected float _countY;
		protected float _updates;

		protected Vector2 	_startPerlin;
		protected Vector3 	_startPosition;

		protected Transform 	_trans;
		public bool             useCameraCulling = true;
		protected Renderer		_renderer;

		void Start()
		{
			if (useCameraCulling)
			{
				_renderer = GetComponentInChildren<Renderer> ();
			}
			// Random seeds in 0 to 1000 give each instance its own noise path, so copies started
			// together follow different paths.
			_startPerlin = new Vector2(Random.value * 1000, Random.value * 1000);
			_trans = GetComponent<Transform>();
			SetCenterPoint(_trans.localPosition);
			_countX = _startPerlin.x;
			_countY = _startPerlin.y;
		}
		
		void Update()
		{
			var deltaTime = Time.deltaTime;
			_updates += deltaTime;
			_countX += deltaTime * speed.x;
			_countY += deltaTime * speed.y;
			// The noise inputs advance even on skipped frames, so the drift keeps its speed; with
			// culling on and no renderer found, the object never moves.
			if (_updates < updateEvery || (useCameraCulling && (_renderer == null || !_renderer.isVisible)))
			{
				return;
			}

			// PerlinNoise returns roughly 0 to 1, so with range.x 2 the x offset spans about -2 to
			// 2.
			var offsetX = (-0.5f + Mathf.PerlinNoise(_countX, _startPerlin.x)) * 2 * range.x;
			var offsetY = (-0.5f + Mathf.PerlinNoise(_startPerlin.y, _countY)) * 2 * range.y;

			_updates 		= 0;
			_trans.localPosition = new Vector3(_startPosition.x + offsetX, _startPosition.y + offsetY, _startPosition.z);
		}
		
		public void SetCenterPoint(Vector3 position)
		{
			_startPosition = position;
		}
	}
}
