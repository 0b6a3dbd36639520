/*
 * Tints a renderer's materials while the mouse hovers over it and restores the colours saved in
 * Start.
 */
using System.Linq;
using UnityEngine;

public class ColorOnHover : MonoBehaviour
{
    public Color color;
    public Renderer meshRenderer;
    private Color[] originalColours;

    void Start()
    {
        if( meshRenderer == null )
        {
            // Falls back to a MeshRenderer on the same object when none is assigned.
            meshRenderer = GetComponent<MeshRenderer>();
        }
        originalColours = meshRenderer.materials.Select( x => x.color ).ToArray();
    }

    void OnMouseEnter()
    {
        foreach( var material in meshRenderer.materials )
        {
            // Multiplies, so white leaves a colour unchanged; exiting restores the saved colours
            // instead of dividing.
            material.color *= color;
        }
    }

    void OnMouseExit()
    {
        for( var materialIndex = 0; materialIndex < originalColours.Length; ++materialIndex )
        {
            meshRenderer.materials[ materialIndex ].color = originalColours[ materialIndex ];
        }
    }
}
