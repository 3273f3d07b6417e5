/*
 * Holds one map tile's height, position and turret flag. Construction instantiates its block under
 * the parent and stretches it upward by the height. Map tiles are tinted grey at height/30, and
 * other tiles get a blue that depends on their height.
 */
using UnityEngine;

public class tile : MonoBehaviour {

    public GameObject tilepreset;
    
    public GameObject parent;

    public float height;

    public Vector3 mapPos;

    GameObject block;
    
    public bool HasTurret;


    public tile(float _height, Vector3 _mapPos, GameObject _tilepreset, GameObject _parent, bool partOfMap){

        height = _height;
        mapPos = _mapPos;
        tilepreset = _tilepreset;
        parent = _parent;
        create(partOfMap);


    }
   

    void create(bool partOfMap)
    {
	HasTurret = false;
       
       
        block = Instantiate(tilepreset, mapPos, tilepreset.transform.rotation);
        block.transform.parent = parent.transform;
		block.transform.localScale += Vector3.up*height;
		if (partOfMap){
			block.GetComponent<Renderer>().material.color = new Color(height/30, height/30, height/30);
		} else {
			block.GetComponent<Renderer>().material.color = new Color(0.100f,0.100f, Mathf.Pow((height/12), -1.5f));
		}
    }



}
