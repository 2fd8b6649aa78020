/*
 * Holds a per-colour recolouring table as an asset: AnalyzeMesh adds one item for each distinct
 * vertex colour of the assigned mesh, and RuntimeColorSchemeRandomizer later swaps matching vertex
 * colours for one drawn from each item's RandomColors.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ColorSchemeItem {
    public string partName;
    public Color Basecolor;
    public Color[] RandomColors;
    /// <summary>
    /// Written at runtime on this shared asset, so every user of the scheme sees the last colour
    /// chosen.
    /// </summary>
    [HideInInspector]
    public Color ChosenColor;
}

[System.Serializable]
public class ColorScheme : ScriptableObject {
    public Mesh MeshToAnalyze;

    [Tooltip("Synchronise colors across MeshColors when applying? \n(Warning: Make sure all MeshColors have the same amount of random colors.)")]
    public bool SynchColors = false;
    public List<ColorSchemeItem> MeshColors = new List<ColorSchemeItem>();

    /// <summary>
    /// Colours already turned into items; it persists between calls, so a colour found earlier is
    /// not added twice.
    /// </summary>
    List<Color> colors = new List<Color>();
    
    public void AnalyzeMesh() {
        if (MeshToAnalyze != null) {
            for (int i = 0; i < MeshToAnalyze.colors.Length; i++) {
                if (!colors.Contains(MeshToAnalyze.colors[i])) {
                    colors.Add(MeshToAnalyze.colors[i]);

                    //add new ColorscheemeItem:
                    ColorSchemeItem item = new ColorSchemeItem();
                    item.Basecolor = MeshToAnalyze.colors[i];
                    item.RandomColors = new [] {MeshToAnalyze.colors[i]};
                    
                    MeshColors.Add(item);

                }
            }
            // Clearing the mesh makes a repeat call do nothing until a mesh is assigned again.
            MeshToAnalyze = null;
        }
    }
}
