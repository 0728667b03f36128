/*
 * Skin asset pairing the material PlayerSkin applies with the skin's model features.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "skinMaterial", menuName = "ScriptableObject/Skins/SkinMaterial")]
public class SkinMaterial : ScriptableObject
{
    public Material material;
    public ModelFeature ModelFeature;
}
