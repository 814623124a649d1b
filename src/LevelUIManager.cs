/*
 * Holds inspector-assigned level objects in four sections, star sprites and a level-keyed map; its
 * lifecycle methods do nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class LevelUIManager : MonoBehaviour {

    public List<GameObject> Section1;
    public List<GameObject> Section2;
    public List<GameObject> Section3;
    public List<GameObject> Section4;
    public List<Sprite> StarImageList;
    public Dictionary<int, List<GameObject>> UILevels;

	void Start () {
      
	}
	
	void OnEnable () {
       
	}
}
