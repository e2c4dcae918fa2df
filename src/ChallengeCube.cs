using UnityEngine;

/// <summary>
/// One cube of a challenge: it flies in from its spawn point to its place on the screen, waits
/// there to be tapped, and vanishes when its life runs out. Attack and defense cubes feed the
/// combat challenges, neutral ones (energy) the others.
/// </summary>
public class ChallengeCube
{
	/** Seconds the flight from the spawn point to the cube's place takes */
	private const float FLIGHT_TIME = 0.5f;

	/** The cube's tap box, in world units (the challenge view is about 5500 units high) */
	private static readonly Vector3 CUBE_SIZE = new Vector3(300, 300, 10);

	private GameObject m_CubeObject;
	private ECubeType m_eCubeType;
	private Vector3 m_FinalTargetPos;
	private float m_fSpeed;
	private float m_fLifeTime;

	/// <summary>
	/// Makes the cube's object under the given parent at the spawn point; it flies to the target
	/// and then lives lifeTime seconds.
	/// </summary>
	public ChallengeCube(ECubeType type, Vector3 spawnPos, Vector3 targetPos, float lifeTime, Transform parent)
	{
		m_eCubeType = type;
		m_FinalTargetPos = targetPos;
		m_fLifeTime = lifeTime;
		m_fSpeed = Vector3.Distance(spawnPos, targetPos) / FLIGHT_TIME;

		GameObject prefab = Resources.Load<GameObject>(GetPrefabPath(type));
		m_CubeObject = prefab != null ? (GameObject)UnityEngine.Object.Instantiate(prefab) : new GameObject();
		m_CubeObject.name = type.ToString();
		m_CubeObject.transform.parent = parent;
		m_CubeObject.transform.position = spawnPos;

		BoxCollider box = m_CubeObject.GetComponent<BoxCollider>();
		if (box == null)
		{
			box = m_CubeObject.AddComponent<BoxCollider>();
		}
		box.isTrigger = true;
		box.size = CUBE_SIZE;
	}

	public GameObject GetGameObject()
	{
		return m_CubeObject;
	}

	/// <summary>
	/// Where the cube comes to rest, the place the tutorial's arrow points at.
	/// </summary>
	public Vector3 GetFinalTargetPos()
	{
		return m_FinalTargetPos;
	}

	public ECubeType GetCubeType()
	{
		return m_eCubeType;
	}

	/// <summary>
	/// Moves the cube on toward its place and, once it is there and its life runs, counts its life
	/// down. Returns false when its life is over.
	/// </summary>
	public bool Update(float deltaTime, bool lifeRunning)
	{
		Vector3 position = m_CubeObject.transform.position;
		if (position != m_FinalTargetPos)
		{
			m_CubeObject.transform.position = Vector3.MoveTowards(position, m_FinalTargetPos, m_fSpeed * deltaTime);
		}
		else if (lifeRunning)
		{
			m_fLifeTime -= deltaTime;
		}
		return m_fLifeTime > 0;
	}

	public void Destroy()
	{
		UnityEngine.Object.Destroy(m_CubeObject);
	}

	/// <summary>
	/// The neutral cube is the white energy cube; attack and defense cubes have prefabs of their own.
	/// </summary>
	private static string GetPrefabPath(ECubeType type)
	{
		switch (type)
		{
			case ECubeType.ATTACK_CUBE:
				return "GamePlay/Prefabs/ChallengeGamePrefabs/AttackCube";
			case ECubeType.DEFENSE_CUBE:
				return "GamePlay/Prefabs/ChallengeGamePrefabs/DefenseCube";
			default:
				return Const.WHITE_CUBE_PATH;
		}
	}
}
