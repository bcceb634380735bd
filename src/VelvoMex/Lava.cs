/*
 * Kills any player that enters its trigger, and through the SetLava coroutine it appears and rises
 * one unit from its start position over about a second. It then holds there for most of a wave,
 * sinks back, and hides its renderer, collider and animation object again.
 */
using UnityEngine;
using System.Collections;

namespace VelvoMex
{
	public class Lava : MonoBehaviour
	{
		[SerializeField]
		private GameObject _lawaAnim;

		private SpriteRenderer _spriteRenderer;
		private Collider2D _collider;
		private Vector3 _startPos;

		private void Awake()
		{
			_startPos = transform.position;
			_spriteRenderer = GetComponent<SpriteRenderer>();
			_collider = GetComponent<Collider2D>();
		}

		private void OnTriggerEnter2D(Collider2D other)
		{
			// Only objects on the Players layer are killed, through the PlayerController on that
			// same object.
			if (other.gameObject.layer == LayerMask.NameToLayer("Players"))
			{
				other.GetComponent<PlayerController>().Die();
			}
		}

		public IEnumerator SetLava()
		{
			var time = 0f;


			_collider.enabled = _spriteRenderer.enabled = true;
			_lawaAnim.SetActive(true);
			while (time < 1)
			{
				transform.position = _startPos + (Vector3.up * time);
				time += Time.deltaTime;
				yield return null;
			}
			// Snaps to exactly one unit, because the last frame's step usually overshoots; the
			// fall below then counts down from that value.
			time = 1;
			transform.position = _startPos + (Vector3.up * time);

			// The rise and the fall each take about one second, so holding for waveTime minus two
			// keeps the whole cycle near one wave; e.g. waveTime 10 holds for 8 seconds.
			yield return new WaitForSeconds(GameManager_v2.instance.waveTime - 2f);

			while (time > 0)
			{
				transform.position = _startPos + (Vector3.up * time);
				time -= Time.deltaTime;
				yield return null;
			}
			time = 0;
			transform.position = _startPos + (Vector3.up * time);
			_collider.enabled = _spriteRenderer.enabled = false;
			_lawaAnim.SetActive(false);
		}
	}
}
