/*
 * Base class for spawned section positions. RefreshModel stores an array of position entries and
 * calls the virtual RefreshPositions for subclasses. SpawnPositions creates one prefab per entry
 * under DropParent, placed by PosX, PosY and PosZ and turned by RotY. DestroyPositions removes
 * them.
 */
using Quamelor.BaseDALMERA.Capabilities;
using Quamelor.BaseDALMERA.Development;
using Quamelor.BaseDALMERA.JSON;
using System.Collections.Generic;
using UnityEngine;
public class SectionPlacement : MonoBehaviour
{
	public Transform DropParent;
	public GameObject DroppedPrefab;
	protected bool IsAwoken;
	protected JSONNode PosData;
	protected List<GameObject> CurrentPositions = new List<GameObject>();

	protected virtual void Awake()
	{
		if (!IsAwoken)
		{
			IsAwoken = true;
		}
	}

	void OnDestroy()
	{
	}

	public void RefreshModel(JSONNode newPosData)
	{
		// Calling Awake directly lets this run before Unity has woken the component.
		Awake ();
		PosData = JSONNode.Parse ("[]");
		PosData = newPosData;
		RefreshPositions ();
	}

	protected virtual void RefreshPositions()
	{
	}

	protected void DestroyPositions()
	{
		foreach (GameObject currentPos in CurrentPositions)
		{
			Destroy (currentPos.gameObject);
		}
		CurrentPositions.Clear ();
		CurrentPositions = new List<GameObject> ();
	}

	protected virtual void SpawnPositions()
	{
		// New objects are read back by index i, so CurrentPositions must be empty beforehand,
		// normally via DestroyPositions.
		for (int i = 0; i < PosData.Count; i++)
		{
			CurrentPositions.Add (Instantiate (DroppedPrefab, DropParent));
			CurrentPositions [i].transform.localPosition = new Vector3 (PosData[i]["PosX"].AsFloat, PosData [i] ["PosY"].AsFloat, PosData [i] ["PosZ"].AsFloat); 
			// Only the yaw is taken from the data; pitch and roll are zero.
			CurrentPositions [i].transform.localRotation = Quaternion.Euler (0, PosData [i] ["RotY"].AsFloat, 0);
		}
	}
}
