/*
 * Gives every test class one base. The constructor captures console output, empties the engine's
 * objects, invokes, routines, pending destroys and contacts, resets the statics the tests read,
 * then starts the host. Run feeds host commands and returns just the text they printed, Spawns
 * steps frames while recording new enemies, and Spawn places one prefab under the enemy parent.
 * Parallel runs are off because all tests share the console and the engine state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the host afresh for each test: game statics outlive a scene, so what the tests read is reset.
public abstract class Harness
{
	readonly StringWriter output = new StringWriter();

	protected Harness()
	{
		// Console.SetOut is process-wide, which is one reason tests must not run in parallel.
		Console.SetOut(output);
		// ToList snapshots the roots, so the loop does not enumerate Engine.roots while objects
		// are killed.
		foreach (var g in Engine.roots.ToList()) Engine.Kill(g);
		Engine.invokes.Clear();
		Engine.routines.Clear();
		Engine.destroys.Clear();
		Engine.touching.Clear();
		BluetoothLEHardwareInterface.cars.Clear();
		BluetoothLEHardwareInterface.scanning = null;
		BluetoothLEHardwareInterface.subscribed = null;
		Application.systemLanguage = SystemLanguage.English;
		Application.internetReachability = NetworkReachability.NotReachable;
		Xcode.connected = false;
		Xcode.Score = 0;
		Xcode.gameOver = false;
		Xcode.show_socre_label = true;
		loadingPageAn.is_Connect_ble = false;
		ARBattleManager.weaponType = 30;
		PlayState.Frozen_all_state = PlayState.weaponType_add_state = false;
		gun_crl.fire_state = false;
		Host.Start();
	}

	// Runs host commands; returns what they printed.
	protected string Run(params string[] commands)
	{
		// Remembers how much was printed before, so only the new text is returned. For example, a
		// log of 120 characters returns Substring(120).
		int start = output.GetStringBuilder().Length;
		foreach (var command in commands) Host.Run(command);
		return output.ToString().Substring(start);
	}

	// Steps the frames; returns each new enemy under "enemy": the frame it appeared at, and where.
	protected static List<(int frame, string position)> Spawns(int frames)
	{
		// The seen set reports each enemy once, at the first step after which it is found. Frame
		// numbers start at 0.
		var seen = new HashSet<GameObject>();
		var spawns = new List<(int, string)>();
		for (int frame = 0; frame < frames; frame++)
		{
			Engine.Step();
			var enemies = Find("enemy").transform;
			for (int i = 0; i < enemies.childCount; i++)
				if (seen.Add(enemies.GetChild(i).gameObject)) spawns.Add((frame, enemies.GetChild(i).position.ToString()));
		}
		return spawns;
	}

	protected static EnemyManager Spawn(string type, float x, float z)
	{
		var enemy = (GameObject)Object.Instantiate(Resources.Load(type));
		// The position is set before parenting. The parent setter keeps the world pose, so the
		// enemy stays at (x, 0, z) under the enemy object.
		enemy.transform.position = new Vector3(x, 0, z);
		enemy.transform.parent = Find("enemy").transform;
		// One step lets the new enemy's own start-up run before the test reads it.
		Engine.Step();
		return enemy.GetComponent<EnemyManager>();
	}

	protected string Log => output.ToString();

	protected static GameObject Find(string name) => GameObject.Find(name);
	protected static T Get<T>(string name) where T : class => GameObject.Find(name).GetComponent<T>();
	protected static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
}
