/*
 * Declares three MonoBehaviour classes with no fields and no logic.
 */
using UnityEngine;

public class WorldMapDecord : MonoBehaviour
{

}
public class WorldMapObject : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
public class WorldMapRoad : MonoBehaviour
{

}
