/*
 * Makes a physics object that a player can hold and throw. While it has an owner, it has no
 * gravity, sits on the PickedUp layer and is moved each physics step to the owner's aim target.
 * Release restores gravity, pushes it away from the former owner (or stops it if there was none)
 * and puts it back on the Pickupable layer. While enabled, each wave change overwrites its gravity
 * and friction material.
 */
using UnityEngine;

namespace VelvoMex
{
	public class Pickupable : MonoBehaviour
	{
		protected Rigidbody2D _rigidbody;

		private PlayerController _owner;

		protected Collider2D _collider;

		/// <summary>
		/// Gravity restored on release; SetGravity and wave changes update it too, so a held object
		/// regains the current wave's value when dropped.
		/// </summary>
		private float _gravityScale;

		private int _pickupableLayer;
		private int _pickedUpLayer;
		private Vector3 _startPos;

		public PlayerController owner
		{
			get { return _owner; }
		}
		public Rigidbody2D rigidbody
		{
			get { return _rigidbody; }
		}


		protected virtual void Awake()
		{
			_rigidbody = GetComponent<Rigidbody2D>();
			_gravityScale = _rigidbody.gravityScale;
			_collider = GetComponent<Collider2D>();
			_pickedUpLayer = LayerMask.NameToLayer("PickedUp");
			_pickupableLayer = LayerMask.NameToLayer("Pickupable");
			_startPos = transform.position;
		}

		public void ResetPosition()
		{
			transform.position = _startPos;
			_rigidbody.velocity = Vector2.zero;
		}

		private void OnEnable()
		{
			WaveMods.onWaveChange.AddListener(SetWaveMods);
		}

		private void OnDisable()
		{
			WaveMods.onWaveChange.RemoveListener(SetWaveMods);
		}

		private void FixedUpdate()
		{
			if (_owner)
			{
				_rigidbody.MovePosition(_owner.target.transform.position);
			}
		}

		public void SetOwner(PlayerController playerController)
		{
			if (playerController)
			{
				_rigidbody.gravityScale = 0;
				gameObject.layer = _pickedUpLayer;
			}
			else
			{
				_rigidbody.gravityScale = _gravityScale;

				if (_owner != null)
				{
					// A throw: a force of 5000 along the direction from the former owner to the
					// object.
					_rigidbody.AddForce((transform.position - _owner.transform.position).normalized * 5000f);
				}
				else
				{
					_rigidbody.velocity = Vector2.zero;
				}

				gameObject.layer = _pickupableLayer;
			}

			// The owner is stored last, so the release branch above can still read the previous
			// owner to aim the throw.
			_owner = playerController;
		}

		public void SetGravity(float gravityScale = 1f)
		{
			_gravityScale = gravityScale;
			_rigidbody.gravityScale = gravityScale;
		}

		public void SetFriction(PhysicsMaterial2D material)
		{
			_rigidbody.sharedMaterial = material;
		}

		private void SetWaveMods()
		{
			_gravityScale = WaveMods.instance.CurrentWave.dynamicObjectsGravity;
			_rigidbody.gravityScale = WaveMods.instance.CurrentWave.dynamicObjectsGravity;
			// Sliding waves use the shared sliding material; any other wave clears it to null.
			_rigidbody.sharedMaterial = WaveMods.instance.CurrentWave.areObjectsSliding ? DynamicObjectsManager.instance.slidingMaterial : null;
		}
	}
}
