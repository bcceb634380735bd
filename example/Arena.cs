// The start's scene: what the game's scene would hold, built on the stand-ins, and the engine's
// part of a run: pad input, frames, and a camera frame at the end. Art is blank and named.
using System;
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using VelvoMex;
using XInputDotNetPure;

public class Arena
{
	public readonly PlayerController One, Two;
	public readonly Pickupable Crate, Barrel;
	public readonly Lava Lava;
	public readonly WaveEffect Effect;
	public readonly GameManager_v2 Manager;
	public readonly WaveMods Waves;
	public readonly Slider Slider;
	public readonly PlayerImage[] Images;
	public readonly GameObject Camera;
	private int _frame;

	public Arena()
	{
		Engine.Reset();
		VibrationManager.Clear();
		Make("Ground", new Vector2(0, -0.5f), new Vector2(40, 1));
		Make("Wall", new Vector2(10, 2), new Vector2(1, 5));
		Make("High platform", new Vector2(0, 3), new Vector2(3, 0.5f));
		One = Player(PlayerIndex.One, -2, "red");
		Two = Player(PlayerIndex.Two, 2, "blue");
		One.Initialize(PlayerIndex.One, 0);
		Two.Initialize(PlayerIndex.Two, 1);
		Crate = Pickup("Crate", -0.8f);
		Barrel = Pickup("Barrel", 6);

		var lava = Make("Lava", new Vector2(0, -0.6f), new Vector2(40, 1), "Default", true);
		lava.AddComponent<SpriteRenderer>().enabled = lava.GetComponent<Collider2D>().enabled = false;
		var lavaAnim = Make("Lava animation", new Vector2(0, -0.6f));
		lavaAnim.SetActive(false);
		Lava = Add<Lava>(lava, "_lawaAnim", lavaAnim);

		Effect = Add<WaveEffect>(Make("Wave effect", new Vector2(-20, 5)),
			"_vec1", Make("Wave effect start", new Vector2(-20, 5)).transform, "_vec2", Make("Wave effect end", new Vector2(20, 5)).transform);
		var managers = Make("Managers", Vector2.zero);
		managers.AddComponent<AudioSource>();
		Manager = Add<GameManager_v2>(managers, "waveTime", 7f, "_waveEffect", Effect, "_lava", Lava);
		Waves = Add<WaveMods>(managers, "_waves", new List<WaveBase> { Wave("Normal", 1, 1, false, false), Wave("No gravity", 0, 0, true, false), Wave("Lava", 1, 1, false, true) });
		Add<DynamicObjectsManager>(managers, "_slidingMaterial", new PhysicsMaterial2D { name = "sliding", friction = 0 });
		Add<DynamicObjectsAudioManager>(managers, "_dynamicObjectsHit", Clips("hit 1", "hit 2"));
		Add<PlayerManager>(managers, "_players", new List<PlayerController> { One, Two });
		managers.AddComponent<AudioManager>();
		Add<Announcer>(managers, "_skeletonAnimation", managers.AddComponent<SkeletonAnimation>());

		var timer = Make("Wave timer", Vector2.zero);
		Slider = timer.AddComponent<Slider>();
		timer.AddComponent<NewWaveTimerUI>();
		Images = new[] { One, Two }.Select(p => Add<PlayerImage>(Make(p.name + " image", Vector2.zero),
			"normal", new Sprite { name = p.name + " normal" }, "selected", new Sprite { name = p.name + " selected" }, "image", new Image())).ToArray();
		Camera = Make("Camera", new Vector2(0, 2));
		Add<Twirl>(Camera, "shader", new Shader { name = "twirl shader" });
		Add<Vortex>(Camera, "shader", new Shader { name = "vortex shader" });
		Engine.Load();
	}

	public IEnumerable<PlayerController> Players { get { return new[] { One, Two }; } }

	/// <summary>
	/// One input line: a frame count, then what is held during those frames, per pad
	/// (One:LB, Two:left=1,0 ...); F4 and F5 are pressed on the first frame. wave=NoGravity calls
	/// PlayerManager.NewWave and select=One shows that player's select image as chosen.
	/// </summary>
	public void Run(string line)
	{
		var tokens = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		var states = Players.ToDictionary(p => GetPad(p), p => new GamePadState());
		foreach (var token in tokens.Skip(1))
		{
			var parts = token.Split(':', '=');
			if (parts[0] == "F4" || parts[0] == "F5")
			{
				Engine.Press((KeyCode)Enum.Parse(typeof(KeyCode), parts[0]));
			}
			else if (parts[0] == "wave")
			{
				PlayerManager.instance.NewWave((WaveType)Enum.Parse(typeof(WaveType), parts[1]));
			}
			else if (parts[0] == "select")
			{
				foreach (var image in Images)
				{
					image.Select(image.name.StartsWith(parts[1]));
					Console.WriteLine("select: {0} shows {1}", image.name, image.image.sprite.name);
				}
			}
			else
			{
				var pad = (PlayerIndex)Enum.Parse(typeof(PlayerIndex), parts[0]);
				var state = states[pad];
				var xy = parts.Length > 2 ? parts[2].Split(',').Select(float.Parse).ToArray() : null;
				switch (parts[1])
				{
					case "A": state.Buttons.A = ButtonState.Pressed; break;
					case "LB": state.Buttons.LeftShoulder = ButtonState.Pressed; break;
					case "RB": state.Buttons.RightShoulder = ButtonState.Pressed; break;
					case "left": state.ThumbSticks.Left = new GamePadThumbSticks.StickValue { X = xy[0], Y = xy[1] }; break;
					case "right": state.ThumbSticks.Right = new GamePadThumbSticks.StickValue { X = xy[0], Y = xy[1] }; break;
				}
				states[pad] = state;
			}
		}
		foreach (var pair in states)
		{
			GamePad.Hold(pair.Key, pair.Value);
		}
		for (int i = int.Parse(tokens[0]); i > 0; i--)
		{
			Engine.Step();
			// The run animation's events: a footstep every ten frames while running.
			foreach (var player in Players.Where(p => p.GetComponent<Animator>().GetBool("running") && ++_frame % 10 == 0))
			{
				player.GetComponent<PlayerAudioProxy>().PlayRun();
			}
		}
	}

	public void Print()
	{
		foreach (var player in Players)
		{
			float[] rumble;
			GamePad.vibration.TryGetValue(GetPad(player), out rumble);
			var body = player.GetComponent<Rigidbody2D>();
			var skeleton = player.GetComponent<SkeletonAnimator>().skeleton;
			var flags = new[] { "running", "jumping", "reverse", "die_1", "die_2" }.Where(player.GetComponent<Animator>().GetBool);
			Console.WriteLine("{0} ({1}, skin {2}): position {3} velocity {4} gravity {5} rumble {6} facing {7} {8}", player.name, player.tag, skeleton.skin,
				(Vector2)player.transform.position, body.velocity, body.gravityScale, rumble == null ? "none" : string.Join("/", rumble.Select(r => r.ToString("0.00"))),
				skeleton.flipX ? "left" : "right", string.Join(" ", flags));
		}
		foreach (var pickup in new[] { Crate, Barrel })
		{
			Console.WriteLine("{0}: position {1} owner {2} layer {3}", pickup.name, (Vector2)pickup.transform.position,
				pickup.owner ? pickup.owner.name : "none", pickup.gameObject.layer == LayerMask.NameToLayer("PickedUp") ? "PickedUp" : "Pickupable");
		}
		Console.WriteLine("wave {0}, effect at {1}, lava risen {2:0.00}, timer slider {3:0.00}, blood marks at {4}", Waves.CurrentWave.waveName,
			(Vector2)Effect.transform.position, Lava.transform.position.y + 0.6f, Slider.value, string.Join(" ", Engine.scene.Where(go => go.name == "Blood mark(Clone)").Select(go => (Vector2)go.transform.position)));
	}

	public static PlayerIndex GetPad(PlayerController player)
	{
		return (PlayerIndex)Enum.Parse(typeof(PlayerIndex), player.name);
	}

	private static GameObject Make(string name, Vector2 position, Vector2? box = null, string layer = "Default", bool trigger = false, Transform parent = null)
	{
		var go = new GameObject(name) { layer = LayerMask.NameToLayer(layer) };
		go.transform.parent = parent;
		go.transform.position = position;
		if (box.HasValue)
		{
			var collider = go.AddComponent<BoxCollider2D>();
			collider.size = box.Value;
			collider.isTrigger = trigger;
		}
		return go;
	}

	/// <summary>Adds a script with its serialized fields, given as name and value pairs.</summary>
	private static T Add<T>(GameObject go, params object[] fields) where T : Component, new()
	{
		var component = go.AddComponent<T>();
		for (int i = 0; i < fields.Length; i += 2)
		{
			Engine.Set(component, (string)fields[i], fields[i + 1]);
		}
		return component;
	}

	private static List<AudioClip> Clips(params string[] names)
	{
		return names.Select(n => new AudioClip { name = n }).ToList();
	}

	private static T Audio<T>(GameObject player, string part, params object[] fields) where T : Component, new()
	{
		var go = Make(player.name + " " + part, player.transform.position, null, "Default", false, player.transform);
		go.AddComponent<AudioSource>();
		return Add<T>(go, fields);
	}

	private static PlayerController Player(PlayerIndex index, float x, string skin)
	{
		var spawn = new Vector2(x, 0.5f);
		var go = Make(index.ToString(), spawn, new Vector2(0.8f, 1), "Players");
		go.AddComponent<Rigidbody2D>();
		var target = Make(go.name + " target", spawn, null, "Default", false, go.transform);
		Make(go.name + " gather", spawn, new Vector2(3.6f, 3.6f), "Triggers", true, go.transform).AddComponent<PickupableGatherCollider>();
		Make(go.name + " hit", spawn, new Vector2(1, 1.2f), "Triggers", true, go.transform).AddComponent<CheckingBeingHit>();
		var proxy = Add<PlayerAudioProxy>(go,
			"_feetstepAudio", Audio<PlayerFeetstepAudio>(go, "feet", "_feetstepClips", Clips("step 1", "step 2"), "_jumpClips", Clips("jump"), "_landClips", Clips("land")),
			"_gunAudio", Audio<PlayerGunAudio>(go, "gun", "_gGunPull", Clips("pull"), "_gGunPush", Clips("push"), "_gGunMissing", Clips("miss")),
			"_voiceAudio", Audio<PlayerVoiceAudio>(go, "voice", "_deathClips", Clips("scream 1", "scream 2")));
		var bloodMark = Make("Blood mark", new Vector2(0, -20));
		bloodMark.AddComponent<SpriteRenderer>();
		var player = Add<PlayerController>(go, "speed", 5f, "_jumpPower", 3f, "_respawnDelay", 1f, "_target", target,
			"_animatorAudioProxy", proxy, "_skeletonAnimator", go.AddComponent<SkeletonAnimator>(), "_animator", go.AddComponent<Animator>(),
			"_bloodMarks", new[] { bloodMark }, "skins" + ((int)index + 1), skin);
		player.SpawnPoint = Make(go.name + " spawn", spawn).transform;
		player.SpawnPointHigh = Make(go.name + " high spawn", new Vector2(x / 4, 3.75f)).transform;
		return player;
	}

	/// <summary>A mass of 10 keeps a throw near 10 units a second.</summary>
	private static Pickupable Pickup(string name, float x)
	{
		var go = Make(name, new Vector2(x, 0.25f), new Vector2(0.5f, 0.5f), "Pickupable");
		go.AddComponent<Rigidbody2D>().mass = 10f;
		go.AddComponent<AudioSource>();
		go.AddComponent<PickupableObjectAudio>();
		return go.AddComponent<Pickupable>();
	}

	private static WaveBase Wave(string name, float playerGravity, float objectsGravity, bool sliding, bool lava)
	{
		var wave = ScriptableObject.CreateInstance<WaveBase>();
		wave.waveName = name;
		wave.playerGravity = playerGravity;
		wave.dynamicObjectsGravity = objectsGravity;
		wave.areObjectsSliding = sliding;
		wave.isLava = lava;
		wave.announcement = new AudioClip { name = name + " announcement" };
		return wave;
	}
}
