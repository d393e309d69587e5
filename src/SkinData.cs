/*
 * Asset made from the Scriptables/SkinData menu, holding a skin color (white by default), a mesh
 * and materials behind read-only getters.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New SkinData", menuName = "Scriptables/SkinData", order = 2)]
public class SkinData : ItemData
{

    [Header("스킨 색상")]
    [SerializeField]
    Color skinColor = Color.white;

    [Header("메쉬")]
    [SerializeField]
    Mesh skinMesh;

    [Header("머터리얼")]
    [SerializeField]
    Material[] materials;   

    public Color SkinColor
    {
        get { return skinColor; }
    }

    public Mesh SkinMesh
    {
        get { return skinMesh; }
    }

    public Material[] Materials
    {
        // Returns the stored array itself, so edits by callers change the asset's array.
        get { return materials; }
    }
}
