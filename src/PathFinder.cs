/*
 * Finds a route for its own GameObject across the PathNode objects in the scene, driven by events.
 * On EVENT_MAP_CREATED, or on the first end-target request, it collects the scene's PathNodes into
 * sources once. Each EVENT_SET_END_TARGET for this object sets start and end and runs FindPath.
 * FindPath snaps both to their nearest nodes, runs AStarHelper.Calculate and raises
 * EVENT_PATH_FOUND. The reset and donePath flags decide whether a call recomputes the path or
 * keeps the last one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class PathFinder : MonoBehaviour, IEventListener
{
	public  GameObject  start;
	public  GameObject	end;
	public  bool		reset;
	public  bool		gridCreated;

	private int			startIndex; 
	private int         endIndex;
	private int			lastEndIndex;
	private int			lastStartIndex;
    
	private bool		donePath;

	public List<PathNode> sources;
	public List<PathNode> solvedPath = new List<PathNode>();

	// Use this for initialization
	public void Awake ()
	{
		RegisterEvents ();
		sources = new List<PathNode>();
		gridCreated = false;
	}

	public void OnDestroy () 
	{ 
		UnRegisterEvents (); 
	}

	public void RegisterEvents ()
	{
		EventHandler.SharedInstance().AddListener(EventId.EVENT_SET_END_TARGET, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_MAP_CREATED, this);
	}

	public void UnRegisterEvents ()
	{
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SET_END_TARGET, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_MAP_CREATED, this);
	}

	public void Event_Handler_Callback(EventId type, object data)
	{
		switch(type)
		{
			case EventId.EVENT_SET_END_TARGET:
			{
				System.Collections.Hashtable lData = (System.Collections.Hashtable)data;
				// Expects a Hashtable with Avatar, Start and Target entries and acts only when
				// Avatar is this object. Start is set before end because SetEndTarget runs
				// FindPath at once and needs both.
				if ((GameObject)lData["Avatar"] == this.gameObject)
				{
					if (gridCreated == false)
					{
						CreateNodesList(null);
					}
					SetStartTarget((GameObject)lData["Start"]);
					SetEndTarget((GameObject)lData["Target"]);
				}
			}
			break;
			case EventId.EVENT_MAP_CREATED:
			{
				CreateNodesList(data);
			}
			break;
		}
	}

	void CreateNodesList(object arg)
	{
		// The node list is built only once and the event argument is not used, so nodes added to
		// the scene later are not picked up.
		if (gridCreated)
		{
			return;
		}
		PathNode[] tNodes = UnityEngine.Object.FindObjectsOfType<PathNode>();
		foreach (PathNode tNode in tNodes)
		{
			sources.Add(tNode);
		}
		gridCreated = true;
	}

	void SetEndTarget(object arg)
	{	
		reset = true;
		solvedPath.Clear();
		end = (GameObject)arg;
		
		if (!this.enabled)
		{
			this.enabled = true;
		}
		FindPath();
	}
	
	public void SetStartTarget(object arg)
	{
		start = (GameObject)arg;
	}

	public void PulsePoint(int index)
	{
		if (AStarHelper.Invalid(sources[index]))
		{
			return;
		}
	}

	static int Closest(List<PathNode> inNodes, Vector3 toPoint)
	{
		int closest = 0;
		float val = float.MaxValue;
		for (int i = 0; i < inNodes.Count; i++)
		{
			if (AStarHelper.Invalid(inNodes[i]))
			{
				continue;
			}
			float closeness = Vector3.Distance(toPoint, inNodes[i].Position);
			// Ties keep the later index; if every node is invalid, the result stays 0.
			if (closeness > val)
			{
				continue;
			}
			val = closeness;
			closest = i;
		}
		return closest;
	}

	public void FindPath()
	{
		if (reset)
		{
			donePath = false;
			solvedPath.Clear();
			reset = false;
		}
		if (start == null || end == null)
		{
			enabled = false;
			return;
		}

		startIndex = Closest(sources, start.transform.position);
		endIndex = Closest(sources, end.transform.position);
		// A change of nearest node only sets reset here. The new indices are used in this call
		// only if donePath is already false; otherwise the recompute waits for the next call.
		if (startIndex != lastStartIndex || endIndex != lastEndIndex)
		{			
			reset = true;
			lastStartIndex = startIndex;
			lastEndIndex = endIndex;
		}
		if (!donePath)
		{
			solvedPath = AStarHelper.Calculate(sources[lastStartIndex], sources[lastEndIndex]);
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_PATH_FOUND, this.gameObject);
			donePath = true;
		}
		if (solvedPath == null || solvedPath.Count < 1)
		{
			reset = true;
			enabled = false;
			return;
		}
		// If any node on the path has been destroyed, reset is set so the next FindPath call
		// starts over.
		for (int i = 0; i < solvedPath.Count-1; i++)
		{
			if (AStarHelper.Invalid(solvedPath[i]) || AStarHelper.Invalid(solvedPath[i+1]))
			{
				reset = true;
				return;
			}
		}
	}
}
