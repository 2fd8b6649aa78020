using UnityEngine;

public class DesaturateAndDarkSpots : MonoBehaviour {

    public void Start()
    {
        // A skinned renderer gets its own copy of the shared mesh asset before it is darkened.
        if (GetComponent<MeshFilter>() == null && GetComponent<SkinnedMeshRenderer>() != null)
            GetComponent<SkinnedMeshRenderer>().sharedMesh = Instantiate(GetComponent<SkinnedMeshRenderer>().sharedMesh);
        // Two passes compound, so every color ends at 0.81 of itself before random spots.
        DoDarkSpots();
        DoDarkSpots();
    }

	public void DoDarkSpots () {

        Color[] vertexColors = new Color[0];

        if (GetComponent<MeshFilter>() != null)
        {
            // MeshFilter.mesh edits this object's own mesh copy, as sharedMesh does after Start's
            // copy. Meshes without vertex colors give an empty array and nothing changes.
            vertexColors = GetComponent<MeshFilter>().mesh.colors;
        }
        else if(GetComponent<SkinnedMeshRenderer>() != null)
        {
            vertexColors = GetComponent<SkinnedMeshRenderer>().sharedMesh.colors;
        }
        
        for (int i = 0; i < vertexColors.Length; i++)
        {
            vertexColors[i] *= 0.9f;
            // Range over 0 to 100 gives about a 10% chance of halving and 25% of boosting red.
            if (Random.Range(0, 101) > 90)
            {
                vertexColors[i] *= 0.5f;
            }
            if (Random.Range(0, 101) > 75)
            {
                vertexColors[i].r *= 1.5f;
            }
        }


        if (GetComponent<MeshFilter>() != null)
        {
            GetComponent<MeshFilter>().mesh.colors = vertexColors;

        }
        else if (GetComponent<SkinnedMeshRenderer>() != null)
        {
            GetComponent<SkinnedMeshRenderer>().sharedMesh.colors = vertexColors;
        }

    }
	
}
