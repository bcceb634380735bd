/*
 * Runs one gamepad-driven player. Each frame, Update reads the XInput pad and handles jumping,
 * stick movement, aiming a target child and the grab-or-throw button, then sets animator flags.
 * FixedUpdate raycasts for ground and applies the movement, choosing how by gravity and the
 * current wave's sliding flag. Grabbing picks from dynamicObjectsInRange, which a separate trigger
 * component fills, and hands ownership to the Pickupable. Dying releases any held object and stops
 * input handling for the respawn delay, then moves the player to a spawn point chosen by the
 * wave's lava flag.
 */
using Spine.Unity;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using XInputDotNetPure;

namespace VelvoMex
{
	public enum JumpState
	{
		Grounded,
		Jump,
		InAir,
		DoubleJump,
		Falling
	}

	public class PlayerController : MonoBehaviour
	{
		[SerializeField]
		private PlayerIndex playerIndex;
		[SerializeField]
		private float speed;

		[SerializeField]
		private float _jumpPower = 2.0f;
		[SerializeField]
		private float _respawnDelay = 2f;
		[SerializeField]
		private GameObject _target;

		[SerializeField]
		private Transform _spawnPoint;
		[SerializeField]
		private Transform _spawnPointHigh;

		[SerializeField]
		private PlayerAudioProxy _animatorAudioProxy;

		[SerializeField] private SkeletonAnimator _skeletonAnimator;
		[SerializeField]private GameObject[] _bloodMarks;

		private Pickupable _pickedObject;
		private GamePadState state;
		private GamePadState prevState;
		[SerializeField]
		private Vector2 moveDirection;
		private Vector3 aimDirection;
		private Rigidbody2D _rigidbody;
		private bool _canJump;
		private bool _jumped;
		private bool _isGrounded = true;
		private bool _wasGrounded;
		private bool _shoot;
		private bool _shootReleased = true;
		private bool _facingRight = true;
		private bool _isDead;
		/// <summary>
		/// Jumps used; a jump needs fewer than 2. FixedUpdate sets it to 1 both on landing and on
		/// leaving the ground, so a ground jump (1 to 2) is followed by a reset to 1 once airborne,
		/// leaving one air jump. Walking off an edge likewise leaves one air jump.
		/// </summary>
		private int _jumpCount;
		private bool _alternateControls;

		public Transform SpawnPoint
		{
			set { _spawnPoint = value; }
		}

		public Transform SpawnPointHigh
		{
			set { _spawnPointHigh = value; }
		}

		public GameObject target
		{
			get
			{
				return _target;
			}
		}

		private List<Pickupable> _dynamicObjectsInRange = new List<Pickupable>();
		public List<Pickupable> dynamicObjectsInRange
		{
			get { return _dynamicObjectsInRange; }
		}

		private void Awake()
		{
			_rigidbody = GetComponent<Rigidbody2D>();
		}

		/// <summary>
		/// Team 0 faces right and is tagged TeamA; any other team number faces left and is tagged
		/// TeamB. The Spine skin is chosen by pad index.
		/// </summary>
		public void Initialize(PlayerIndex index, int team)
		{
			playerIndex = index;
			FlipX(team == 0);
			tag = team == 0 ? "TeamA" : "TeamB";

			switch (index)
			{
				case PlayerIndex.One:
					_skeletonAnimator.skeleton.SetSkin(skins1);
					break;
				case PlayerIndex.Two:
					_skeletonAnimator.skeleton.SetSkin(skins2);
					break;
				case PlayerIndex.Three:
					_skeletonAnimator.skeleton.SetSkin(skins3);
					break;
				case PlayerIndex.Four:
					_skeletonAnimator.skeleton.SetSkin(skins4);
					break;
			}

		}

		/// <summary>
		/// Applies the current wave at once as well as subscribing, so a player enabled mid-wave
		/// gets that wave's gravity.
		/// </summary>
		private void OnEnable()
		{
			WaveMods.onWaveChange.AddListener(SetWaveMods);
			SetWaveMods();
		}

		private void OnDisable()
		{
			WaveMods.onWaveChange.RemoveListener(SetWaveMods);
		}

		/// <summary>
		/// Sets only the length of the debug line below; the ground raycast uses its own fixed
		/// 0.51.
		/// </summary>
		public float line = .51f;

		public void Update()
		{
			// Debug keys are read before the dead and game-on checks: F4 kills the player and F5
			// toggles the alternate control layout.
			if (Input.GetKeyDown(KeyCode.F4))
			{
				Die();
				return;
			}

			if (Input.GetKeyDown(KeyCode.F5))
			{
				_alternateControls = !_alternateControls;
				Debug.Log("Alternate controls = " + _alternateControls);
			}


			if (_isDead == true || GameManager_v2.instance.gameIsOn == false)
			{
				return;
			}

			prevState = state;
			state = GamePad.GetState(playerIndex);

			// Horizontal movement is worked out again every frame; vertical movement stays zero
			// unless gravity is off.
			moveDirection = Vector2.zero;

			// Jumping needs gravity on and fewer than two jumps used. _jumped latches until the
			// button is released, so holding the button fires only one jump.
			if (_rigidbody.gravityScale != 0f && _jumpCount < 2)
			{
				if (!_jumped)
				{
					if (_alternateControls == true &&  state.Buttons.A == ButtonState.Pressed ||
					    _alternateControls == false && state.Buttons.LeftShoulder == ButtonState.Pressed)
					{
						// Vertical velocity is zeroed first, so an air jump is not weakened by a
						// fall already in progress.
						_rigidbody.velocity = new Vector2(_rigidbody.velocity.x, 0);

						_animatorAudioProxy.PlayJump();


						_rigidbody.AddForce((100 * _jumpPower) * Vector2.up);
						_jumped = true;
						_jumpCount++;
					}
				}
				else
				{
					if (_alternateControls == true && state.Buttons.A == ButtonState.Released ||
					    _alternateControls == false && state.Buttons.LeftShoulder == ButtonState.Released)
					{
						_jumped = false;
					}
				}
			}

			// The stick is turned into a digital value with a 0.1 dead zone: e.g. X of 0.05 gives
			// no movement, while 0.3 gives full speed to the right.
			if (state.ThumbSticks.Left.X > 0.1f)
			{
				moveDirection.x = 1f;
			}
			else if (state.ThumbSticks.Left.X < -0.1f)
			{
				moveDirection.x = -1f;
			}
			else
			{
				moveDirection.x = 0f;
			}

			// Vertical stick movement applies only with gravity off, where FixedUpdate moves the
			// player by force.
			if (_rigidbody.gravityScale == 0f)
			{
				if (state.ThumbSticks.Left.Y > 0.1f)
				{
					moveDirection.y = 1f;
				}
				else if (state.ThumbSticks.Left.Y < -0.1f)
				{
					moveDirection.y = -1f;
				}
				else
				{
					moveDirection.y = 0f;
				}
			}


			// The alternate layout aims with the same left stick that moves, jumps with A and
			// grabs with the left shoulder. The default layout aims with the right stick, jumps
			// with the left shoulder and grabs with the right shoulder.
			if (_alternateControls == true)
			{
				// An axis at exactly zero keeps its previous value, so the aim holds after the
				// stick is released.
				if (state.ThumbSticks.Left.X != 0)
				{
					aimDirection.x = state.ThumbSticks.Left.X;
				}
				if (state.ThumbSticks.Left.Y != 0)
				{
					aimDirection.y = state.ThumbSticks.Left.Y;
				}

			}
			else
			{
				if (state.ThumbSticks.Right.X != 0)
				{
					aimDirection.x = state.ThumbSticks.Right.X;
				}
				if (state.ThumbSticks.Right.Y != 0)
				{
					aimDirection.y = state.ThumbSticks.Right.Y;
				}
			}


			// Normalizing puts the target 1.7 units from the player. Before any aim input both
			// axes are zero, Normalize leaves a zero vector, and the target sits on the player.
			aimDirection.Normalize();

			_target.transform.localPosition = aimDirection * 1.7f;

			var relative = target.transform.position - transform.position;
			var rot = Quaternion.Euler(0, 0, 45) * new Vector2(relative.x, relative.y);
			Debug.DrawLine(transform.position, transform.position + rot);


			// The button acts only on the press edge: _shoot stays set until release, so one press
			// either throws the held object or tries a single grab.
			if (_alternateControls == true && state.Buttons.LeftShoulder == ButtonState.Pressed ||
			    _alternateControls == false && state.Buttons.RightShoulder == ButtonState.Pressed)
			{

				if (_shoot == false)
				{
					_shoot = true;

					if (_pickedObject)
					{
						Debug.Log("tur");
						_pickedObject.SetOwner(null);
						_pickedObject = null;
						_animatorAudioProxy.PlayGunPush();
                    
                    }
					else
					{
						// Objects are tried in list order and the first that passes
						// CheckDynamicObjectInRange is grabbed; if none passes, the miss sound
						// plays.
						var picked = false;
						for (int i = 0; i < _dynamicObjectsInRange.Count; i++)
						{
							if (CheckDynamicObjectInRange(_dynamicObjectsInRange[i]))
							{
								_animatorAudioProxy.PlayGunPull();
								picked = true;
								break;
							}
						}
						if (!picked)
						{
							_animatorAudioProxy.PlayGunMissing();
						}
					}
				}
			}
			else
			{
				if (_shoot)
				{
					_shoot = false;
				}
			}

			if (!_isGrounded)
			{
				_animator.SetBool(jumpAnim, true);
			}
			else
			{
				_animator.SetBool(jumpAnim, false);
				if (moveDirection.x != 0)
				{

					_animator.SetBool(runAnim, true);
				}
				else
				{
					_animator.SetBool(runAnim, false);
				}
			}

			// Facing follows the aim, not the movement; reverse marks running away from the aim,
			// e.g. aiming right while moving left.
			if (_facingRight && aimDirection.x < 0)
			{
				FlipX(false);
			}
			else if (!_facingRight && aimDirection.x > 0)
			{
				FlipX(true);
			}

			if ((aimDirection.x > 0 && moveDirection.x < 0) ||
			    (aimDirection.x < 0 && moveDirection.x > 0))
			{
				_animator.SetBool("reverse", true);
			}
			else
			{
				_animator.SetBool("reverse", false);
			}
		}

		public void Die()
		{
			// Releasing goes through SetOwner(null), so the held object gets the throw push away
			// from this player.
			if (_pickedObject)
			{
				_pickedObject.SetOwner(null);
				_pickedObject = null;
			}

			_animatorAudioProxy.PlayVoiceDeath();
			StartCoroutine(Dying());
		}

		/// <summary>
		/// Zero gravity switches to free flight: no jumping, four-way stick movement and
		/// force-driven motion in FixedUpdate.
		/// </summary>
		public void SetGravity(float gravityScale = 1f)
		{
			_rigidbody.gravityScale = gravityScale;
		}

		private void FixedUpdate()
		{
			if (_rigidbody.gravityScale != 0f)
			{
				_wasGrounded = _isGrounded;
				// Ground is any Default-layer collider within 0.51 units straight below the
				// player's pivot.
				var layerMask = LayerMask.GetMask("Default");
				RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.down, 0.51f, layerMask);
				Debug.DrawLine(transform.position + Vector3.left * 0.1f, transform.position + Vector3.down * line);

				if (hit.transform)
				{
					// Only a landing after being airborne resets the jump count and plays the land
					// sound.
					if (!_wasGrounded)
					{
						_jumpCount = 1;
						_animatorAudioProxy.PlayLand();
					}

					_isGrounded = true;
					
					// On non-sliding waves, velocity is scaled by slope each grounded step. Flat
					// ground (normal straight up) keeps the multiplier at 1; a 30-degree slope
					// gives 30/180, about 0.17, damping sliding on slopes.
					if (!WaveMods.instance.CurrentWave.areObjectsSliding)
					{
						var angleMultiplier = 1f;
						if (hit.normal != Vector2.up)
						{
							angleMultiplier *= Vector2.Angle(hit.normal, Vector2.up)/180f;
						}

						_rigidbody.velocity *= angleMultiplier;

						
					}
				}
				else
				{
					if (_wasGrounded)
					{
						_jumpCount = 1;
					}
					_isGrounded = false;
				}
			}
			else
			{
				_wasGrounded = false;
			}
			

			// With gravity off, movement is a force scaled by 10. On sliding waves, it is a force
			// scaled by 100 on the ground and a direct translation in the air. Otherwise it is a
			// direct translation that bypasses the rigidbody's velocity.
			if (_rigidbody.gravityScale == 0f)
			{
				_rigidbody.AddForce(moveDirection * Time.deltaTime * speed * 10f);
			}
			else if (WaveMods.instance.CurrentWave.areObjectsSliding)
			{
				if (_isGrounded)
				{
					_rigidbody.AddForce(moveDirection * Time.deltaTime * speed * 100f);
				}
				else
				{
					transform.Translate(moveDirection * Time.deltaTime * speed);
				}
			}
			else
			{
				transform.Translate(moveDirection * Time.deltaTime * speed);
			}
		}

		/// <summary>
		/// Grabs only if the object lies within 45 degrees of the aim direction, the first collider
		/// hit by a 2-unit ray toward it is on the Pickupable layer, and this player does not
		/// already own it.
		/// </summary>
		private bool CheckDynamicObjectInRange(Pickupable pickupable)
		{
			if (Vector2.Angle(pickupable.transform.position - transform.position,
					target.transform.position - transform.position) > 45f)
			{
				return false;
			}
			var hit = Physics2D.Raycast(transform.position, pickupable.transform.position - transform.position, 2f);
			if (hit.transform && hit.transform.gameObject.layer == LayerMask.NameToLayer("Pickupable") && pickupable.owner != this)
			{
				_pickedObject = pickupable;
				pickupable.SetOwner(this);
				return true;
			}

			return false;
		}

		private void SetWaveMods()
		{
			_rigidbody.gravityScale = WaveMods.instance.CurrentWave.playerGravity;
		}

		private void FlipX(bool facingRight)
		{
			_facingRight = facingRight;
			_skeletonAnimator.skeleton.flipX = !_facingRight;
			
		}

		/// <summary>
		/// Plays one of two death animations (the integer Random.Range excludes 2, so 0 or 1),
		/// leaves a blood mark and queues a rumble. After the respawn delay it rebinds the animator
		/// to reset its state and moves to the high spawn point on lava waves, otherwise to the
		/// normal one.
		/// </summary>
		private IEnumerator Dying()
		{
			_isDead = true;
			if (Random.Range(0, 2) == 0)
			{
				_animator.SetTrigger(die1Anim);
			}
			else
			{
				_animator.SetTrigger(die2Anim);
			}
			CreateBloodMark();
			VibrationManager.AddRumble(new RumbleEvent(playerIndex, 1f, 0.5f, Vector2.one));
			yield return new WaitForSeconds(_respawnDelay);
			_animator.Rebind();
			
			transform.position = WaveMods.instance.CurrentWave.isLava ? _spawnPointHigh.position : _spawnPoint.position;
			_isDead = false;
		}

		/// <summary>
		/// Uses the same spawn choice as Dying, without the delay or the dead state.
		/// </summary>
		private void RespawnOnGoal()
		{
			transform.position = WaveMods.instance.CurrentWave.isLava ? _spawnPointHigh.position : _spawnPoint.position;
		}

		[SerializeField]
		private Animator _animator;

		[SpineSkin]
		public string skins1;
		[SpineSkin]
		public string skins2;
		[SpineSkin]
		public string skins3;
		[SpineSkin]
		public string skins4;

		/// <summary>
		/// Parameter names are hashed once here; the reverse flag is instead set by its name in
		/// Update.
		/// </summary>
		private int idleAnim = Animator.StringToHash("idle");
        private int runAnim = Animator.StringToHash("running");
        private int jumpAnim = Animator.StringToHash("jumping");
        private int die1Anim = Animator.StringToHash("die_1");
        private int die2Anim = Animator.StringToHash("die_2");

        /// <summary>
        /// Copies a random prefab from _bloodMarks (the integer range excludes the length) and
        /// places it at the player's position, 0.28 units lower.
        /// </summary>
        private void CreateBloodMark()
		{
			var i = Random.Range(0, _bloodMarks.Length);
			var bloodMark = Instantiate(_bloodMarks[i]);
			bloodMark.transform.position = transform.position;
			bloodMark.transform.position -= new Vector3(0, 0.28f, 0);
		}
	}
}
