using UnityEngine;

public class getPoint : MonoBehaviour
{
    public SkinnedMeshRenderer SkinMesh;
    public Transform part;

	// Use this for initialization
	void Start ()
	{
	    Debug.Log(SkinMesh.sharedMesh.vertices.Length.ToString());
    }
	
	// Update is called once per frame
	void Update ()
	{
	    part.localPosition = new Vector3(-0.5f, 0.5f + SkinMesh.sharedMesh.vertices[25].z, 0.5f);
	}
}
