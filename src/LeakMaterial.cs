using System;
using UnityEngine;

/// <summary>
/// A model's leak material: mainmaterial when no side has its own, else one material for each side.
/// </summary>
[Serializable]
public class LeakMaterial
{
    public Material mainmaterial;
    public CubeSideWithMaterial[] cubeSidesWithMaterials;
}

[Serializable]
public class CubeSideWithMaterial
{
    public CubeSide cubeSide;
    public Material material;
}
