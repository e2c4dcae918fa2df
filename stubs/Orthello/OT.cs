// Stand-in for the Orthello 2D sprite kit's OT: the kit's static lookups of containers and animations by name,
// its materials and its object factory.
using System.Collections.Generic;
using UnityEngine;

/// <summary>The kit's static entry point: finds the live containers and animations by their game
/// object's name, hands out its named materials and makes sprite objects.</summary>
public static class OT
{
	private static readonly List<OTContainer> s_Containers = new List<OTContainer>();
	private static readonly List<OTAnimation> s_Animations = new List<OTAnimation>();
	private static readonly Dictionary<string, Material> s_Materials = new Dictionary<string, Material>();
	private static bool s_bRuntimeCreationMode;

	/// <summary>Marks that the code is making kit objects itself (true) or is done (false). Here every
	/// container and animation joins the lookups as soon as it is made, so nothing else changes.</summary>
	public static void RuntimeCreationMode(bool on)
	{
		s_bRuntimeCreationMode = on;
	}

	/// <summary>The live container whose game object has that name, or null.</summary>
	public static OTContainer ContainerByName(string containerName)
	{
		for (int i = s_Containers.Count - 1; i >= 0; i--)
		{
			OTContainer container = s_Containers[i];
			if (container == null)
			{
				s_Containers.RemoveAt(i);
			}
		}
		foreach (OTContainer container in s_Containers)
		{
			if (container.gameObject != null && container.name == containerName)
			{
				return container;
			}
		}
		return null;
	}

	/// <summary>The live animation whose game object has that name, or null.</summary>
	public static OTAnimation AnimationByName(string animationName)
	{
		for (int i = s_Animations.Count - 1; i >= 0; i--)
		{
			if (s_Animations[i] == null)
			{
				s_Animations.RemoveAt(i);
			}
		}
		foreach (OTAnimation animation in s_Animations)
		{
			if (animation.gameObject != null && animation.name == animationName)
			{
				return animation;
			}
		}
		return null;
	}

	/// <summary>Destroys a container's game object; lookups stop finding it at once.</summary>
	public static void DestroyContainer(OTContainer container)
	{
		if (container == null)
		{
			return;
		}
		s_Containers.Remove(container);
		Object.Destroy(container.gameObject);
	}

	/// <summary>Destroys an animation's game object; lookups stop finding it at once.</summary>
	public static void DestroyAnimation(OTAnimation animation)
	{
		if (animation == null)
		{
			return;
		}
		s_Animations.Remove(animation);
		Object.Destroy(animation.gameObject);
	}

	/// <summary>The kit's material of that name ("transparent", "additive", ...), one shared per name.</summary>
	public static Material GetMaterial(string materialName)
	{
		Material material;
		if (!s_Materials.TryGetValue(materialName, out material) || material == null)
		{
			material = new Material();
			material.name = materialName;
			s_Materials[materialName] = material;
		}
		return material;
	}

	/// <summary>Makes a new object of that kind and returns its game object.</summary>
	public static GameObject CreateObject(OTObjectType objectType)
	{
		GameObject go = new GameObject(objectType.ToString());
		switch (objectType)
		{
			case OTObjectType.Sprite:
				go.AddComponent<OTSprite>();
				break;
		}
		return go;
	}

	/// <summary>Adds a container to the lookups (called by the container itself).</summary>
	public static void RegisterContainer(OTContainer container)
	{
		if (!s_Containers.Contains(container))
		{
			s_Containers.Add(container);
		}
	}

	/// <summary>Takes a container out of the lookups (called by the container itself).</summary>
	public static void UnregisterContainer(OTContainer container)
	{
		s_Containers.Remove(container);
	}

	/// <summary>Adds an animation to the lookups (called by the animation itself).</summary>
	public static void RegisterAnimation(OTAnimation animation)
	{
		if (!s_Animations.Contains(animation))
		{
			s_Animations.Add(animation);
		}
	}

	/// <summary>Takes an animation out of the lookups (called by the animation itself).</summary>
	public static void UnregisterAnimation(OTAnimation animation)
	{
		s_Animations.Remove(animation);
	}
}
