using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The cubes of a running challenge (STChallenge.GetCubeManager): it sends waves of cubes onto the
/// screen as the scenario says, lets them go when their life is over, and keeps the count of the
/// cubes the player collected. Combat challenges get attack and defense cubes (at most 12 of each
/// held, the slots of their screen's bars; an energy cube a tutorial sends them counts for both);
/// the others get neutral (energy) cubes. Every change of
/// a count is announced: EVENT_ATTACK_CUBE_COLLECTED, EVENT_DEFENSE_CUBE_COLLECTED and
/// EVENT_NEUTRAL_CUBE_COLLECTED carry the new count, EVENT_ATTACK_ACTION_USED and
/// EVENT_DEFENSE_ACTION_USED the counts "Before" and "After", EVENT_CHALLENGE_CUBESUSED the number
/// of neutral cubes spent.
/// </summary>
public class ChallengeCubeManager
{
	/** Most attack or defense cubes held at once */
	public const int MAX_HELD_CUBES = 12;

	/// <summary>
	/// False while the player may not collect cubes (the tutorial's timer popup holds it).
	/// </summary>
	public bool m_CollectCubeEnabled;

	private STChallenge m_Challenge;
	private BaseScenario m_Scenario;
	private GameObject m_CubeRoot;
	private List<ChallengeCube> m_pszCubes;

	private int m_iAttackCubes;
	private int m_iDefenseCubes;
	private int m_iNeutralCubes;

	private float m_fTimeToNextWave;
	private bool m_bGenerationPaused;
	private bool m_bDestructionPaused;
	private bool m_bFrozen;

	/// <summary>
	/// The manager starts frozen: nothing comes or goes until the challenge is played.
	/// </summary>
	public ChallengeCubeManager(STChallenge _Challenge)
	{
		m_Challenge = _Challenge;
		m_Scenario = _Challenge.GetScenario();
		m_CubeRoot = new GameObject("ChallengeCubes");
		m_pszCubes = new List<ChallengeCube>();
		m_CollectCubeEnabled = true;
		m_fTimeToNextWave = m_Scenario.cubeGenerationTime;
		m_bFrozen = true;
	}

	/// <summary>
	/// Runs every frame of the challenge: the next wave comes when its time is up, the cubes fly
	/// to their places and those whose life is over are let go. A frozen manager stands still.
	/// </summary>
	public void Update()
	{
		if (m_bFrozen)
		{
			return;
		}

		if (!m_bGenerationPaused)
		{
			m_fTimeToNextWave -= Time.deltaTime;
			if (m_fTimeToNextWave <= 0)
			{
				m_fTimeToNextWave = m_Scenario.cubeGenerationTime;
				GenerateWave();
			}
		}

		for (int i = m_pszCubes.Count - 1; i >= 0; i--)
		{
			if (!m_pszCubes[i].Update(Time.deltaTime, !m_bDestructionPaused))
			{
				m_pszCubes[i].Destroy();
				m_pszCubes.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Freezes (the challenge is paused) or thaws the cubes and their waves.
	/// </summary>
	public void SetFrozen(bool _Frozen)
	{
		m_bFrozen = _Frozen;
	}

	/// <summary>
	/// Sends count cubes of the type to random places on the screen.
	/// </summary>
	public void GenerateCubesOfType(ECubeType type, int count)
	{
		for (int i = 0; i < count; i++)
		{
			CreateCube(type, GetRandomScreenPosition());
		}
	}

	/// <summary>
	/// Sends count cubes of the type to the given place, the first on it and the others in a ring
	/// around it. Returns the first (null for none).
	/// </summary>
	public ChallengeCube GenerateCubesOfTypeAtPos(ECubeType type, int count, Vector3 position)
	{
		ChallengeCube firstCube = null;
		Vector3 center = new Vector3(position.x, position.y, GetCubeDepth());
		for (int i = 0; i < count; i++)
		{
			Vector3 target = center;
			if (i > 0)
			{
				// 400 units apart, so their tap boxes do not overlap.
				float angle = (i - 1) * 2 * (float)System.Math.PI / System.Math.Max(1, count - 1);
				target += new Vector3((float)System.Math.Cos(angle) * 400, (float)System.Math.Sin(angle) * 400, 0);
			}
			ChallengeCube cube = CreateCube(type, target);
			if (firstCube == null)
			{
				firstCube = cube;
			}
		}
		return firstCube;
	}

	public int GetAttackCubesCount()
	{
		return m_iAttackCubes;
	}

	public int GetDefenseCubesCount()
	{
		return m_iDefenseCubes;
	}

	public int GetNeutralCubesCount()
	{
		return m_iNeutralCubes;
	}

	/// <summary>
	/// Spends neutral cubes (never below none).
	/// </summary>
	public void DecrementNeutralCubesCount(int count)
	{
		m_iNeutralCubes = System.Math.Max(0, m_iNeutralCubes - count);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_CHALLENGE_CUBESUSED, count);
	}

	/// <summary>
	/// Spends attack cubes for an attack.
	/// </summary>
	public void UseAttackCubes(int count)
	{
		int before = m_iAttackCubes;
		m_iAttackCubes = System.Math.Max(0, m_iAttackCubes - count);
		TriggerActionUsed(EventId.EVENT_ATTACK_ACTION_USED, before, m_iAttackCubes);
	}

	/// <summary>
	/// Spends defense cubes for a heal.
	/// </summary>
	public void UseDefenseCubes(int count)
	{
		int before = m_iDefenseCubes;
		m_iDefenseCubes = System.Math.Max(0, m_iDefenseCubes - count);
		TriggerActionUsed(EventId.EVENT_DEFENSE_ACTION_USED, before, m_iDefenseCubes);
	}

	/// <summary>
	/// Stops the waves of new cubes; the cubes on the screen stay and can be collected.
	/// </summary>
	public void PauseCubeGeneration()
	{
		m_bGenerationPaused = true;
	}

	/// <summary>
	/// The resume path of the tutorial's popup keeps new cubes from coming with this: the same
	/// switch as PauseCubeGeneration.
	/// </summary>
	public void PauseCubeCreation()
	{
		PauseCubeGeneration();
	}

	/// <summary>
	/// Keeps the cubes on the screen until they are collected (the tutorial's cubes).
	/// </summary>
	public void PauseCubeDestruction()
	{
		m_bDestructionPaused = true;
	}

	/// <summary>
	/// Brings the waves back and lets the cubes' lives run again.
	/// </summary>
	public void ResumeCubeGeneration()
	{
		m_bGenerationPaused = false;
		m_bDestructionPaused = false;
	}

	/// <summary>
	/// The halt-timer perk freezes the clock and sends a wave of energy at once.
	/// </summary>
	public void AddChallengeIconsForHaltTimer()
	{
		GenerateWave();
	}

	/// <summary>
	/// The cube the given object (or one of its parents) shows, or null.
	/// </summary>
	public ChallengeCube FindCube(GameObject _Object)
	{
		for (Transform t = _Object.transform; t != null; t = t.parent)
		{
			ChallengeCube cube = m_pszCubes.Find(x => x.GetGameObject() == t.gameObject);
			if (cube != null)
			{
				return cube;
			}
		}
		return null;
	}

	/// <summary>
	/// The player tapped the cube: it is taken off the screen and counted (attack and defense up to
	/// MAX_HELD_CUBES; a cube tapped with a full bar is lost). Returns false, leaving the cube,
	/// while collecting is not allowed.
	/// </summary>
	public bool CollectCube(ChallengeCube cube)
	{
		if (!m_CollectCubeEnabled || m_bFrozen)
		{
			return false;
		}
		m_pszCubes.Remove(cube);
		cube.Destroy();

		switch (cube.GetCubeType())
		{
			case ECubeType.ATTACK_CUBE:
				if (m_iAttackCubes < MAX_HELD_CUBES)
				{
					m_iAttackCubes++;
					EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ATTACK_CUBE_COLLECTED, m_iAttackCubes);
				}
				break;
			case ECubeType.DEFENSE_CUBE:
				if (m_iDefenseCubes < MAX_HELD_CUBES)
				{
					m_iDefenseCubes++;
					EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_DEFENSE_CUBE_COLLECTED, m_iDefenseCubes);
				}
				break;
			default:
				if (m_Challenge.IsCombatChallenge())
				{
					// Energy charges both bars of a combat challenge.
					if (m_iAttackCubes < MAX_HELD_CUBES)
					{
						m_iAttackCubes++;
						EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ATTACK_CUBE_COLLECTED, m_iAttackCubes);
					}
					if (m_iDefenseCubes < MAX_HELD_CUBES)
					{
						m_iDefenseCubes++;
						EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_DEFENSE_CUBE_COLLECTED, m_iDefenseCubes);
					}
					break;
				}
				m_iNeutralCubes++;
				EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_NEUTRAL_CUBE_COLLECTED, m_iNeutralCubes);
				break;
		}
		return true;
	}

	/// <summary>
	/// Lets every cube go.
	/// </summary>
	public void Destroy()
	{
		for (int i = 0; i < m_pszCubes.Count; i++)
		{
			m_pszCubes[i].Destroy();
		}
		m_pszCubes.Clear();
		UnityEngine.Object.Destroy(m_CubeRoot);
	}

	/// <summary>
	/// One wave: the scenario's cubes plus any a perk adds; combat challenges draw attack or defense
	/// at random, the others send energy.
	/// </summary>
	private void GenerateWave()
	{
		int count = m_Scenario.cubesPerGeneration + m_Challenge.GetAdditionalCubesPerWave();
		for (int i = 0; i < count; i++)
		{
			ECubeType type = ECubeType.NEUTRAL_CUBE;
			if (m_Challenge.IsCombatChallenge())
			{
				type = Random.Range(0, 2) == 0 ? ECubeType.ATTACK_CUBE : ECubeType.DEFENSE_CUBE;
			}
			CreateCube(type, GetRandomScreenPosition());
		}
	}

	/// <summary>
	/// A cube flies up from below the view to its place.
	/// </summary>
	private ChallengeCube CreateCube(ECubeType type, Vector3 target)
	{
		Vector3 spawn = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, -0.1f, 0));
		spawn = new Vector3(target.x, spawn.y, target.z);
		ChallengeCube cube = new ChallengeCube(type, spawn, target, m_Scenario.cubeLifeTime, m_CubeRoot.transform);
		m_pszCubes.Add(cube);
		return cube;
	}

	/// <summary>
	/// A place in the middle of the view, clear of the screen's top and bottom bars.
	/// </summary>
	private Vector3 GetRandomScreenPosition()
	{
		Vector3 position = Camera.main.ViewportToWorldPoint(new Vector3(Random.Range(0.15f, 0.85f), Random.Range(0.25f, 0.75f), 0));
		return new Vector3(position.x, position.y, GetCubeDepth());
	}

	/// <summary>
	/// Cubes sit just behind the camera's near plane, in front of the story's characters, so a tap
	/// reaches them first.
	/// </summary>
	private static float GetCubeDepth()
	{
		return Camera.main.transform.position.z + Camera.main.nearClipPlane + 20;
	}

	private static void TriggerActionUsed(EventId type, int before, int after)
	{
		Dictionary<string, int> counts = new Dictionary<string, int>();
		counts.Add("Before", before);
		counts.Add("After", after);
		EventHandler.SharedInstance().TriggerEvent(type, counts);
	}
}
