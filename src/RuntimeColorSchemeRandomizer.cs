/*
 * On Awake, recolours the child mesh once: each vertex whose colour equals an item's Basecolor
 * (with alpha forced to 1) gets that item's randomly chosen colour. A MeshFilter child is
 * preferred over a SkinnedMeshRenderer. oricols keeps the colours as read before any change. The
 * new colours are written back to the same mesh the colours were read from.
 */
using UnityEngine;

public class RuntimeColorSchemeRandomizer : MonoBehaviour {

    public ColorScheme ColorScheme;
    [HideInInspector]
    public Color[] oricols;

    void Awake() {
        if (GetComponentInChildren<MeshFilter>() != null)
            oricols = GetComponentInChildren<MeshFilter>().mesh.colors;
        else if (GetComponentInChildren<SkinnedMeshRenderer>() != null) oricols = GetComponentInChildren<SkinnedMeshRenderer>().sharedMesh.colors;
        else Debug.LogError("No Meshfilter attached!");
        Color[] cols;
        if (GetComponentInChildren<MeshFilter>() != null)
            cols = GetComponentInChildren<MeshFilter>().mesh.colors;
        else if (GetComponentInChildren<SkinnedMeshRenderer>() != null) cols = GetComponentInChildren<SkinnedMeshRenderer>().sharedMesh.colors;
        else {
            Debug.LogError("No Meshfilter attached!");
            return;
        }
        // With SynchColors, this one index from the first item's range is reused for every item,
        // so each item needs at least that many RandomColors. MeshColors must hold at least one
        // item.
        int RNG = Random.Range(0,ColorScheme.MeshColors[0].RandomColors.Length);
        foreach (ColorSchemeItem item in ColorScheme.MeshColors) {
            if (!ColorScheme.SynchColors) RNG = Random.Range(0,item.RandomColors.Length);
            item.ChosenColor = item.RandomColors[RNG];
        }
        for (int i = 0; i < cols.Length; i++) {
            for (int j = 0; j < ColorScheme.MeshColors.Count; j++) {
                Color col = ColorScheme.MeshColors[j].Basecolor;
                // Only the compared copy gets alpha 1, so a Basecolor of (1,0,0,0.5) still matches
                // a vertex of (1,0,0,1), while a vertex with alpha below 1 never matches.
                col.a = 1.0f;
                if (col == cols[i]) {
                    cols[i] = ColorScheme.MeshColors[j].ChosenColor;
                    // The first matching item wins.
                    break;
                }
            }
        }
        if (GetComponentInChildren<MeshFilter>() != null)
            GetComponentInChildren<MeshFilter>().mesh.colors = cols;
        else if (GetComponentInChildren<SkinnedMeshRenderer>() != null) {
            // The renderer gets its own copy, so the shared mesh asset keeps its base colours.
            GetComponentInChildren<SkinnedMeshRenderer>().sharedMesh = Instantiate(GetComponentInChildren<SkinnedMeshRenderer>().sharedMesh);
            GetComponentInChildren<SkinnedMeshRenderer>().sharedMesh.colors = cols;
        }
    }
}
