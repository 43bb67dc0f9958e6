using UnityEngine;

/// <summary>
/// Turns on a random subset, or exactly one, of this object's children between firstChild and
/// childCount - childFromLast.
/// </summary>
public class Randomizer : MonoBehaviour
{
	public bool autoRun = true; //run on Awake
	public string rType; // for debug mostly, print out the type of the object being randomized
	public Transform tr; // transform of the object we're randomizing
	public int family;

	public int randomChild;
	public int firstChild;
	public int childFromLast; //set firstChild and childFromLast to ignore muffler end and mirrors
	public float size = 1.0f; //slight variation in size, doesn't work very well for some reason
	public float chance = 0.5f; // the closer to 0 the more likely to see fewer mods, the closer to 1 the more likely to see more mods
	public bool justOne = false; //enable just one child, always, disable otherhwise
	private float newSize;

	public bool destroyUnselected = false;
	public bool randomizeOnce = false;
	public bool beenRandomized = false;

	public bool enableSpecificChild = false;
	public int childToEnable = 0; // child zero is on the first level, for instance the exhaust LED, the following part of the exhaust has to be also repeated

	void Awake ()
	{
		tr = transform;
		family = tr.childCount;
	}
	/// <summary>
	/// beenRandomized stops a second run while the object stays enabled.
	/// </summary>
	void OnEnable ()
	{
		if (autoRun && !beenRandomized)
		{
			RandomizerRun();
		}
	}

	//seems to work on children only if the parent has been called once with the pre-OnEnable true -- however this can be called directly
	public void RandomizerRun()
	{
		beenRandomized = true;
			if (justOne)
			{
				// The upper bound is exclusive, so the last childFromLast children are never
				// picked.
				randomChild = Random.Range(firstChild,tr.childCount-childFromLast);
				tr.GetChild(randomChild).gameObject.SetActive(true);
				// childToEnable must exist under every candidate child or this throws.
				if (enableSpecificChild) tr.GetChild(randomChild).transform.GetChild(childToEnable).gameObject.SetActive(true); //ONE LEVEL below, careful, so far only the exhaust needs this
			}
			else
			{
				for (int i = firstChild; i < tr.childCount-childFromLast; i++)
				{
					if (Random.value < chance)
					{
						tr.GetChild(i).gameObject.SetActive(true);
						if (enableSpecificChild) tr.GetChild(i).transform.GetChild(childToEnable).gameObject.SetActive(true); //ONE LEVEL below
						if (size != 1.0f) // random size change
						{
							// Scale from size to size + 0.2.
							newSize = size + 0.2f*Random.value;
							tr.GetChild(i).transform.localScale = new Vector3(newSize, newSize, newSize);
						}
					}
				}
			}

			if (destroyUnselected) // save memory
			{
				// Destroy is deferred, so the outer loop revisits the same children and repeats
				// the same destroy calls.
				for (int i = firstChild; i < tr.childCount-childFromLast; i++)
				{
					foreach (Transform child in tr)
					{
						if(!child.gameObject.activeSelf) Destroy(child.gameObject);
					}
				}
			}
	}

	public void OnDisable ()
	{
		// With randomizeOnce set, the chosen parts stay until RandomizerClear is called directly.
		if(!randomizeOnce) RandomizerClear();
	}

	public void RandomizerClear()
	{
		beenRandomized = false;
		// After destroyUnselected, child indices shift, so only the range loop is used to clear.
		if (justOne && !destroyUnselected) tr.GetChild(randomChild).gameObject.SetActive(false);
		else
		{
			for (int i = firstChild; i < tr.childCount-childFromLast; i++)
			{
				tr.GetChild(i).gameObject.SetActive(false);
			}
		}
	}
}
